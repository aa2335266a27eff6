/*
 * Entry point of the compiler: it turns command-line arguments into a Tama compilation and returns
 * 0 on success or 1 on failure. Main chooses between the C# form and the assembly form. In the C#
 * form, CompileSource first builds the sources into a DLL inside a "Tamac" temporary directory.
 * Whichever DLL path results is handed to TamaCompiler, whose error events are printed and decide
 * the result. Only when a C# run succeeds does MoveToTargetDir copy the produced .asm and .tama
 * files out of the temporary directory. The TempFileCollection is shared by all these steps, and
 * files registered in it are deleted when it is disposed, unless KeepFiles is set.
 */
using System;
using System.IO;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Melbenex.Tama.Compiler.Errors;
using Melbenex.CommandLine;
using Melbenex.CommandLine.Parser;

namespace Melbenex.Tama.Compiler {
	internal static class Program {
		/// <summary>
		/// Prints each matching file's name and copies it into outputDir, overwriting any existing
		/// file. The temporary original is then registered so it is cleaned up with the rest.
		/// </summary>
		private static void MoveToTargetDir(TempFileCollection temp, string pattern, string outputDir) {
			foreach (var file in Directory.GetFiles(temp.TempDir, pattern)) {
				Console.WriteLine(Path.GetFileName(file));
				File.Copy(file, Path.Combine(outputDir, Path.GetFileName(file)), true);
				temp.AddFile(file, temp.KeepFiles);
			}
		}

		#region Compile

		/// <summary>
		/// Returns the path of the built DLL, or null if compilation reported errors or an
		/// IOException occurred. The DLL is named after the first source file: for example,
		/// "src/Tasks.cs" gives "Tasks.dll" in the temporary directory.
		/// </summary>
		static string CompileSource(CSharpCommandArguments args, TempFileCollection temp) {
			var sourceFiles = args.SourceFiles;
			if (!Directory.Exists(temp.TempDir))
				Directory.CreateDirectory(temp.TempDir);

			System.CodeDom.Compiler.CodeDomProvider compiler = null;
			var dllTitle = Path.GetFileNameWithoutExtension(sourceFiles[0]);
			var tempAssembly = Path.Combine(temp.TempDir, dllTitle + ".dll");
			temp.AddFile(tempAssembly, temp.KeepFiles);

			//Use the C# compiler to build.
			compiler = System.CodeDom.Compiler.CodeDomProvider.CreateProvider("CSharp");
			if (compiler != null) {
				CompilerParameters compilerParams = new CompilerParameters();
				//Build a dll rather than an executable
				compilerParams.GenerateExecutable = false;
				compilerParams.OutputAssembly = tempAssembly;
				compilerParams.GenerateInMemory = false;
				// Only emit debug information if we need it.
				compilerParams.CompilerOptions = @"/debug:pdbonly";
				// With Optimize left at its default of true, no PDB is produced. TamaCompiler only
				// reads source locations when a PDB sits next to the DLL.
				compilerParams.IncludeDebugInformation = !args.Optimize;
				//Warnings will not be treated as errors
				compilerParams.TreatWarningsAsErrors = false;
				if (args.Reference != null) {
					foreach (var reference in args.Reference) {
						// References that do not exist as files are silently skipped.
						if (File.Exists(reference)) {
							// Each reference is copied into the temporary directory and compiled
							// against that copy, which is registered for cleanup.
							var referenceCopy = Path.Combine(temp.TempDir, Path.GetFileName(reference));
							temp.AddFile(referenceCopy, temp.KeepFiles);

							File.Copy(reference, referenceCopy, true);
							compilerParams.ReferencedAssemblies.Add(referenceCopy);
						}
					}
				}
				// cleanup
				temp.AddFile(Path.Combine(temp.TempDir, dllTitle + ".pdb"), temp.KeepFiles);

				try {
					//Compile source file to temporary dll
					CompilerResults compilerResults = compiler.CompileAssemblyFromFile(compilerParams, sourceFiles);
					// Warnings are printed too, but only errors fail the compilation.
					foreach (CompilerError compilerError in compilerResults.Errors)
						Console.Error.WriteLine(compilerError);
					// A null result makes Main skip TamaCompiler and return 1.
					if (compilerResults.Errors.HasErrors)
						tempAssembly = null;
				} catch (IOException ex) {
					Console.Error.WriteLine(ex.Message);
					tempAssembly = null;
				}
			}
			return tempAssembly;
		}

		#endregion Compile


		private static int Main(string[] args) {
			Parser.ParseLogo(args);
			var isSucceeded = true;
			// Disposing this collection at the end of the using block removes the temporary DLL,
			// PDB, reference copies and generated files.
			using (var temp = new TempFileCollection(Path.Combine(Path.GetTempPath(), "Tamac"))) {
				var commandArgs = new CommandArguments();
				BaseCommandArguments baseArgs = commandArgs;
				string pathName;
				CSharpCommandArguments cSharpCommandArguments;
				// The match ignores case, so "Main.CS" also selects the C# form.
				var hasCSourceFile = Array.Exists(args, arg => arg.ToUpperInvariant().EndsWith(".cs", StringComparison.OrdinalIgnoreCase));
				if (hasCSourceFile) {
					cSharpCommandArguments = new CSharpCommandArguments();
					// When parsing fails, the C# usage text is printed and pathName stays null,
					// which leads to exit code 1.
					if (!Parser.ParseArguments(args, cSharpCommandArguments)) {
						Console.WriteLine();
						Console.WriteLine("Usage when providing a C# source file:");
						Console.WriteLine(Parser.ArgumentsUsage(typeof(CSharpCommandArguments)));
						pathName = null;
					} else {
						baseArgs = cSharpCommandArguments;
						pathName = CompileSource(cSharpCommandArguments, temp);
					}
				} else {
					if (!Parser.ParseArgumentsWithUsage(args, baseArgs)) {
						pathName = null;
						cSharpCommandArguments = null;
					} else {
						pathName = commandArgs.Assembly;
						cSharpCommandArguments = null;
					}
				}

				// A null or empty path, from a parse failure or a failed C# build, means failure
				// without running TamaCompiler.
				if (!String.IsNullOrEmpty(pathName)) {
					using (var compiler = new TamaCompiler(pathName)) {
						if (baseArgs.Verbose)
							compiler.VerboseMessageReporter = Console.Out.WriteLine;
						// Warnings are printed but leave the result alone, while any error sets
						// isSucceeded to false. A line looks like "{source}: error
						// {reporter}{code}: {message}".
						compiler.Errors += (sender, eventArgs) => {
							foreach (var error in eventArgs.Errors) {
								var source = new ErrorSource(error);
								string severity;
								if (error.IsWarning) {
									severity = "warning";
								} else {
									severity = "error";
									isSucceeded = false;
								}
								Console.Error.WriteLine(
									"{0}: {1} {2}{3}: {4}",
									source,
									severity,
									error.ErrorReporterIdentifier,
									ErrorMessage.FormatCode((uint)error.Code),
									error.Message);
							}
						};
						// Set just before Compile, so that only errors raised during compilation
						// can turn it back to false.
						isSucceeded = true;
						compiler.Optimize = baseArgs.Optimize;
						compiler.Compile();
					}
				} else
					isSucceeded = false;

				// Output is copied only for C# runs; in the assembly form cSharpCommandArguments
				// is null.
				if (isSucceeded && cSharpCommandArguments != null) {
					// only copy the output when no error was encountered
					try {
						// Output goes to the directory of the first source file.
						var outputDir = Path.GetDirectoryName(cSharpCommandArguments.SourceFiles[0]);
						MoveToTargetDir(temp, "*.asm", outputDir);
						MoveToTargetDir(temp, "*.tama", outputDir);
					} catch (IOException ex) {
						// A failed copy is reported but does not change the exit code.
						Console.Error.WriteLine("Could not copy files to output directory: {0}", ex.Message);
					}
				}
			}
			return isSucceeded ? 0 : 1;
		}
	}
}
