namespace Melbenex.Tama.Compiler.MSBuild {
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Security.Policy;

	using Microsoft.Build.Framework;
	using Microsoft.Build.Utilities;

	using Melbenex.Tama.Compiler.Errors;

	/// <summary>
	/// Retrieves output paths of an assembly referring to Tama
	/// </summary>
	public class TamaCompilerOutput : Task {
		/// <summary>
		/// Gets or sets the path to the assembly
		/// </summary>
		[Required]
		public string Assembly { get; set; }
		/// <summary>
		/// Gets the paths to the referred assemblies
		/// </summary>
		[Output]
		public Microsoft.Build.Framework.ITaskItem[] Assemblies { get; protected set; }
		/// <summary>
		/// Gets the paths to the referred assemblers sources
		/// </summary>
		[Output]
		public Microsoft.Build.Framework.ITaskItem[] AssemblerSources { get; protected set; }

		/// <summary>
		/// The reported code is the reporter prefix followed by the four-digit number, e.g. a
		/// prefix plus 0042.
		/// </summary>
		internal void LogError(ErrorCode code, params object[] arguments) {
			ErrorMessage message = ErrorMessage.Create(code, arguments);
			if (message.IsWarning) {
				this.Log.LogWarning(null, message.ErrorReporterIdentifier + message.LiteralCode, null, null, 0, 0, 0, 0, message.Message);
			} else {
				this.Log.LogError(null, message.ErrorReporterIdentifier + message.LiteralCode, null, null, 0, 0, 0, 0, message.Message);
			}
		}

		/// <summary>
		/// Retrieves the output of the referred assembly.
		/// </summary>
		/// <returns>True, if no critical errors occurred</returns>
		public override bool Execute() {
			// Create a clean appdomain, to avoid loading crashes after updates
			AppDomain appdomain = AppDomain.CreateDomain(
				"reflector",
				null,
				new AppDomainSetup {
					ApplicationBase = Path.GetDirectoryName(Assembly)
				}
			);

			// The retriever is created inside the separate domain, so the assembly it inspects is
			// loaded there and released by Unload.
			try {
				TamaCompilerOutputRetriever retriever = (TamaCompilerOutputRetriever)appdomain.CreateInstanceFromAndUnwrap(
					typeof(TamaCompilerOutputRetriever).Assembly.CodeBase,
					typeof(TamaCompilerOutputRetriever).FullName,
					false,
					BindingFlags.Default,
					null,
					new object[] { Assembly },
					null,
					null);

				this.Assemblies = retriever.GetAssemblies().Select(
					assembly => new Microsoft.Build.Utilities.TaskItem(assembly)
				).ToArray();

				this.AssemblerSources = retriever.GetSources().Select(
					source => new Microsoft.Build.Utilities.TaskItem(source)
				).ToArray();
			} finally {
				// Unloads even when retrieval throws, so the inspected assembly never stays loaded
				// in the build process.
				AppDomain.Unload(appdomain);
			}
			// Only true is returned; failures surface as exceptions.
			return true;
		}
	}
}
