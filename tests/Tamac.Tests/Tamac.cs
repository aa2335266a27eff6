/*
 * Gives the tests one way to set up an isolated folder and run Tamac.exe in it. FolderWith copies
 * built files, such as Prog.dll and Tama.dll, from Bin into a fresh folder under the temporary
 * path. Run starts the compiler under mono with that folder as the working directory and returns
 * the exit code together with the joined output. Listing reads the .asm written for Prog.dll.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Melbenex.Tama.Compiler.Tests {
	/// <summary>Runs Tamac.exe under mono, as a user does, in a folder of its own.</summary>
	static class Tamac {
		internal static readonly string Bin = typeof(Tamac).Assembly.GetPath();

		internal static string NewFolder() {
			// A new GUID in "N" form keeps each test's folder apart, so tests never see each
			// other's files.
			var folder = Path.Combine(Path.GetTempPath(), "TamacTests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>A folder with the given files of the test's output folder.</summary>
		internal static string FolderWith(params string[] files) {
			var folder = NewFolder();
			foreach (var file in files)
				File.Copy(Path.Combine(Bin, file), Path.Combine(folder, Path.GetFileName(file)));
			return folder;
		}

		/// <summary>
		/// Every call yields a fresh copy, so a test may edit or delete these files freely.
		/// </summary>
		internal static string Example() => FolderWith("Prog.dll", "Prog.pdb", "Tama.dll", "EsiDict.7.xml");

		internal static (int ExitCode, string Output) Run(string folder, params string[] args) {
			// Every argument, including the exe path, is wrapped in double quotes so that a path
			// containing spaces stays one argument.
			var start = new ProcessStartInfo("mono", string.Join(" ", new[] { Path.Combine(Bin, "Tamac.exe") }.Concat(args).Select(arg => "\"" + arg + "\""))) {
				WorkingDirectory = folder,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			using (var process = Process.Start(start)) {
				// Standard error is drained asynchronously while standard output is read. Reading
				// them one after the other could hang once the child fills the unread pipe.
				var error = process.StandardError.ReadToEndAsync();
				var output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				// Error text is appended after all standard output, so the interleaving is lost.
				// Tests only search the combined text.
				return (process.ExitCode, output + error.Result);
			}
		}

		/// <summary>
		/// This is the listing name for class Example.Prog compiled from Prog.dll.
		/// </summary>
		internal static string Listing(string folder) => File.ReadAllText(Path.Combine(folder, "Prog.Example.Prog.asm"));
	}
}
