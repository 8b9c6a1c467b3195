using System;
using xyObjects;

namespace xyObjects {
	[Serializable]
	public class xyFloatImpl : xyFloat {
	
		public const byte TYPE = 4;
	
		float _data;
		xyObject _parent;
	
		public xyFloatImpl() {
			_data = 0f;
		}
	
		public xyFloatImpl(float value) {
			_data = value;
		}
	
		/** 
		 * xyFloat(byte[]) - read the object from the byte array
		 */
		public xyFloatImpl(byte[] bytes, int offset) {
			_data = BitConverter.ToSingle(bytes, offset+1);
		}
	
		public void set(float value) {_data = value;}
	
		public float get() {return _data;}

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
			return new xyFloatImpl(_data);
		}
	
		public void setParent(xyObject parent) {_parent = parent;}
	
		public override String ToString() {return _data.ToString();}

		public byte[] getBytes() {
			byte[] bytes = new byte[5];
			writeBytes(bytes, 0);
			return bytes;
		}
	
		public void setBytes(byte[] bytes) {
			_data = BitConverter.ToSingle(bytes, 1);
		}

		public bool equals(xyObject o) {
		
			// if o is a xyFloatImpl and all of its members
			// have the same values as the members of this
			// object by equals then these objects are equal
		
			if (!(o is xyFloatImpl)) { return false; }
		
			// check if _data is equal
			if (_data != ((xyFloatImpl)o)._data) { return false; }
		
			// they are the same
		
			return true;
		}
	
		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	
	}
}
