using System;
using xyObjects;

namespace xyObjects {
	[Serializable]
	public class xyIntegerImpl : xyInteger {
	
		public const byte TYPE = 5;
	
		int _data;
		xyObject _parent;
	
		public xyIntegerImpl() {
			_data = 0;
		}
	
		public xyIntegerImpl(int value) {
			_data = value;
		}
	
		/** 
		 * xyInteger(byte[]) - read the object from the byte array
		 */
		public xyIntegerImpl(byte[] bytes, int offset) {
			_data = BitConverter.ToInt32(bytes, offset+1);
		}
	
		public void set(int value) {_data = value;}
	
		public int get() {return _data;}
	
		public byte[] getBytes() {
			byte[] bytes = new byte[5];
			writeBytes(bytes, 0);
			return bytes;
		}
	
		public void setBytes(byte[] bytes) {
			_data = BitConverter.ToInt32(bytes, 1);
		}
	
		public int getBinarySize() {
			return 5;
		}
	
		public void writeBytes(byte[] bytes, int offset) {
			bytes[offset] = TYPE;
			Array.Copy(BitConverter.GetBytes(_data), 0, bytes, offset+1, 4);
		}

		public void setChanged() { /* do nothing */ }
	
		public xyObject getParent() { return _parent; }
	
		public xyObject deepCopy() {
			return new xyIntegerImpl(_data);
		}
	
		public void setParent(xyObject parent) {_parent = parent;}
	
		public override String ToString() {return _data.ToString();}
	
		public bool equals(xyObject o) {
		
			// if o is a xyIntegerImpl and all of its members
			// have the same values as the members of this
			// object by equals then these objects are equal
		
			if (!(o is xyIntegerImpl)) { return false; }
		
			// check if _data is equal
			if (_data != ((xyIntegerImpl)o)._data) { return false; }
		
			// they are the same
		
			return true;
		}
	
		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	}
}
