using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Melbenex.Tam.Registers.Esi {
	/// <summary>
	/// The object dictionary of an ESI (EtherCAT Slave Information) file: its Dictionary element,
	/// read by the schema's element names. Only the data types and objects are read.
	/// </summary>
	public sealed class EtherCATDict {
		EtherCATDict(XDocument document) {
			var dictionary = document.Root.DescendantsAndSelf().First(element => element.Name.LocalName == "Dictionary");
			Dictionary = new DictionaryType {
				DataTypes = Children(dictionary, "DataTypes", "DataType").Select(dataType => new DataTypeType {
					Name = Value(dataType, "Name"),
					Items = dataType.Elements().Where(element => element.Name.LocalName == "SubItem")
						.Select(subItem => (object)new SubItemType { Name = Value(subItem, "Name"), SubIdx = Value(subItem, "SubIdx") }).ToArray(),
				}).ToList(),
				Objects = Children(dictionary, "Objects", "Object").Select(entry => new ObjectType {
					Index = Value(entry, "Index"),
					Name = Value(entry, "Name"),
					Type = Value(entry, "Type"),
				}).ToList(),
			};
		}

		static IEnumerable<XElement> Children(XElement parent, string listName, string itemName) =>
			parent.Elements().Where(element => element.Name.LocalName == listName).Elements().Where(element => element.Name.LocalName == itemName);

		static string Value(XElement parent, string name) =>
			parent.Elements().FirstOrDefault(element => element.Name.LocalName == name)?.Value.Trim();

		/// <summary>Reads <c>#x</c> hexadecimal, such as #x6000, or decimal.</summary>
		internal static uint ParseIndex(string index) =>
			index.StartsWith("#x", StringComparison.OrdinalIgnoreCase)
				? uint.Parse(index.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
				: uint.Parse(index, CultureInfo.InvariantCulture);

		public DictionaryType Dictionary { get; }

		/// <summary>Reads an XML file whose root is, or holds, the Dictionary element.</summary>
		public static EtherCATDict Load(string path) => new EtherCATDict(XDocument.Load(path));

		/// <summary>Reads the GZip-compressed XML of a dictionary.</summary>
		public static EtherCATDict LoadFromBytes(byte[] compressed) {
			using (var stream = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
				return new EtherCATDict(XDocument.Load(stream));
		}
	}

	public sealed class DictionaryType {
		public IList<DataTypeType> DataTypes { get; set; }

		public IList<ObjectType> Objects { get; set; }
	}

	public sealed class DataTypeType {
		public string Name { get; set; }

		/// <summary>The data type's SubItem elements, as <see cref="SubItemType"/>.</summary>
		public object[] Items { get; set; }
	}

	public sealed class SubItemType {
		public string Name { get; set; }

		public string SubIdx { get; set; }

		public uint ParsedIndex => EtherCATDict.ParseIndex(SubIdx);
	}

	public sealed class ObjectType {
		/// <summary>Elements of an array object; a longer array is split into several objects.</summary>
		const int MaximalArrayLength = 255;

		public string Index { get; set; }

		public string Name { get; set; }

		public string Type { get; set; }

		public uint ParsedIndex => EtherCATDict.ParseIndex(Index);

		public string FullName => Name;

		/// <summary>
		/// For an array of the given length, the name ending of the object that holds the given
		/// element ("[k]" for the k-th segment of an array longer than one object, else empty) and
		/// the element's subindex; subindex 0 holds the count, so elements start at 1.
		/// </summary>
		public static string GetArraySegmentPostfix(int length, int element, out int subIndex) {
			subIndex = element % MaximalArrayLength + 1;
			return length > MaximalArrayLength ? "[" + element / MaximalArrayLength + "]" : string.Empty;
		}
	}
}
