/*
 * Keyed container of xyObjects, stored in a Hashtable, that reads and writes its own binary form.
 * The byte constructor and setBytes parse a 7-byte header (type byte, 2-byte entry count, 4-byte
 * body length) followed by alternating key records and typed values, dispatching each value to the
 * matching type's byte constructor and advancing by its getBinarySize. writeBytes produces the
 * same layout, recomputing sizes first. Each put sets the value's parent to this dictionary and
 * calls setChanged, which climbs the parent chain marking ancestors changed; getBinarySize clears
 * the flag again.
 */
using System;
using System.Collections;
using System.Text;

using xyObjects;

namespace xyObjects {
	[Serializable]
	public partial class xyDictionaryImpl : Hashtable, xyDictionary {
		public const byte TYPE = 1;
	
		/// <summary>
		/// Last computed total size including the 7-byte header; getBinarySize refreshes it before
		/// writeBytes uses it.
		/// </summary>
		private int _binarySize;
		/// <summary>
		/// Stops setChanged from climbing past a dictionary already marked; getBinarySize and
		/// parsing set it back to false.
		/// </summary>
		private bool _changed;
		private xyObject _parent;
	
		public xyDictionaryImpl() {}
  
		public void clear() {
			base.Clear();
			setChanged();
		}

		/// <summary>
		/// Throws when length bytes starting at index would run past the array. Comparing index
		/// with bytes.Length - length avoids overflow of index + length: with a 10-byte array,
		/// index 4 and length 7 gives 4 &gt; 3 and throws. A negative length also throws.
		/// </summary>
		private static void checkRange(byte[] bytes, int index, int length) {
			if (index < 0 || length < 0 || index > bytes.Length - length) {
				throw new ArgumentException("Malformed xyDictionary data");
			}
		}

		/** 
		 * XyDictionary(byte[]) - read the object from the byte array
		 */
		public xyDictionaryImpl(byte[] bytes, int offset) {
			// The header needs 7 bytes: type, a little-endian 16-bit entry count at offset+1 and a
			// 32-bit length at offset+3. For count bytes 0x03 0x00 the loop below runs 6 times,
			// alternating key and value.
			checkRange(bytes, offset, 7);
			// read size
			int count = ((bytes[offset+2] & 0x00ff) << 8) | (bytes[offset+1] & 0x00ff);
		
			// read total size
			_binarySize = ((bytes[offset+6] & 0x00ff) << 24) |
						  ((bytes[offset+5] & 0x00ff) << 16) |
						  ((bytes[offset+4] & 0x00ff) <<  8) |
						   (bytes[offset+3] & 0x00ff) + 7;
						   
			// unchanged
			_changed = false;
		
			// read until end of array
			int currentIndex;
			currentIndex = offset + 7;
		
			// read key - value pair
			bool readingKey = true;
			// Carries the key read in one iteration to the value read in the next.
			string currentKey = null;
			// Each entry consumes two iterations: an even i reads a key and an odd i reads a
			// value, with readingKey toggled at the bottom.
			for (int i = 0; i < count * 2; i++) {
				checkRange(bytes, currentIndex, 1);
				byte type = bytes[currentIndex];
			
				if (readingKey) {
					// A key record is a marker byte, a 4-byte little-endian UTF-8 length, then the
					// bytes; the marker is read into type but not dispatched on. Key "ab" takes 1
					// + 4 + 2 = 7 bytes.
					checkRange(bytes, currentIndex, 5);
					int keySize =
						((bytes[currentIndex+4] & 0x00ff) << 24) |
						((bytes[currentIndex+3] & 0x00ff) << 16) |
						((bytes[currentIndex+2] & 0x00ff) <<  8) |
						 (bytes[currentIndex+1] & 0x00ff);
					// Validating the declared length before decoding turns a truncated record, or
					// a negative length from a set high bit, into an ArgumentException instead of
					// an out-of-range read.
					checkRange(bytes, currentIndex + 5, keySize);
                    currentKey = Encoding.UTF8.GetString(bytes, currentIndex + 5, keySize);
					currentIndex += keySize + 5;
				} else {
					xyObject currentObject = null;
					switch (type) {
						case xyDictionaryImpl.TYPE:
							// Nested dictionaries recurse through this same constructor; the
							// advance uses getBinarySize, which for a dictionary is recomputed
							// from its parsed entries rather than taken from its header.
							currentObject = new xyDictionaryImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyArrayImpl.TYPE:
							currentObject = new xyArrayImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyStringImpl.TYPE:
							currentObject = new xyStringImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyFloatImpl.TYPE:
							currentObject = new xyFloatImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyIntegerImpl.TYPE:
							currentObject = new xyIntegerImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyDoubleImpl.TYPE:
							currentObject = new xyDoubleImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyLongImpl.TYPE:
							currentObject = new xyLongImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyCharImpl.TYPE:
							currentObject = new xyCharImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyBooleanImpl.TYPE:
							currentObject = new xyBooleanImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyShortImpl.TYPE:
							currentObject = new xyShortImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyByteImpl.TYPE:
							currentObject = new xyByteImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyBinaryImpl.TYPE:
							currentObject = new xyBinaryImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						// An unrecognised type byte aborts the whole parse, including any
						// enclosing dictionary being built.
						default:
							System.Console.WriteLine("Unknown element type!");
							throw new ArgumentException("Unknown element type " + type);
					}
				
					// set parent to this dictionary
					currentObject.setParent(this);
				
					// store the object
					put(currentKey, currentObject);
				}
			
				readingKey = !readingKey;
			}
		}
	
		/// <summary>
		/// Allocates exactly getBinarySize bytes, which writeBytes then fills from offset 0.
		/// </summary>
		public byte[] getBytes() {
			byte[] bytes = new byte[getBinarySize()];
			writeBytes(bytes, 0);
			return bytes;
		}
	
		/// <summary>
		/// Parses a buffer whose dictionary header is at index 0 and adds the entries to whatever
		/// the table already holds. Count and total size come from BitConverter and so follow the
		/// machine's byte order, while key lengths use explicit little-endian shifts.
		/// </summary>
		public void setBytes(byte[] bytes) {
			// read size
			int count = BitConverter.ToInt16(bytes, 1);
		
			// read total size
			_binarySize = BitConverter.ToInt32(bytes, 3);
		
			// unchanged
			_changed = false;
		
			// read until end of array
			int currentIndex;
			currentIndex = 7;
		
			// read key - value pair
			bool readingKey = true;
			string currentKey = null;
			for (int i = 0; i < count * 2; i++) {
				checkRange(bytes, currentIndex, 1);
				byte type = bytes[currentIndex];
			
				if (readingKey) {
					checkRange(bytes, currentIndex, 5);
					int keySize =
						((bytes[currentIndex+4] & 0x00ff) << 24) |
						((bytes[currentIndex+3] & 0x00ff) << 16) |
						((bytes[currentIndex+2] & 0x00ff) <<  8) |
						 (bytes[currentIndex+1] & 0x00ff);
					checkRange(bytes, currentIndex + 5, keySize);
                    currentKey = Encoding.UTF8.GetString(bytes, currentIndex+5, keySize);
					currentIndex += keySize + 5;
				} else {
					xyObject currentObject = null;
					switch (type) {
						case xyDictionaryImpl.TYPE:
							currentObject = new xyDictionaryImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyArrayImpl.TYPE:
							currentObject = new xyArrayImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyStringImpl.TYPE:
							currentObject = new xyStringImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyFloatImpl.TYPE:
							currentObject = new xyFloatImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyIntegerImpl.TYPE:
							currentObject = new xyIntegerImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyDoubleImpl.TYPE:
							currentObject = new xyDoubleImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyLongImpl.TYPE:
							currentObject = new xyLongImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyCharImpl.TYPE:
							currentObject = new xyCharImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyBooleanImpl.TYPE:
							currentObject = new xyBooleanImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyShortImpl.TYPE:
							currentObject = new xyShortImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyByteImpl.TYPE:
							currentObject = new xyByteImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						case xyBinaryImpl.TYPE:
							currentObject = new xyBinaryImpl(bytes, currentIndex);
							currentIndex += currentObject.getBinarySize();
							break;
						default:
							System.Console.WriteLine("Unknown element type!");
							throw new ArgumentException("Unknown element type " + type);
					}
				
					// set parent to this dictionary
					currentObject.setParent(this);
				
					// store the object
					put(currentKey, currentObject);
				}
			
				readingKey = !readingKey;
			}
		}
		
		/// <summary>
		/// A missing key yields null here and in the typed getters below; a stored value of another
		/// type makes their cast throw InvalidCastException.
		/// </summary>
		public xyObject getXyObject(string key) { return (xyObject)this[key]; }
	
		public xyDictionary getXyDictionary(string key) { return (xyDictionary)this[key]; }

		public xyArray getXyArray(string key) { return (xyArray)this[key]; }
	
		public xyString getXyString(string key) { return (xyString)this[key]; }
	
		public xyFloat getXyFloat(string key) { return (xyFloat)this[key]; }
	
		public xyInteger getXyInteger(string key) { return (xyInteger)this[key]; }
	
		public xyDouble getXyDouble(string key) { return (xyDouble)this[key]; }
	
		public xyLong getXyLong(string key) { return (xyLong)this[key]; }
	
		public xyChar getXyChar(string key) { return (xyChar)this[key]; }
	
		public xyBoolean getXyBoolean(string key) { return (xyBoolean)this[key]; }
	
		public xyShort getXyShort(string key) { return (xyShort)this[key]; }
	
		public xyByte getXyByte(string key) { return (xyByte)this[key]; }
	
		public xyBinary getXyBinary(string key) { return (xyBinary)this[key]; }

		/// <summary>
		/// These value getters call get() on the cast result, so a missing key throws
		/// NullReferenceException.
		/// </summary>
		public String getString(String key) { return ((xyString)this[key]).get(); }

		public float getFloat(String key) { return ((xyFloat)this[key]).get(); }

		public int getInteger(String key) { return ((xyInteger)this[key]).get(); }

		public double getDouble(String key) { return ((xyDouble)this[key]).get(); }

		public long getLong(String key) { return ((xyLong)this[key]).get(); }
	
		public char getChar(String key) { return ((xyChar)this[key]).get(); }
	
		public bool getBoolean(String key) { return ((xyBoolean)this[key]).get(); }

		public short getShort(String key) { return ((xyShort)this[key]).get(); }
	
		public byte getByte(String key) { return ((xyByte)this[key]).get(); }

		public byte[] getBinary(String key) { return ((xyBinary)this[key]).get(); }

		/// <summary>
		/// Sets the parent before storing, returns the previous value for the key or null, and
		/// marks the chain changed. A null key throws from the Hashtable indexer.
		/// </summary>
		public xyObject put(string key, xyObject o) {
			o.setParent(this);
			xyObject r = (xyObject)this[key];
			this[key] = o;
			setChanged();
			return r;
		}

		/// <summary>
		/// The primitive overloads wrap the value in the matching implementation and otherwise
		/// follow the same steps as put(string, xyObject).
		/// </summary>
		public xyObject put(string key, string s) {
			xyObject r = (xyObject)this[key];
			xyString value = new xyStringImpl(s);
			value.setParent(this);
			this[key] = value;
			setChanged();
			return r;
		}
	
		public xyObject put(string key, float f) {
			xyObject r = (xyObject)this[key];
			this[key] = new xyFloatImpl(f);
			((xyObject)this[key]).setParent(this);
			setChanged();
			return r;
		}

		public xyObject put(string key, int i) {
			xyObject r = (xyObject)this[key];
			this[key] = new xyIntegerImpl(i);
			((xyObject)this[key]).setParent(this);
			setChanged();
			return r;
		}

		public xyObject put(string key, double d) {
			xyObject r = (xyObject)this[key];
			this[key] = new xyDoubleImpl(d);
			((xyObject)this[key]).setParent(this);
			setChanged();
			return r;
		}

		public xyObject put(string key, long l) {
			xyObject r = (xyObject)this[key];
			this[key] = new xyLongImpl(l);
			((xyObject)this[key]).setParent(this);
			setChanged();
			return r;
		}
	
		public xyObject put(string key, char c) {
			xyObject r = (xyObject)this[key];
			this[key] = new xyCharImpl(c);
			((xyObject)this[key]).setParent(this);
			setChanged();
			return r;
		}
	
		public xyObject put(string key, bool b) {
			xyObject r = (xyObject)this[key];
			this[key] = new xyBooleanImpl(b);
			((xyObject)this[key]).setParent(this);
			setChanged();
			return r;
		}

		public xyObject put(string key, short s) {
			xyObject r = (xyObject)this[key];
			this[key] = new xyShortImpl(s);
			((xyObject)this[key]).setParent(this);
			setChanged();
			return r;
		}

		public xyObject put(string key, byte b) {
			xyObject r = (xyObject)this[key];
			this[key] = new xyByteImpl(b);
			((xyObject)this[key]).setParent(this);
			setChanged();
			return r;
		}

		public xyObject put(string key, byte[] bytes) {
			xyObject r = (xyObject)this[key];
			xyBinary value = new xyBinaryImpl(bytes);
			value.setParent(this);
			this[key] = value;
			setChanged();
			return r;
		}

		public bool containsKey(string key) {
			return base.ContainsKey(key);
		}
	
		/// <summary>
		/// Returns the removed value, or null if the key was absent.
		/// </summary>
		public xyObject remove(string key) {
			xyObject o = (xyObject)this[key];
			base.Remove(key);
			return o;
		}
	
		/// <summary>
		/// Key order follows Hashtable enumeration, which need not match insertion or file order;
		/// writeBytes uses the same Keys order.
		/// </summary>
		public string[] getKeys() {
			string[] keys = new String[size()];
			Keys.CopyTo(keys, 0);
			return keys;
		}

		public int size() {
			return Count;
		}
	
		/// <summary>
		/// Sums the 7-byte header, 5 plus the UTF-8 length for each key, and each value's own size:
		/// for {"ab": integer} that is 7 + 7 + 5 = 19. It also caches the result and clears
		/// _changed, so the next setChanged climbs the parent chain again.
		/// </summary>
		public int getBinarySize() {
			int currentSize = 7;
			foreach (string key in Keys) {
				currentSize += Encoding.UTF8.GetBytes(key).Length + 5;
				currentSize += ((xyObject)this[key]).getBinarySize();
			}
		
			_binarySize = currentSize;
			_changed = false;
		
			return currentSize;
		}
	
		public void setParent(xyObject parent) {
			_parent = parent;
		}
	
		public xyObject getParent() {
			return _parent;
		}

		/// <summary>
		/// Copies by serializing and parsing back, so nested values are new objects; the copy's
		/// parent is left unset.
		/// </summary>
		public xyObject deepCopy() {
			return new xyDictionaryImpl(getBytes(), 0);
		}

		/// <summary>
		/// Writes at offset the layout the byte constructor reads; bytes must have at least
		/// getBinarySize() bytes from offset. The stored body length is the total minus the 7-byte
		/// header, so the 19-byte example stores 12.
		/// </summary>
		public void writeBytes(byte[] bytes, int offset) {
			// refresh _binarySize;
			getBinarySize();
		
			// datatype
			bytes[offset] = xyDictionaryImpl.TYPE;
		
			// write size
			Array.Copy(BitConverter.GetBytes((Int16)size()), 0, bytes, offset+1, 2);
		
			// write total size
			int binarySize = _binarySize - 7;
			Array.Copy(BitConverter.GetBytes(binarySize), 0, bytes, offset+3, 4);
		
			// write data
			int currentOffset = offset + 7;
		
			foreach (string key in Keys) {
				// write key
				int keySize = Encoding.UTF8.GetBytes(key).Length;
				// Keys are marked with the string type byte, which the reader skips when reading a
				// key.
				bytes[currentOffset] = xyStringImpl.TYPE;
				Array.Copy(BitConverter.GetBytes(keySize), 0, bytes, currentOffset+1, 4);
                            
				byte[] keyBytes = Encoding.UTF8.GetBytes(key);
				Array.Copy(keyBytes, 0, bytes, currentOffset+5, keyBytes.Length);
				currentOffset += keySize + 5;
            
				// write value
				xyObject value = (xyObject)this[key];
				// The size is taken before writing, so the offset advance does not depend on which
				// branch wrote the value.
				int valueSize = value.getBinarySize();
				if (value is xyDictionaryImpl) {
					((xyDictionaryImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyArrayImpl) {
					((xyArrayImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyStringImpl) {
					((xyStringImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyFloatImpl) {
					((xyFloatImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyIntegerImpl) {
					((xyIntegerImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyDoubleImpl) {
					((xyDoubleImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyLongImpl) {
					((xyLongImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyCharImpl) {
					((xyCharImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyBooleanImpl) {
					((xyBooleanImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyShortImpl) {
					((xyShortImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyByteImpl) {
					((xyByteImpl)value).writeBytes(bytes, currentOffset);
				} else if (value is xyBinaryImpl) {
					((xyBinaryImpl)value).writeBytes(bytes, currentOffset);
				}
			
				currentOffset += valueSize;
			}
		}
	
		/// <summary>
		/// Marks this dictionary changed and recurses into a dictionary or array parent. A
		/// dictionary already marked stops the climb, so repeated puts cost one step until
		/// getBinarySize resets the flag.
		/// </summary>
		public void setChanged() {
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
		/// Equal when o is an xyDictionaryImpl with the same count and each key's value equals o's
		/// value under that key. A key absent from o gives null, and the equals of the value types
		/// shown returns false for null.
		/// </summary>
		public bool equals(xyObject o) {
		
			// if o is a xyDictionary and all of its members
			// have the same values as the members of this
			// object by equals then these objects are equal
		
			if (!(o is xyDictionaryImpl)) { return false; }
		
			// check if size is equal
			if (Count != ((xyDictionaryImpl)o).Count) { return false; }
		
			// check all fields if they are the same
			foreach (string name in Keys) {
				if (!((xyObject)this[name]).equals(
					(xyObject)((xyDictionaryImpl)o)[name])) {
					return false;
				}
			}
		
			// they are the same
		
			return true;
		}
	
		/// <summary>
		/// o as xyObject turns an object that is not an xyObject into null, which fails the type
		/// check in equals.
		/// </summary>
		public override bool Equals(object o) {
			return equals(o as xyObject);
		}
	}
}
