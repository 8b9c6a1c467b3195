using System;
using xyObjects;

namespace xyObjects {
	[Serializable]
	public class xyCharImpl : xyChar {

		public const byte TYPE = 8;
		
		char _data;
		xyObject _parent;
		
		public xyCharImpl() {
			_data = '\0';
		}
		
		public xyCharImpl(char value) {
			_data = value;
		}
		
		/** 
		 * xyChar(byte[]) - read the object from the byte array
		 */
		public xyCharImpl(byte[] bytes, int offset) {
			_data = BitConverter.ToChar(bytes, offset+1);
		}
		
		public void set(char value) {_data = value;}
		
		public char get() {return _data;}
		
		public byte[] getBytes() {
			byte[] bytes = new byte[3];
			writeBytes(bytes, 0);
			return bytes;
		}
		
		public void setBytes(byte[] bytes) {
			_data = BitConverter.ToChar(bytes, 1);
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
			return new xyCharImpl(_data);
		}
	
		public void setParent(xyObject parent) {_parent = parent;}
	
		public override String ToString() {return _data.ToString();}

		public bool equals(xyObject o) {
		
			// if o is a xyCharImpl and all of its members
			// have the same values as the members of this
			// object by equals then these objects are equal
		
			if (!(o is xyCharImpl)) { return false; }
		
			// check if _data is equal
			if (_data != ((xyCharImpl)o)._data) { return false; }
		
			// they are the same
		
			return true;
		}
	
		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	}
}
