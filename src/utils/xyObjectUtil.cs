/*
 * Loads binary xyObject files into dictionary trees and renders such a tree as an XmlDocument.
 * deserialize reads a whole file through ReadFully and parses it from offset 0 as a dictionary,
 * and loadXYObjectFromSFD repeats that for each .sfd file in a folder. getDocument walks the tree
 * recursively through addXyObject, which hands dictionaries and arrays to helpers that create an
 * element with basicAddxyObject and then recurse into its children, while any other value becomes
 * a text element. Each created node, and the document itself, is recorded in the caller's userData
 * map so getXyObject can map an XML node back to its object.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using xyObjects;

namespace xyObjects.utils {
	public class xyObjectUtil {
	
		public static string ROOT_NAME = "xyObject";
	
		public static xyObject deserialize(string aFilename) {
			// load xyObject file
			using FileStream fs = new FileStream(aFilename, FileMode.Open);
			// Passing -1 makes ReadFully start with its default buffer; the bytes are then parsed
			// from offset 0, so the file must begin with a dictionary header.
			byte[] byteObject = ReadFully(fs, -1);
        
			return new xyDictionaryImpl(byteObject, 0);
		}

		/// <summary>
		/// Reads to end of stream into an exactly sized array. With initialLength 4 and a 5-byte
		/// stream, the first Read fills 4 bytes, the probe byte is the fifth, the buffer doubles to
		/// 8 and read becomes 5; the next Read returns 0 and the array is trimmed to 5. An empty
		/// stream yields a zero-length array.
		/// </summary>
		public static byte[] ReadFully(Stream stream, int initialLength) {
			// If we've been passed an unhelpful initial length, just
			// use 32K.
			if (initialLength < 1) {
				initialLength = 32768;
			}

			byte[] buffer = new byte[initialLength];
			int read=0;

			int chunk;
			while ( (chunk = stream.Read(buffer, read, buffer.Length-read)) > 0) {
				read += chunk;

				// If we've reached the end of our buffer, check to see if there's
				// any more information
				if (read == buffer.Length) {
					// Probing a single byte tells a full buffer at end of stream apart from more
					// data, so an exactly sized stream is returned without growing the buffer.
					int nextByte = stream.ReadByte();

					// End of stream? If so, we're done
					if (nextByte==-1) {
						return buffer;
					}

					// Nope. Resize the buffer, put in the byte we've just
					// read, and continue
					byte[] newBuffer = new byte[buffer.Length*2];
					Array.Copy(buffer, newBuffer, buffer.Length);
					newBuffer[read] = (byte)nextByte;
					buffer = newBuffer;
					read++;
				}
			}
			Array.Resize(ref buffer, read);
			return buffer;
		}
	
		public static XmlDocument getDocument(xyObject anXYObject,
			string aRootName, Dictionary<XmlNode, xyObject> userData) {
		
			XmlDocument doc = new XmlDocument();
		
			// Add throws on a key already present, so the same userData map cannot be reused for
			// an overlapping node.
			userData.Add(doc, anXYObject);
		
			addXyObject (anXYObject, doc, aRootName, userData);
		
			return doc;
		}

		public static XmlDocument getDocument(xyObject anXYObject,
			Dictionary<XmlNode, xyObject> userData) {
			return getDocument(anXYObject, ROOT_NAME, userData);
		}
	
		public static xyObject getXyObject(XmlNode aNode,
			Dictionary<XmlNode, xyObject> userData) {
		
			// Throws KeyNotFoundException for a node that getDocument did not record in this map.
			return userData[aNode];
		}
	

		public static xyDictionary[] loadXYObjectFromSFD(string aPath) {
			List<xyDictionary> vec = new List<xyDictionary>();
			string[] files = Directory.GetFiles(aPath, "*.sfd");
			foreach (string filename in files) {
				xyDictionary xyObj =
					(xyDictionary) deserialize(filename);
				vec.Add(xyObj);
			}   
			return vec.ToArray();
		}
	
		private static bool isPrimitive(xyObject anObject) {
			return (!(anObject is xyDictionary) && !(anObject is xyArray));
		}
	
		private static void addXyObject(xyObject anXYObject, XmlNode element,
			string aNodeName, Dictionary<XmlNode, xyObject> userData) {
		
			XmlDocument doc = element is XmlDocument ? (XmlDocument)element : element.OwnerDocument;

			if (isPrimitive(anXYObject)) {
				string s = "" + anXYObject;
			
				XmlElement current = doc.CreateElement(aNodeName);
				current.InnerText = s;
			
				userData.Add(current, anXYObject);
			
				element.AppendChild(current);
			} else if (anXYObject is xyDictionary) {
				addXyDictionary((xyDictionary)anXYObject, element, aNodeName, userData);
			} else if (anXYObject is xyArray) {
				addXyArray((xyArray)anXYObject, element, aNodeName, userData);
			}
		}
	
		private static void addXyDictionary(xyDictionary dictionary,
			XmlNode aNode, string aNodeName, Dictionary<XmlNode, xyObject> userData) {
		
			XmlElement currentNode = basicAddxyObject(dictionary, aNode, aNodeName, userData);
		
			string[] keys = dictionary.getKeys();
		
			foreach (string key in keys) {
				// Keys become element names, so CreateElement throws for a key that is not a valid
				// XML name.
				addXyObject(dictionary.getXyObject(key), currentNode, key, userData);
			}
		}

		private static void addXyArray(xyArray array, XmlNode aNode, string aNodeName,
			Dictionary<XmlNode, xyObject> userData) {
		
			XmlElement currentNode = basicAddxyObject(array, aNode, aNodeName, userData);
		
			for (int i = 0; i < array.size(); i++) {
				// Every array element is named value, so only document order reflects the index.
				addXyObject(array.getXyObject(i), currentNode, "value", userData);
			}
		}
	
		private static XmlElement basicAddxyObject(xyObject anObject, XmlNode aNode,
			string aNodeName, Dictionary<XmlNode, xyObject> userData) {
		
			XmlDocument doc;
		
			if (aNode is XmlDocument) {
				doc = (XmlDocument)aNode;
			} else {
				doc = aNode.OwnerDocument;
			}
            
			XmlElement current = doc.CreateElement(aNodeName);
			userData.Add(current, anObject);
		
			aNode.AppendChild(current);
		
			return current;
		}
	
	}
}
