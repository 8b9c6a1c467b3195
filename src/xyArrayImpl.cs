/*
 * An ordered list of xyObjects, read and written as one record: a type byte of 2, a two-byte
 * element count and a four-byte size of what follows, then the element records, the layout of
 * xyDictionaryImpl without keys. Adding, setting or inserting sets the element's parent to this
 * array and calls setChanged, which passes the flag up to a parent dictionary or array.
 */
using System;
using System.Collections;

namespace xyObjects {
	/// <summary>
	/// Because the class extends ArrayList, Count, the indexer and enumeration come from the base
	/// class. Only add, set and insert link the element's parent and call setChanged; the inherited
	/// Add does neither.
	/// </summary>
	[Serializable]
	public class xyArrayImpl : ArrayList, xyArray {
		/// <summary>
		/// This is the record's first byte, and it is the case the element switch in readBytes
		/// matches for a nested array.
		/// </summary>
		public const byte TYPE = 2;

		/// <summary>
		/// setChanged sets this flag, and getBinarySize clears it, so getBytes and writeBytes clear
		/// it too. While the flag is set, further changes are not passed up to the parent again.
		/// </summary>
		private bool _changed;
		/// <summary>
		/// This is set by whichever container adds or reads the element. setChanged follows it only
		/// when it is a xyDictionaryImpl or xyArrayImpl.
		/// </summary>
		private xyObject _parent;

		public xyArrayImpl() {}

		/** 
		 * xyArray(byte[]) - read the object from the byte array
		 */
		public xyArrayImpl(byte[] bytes, int offset) {
			// The record may start anywhere in the buffer. Elements read here are added without
			// setChanged, so a freshly read array is not marked as changed.
			readBytes(bytes, offset);
		}

		/// <summary>
		/// This throws unless bytes[index .. index+length) lies inside the array. The test is
		/// written as index &gt; bytes.Length - length, so a large index cannot overflow. For
		/// example, a 10-byte buffer with index 5 and length 7 gives 5 &gt; 3, so it throws.
		/// </summary>
		private static void checkRange(byte[] bytes, int index, int length) {
			if (index < 0 || length < 0 || index > bytes.Length - length) {
				throw new ArgumentException("Malformed xyArray data");
			}
		}

		// reads the record at offset and adds its elements, each with this array as its parent
		private void readBytes(byte[] bytes, int offset) {
			// The 7 header bytes must all be present. The count is read unsigned (0 to 65535). The
			// four-byte size field is skipped, and the record's extent comes from summing the
			// element sizes instead.
			checkRange(bytes, offset, 7);
			int count = BitConverter.ToUInt16(bytes, offset+1);
			int currentIndex = offset + 7;

			for (int i = 0; i < count; i++) {
				// Only the element's type byte is checked here; the element's constructor reads
				// the rest of its record.
				checkRange(bytes, currentIndex, 1);
				byte type = bytes[currentIndex];
				xyObject currentObject;
				switch (type) {
					case xyDictionaryImpl.TYPE: currentObject = new xyDictionaryImpl(bytes, currentIndex); break;
					case xyArrayImpl.TYPE: currentObject = new xyArrayImpl(bytes, currentIndex); break;
					case xyStringImpl.TYPE: currentObject = new xyStringImpl(bytes, currentIndex); break;
					case xyFloatImpl.TYPE: currentObject = new xyFloatImpl(bytes, currentIndex); break;
					case xyIntegerImpl.TYPE: currentObject = new xyIntegerImpl(bytes, currentIndex); break;
					case xyDoubleImpl.TYPE: currentObject = new xyDoubleImpl(bytes, currentIndex); break;
					case xyLongImpl.TYPE: currentObject = new xyLongImpl(bytes, currentIndex); break;
					case xyCharImpl.TYPE: currentObject = new xyCharImpl(bytes, currentIndex); break;
					case xyBooleanImpl.TYPE: currentObject = new xyBooleanImpl(bytes, currentIndex); break;
					case xyShortImpl.TYPE: currentObject = new xyShortImpl(bytes, currentIndex); break;
					case xyByteImpl.TYPE: currentObject = new xyByteImpl(bytes, currentIndex); break;
					case xyBinaryImpl.TYPE: currentObject = new xyBinaryImpl(bytes, currentIndex); break;
					// One unknown type byte rejects the whole record.
					default: throw new ArgumentException("Unknown element type " + type);
				}
				// The next element starts where this one ends, so each element's getBinarySize
				// must equal the number of bytes it consumed.
				currentIndex += currentObject.getBinarySize();

				// Elements are linked and added through base.Add rather than add, so reading does
				// not call setChanged.
				currentObject.setParent(this);
				base.Add(currentObject);
			}
		}

		public byte[] getBytes() {
			// The size is computed first so the buffer is exact; as a side effect this clears
			// _changed.
			byte[] bytes = new byte[getBinarySize()];
			writeBytes(bytes, 0);
			return bytes;
		}

		/// <summary>
		/// All existing elements are replaced by those read from offset 0, and then the array is
		/// marked as changed.
		/// </summary>
		public void setBytes(byte[] bytes) {
			base.Clear();
			readBytes(bytes, 0);
			setChanged();
		}

		/// <summary>
		/// These casts throw InvalidCastException when the stored element is of another kind, and
		/// the indexer throws for an index out of range.
		/// </summary>
		public xyObject getXyObject(int index) { return (xyObject)this[index]; }

		public xyDictionary getXyDictionary(int index) { return (xyDictionary)this[index]; }

		public xyArray getXyArray(int index) { return (xyArray)this[index]; }

		public xyString getXyString(int index) { return (xyString)this[index]; }

		public xyFloat getXyFloat(int index) { return (xyFloat)this[index]; }

		public xyInteger getXyInteger(int index) { return (xyInteger)this[index]; }

		public xyDouble getXyDouble(int index) { return (xyDouble)this[index]; }

		public xyLong getXyLong(int index) { return (xyLong)this[index]; }

		public xyChar getXyChar(int index) { return (xyChar)this[index]; }

		public xyBoolean getXyBoolean(int index) { return (xyBoolean)this[index]; }

		public xyShort getXyShort(int index) { return (xyShort)this[index]; }

		public xyByte getXyByte(int index) { return (xyByte)this[index]; }

		public xyBinary getXyBinary(int index) { return (xyBinary)this[index]; }

		public String getString(int index) { return ((xyString)this[index]).get(); }

		public float getFloat(int index) { return ((xyFloat)this[index]).get(); }

		public int getInteger(int index) { return ((xyInteger)this[index]).get(); }

		public double getDouble(int index) { return ((xyDouble)this[index]).get(); }

		public long getLong(int index) { return ((xyLong)this[index]).get(); }

		public char getChar(int index) { return ((xyChar)this[index]).get(); }

		public bool getBoolean(int index) { return ((xyBoolean)this[index]).get(); }

		public short getShort(int index) { return ((xyShort)this[index]).get(); }

		public byte getByte(int index) { return ((xyByte)this[index]).get(); }

		public byte[] getBinary(int index) { return ((xyBinary)this[index]).get(); }

		/// <summary>
		/// The result is the new element's index from ArrayList.Add, so the first add returns 0.
		/// </summary>
		public int add(xyObject o) {
			o.setParent(this);
			int index = base.Add(o);
			setChanged();
			return index;
		}

		public int add(string s) { return add(new xyStringImpl(s)); }

		public int add(float f) { return add(new xyFloatImpl(f)); }

		public int add(int i) { return add(new xyIntegerImpl(i)); }

		public int add(double d) { return add(new xyDoubleImpl(d)); }

		public int add(long l) { return add(new xyLongImpl(l)); }

		public int add(char c) { return add(new xyCharImpl(c)); }

		public int add(bool b) { return add(new xyBooleanImpl(b)); }

		public int add(short s) { return add(new xyShortImpl(s)); }

		public int add(byte b) { return add(new xyByteImpl(b)); }

		public int add(byte[] bytes) { return add(new xyBinaryImpl(bytes)); }

		/// <summary>
		/// The replaced element is returned, and its parent link is left as it was.
		/// </summary>
		public xyObject set(int index, xyObject o) {
			o.setParent(this);
			xyObject r = (xyObject)this[index];
			this[index] = o;
			setChanged();
			return r;
		}

		public void insert(int index, xyObject o) {
			o.setParent(this);
			base.Insert(index, o);
			setChanged();
		}

		/// <summary>
		/// Unlike add, set and insert, removal neither calls setChanged nor clears the element's
		/// parent.
		/// </summary>
		public void remove(xyObject o) { base.Remove(o); }

		public void remove(int index) { base.RemoveAt(index); }

		/// <summary>
		/// ArrayList.IndexOf compares with Equals, which is overridden to value equality, so a new
		/// xyIntegerImpl(30) finds a stored 30.
		/// </summary>
		public int indexOf(xyObject o) { return base.IndexOf(o); }

		public int size() {
			return Count;
		}

		/// <summary>
		/// The size is the 7 header bytes plus each element's size, computed recursively. For
		/// example, [true, (byte)3] gives 7+2+2 = 11. Nested arrays clear their own marks along the
		/// way.
		/// </summary>
		public int getBinarySize() {
			int currentSize = 7;
			foreach (xyObject o in this) {
				currentSize += o.getBinarySize();
			}
			_changed = false;
			return currentSize;
		}

		public void setParent(xyObject parent) {
			_parent = parent;
		}

		public xyObject getParent() {
			return _parent;
		}

		public xyObject deepCopy() {
			// Copying by writing and re-reading gives new nested containers. The copy's parent is
			// null, and the copy has no change mark.
			return new xyArrayImpl(getBytes(), 0);
		}

		/// <summary>
		/// bytes must have getBinarySize() bytes free from offset. The size field holds only the
		/// element bytes, so [true, (byte)3] stores 11-7 = 4.
		/// </summary>
		public void writeBytes(byte[] bytes, int offset) {
			// datatype, size and total size
			bytes[offset] = xyArrayImpl.TYPE;
			Array.Copy(BitConverter.GetBytes((Int16)size()), 0, bytes, offset+1, 2);
			Array.Copy(BitConverter.GetBytes(getBinarySize() - 7), 0, bytes, offset+3, 4);

			// write the elements
			int currentOffset = offset + 7;
			foreach (xyObject o in this) {
				// Each element is written to its own array and then copied in, advancing by that
				// array's length.
				byte[] element = o.getBytes();
				Array.Copy(element, 0, bytes, currentOffset, element.Length);
				currentOffset += element.Length;
			}
		}

		public void setChanged() {
			// Only the first change since the last getBinarySize climbs to the root. Later changes
			// stop here because the flag is already set.
			if (!_changed) {
				_changed = true;
				if (_parent is xyDictionaryImpl) {
					((xyDictionaryImpl)_parent).setChanged();
				} else if (_parent is xyArrayImpl) {
					((xyArrayImpl)_parent).setChanged();
				}
			}
		}

		/// <summary>
		/// Elements are compared in order with their own equals, so [1,2] does not equal [2,1].
		/// Parent links are not compared.
		/// </summary>
		public bool equals(xyObject o) {

			// if o is a xyArray of the same size whose elements
			// equal the elements of this array in order
			// then these objects are equal

			if (!(o is xyArrayImpl)) { return false; }

			xyArrayImpl other = (xyArrayImpl)o;
			if (Count != other.Count) { return false; }

			for (int i = 0; i < Count; i++) {
				if (!((xyObject)this[i]).equals((xyObject)other[i])) {
					return false;
				}
			}

			// they are the same

			return true;
		}

		public override bool Equals(object o) {
			// An object that is not an xyObject becomes null through as, and equals then returns
			// false.
			return equals(o as xyObject);
		}
	}
}
