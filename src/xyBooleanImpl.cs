using System;
using xyObjects;

namespace xyObjects {
	[Serializable]
	public class xyBooleanImpl : xyBoolean {
	
		public const byte TYPE = 9;
	
		bool _data;
		xyObject _parent;
	
		public xyBooleanImpl() {
			_data = false;
		}
	
		public xyBooleanImpl(bool value) {
			_data = value;
		}
	
		/** 
		 * xyBoolean(byte[]) - read the object from the byte array
		 */
		public xyBooleanImpl(byte[] bytes, int offset) {
			_data = BitConverter.ToBoolean(bytes, offset+1);
		}
	
		public void set(bool value) {_data = value;}
	
		public bool get() {return _data;}
	
		public byte[] getBytes() {
			byte[] bytes = new byte[2];
			writeBytes(bytes, 0);
			return bytes;
		}
	
		public void setBytes(byte[] bytes) {
			_data = BitConverter.ToBoolean(bytes, 1);
		}
	
		public int getBinarySize() {
			return 2;
		}
	
		public void writeBytes(byte[] bytes, int offset) {
			bytes[offset] = TYPE;
			Array.Copy(BitConverter.GetBytes(_data), 0, bytes, offset+1, 1);
		}

		public void setChanged() { /* do nothing */ }
	
		public xyObject getParent() { return _parent; }
	
		public xyObject deepCopy() {
			return new xyBooleanImpl(_data);
		}
	
		public void setParent(xyObject parent) {_parent = parent;}
	
		public override String ToString() {return _data.ToString();}
	
		public bool equals(xyObject o) {
		
			// if o is a xyBooleanImpl and all of its members
			// have the same values as the members of this
			// object by equals then these objects are equal
		
			if (!(o is xyBooleanImpl)) { return false; }
		
			// check if _data is equal
			if (_data != ((xyBooleanImpl)o)._data) { return false; }
		
			// they are the same
		
			return true;
		}
	
		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	}
}
