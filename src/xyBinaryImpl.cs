/*
 * Keeps a byte array and reads and writes it as one record: a type byte of 12, a four-byte length
 * in BitConverter's machine byte order, then the bytes, so a record takes the byte count plus 5.
 * Any change through set or setBytes calls setChanged, which passes the flag up to a parent
 * dictionary or array as xyStringImpl does. ToString gives the bytes in Base64.
 */
using System;
using System.Linq;

namespace xyObjects {
	[Serializable]
	public class xyBinaryImpl : xyBinary {

		public const byte TYPE = 12;

		byte[] _data;
		xyObject _parent;
		bool _changed;

		public xyBinaryImpl() {
			_data = new byte[0];
		}

		public xyBinaryImpl(byte[] value) {
			_data = value;
		}

		/** 
		 * xyBinary(byte[]) - read the object from the byte array
		 */
		public xyBinaryImpl(byte[] bytes, int offset) {
			_data = readData(bytes, offset);
		}

		public void set(byte[] value) {
			_data = value;
			setChanged();
		}

		public byte[] get() {return _data;}

		public byte[] getBytes() {
			byte[] bytes = new byte[getBinarySize()];
			writeBytes(bytes, 0);
			return bytes;
		}

		public void setBytes(byte[] bytes) {
			_data = readData(bytes, 0);
			setChanged();
		}

		public int getBinarySize() {
			return _data.Length + 5;
		}

		// reads the length after the type byte, refusing one that runs past the array, then the data
		private static byte[] readData(byte[] bytes, int offset) {
			int length = BitConverter.ToInt32(bytes, offset+1);
			if (length < 0 || length > bytes.Length - offset - 5) {
				throw new ArgumentException("Length prefix exceeds the available data.");
			}
			byte[] data = new byte[length];
			Array.Copy(bytes, offset+5, data, 0, length);
			return data;
		}

		public void writeBytes(byte[] bytes, int offset) {
			bytes[offset] = TYPE;
			Array.Copy(BitConverter.GetBytes(_data.Length), 0, bytes, offset+1, 4);
			Array.Copy(_data, 0, bytes, offset+5, _data.Length);
		}

		public void setChanged() {
			// only the first change is passed up, as xyStringImpl does
			if (!_changed) {
				_changed = true;
				if (_parent is xyDictionaryImpl) {
					((xyDictionaryImpl)_parent).setChanged();
				} else if (_parent is xyArrayImpl) {
					((xyArrayImpl)_parent).setChanged();
				}
			}
		}

		public xyObject getParent() { return _parent; }

		public xyObject deepCopy() {
			return new xyBinaryImpl(getBytes(), 0);
		}

		public void setParent(xyObject parent) {_parent = parent;}

		public override String ToString() {return Convert.ToBase64String(_data);}

		public bool equals(xyObject o) {

			// if o is a xyBinaryImpl holding the same bytes
			// then these objects are equal

			if (!(o is xyBinaryImpl)) { return false; }

			return _data.SequenceEqual(((xyBinaryImpl)o)._data);
		}

		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	}
}
