using System;
using xyObjects;

namespace xyObjects {
	[Serializable]
	public class xyByteImpl : xyByte {
	
		public const byte TYPE = 11;
	
		byte _data;
		xyObject _parent;
	
		public xyByteImpl() {
			_data = 0;
		}
	
		public xyByteImpl(byte value) {
			_data = value;
		}
	
		/** 
		 * xyByte(byte[]) - read the object from the byte array
		 */
		public xyByteImpl(byte[] bytes, int offset) {
			_data = Buffer.GetByte(bytes, offset+1);
		}
	
		public void set(byte value) {_data = value;}
	
		public byte get() {return _data;}
	
		public byte[] getBytes() {
			byte[] bytes = new byte[2];
			writeBytes(bytes, 0);
			return bytes;
		}
	
		public void setBytes(byte[] bytes) {
			_data = Buffer.GetByte(bytes, 1);
		}
	
		public int getBinarySize() {
			return 2;
		}
	
		public void writeBytes(byte[] bytes, int offset) {
			bytes[offset] = TYPE;
			Buffer.SetByte(bytes, offset+1, _data);
		}

		public void setChanged() { /* do nothing */ }
	
		public xyObject getParent() { return _parent; }
	
		public xyObject deepCopy() {
			return new xyByteImpl(_data);
		}
	
		public void setParent(xyObject parent) {_parent = parent;}
	
		public override String ToString() {return _data.ToString();}
	
		public bool equals(xyObject o) {
		
			// if o is a xyByteImpl and all of its members
			// have the same values as the members of this
			// object by equals then these objects are equal
		
			if (!(o is xyByteImpl)) { return false; }
		
			// check if _data is equal
			if (_data != ((xyByteImpl)o)._data) { return false; }
		
			// they are the same
		
			return true;
		}
	
		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	}
}
