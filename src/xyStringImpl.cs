/*
 * Keeps a string as its UTF-8 bytes and reads and writes it as one record: a type byte of 3, a
 * four-byte length in BitConverter's machine byte order, then the bytes, so a record takes the
 * byte count plus 5. The byte-array constructor and setBytes both parse through readLength, and
 * deepCopy round-trips through getBytes and that constructor. Any change through set or setBytes
 * calls setChanged, which flags this object and passes the flag up to a parent dictionary or array
 * given through setParent.
 */
using System;
using System.Text;

namespace xyObjects
{
    /// <summary>
    /// An xyString implementation. For more information, refer to the xyString interface.
    /// </summary>
    [Serializable]
    public class xyStringImpl : xyString
    {
        public const byte TYPE = 3;

        private byte[] _data;
        private xyObject _parent;
        private bool _changed;

        /// <summary>
        /// Default constructor, constructs an empty string.
        /// </summary>
        public xyStringImpl()
        {
            _data = new byte[0];
        }

        public xyStringImpl(string str)
        {
            _data = Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// Parses a record starting at offset; the type byte there is skipped, not checked, and the
        /// length comes from readLength.
        /// </summary>
        public xyStringImpl(byte[] bytes, int offset)
        {
            int dataLength = readLength(bytes, offset);

            _data = new byte[dataLength];
            if (dataLength > 0)
            {
                Array.Copy(bytes, offset + 5, _data, 0, dataLength);
            }
            else
            {
                _data = new byte[0];
            }
        }

        public byte[] getBytes()
        {
            byte[] bytes = new byte[_data.Length + 5];

            writeBytes(bytes, 0);

            return bytes;
        }

        public void setBytes(byte[] bytes)
        {
            int length = readLength(bytes, 0);

            _data = new byte[length];
            if (length > 0)
            {
                Array.Copy(bytes, 5, _data, 0, length);
            }
            else
            {
                _data = new byte[0];
            }

            setChanged();
        }

        public int getBinarySize()
        {
            return _data.Length + 5;
        }

        /// <summary>
        /// Reads the length stored after the type byte and rejects any value that would run past
        /// the array, for example a 12-byte array read at offset 2 allows at most 12 - 2 - 5 = 5
        /// data bytes.
        /// </summary>
        private static int readLength(byte[] bytes, int offset)
        {
            int length = BitConverter.ToInt32(bytes, offset + 1);
            if (length < 0 || length > bytes.Length - offset - 5)
            {
                throw new ArgumentException("Length prefix exceeds the available data.");
            }
            return length;
        }

        public string get()
        {
            return Encoding.UTF8.GetString(_data);
        }

        public void set(string str)
        {
            _data = Encoding.UTF8.GetBytes(str);
            setChanged();
        }

        /// <summary>
        /// Writes the bytes of the xyString to given byte array, starting at an offset.
        /// </summary>
        /// <param name="bytes"> The byte array to write to. </param>
        /// <param name="offset"> The offset in the byte array to start writing. </param>
        public void writeBytes(byte[] bytes, int offset)
        {
            // The caller must supply at least getBinarySize() bytes from offset, or Array.Copy
            // throws; for "hé", which UTF-8 encodes as 3 bytes, that is 8.
            int length = _data.Length;

            bytes[offset] = TYPE;

            Array.Copy(BitConverter.GetBytes(length), 0, bytes, offset + 1, 4);

            Array.Copy(_data, 0, bytes, offset + 5, length);
        }

        public void setChanged()
        {
            // Only the first change is passed up, so later edits don't walk the parent chain
            // again, and a parent that is neither a dictionary nor an array is not told.
            if (!_changed)
            {
                _changed = true;

                if (_parent is xyDictionaryImpl)
                {
                    ((xyDictionaryImpl)_parent).setChanged();

                }
                else if (_parent is xyArrayImpl)
                {
                    ((xyArrayImpl)_parent).setChanged();
                }
            }
        }

        public xyObject getParent()
        {
            return _parent;
        }

        public xyObject deepCopy()
        {
            return new xyStringImpl(getBytes(), 0);
        }

        public void setParent(xyObject parent)
        {
            this._parent = parent;
        }

        public override string ToString()
        {
            return Encoding.UTF8.GetString(_data);
        }

        public bool equals(xyObject o)
        {
            if (!(o is xyStringImpl))
            {
                return false;
            }

            // Compares the decoded strings ordinally, and a null or non-string argument gives
            // false, which is also what Equals(object) returns for anything that is not an
            // xyObject.
            return get().Equals(((xyStringImpl)o).get());
        }

        public override bool Equals(object o)
        {
            return equals(o as xyObject);
        }
    }
}
