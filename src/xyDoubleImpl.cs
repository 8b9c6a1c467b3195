using System;
using xyObjects;

namespace xyObjects {
	[Serializable]
	public class xyDoubleImpl : xyDouble {
	
		public const byte TYPE = 6;
	
		double _data;
		xyObject _parent;
	
		public xyDoubleImpl() {
			_data = 0.0;
		}
	
		public xyDoubleImpl(double value) {
			_data = value;
		}
	
		/** 
		 * xyDouble(byte[]) - read the object from the byte array
		 */
		public xyDoubleImpl(byte[] bytes, int offset) {
			_data = BitConverter.ToDouble(bytes, offset+1);
		}
	
		public void set(double value) {_data = value;}
	
		public double get() {return _data;}
	
		public byte[] getBytes() {
			byte[] bytes = new byte[9];
			writeBytes(bytes, 0);
			return bytes;
		}
	
		public void setBytes(byte[] bytes) {
			_data = BitConverter.ToDouble(bytes, 1);
		}
	
		public int getBinarySize() {
			return 9;
		}
	
		public void writeBytes(byte[] bytes, int offset) {
			bytes[offset] = TYPE;
			byte[] dataBytes = BitConverter.GetBytes(_data);
			Array.Copy(dataBytes, 0, bytes, offset+1, dataBytes.Length);
		}

		public void setChanged() { /* do nothing */ }
	
		public xyObject getParent() { return _parent; }
	
		public xyObject deepCopy() {
			return new xyDoubleImpl(_data);
		}
	
		public void setParent(xyObject parent) {_parent = parent;}
	
		public override String ToString() {return _data.ToString();}

		public bool equals(xyObject o) {
		
			// if o is a xyDoubleImpl and all of its members
			// have the same values as the members of this
			// object by equals then these objects are equal
		
			if (!(o is xyDoubleImpl)) { return false; }
		
			// check if _data is equal
			if (_data != ((xyDoubleImpl)o)._data) { return false; }
		
			// they are the same
		
			return true;
		}
	
		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	
	}
}
