/*
 * Runs the Tama compiler as an MSBuild task, forwarding its errors and warnings to the build log
 * with source positions and exposing the produced binaries and assembler sources as output items.
 * A serializable helper loads a built assembly reflection-only, picks the types marked with
 * TamaAttribute, and derives each one's binary path next to the assembly plus a matching ".asm"
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melbenex.Tama;
using Melbenex.Tama.Vmid5;
using System.IO;
using System.Reflection;
using Microsoft.Build;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;
using Melbenex.Tama.Compiler;
using Melbenex.Tama.Compiler.Errors;
using Microsoft.Cci;
using Melbenex.CommandLine;

namespace Melbenex.Tama.Compiler.MSBuild {
	[Serializable]
	internal sealed class TamaCompilerOutputRetriever {

		private readonly string[] assemblies;

		private readonly string[] sources;

		public TamaCompilerOutputRetriever(string assemblyFile) {
			// Reflection-only loading does not resolve references by itself, so each requested
			// dependency is loaded reflection-only by name.
			AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += (object s, ResolveEventArgs e) => Assembly.ReflectionOnlyLoad(e.Name);
		 
			// Attribute types are matched by full name, since types seen in the reflection-only
			// context are not the same as those loaded normally.
			var programs = Assembly.ReflectionOnlyLoadFrom(assemblyFile).GetTypes().Where(type => type != null && CustomAttributeData.GetCustomAttributes(type).Any(data => data.Constructor.DeclaringType.FullName == typeof(TamaAttribute).FullName));
			string directory = Path.GetDirectoryName(assemblyFile);
		 
			assemblies = programs.Select(type => Path.Combine(directory, TamaProgram.GetBinaryFileName(type))).ToArray();
			// Each source path is its binary path with the extension replaced by ".asm", so both
			// arrays line up index by index.
			sources = assemblies.Select(binary => Path.ChangeExtension(binary, ".asm")).ToArray();
		}

		public IEnumerable<string> GetAssemblies() {
			return this.assemblies;
		}

		public IEnumerable<string> GetSources() {
			return this.sources;
		}
	}

	public sealed class Tamac : TamaCompilerOutput {

		public bool Optimize { get; set; }

		public bool IgnoreEsi { get; set; }

		void LogVerbose(string message) {
			Log.LogMessage(MessageImportance.Normal, message);
		}

		public override bool Execute() {
			using (var compiler = new TamaCompiler(this.Assembly)) {
				// The handler is attached before Compile so every reported problem reaches the
				// log, coded as reporter identifier plus formatted number.
				compiler.Errors += (object sender, Microsoft.Cci.ErrorEventArgs args) => {
					foreach (IErrorMessage error in args.Errors) {
						var source = new ErrorSource(error);

						if (error.IsWarning) {
							this.Log.LogWarning(null, error.ErrorReporterIdentifier + ErrorMessage.FormatCode((uint)error.Code), null, source.FileName, source.StartLine, source.StartColumn, source.EndLine, source.EndColumn, error.Message);
						}
						else {
							this.Log.LogError(null, error.ErrorReporterIdentifier + ErrorMessage.FormatCode((uint)error.Code), null, source.FileName, source.StartLine, source.StartColumn, source.EndLine, source.EndColumn, error.Message);
						}
					}
				};
				compiler.Optimize = Optimize;
				compiler.IgnoreEsi = IgnoreEsi;
				compiler.VerboseMessageReporter = this.LogVerbose;
				compiler.Compile();
				// Outputs are read before the compiler is disposed.
				this.Assemblies = Array.ConvertAll(compiler.GetProducedAssemblies(), assembly => (ITaskItem)new TaskItem(assembly));
				this.AssemblerSources = Array.ConvertAll(compiler.GetProducedAssemblerSources(), source => (ITaskItem)new TaskItem(source));
			}
			// Warnings alone still count as success.
			return !Log.HasLoggedErrors;
		}
	}
}
