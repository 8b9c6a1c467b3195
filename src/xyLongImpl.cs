using System;
using xyObjects;

namespace xyObjects {
	[Serializable]
	public class xyLongImpl : xyLong {
	
		public const byte TYPE = 7;
	
		long _data;
		xyObject _parent;
	
		public xyLongImpl() {
			_data = 0;
		}
	
		public xyLongImpl(long value) {
			_data = value;
		}
	
		/** 
		 * xyLong(byte[]) - read the object from the byte array
		 */
		public xyLongImpl(byte[] bytes, int offset) {
			_data = BitConverter.ToInt64(bytes, offset+1);
		}
	
		public void set(long value) {_data = value;}
	
		public long get() {return _data;}
	
		public byte[] getBytes() {
			byte[] bytes = new byte[9];
			writeBytes(bytes, 0);
			return bytes;
		}
	
		public void setBytes(byte[] bytes) {
			_data = BitConverter.ToInt64(bytes, 1);
		}
	
		public int getBinarySize() {
			return 9;
		}
	
		public void writeBytes(byte[] bytes, int offset) {
			bytes[offset] = TYPE;
			Array.Copy(BitConverter.GetBytes(_data), 0, bytes, offset+1, 8);
		}

		public void setChanged() { /* do nothing */ }
	
		public xyObject getParent() { return _parent; }
	
		public xyObject deepCopy() {
			return new xyLongImpl(_data);
		}
	
		public void setParent(xyObject parent) {_parent = parent;}
	
		public override String ToString() {return _data.ToString();}
	
		public bool equals(xyObject o) {
		
			// if o is a xyLongImpl and all of its members
			// have the same values as the members of this
			// object by equals then these objects are equal
		
			if (!(o is xyLongImpl)) { return false; }
		
			// check if _data is equal
			if (_data != ((xyLongImpl)o)._data) { return false; }
		
			// they are the same
		
			return true;
		}
	
		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	}
}
