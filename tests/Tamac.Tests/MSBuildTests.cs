/*
 * Calls the MSBuild tasks directly in-process, giving each a build engine that records logged
 * errors. One test checks that RetrieveWorkspace finds the enclosing folder that holds a workspace
 * file. Another compares TamaCompilerOutput's predicted items with the items the Tamac task
 * reports after a real compilation. A third checks that errors logged by the Tamac task carry a
 * file, a one-based line and a column.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Build.Framework;
using Melbenex.Tama.Compiler.MSBuild;
using TamacTask = Melbenex.Tama.Compiler.MSBuild.Tamac;
using Xunit;

namespace Melbenex.Tama.Compiler.Tests {
	public class MSBuildTests {
		/// <summary>Records what a task logs.</summary>
		sealed class BuildEngine : IBuildEngine {
			/// <summary>
			/// Filled in the order the task logs errors, and read by tests after Execute returns.
			/// </summary>
			internal readonly List<BuildErrorEventArgs> Errors = new List<BuildErrorEventArgs>();
			public void LogErrorEvent(BuildErrorEventArgs e) => Errors.Add(e);
			public void LogWarningEvent(BuildWarningEventArgs e) {
			}
			public void LogMessageEvent(BuildMessageEventArgs e) {
			}
			public void LogCustomEvent(CustomBuildEventArgs e) {
			}
			public bool BuildProjectFile(string projectFileName, string[] targetNames, IDictionary globalProperties, IDictionary targetOutputs) => false;
			public bool ContinueOnError => false;
			public int LineNumberOfTaskNode => 0;
			public int ColumnNumberOfTaskNode => 0;
			public string ProjectFileOfTaskNode => "test.proj";
		}

		[Fact]
		public void RetrieveWorkspaceFindsTheNearestFolderWithAWorkspaceFile() {
			var folder = Tamac.NewFolder();
			// The workspace file sits two folders above the model file, and only its presence
			// matters because its content is empty.
			File.WriteAllText(Path.Combine(folder, "Drive.TAMws"), "");
			var inner = Directory.CreateDirectory(Path.Combine(folder, "Model", "Subsystem")).FullName;
			File.WriteAllText(Path.Combine(inner, "Axis.slx"), "");
			// Path names the .slx file itself, not its folder.
			var task = new RetrieveWorkspace { Path = Path.Combine(inner, "Axis.slx"), BuildEngine = new BuildEngine() };

			Assert.True(task.Execute());
			// An exact string match against folder, which has no trailing separator, rather than
			// against Model or Subsystem.
			Assert.Equal(folder, task.WorkspaceDirectory);
		}

		[Fact]
		public void TamaCompilerOutputPredictsTheFilesThatTamacWrites() {
			var assembly = Path.Combine(Tamac.Example(), "Prog.dll");
			// The prediction runs before the compilation, so it cannot see any file that the
			// compilation writes.
			var prediction = new TamaCompilerOutput { Assembly = assembly, BuildEngine = new BuildEngine() };
			var compilation = new TamacTask { Assembly = assembly, Optimize = true, BuildEngine = new BuildEngine() };

			Assert.True(prediction.Execute());
			Assert.True(compilation.Execute());
			// ChangeExtension replaces ".dll", so Prog.dll maps to Prog.Example.Prog.tama beside
			// it. This is the assembly file name joined with the compiled class's namespace and
			// name.
			Assert.Equal(new[] { Path.ChangeExtension(assembly, "Example.Prog.tama") }, prediction.Assemblies.Select(item => item.ItemSpec));
			Assert.Equal(prediction.Assemblies.Select(item => item.ItemSpec), compilation.Assemblies.Select(item => item.ItemSpec));
			// The sequences must agree in order as well as content.
			Assert.Equal(prediction.AssemblerSources.Select(item => item.ItemSpec), compilation.AssemblerSources.Select(item => item.ItemSpec));
			// Every reported .asm path must exist after compiling.
			Assert.True(compilation.AssemblerSources.All(item => File.Exists(item.ItemSpec)));
		}

		[Fact]
		public void TamacLogsErrorsWithTheirSourcePosition() {
			var folder = Tamac.FolderWith("Faulty.dll", "Faulty.pdb", "Tama.dll");
			var engine = new BuildEngine();
			var compilation = new TamacTask { Assembly = Path.Combine(folder, "Faulty.dll"), BuildEngine = engine };

			Assert.False(compilation.Execute());
			// The first TAM0002 error logged is the one checked.
			var error = engine.Errors.First(e => e.Code == "TAM0002");
			Assert.EndsWith("Faulty.cs", error.File);
			Assert.Equal(8, error.LineNumber);
			// A column above zero shows the column was filled in rather than left at its default.
			Assert.True(error.ColumnNumber > 0);
		}
	}
}
