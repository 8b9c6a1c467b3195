using System;
using xyObjects;

namespace xyObjects {
	[Serializable]
	public class xyShortImpl : xyShort {
	
		public const byte TYPE = 10;
	
		short _data;
		xyObject _parent;
	
		public xyShortImpl() {
			_data = 0;
		}
	
		public xyShortImpl(short value) {
			_data = value;
		}
	
		/** 
		 * xyShort(byte[]) - read the object from the byte array
		 */
		public xyShortImpl(byte[] bytes, int offset) {
			_data = BitConverter.ToInt16(bytes, offset+1);
		}
	
		public void set(short value) {_data = value;}
	
		public short get() {return _data;}
	
		public byte[] getBytes() {
			byte[] bytes = new byte[3];
			writeBytes(bytes, 0);
			return bytes;
		}
	
		public void setBytes(byte[] bytes) {
			_data = BitConverter.ToInt16(bytes, 1);
		}
	
		public int getBinarySize() {
			return 3;
		}
	
		public void writeBytes(byte[] bytes, int offset) {
			bytes[offset] = TYPE;
			Array.Copy(BitConverter.GetBytes(_data), 0, bytes, offset+1, 2);
		}

		public void setChanged() { /* do nothing */ }
	
		public xyObject getParent() { return _parent; }
	
		public xyObject deepCopy() {
			return new xyShortImpl(_data);
		}
	
		public void setParent(xyObject parent) {_parent = parent;}
	
		public override String ToString() {return _data.ToString();}
	
		public bool equals(xyObject o) {
		
			// if o is a xyShortImpl and all of its members
			// have the same values as the members of this
			// object by equals then these objects are equal
		
			if (!(o is xyShortImpl)) { return false; }
		
			// check if _data is equal
			if (_data != ((xyShortImpl)o)._data) { return false; }
		
			// they are the same
		
			return true;
		}
	
		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	}
}
