/*
 * xUnit tests for the xyObjects library. tree() builds one dictionary holding every kind of value,
 * and most tests start from it. The tests check typed access, round trips through getBytes and the
 * byte-reading constructors, the exact record bytes, deep copies and equality, refusal of
 * malformed records, parent links and change marks, reading .sfd files from a folder, and the XML
 * view with its node-to-object map. Each test builds its own objects. Only filesAreRead touches
 * disk, in a random temp folder that its finally block deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using xyObjects;
using xyObjects.utils;
using Xunit;

namespace xyObjects.Tests {
	// One test for each use of the library, then the record format and the malformed records.
	public class xyObjectsTests {

		// every kind of value, an empty dictionary, and an array holding a dictionary
		static xyDictionaryImpl tree() {
			// The tree holds a non-ASCII string, one value of each primitive kind, binary data, an
			// empty nested dictionary, and an array that contains a dictionary: 12 keys in all.
			xyDictionaryImpl d = new xyDictionaryImpl();
			d.put("s", "hé");
			d.put("f", 1.5f);
			d.put("i", -3);
			d.put("d", 2.25);
			d.put("l", 1L << 40);
			d.put("c", 'Z');
			d.put("b", true);
			d.put("sh", (short)-2);
			d.put("by", (byte)200);
			d.put("bin", new byte[] { 0, 9, 255 });
			d.put("sub", new xyDictionaryImpl());
			xyArrayImpl a = new xyArrayImpl();
			a.add("x");
			a.add(7);
			a.add(new byte[] { 4 });
			xyDictionaryImpl inner = new xyDictionaryImpl();
			inner.put("k", 5L);
			a.add(inner);
			d.put("arr", a);
			return d;
		}

		static bool changed(object o) {
			// This reads the non-public instance field _changed through reflection, so it only
			// works on types that declare a field with that name.
			return (bool)o.GetType().GetField("_changed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		[Fact]
		public void dictionaryOfValues() {
			xyDictionaryImpl d = tree();
			Assert.Equal("hé", d.getString("s"));
			Assert.Equal("hé", d.getXyString("s").get());
			Assert.Equal(1.5f, d.getFloat("f"));
			Assert.Equal(1.5f, d.getXyFloat("f").get());
			Assert.Equal(-3, d.getInteger("i"));
			Assert.Equal(-3, d.getXyInteger("i").get());
			Assert.Equal(2.25, d.getDouble("d"));
			Assert.Equal(2.25, d.getXyDouble("d").get());
			Assert.Equal(1L << 40, d.getLong("l"));
			Assert.Equal(1L << 40, d.getXyLong("l").get());
			Assert.Equal('Z', d.getChar("c"));
			Assert.Equal('Z', d.getXyChar("c").get());
			Assert.True(d.getBoolean("b"));
			Assert.True(d.getXyBoolean("b").get());
			Assert.Equal(-2, d.getShort("sh"));
			Assert.Equal(-2, d.getXyShort("sh").get());
			Assert.Equal(200, d.getByte("by"));
			Assert.Equal(200, d.getXyByte("by").get());
			Assert.Equal(new byte[] { 0, 9, 255 }, d.getBinary("bin"));
			Assert.Equal(new byte[] { 0, 9, 255 }, d.getXyBinary("bin").get());
			Assert.Equal(0, d.getXyDictionary("sub").getKeys().Length);
			Assert.Equal(4, d.getXyArray("arr").size());

			// put returns the value it replaced, and Assert.Equal compares it through the
			// overridden Equals.
			Assert.Equal(new xyStringImpl("hé"), d.put("s", "new"));
			Assert.True(d.containsKey("i"));
			Assert.Equal(new xyIntegerImpl(-3), d.remove("i"));
			Assert.False(d.containsKey("i"));
			// The key order is not relied on; the keys are sorted ordinally first. Removing "i"
			// leaves 11 of the 12 keys.
			Assert.Equal(new[] { "arr", "b", "bin", "by", "c", "d", "f", "l", "s", "sh", "sub" },
				d.getKeys().OrderBy(k => k, StringComparer.Ordinal));
			Assert.Equal(11, d.size());
			d.clear();
			Assert.Empty(d.getKeys());
		}

		[Fact]
		public void arrayOfValues() {
			xyArrayImpl a = new xyArrayImpl();
			// Each add returns the index it was given, counting from 0.
			Assert.Equal(0, a.add("s"));
			Assert.Equal(1, a.add(1.5f));
			Assert.Equal(2, a.add(3));
			Assert.Equal(3, a.add(2.25));
			Assert.Equal(4, a.add(9L));
			Assert.Equal(5, a.add('c'));
			Assert.Equal(6, a.add(true));
			Assert.Equal(7, a.add((short)4));
			Assert.Equal(8, a.add((byte)5));
			Assert.Equal(9, a.add(new byte[] { 1 }));
			Assert.Equal(10, a.add(new xyArrayImpl()));
			Assert.Equal("s", a.getString(0));
			Assert.Equal("s", a.getXyString(0).get());
			Assert.Equal(1.5f, a.getFloat(1));
			Assert.Equal(1.5f, a.getXyFloat(1).get());
			Assert.Equal(3, a.getInteger(2));
			Assert.Equal(3, a.getXyInteger(2).get());
			Assert.Equal(2.25, a.getDouble(3));
			Assert.Equal(2.25, a.getXyDouble(3).get());
			Assert.Equal(9L, a.getLong(4));
			Assert.Equal(9L, a.getXyLong(4).get());
			Assert.Equal('c', a.getChar(5));
			Assert.Equal('c', a.getXyChar(5).get());
			Assert.True(a.getBoolean(6));
			Assert.True(a.getXyBoolean(6).get());
			Assert.Equal(4, a.getShort(7));
			Assert.Equal(4, a.getXyShort(7).get());
			Assert.Equal(5, a.getByte(8));
			Assert.Equal(5, a.getXyByte(8).get());
			Assert.Equal(new byte[] { 1 }, a.getBinary(9));
			Assert.Equal(new byte[] { 1 }, a.getXyBinary(9).get());
			Assert.Equal(0, a.getXyArray(10).size());

			// set returns the old element, and the replacement is read back at the same index.
			Assert.Equal(new xyIntegerImpl(3), a.set(2, new xyIntegerImpl(30)));
			Assert.Equal(30, a.getInteger(2));
			a.insert(0, new xyStringImpl("first"));
			// The insert at 0 moved 30 from index 2 to 3. indexOf finds it through value equality.
			Assert.Equal(3, a.indexOf(new xyIntegerImpl(30)));
			a.remove(new xyIntegerImpl(30));
			Assert.Equal(-1, a.indexOf(new xyIntegerImpl(30)));
			// 11 elements, plus the insert, minus the removed 30, minus index 0, leaves 10.
			// Enumeration then yields xyObjects in order.
			a.remove(0);
			Assert.Equal(10, a.size());
			List<string> seen = new List<string>();
			foreach (xyObject o in a) {
				seen.Add(o.ToString());
			}
			Assert.Equal(new[] { "s", "1.5", "2.25", "9" }, seen.Take(4));
			Assert.Equal(10, seen.Count);
		}

		[Fact]
		public void binaryRecordsReadBackEqual() {
			xyDictionaryImpl d = tree();
			byte[] bytes = d.getBytes();
			// The size computed ahead of writing matches the bytes actually written.
			Assert.Equal(bytes.Length, d.getBinarySize());

			// read at an offset by the constructor, and by setBytes
			byte[] shifted = new byte[bytes.Length + 3];
			// The record is placed 3 bytes into a larger buffer to prove that reading honours the
			// offset.
			Array.Copy(bytes, 0, shifted, 3, bytes.Length);
			xyDictionaryImpl read = new xyDictionaryImpl(shifted, 3);
			Assert.True(read.equals(d));
			xyDictionaryImpl set = new xyDictionaryImpl();
			set.setBytes(bytes);
			Assert.True(set.equals(d));

			Assert.Equal(1L << 40, read.getLong("l"));
			Assert.True(read.getBoolean("b"));
			Assert.Equal(-2, read.getShort("sh"));
			Assert.Equal(200, read.getByte("by"));
			Assert.Equal(new byte[] { 0, 9, 255 }, read.getBinary("bin"));
			xyArray arr = read.getXyArray("arr");
			Assert.Equal("x", arr.getString(0));
			Assert.Equal(7, arr.getInteger(1));
			Assert.Equal(new byte[] { 4 }, arr.getBinary(2));
			Assert.Equal(5L, arr.getXyDictionary(3).getLong("k"));

			// The array already holds 1. setBytes clears it first, so the result equals arr
			// exactly.
			xyArrayImpl array = new xyArrayImpl();
			array.add(1);
			array.setBytes(arr.getBytes());
			Assert.True(array.equals(arr));
		}

		[Fact]
		public void recordsFollowTheFormat() {
			// The expected bytes are little-endian, matching BitConverter on such a host; for
			// example 0x102 is written as 2, 1.
			Assert.Equal(new byte[] { 7, 1, 0, 0, 0, 0, 0, 0, 0 }, new xyLongImpl(1).getBytes());
			Assert.Equal(new byte[] { 9, 1 }, new xyBooleanImpl(true).getBytes());
			Assert.Equal(new byte[] { 10, 2, 1 }, new xyShortImpl(0x102).getBytes());
			Assert.Equal(new byte[] { 11, 200 }, new xyByteImpl(200).getBytes());
			Assert.Equal(new byte[] { 12, 2, 0, 0, 0, 8, 9 }, new xyBinaryImpl(new byte[] { 8, 9 }).getBytes());

			xyArrayImpl a = new xyArrayImpl();
			a.add(true);
			a.add((byte)3);
			// Type 2, count 2,0, size 4,0,0,0, then the boolean record 9,1 and the byte record
			// 11,3.
			Assert.Equal(new byte[] { 2, 2, 0, 4, 0, 0, 0, 9, 1, 11, 3 }, a.getBytes());
			xyDictionaryImpl d = new xyDictionaryImpl();
			d.put("k", a);
			// The size is 17, which is the 6-byte key record 3,1,0,0,0,'k' plus the 11-byte array
			// record.
			Assert.Equal(new byte[] { 1, 1, 0, 17, 0, 0, 0, 3, 1, 0, 0, 0, (byte)'k' }.Concat(a.getBytes()), d.getBytes());
		}

		[Fact]
		public void deepCopyAndEquality() {
			xyDictionaryImpl d = tree();
			xyDictionaryImpl copy = (xyDictionaryImpl)d.deepCopy();
			Assert.True(copy.equals(d));
			Assert.True(d.Equals(copy));
			// The nested array is a different object, so changing the copy's inner dictionary
			// leaves the original's value at 5.
			Assert.NotSame(d.getXyArray("arr"), copy.getXyArray("arr"));
			copy.getXyArray("arr").getXyDictionary(3).put("k", 6L);
			Assert.False(d.equals(copy));
			Assert.Equal(5L, d.getXyArray("arr").getXyDictionary(3).getLong("k"));

			xyArrayImpl a = new xyArrayImpl();
			a.add(1);
			a.add(2);
			xyArrayImpl reversed = new xyArrayImpl();
			reversed.add(2);
			reversed.add(1);
			Assert.False(a.equals(reversed));
			Assert.True(a.equals(a.deepCopy()));
			// Values of different kinds are unequal even when the numbers match.
			Assert.False(new xyIntegerImpl(1).equals(new xyLongImpl(1)));
			Assert.False(new xyBinaryImpl(new byte[] { 1 }).Equals(new xyBinaryImpl(new byte[] { 2 })));
			Assert.True(new xyBinaryImpl(new byte[] { 1 }).Equals(new xyBinaryImpl(new byte[] { 1 }).deepCopy()));
		}

		[Fact]
		public void malformedRecordsAreRefused() {
			// every truncation of a tree holding each kind
			byte[] bytes = tree().getBytes();
			// Every proper prefix, from 0 bytes up to one short, must throw. ThrowsAny also
			// accepts subclasses such as ArgumentOutOfRangeException.
			for (int length = 0; length < bytes.Length; length++) {
				byte[] truncated = bytes.Take(length).ToArray();
				Assert.ThrowsAny<ArgumentException>(() => new xyDictionaryImpl(truncated, 0));
			}
			// an unknown type byte, in a dictionary and in an array
			Assert.ThrowsAny<ArgumentException>(() => new xyDictionaryImpl(new byte[] { 1, 1, 0, 7, 0, 0, 0, 3, 1, 0, 0, 0, 97, 99 }, 0));
			// This array holds one element whose type byte, 99, is unknown.
			Assert.ThrowsAny<ArgumentException>(() => new xyArrayImpl(new byte[] { 2, 1, 0, 1, 0, 0, 0, 99 }, 0));
			// This record ends right after the byte element's type byte, so reading its value goes
			// past the array.
			Assert.ThrowsAny<ArgumentException>(() => new xyArrayImpl(new byte[] { 2, 1, 0, 2, 0, 0, 0, 11 }, 0));
			// a length that runs past the end
			Assert.ThrowsAny<ArgumentException>(() => new xyStringImpl(new byte[] { 3, 2, 0, 0, 0, 1 }, 0));
			// The length prefix is 2, but only 6-0-5 = 1 byte follows it.
			Assert.ThrowsAny<ArgumentException>(() => new xyBinaryImpl(new byte[] { 12, 2, 0, 0, 0, 1 }, 0));
			// All four bytes set to 255 read as a length of -1, which fails the length < 0 test.
			Assert.ThrowsAny<ArgumentException>(() => new xyBinaryImpl().setBytes(new byte[] { 12, 255, 255, 255, 255 }));
		}

		[Fact]
		public void parentLinksAndChangeMarks() {
			// The tree is read from bytes here, so the parent links under test are the ones
			// readBytes set.
			xyDictionaryImpl read = new xyDictionaryImpl(tree().getBytes(), 0);
			xyArray arr = read.getXyArray("arr");
			Assert.Same(read, arr.getParent());
			Assert.Same(read, read.getXyString("s").getParent());
			Assert.Same(arr, arr.getXyInteger(1).getParent());
			Assert.Same(arr, arr.getXyDictionary(3).getParent());

			xyDictionaryImpl d = new xyDictionaryImpl();
			d.put("i", 1);
			d.put("b", new byte[] { 1 });
			Assert.Same(d, d.getXyInteger("i").getParent());
			Assert.Same(d, d.getXyBinary("b").getParent());
			xyArrayImpl a = new xyArrayImpl();
			a.add(2);
			a.insert(0, new xyStringImpl("x"));
			a.set(1, new xyLongImpl(3));
			Assert.Same(a, a.getXyString(0).getParent());
			Assert.Same(a, a.getXyLong(1).getParent());

			// writing clears the marks; a change anywhere below marks each container up to the root
			read.getBinarySize();
			Assert.False(changed(read));
			arr.getXyDictionary(3).put("k", 6L);
			Assert.True(changed(arr));
			Assert.True(changed(read));
			read.getBinarySize();
			arr.getXyString(0).set("y");
			Assert.True(changed(read));
			read.getBinarySize();
			((xyBinary)arr.getXyObject(2)).set(new byte[0]);
			Assert.True(changed(read));
			read.getBinarySize();
			arr.set(1, new xyIntegerImpl(8));
			Assert.True(changed(read));
		}

		[Fact]
		public void filesAreRead() {
			// A random temp folder keeps test runs apart. The finally block deletes it even if an
			// assertion fails.
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			try {
				xyDictionaryImpl first = tree();
				xyDictionaryImpl second = new xyDictionaryImpl();
				second.put("n", 1);
				File.WriteAllBytes(Path.Combine(folder, "first.sfd"), first.getBytes());
				File.WriteAllBytes(Path.Combine(folder, "second.sfd"), second.getBytes());
				// A file without the .sfd extension is not counted, so exactly 2 dictionaries come
				// back.
				File.WriteAllText(Path.Combine(folder, "other.txt"), "not a record");

				Assert.True(first.equals(xyObjectUtil.deserialize(Path.Combine(folder, "first.sfd"))));
				// the file is let go once read
				new FileStream(Path.Combine(folder, "first.sfd"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
				xyDictionary[] all = xyObjectUtil.loadXYObjectFromSFD(folder);
				Assert.Equal(2, all.Length);
				Assert.Contains(all, o => o.equals(first));
				Assert.Contains(all, o => o.equals(second));
			} finally {
				Directory.Delete(folder, true);
			}

			// the whole stream and no more, whatever length is guessed first
			byte[] data = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
			// The first length guess is below, equal to and non-positive against the 100-byte
			// stream, and each call must return exactly the stream's bytes.
			Assert.Equal(data, xyObjectUtil.ReadFully(new MemoryStream(data), 7));
			Assert.Equal(data, xyObjectUtil.ReadFully(new MemoryStream(data), 100));
			Assert.Equal(data, xyObjectUtil.ReadFully(new MemoryStream(data), -1));
		}

		[Fact]
		public void xmlViewOfATree() {
			xyDictionaryImpl d = new xyDictionaryImpl();
			d.put("name", "x");
			d.put("n", 3);
			xyArrayImpl a = new xyArrayImpl();
			a.add(true);
			a.add(new byte[] { 1, 2, 3 });
			d.put("list", a);

			Dictionary<XmlNode, xyObject> userData = new Dictionary<XmlNode, xyObject>();
			// userData is filled with the XML node created for each object, so nodes can be mapped
			// back to objects.
			XmlDocument doc = xyObjectUtil.getDocument(d, "root", userData);
			Assert.Equal("x", doc.SelectSingleNode("/root/name").InnerText);
			Assert.Equal("3", doc.SelectSingleNode("/root/n").InnerText);
			XmlNodeList values = doc.SelectNodes("/root/list/value");
			// Array elements appear as value elements. The boolean shows as "True", and the binary
			// shows as the Base64 text of 1, 2, 3.
			Assert.Equal(new[] { "True", "AQID" }, values.Cast<XmlNode>().Select(n => n.InnerText));
			// Both the document and its root element map back to the dictionary itself.
			Assert.Same(d, xyObjectUtil.getXyObject(doc, userData));
			Assert.Same(d, xyObjectUtil.getXyObject(doc.DocumentElement, userData));
			Assert.Same(a, xyObjectUtil.getXyObject(values[0].ParentNode, userData));
			Assert.Same(a.getXyObject(1), xyObjectUtil.getXyObject(values[1], userData));
			// Without a root name, the root element is named xyObject.
			Assert.Equal("xyObject", xyObjectUtil.getDocument(d, new Dictionary<XmlNode, xyObject>()).DocumentElement.Name);
		}

		[Fact]
		public void xmlViewOfAValue() {
			xyStringImpl hi = new xyStringImpl("hi");
			Dictionary<XmlNode, xyObject> userData = new Dictionary<XmlNode, xyObject>();
			XmlDocument doc = xyObjectUtil.getDocument(hi, "note", userData);
			// A single value becomes the root element's text, with no value elements.
			Assert.Equal("<note>hi</note>", doc.OuterXml);
			Assert.Same(hi, xyObjectUtil.getXyObject(doc, userData));
			Assert.Same(hi, xyObjectUtil.getXyObject(doc.DocumentElement, userData));
		}
	}
}
