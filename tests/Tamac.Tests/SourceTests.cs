/*
 * Checks source mode, where the compiler is given .cs files instead of an assembly. It must
 * compile them, write the .asm and .tama output beside the source and leave no Prog.dll in the
 * temporary folder. A syntax error must fail with the C# compiler's message and no listing. Both
 * C# and TAM warnings are printed without failing the run, and the listing is still written.
 */
using System.IO;
using Xunit;

namespace Melbenex.Tama.Compiler.Tests {
	/// <summary>Source mode; its tests share the Tamac folder under the temporary path, so they run one after the other.</summary>
	public class SourceTests {
		/// <summary>
		/// Checked after the first test to confirm that no compiled Prog.dll is left behind there.
		/// </summary>
		static readonly string TemporaryFolder = Path.Combine(Path.GetTempPath(), "Tamac");

		[Fact]
		public void CompilesSourcesAndCopiesTheOutputBesideTheFirst() {
			// Sources/Prog.cs is copied flat, so Prog.cs sits beside the Tama.dll that -r:
			// references.
			var folder = Tamac.FolderWith("Sources/Prog.cs", "Tama.dll");
			var (exitCode, output) = Tamac.Run(folder, "Prog.cs", "-r:Tama.dll");

			Assert.Equal(0, exitCode);
			Assert.Contains("Tamac version", output);
			// Output names join the source file name with the namespace and class: Prog.cs holding
			// Example.Prog gives Prog.Example.Prog.asm.
			Assert.Contains("Prog.Example.Prog.asm", output);
			Assert.True(File.Exists(Path.Combine(folder, "Prog.Example.Prog.asm")));
			Assert.True(File.Exists(Path.Combine(folder, "Prog.Example.Prog.tama")));
			Assert.False(File.Exists(Path.Combine(TemporaryFolder, "Prog.dll")));
		}

		[Fact]
		public void ASyntaxErrorFailsWithTheCSharpMessage() {
			var folder = Tamac.NewFolder();
			// The class is never closed, so the failure comes from the C# compiler itself.
			File.WriteAllText(Path.Combine(folder, "Bad.cs"), "public class Bad {");
			var (exitCode, output) = Tamac.Run(folder, "Bad.cs");

			Assert.Equal(1, exitCode);
			Assert.Contains("error CS", output);
			Assert.Empty(Directory.GetFiles(folder, "*.asm"));
		}

		[Fact]
		public void AWarningIsPrintedAndDoesNotFailTheRun() {
			var folder = Tamac.NewFolder();
			// The unused local raises C# warning CS0219, and the byte cast of a register load
			// raises TAM0104.
			File.WriteAllText(Path.Combine(folder, "Warn.cs"), @"
using Melbenex.Tama.Registers;
using Melbenex.Tama.Vmid5;
namespace Demo {
[TamaRegisterLayout(3)]
public static class Layout { public static int Status { [TamaRegisterLoad(Offset = 8)] get { return 0; } } }
[Tama]
public static class Warn {
	static int low;
	[TamaTask(Task.Cyclic)]
	public static void Cycle() { int unused = 1; low = (byte)Layout.Status; }
}
}");
			// The program uses Tama attributes, so Tama.dll must sit in the folder to be
			// referenced with -r:.
			File.Copy(Path.Combine(Tamac.Bin, "Tama.dll"), Path.Combine(folder, "Tama.dll"));
			var (exitCode, output) = Tamac.Run(folder, "Warn.cs", "-r:Tama.dll");

			Assert.Equal(0, exitCode);
			Assert.Contains("warning CS0219", output);
			Assert.Contains(": warning TAM0104: The conversion to byte is not performed", output);
			// The listing is written despite both warnings.
			Assert.Contains("rld       0x00000002", File.ReadAllText(Path.Combine(folder, "Warn.Demo.Warn.asm")));
		}
	}
}
