/*
 * Tests how the compiler obtains register names from the ESI dictionary. One test renames an entry
 * in the XML dictionary beside the assembly and expects an internal compiler error at a source
 * position, with no listing written. The other deletes the XML file and the pdb, and embeds a
 * gzip-compressed copy of the dictionary in the assembly as a resource set. Compilation must then
 * succeed and produce the expected rld line.
 */
using System.IO;
using System.IO.Compression;
using System.Resources;
using System.Text;
using Mono.Cecil;
using Xunit;

namespace Melbenex.Tama.Compiler.Tests {
	public class RegisterTests {
		[Fact]
		public void ANameMissingFromTheDictionaryIsAnError() {
			var folder = Tamac.Example();
			var dictionary = Path.Combine(folder, "EsiDict.7.xml");
			// After the rename, the Command that the program uses has no matching entry in the
			// dictionary.
			File.WriteAllText(dictionary, File.ReadAllText(dictionary).Replace("<Name>Command</Name>", "<Name>Order</Name>"));
			var (exitCode, output) = Tamac.Run(folder, "Prog.dll");

			Assert.Equal(1, exitCode);
			Assert.Matches(@"Prog\.cs\(\d+,\d+\)\S*: error TAM0901: Internal compiler error: Command not found in ESI dictionary\.", output);
			Assert.Empty(Directory.GetFiles(folder, "*.asm"));
		}

		[Fact]
		public void ReadsTheCompressedDictionaryEmbeddedInTheLayoutsAssembly() {
			var folder = Tamac.Example();
			var compressed = new MemoryStream();
			// Disposing the GZipStream flushes the gzip trailer and closes the MemoryStream.
			// ToArray still works on the closed MemoryStream.
			using (var zip = new GZipStream(compressed, CompressionMode.Compress))
				zip.Write(File.ReadAllBytes(Path.Combine(folder, "EsiDict.7.xml")), 0, (int)new FileInfo(Path.Combine(folder, "EsiDict.7.xml")).Length);
			var resources = new MemoryStream();
			using (var writer = new ResourceWriter(resources))
				writer.AddResource("EsiDict_7", compressed.ToArray());
			// Reads the unmodified Prog.dll from the build output and writes the changed copy over
			// the one already in the test folder.
			using (var assembly = AssemblyDefinition.ReadAssembly(Path.Combine(Tamac.Bin, "Prog.dll"))) {
				// A resource that is not a resource set sits beside the real one, so the run also
				// covers such resources.
				assembly.MainModule.Resources.Add(new EmbeddedResource("Example.Readme.txt", ManifestResourceAttributes.Public, Encoding.ASCII.GetBytes("no resource set")));
				assembly.MainModule.Resources.Add(new EmbeddedResource("Example.Esi.resources", ManifestResourceAttributes.Public, resources.ToArray()));
				assembly.Write(Path.Combine(folder, "Prog.dll"));
			}
			// With the XML file gone, the dictionary can only come from the embedded resource.
			File.Delete(Path.Combine(folder, "EsiDict.7.xml"));
			File.Delete(Path.Combine(folder, "Prog.pdb"));
			var (exitCode, _) = Tamac.Run(folder, "Prog.dll");

			Assert.Equal(0, exitCode);
			Assert.Contains("rld       0x00601001", Tamac.Listing(folder));
		}
	}
}
