using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using xyObjects;
using xyObjects.utils;

// Writes a dictionary holding a value of every kind and a nested array to an .sfd file in the
// folder given on the command line, reads the folder back and prints the XML view of what it read.
class Program {
	static void Main(string[] args) {
		if (args.Length < 1) {
			Console.Error.WriteLine("usage: dotnet run --project example -- FOLDER");
			return;
		}
		string folder = args[0];
		Directory.CreateDirectory(folder);

		xyDictionary dictionary = new xyDictionaryImpl();
		dictionary.put("name", "xyObjects");
		dictionary.put("ratio", 0.5f);
		dictionary.put("count", 42);
		dictionary.put("pi", 3.14159);
		dictionary.put("big", 9000000000L);
		dictionary.put("letter", 'x');
		dictionary.put("enabled", true);
		dictionary.put("small", (short)-7);
		dictionary.put("flags", (byte)255);
		dictionary.put("blob", new byte[] { 1, 2, 3 });
		xyArray list = new xyArrayImpl();
		list.add("first");
		list.add(2);
		dictionary.put("list", list);

		File.WriteAllBytes(Path.Combine(folder, "example.sfd"), dictionary.getBytes());

		foreach (xyDictionary read in xyObjectUtil.loadXYObjectFromSFD(folder)) {
			XmlDocument doc = xyObjectUtil.getDocument(read, new Dictionary<XmlNode, xyObject>());
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
			using (XmlWriter writer = XmlWriter.Create(Console.Out, settings)) {
				doc.Save(writer);
			}
			Console.WriteLine();
		}
	}
}
