/*
 * Runs the compiler on a prebuilt faulty assembly and on inputs that are not loadable assemblies.
 * Each run must end with exit code 1, print the expected error codes and write no output files.
 * The error positions expected for Faulty.dll come from markers at line ends in its source file in
 * the build output, so the test holds no fixed line numbers.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Cecil;
using Xunit;

namespace Melbenex.Tama.Compiler.Tests {
	public class FaultTests {
		[Fact]
		public void ReportsEachFaultAtItsSourcePositionAndWritesNothing() {
			var folder = Tamac.FolderWith("Faulty.dll", "Faulty.pdb", "Tama.dll");
			var (exitCode, output) = Tamac.Run(folder, "Faulty.dll");

			Assert.Equal(1, exitCode);
			var lines = File.ReadAllLines(Path.Combine(Tamac.Bin, "Sources", "Faulty.cs"));
			for (var line = 0; line < lines.Length; line++) {
				// A source line ending in a marker such as "// TAM0002" expects an error with that
				// code on that line. The loop index is zero-based, so index 7 expects
				// "Faulty.cs(8,".
				var marker = Regex.Match(lines[line], @"// TAM(\d{4})$");
				if (marker.Success)
					Assert.Matches(@"Faulty\.cs\(" + (line + 1) + @",\d+\)\S*: error TAM" + marker.Groups[1].Value + ": ", output);
			}
			// (?m) lets ^ match at each line start, so one TAM0109 error must be reported against
			// the assembly itself, with no source position.
			Assert.Matches(@"(?m)^Faulty\.dll: error TAM0109: ", output);
			Assert.Equal(3, Regex.Matches(output, "error TAM0109: ").Count);
			Assert.DoesNotContain("Unhandled Exception", output);
			// No .asm listing or .tama file may exist once errors were reported.
			Assert.Empty(Directory.GetFiles(folder, "*.asm").Concat(Directory.GetFiles(folder, "*.tama")));
		}

		[Fact]
		public void ReportsAMissingFileOrOneThatIsNoAssembly() {
			var folder = Tamac.NewFolder();
			File.WriteAllText(Path.Combine(folder, "Text.dll"), "no assembly");
			// A NetModule carries no assembly manifest, so this is valid metadata that must still
			// be rejected as no assembly.
			using (var module = ModuleDefinition.CreateModule("Module", ModuleKind.NetModule))
				module.Write(Path.Combine(folder, "Module.dll"));

			// Plain text, a module without a manifest and a nonexistent file must all give the
			// same TAM0902 text and no exception output.
			foreach (var file in new[] { "Text.dll", "Module.dll", "Missing.dll" }) {
				var (exitCode, output) = Tamac.Run(folder, "-nologo", file);

				Assert.Equal(1, exitCode);
				Assert.Contains("error TAM0902: '" + file + "' is no assembly that can be loaded.", output);
				Assert.DoesNotContain("Exception", output);
			}
		}
	}
}
