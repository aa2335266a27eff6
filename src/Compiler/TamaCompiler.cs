using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Cci;
using Microsoft.Cci.PeReader;
using Melbenex.CommandLine;
using Melbenex.Tama.Compiler.Errors;

namespace Melbenex.Tama.Compiler {
	/// <summary>Compiles MSIL to Tama byte code.</summary>
	internal sealed class TamaCompiler : DefaultHost, ITamaHost {

		private readonly AggregatingSourceLocationProvider sourceLocationProvider;
		private readonly List<string> producedAssemblies = new List<string>();
		private readonly List<string> producedSources = new List<string>();
		private readonly string location;
		private readonly IUnit unit;
		private readonly Stream pdbStream;

		/// <summary>When optimizing, the generated code is a little faster and smaller.</summary>
		public bool Optimize { get; set; }

		/// <summary>Obsolete.</summary>
		public bool IgnoreEsi { get; set; }

		/// <summary>
		/// The unit is loaded before the core assembly. A pdb is used only when it sits next to the
		/// unit with the same base name. The stream stays open until Dispose because PdbReader
		/// reads from it.
		/// </summary>
		internal TamaCompiler(string location) {
			this.location = location;
			unit = LoadUnitFrom(location);
			// Load the Core assembly
			LoadUnit(CoreAssemblySymbolicIdentity);
			// For "C:\t\Axis.dll" this gives "C:\t\Axis.pdb".
			var pdbPath = Path.ChangeExtension(unit.Location, "pdb");
			PdbReader pdbReader = null;
			if (File.Exists(pdbPath)) {
				pdbStream = File.OpenRead(pdbPath);
				pdbReader = new PdbReader(pdbStream, this);
			}

			// Aggregate source location from binary
			var sourceLocationProviders = new Dictionary<IUnit, ISourceLocationProvider> {
				{ unit, pdbReader }                    // the unit under compilation
			};
			sourceLocationProvider = new AggregatingSourceLocationProvider(sourceLocationProviders);
		}


		/// <summary>
		/// The provider and the pdb stream are released before the base host is disposed.
		/// </summary>
		public void Dispose() {
			if (sourceLocationProvider != null)
				sourceLocationProvider.Dispose();
			if (pdbStream != null)
				pdbStream.Close();

			base.Dispose();
		}

		/// <summary>Set a <see cref="Melbenex.CommandLine.ErrorReporter"/> to report verbose progress.</summary>
		public ErrorReporter VerboseMessageReporter { get; set; }

		/// <summary>
		/// This function will load the assembly identity from the Loaded units.
		/// </summary>
		/// <param name="assemblyName">Full name of the assembly.</param>
		private AssemblyIdentity GetAssemblyIdentityFromUnits(string assemblyName) {
			// Returns the dummy identity when no loaded assembly has this name and none references
			// it. A matching reference gives the identity of its resolved assembly.
			var assemblyIdentity = Dummy_AssemblyIdentity;

			foreach (var loadedUnit in LoadedUnits) {
				var assembly = loadedUnit as IAssembly;
				if (assembly != null) // Assembly.
				{
					var assemblyReference = Dummy.AssemblyReference;
					// Names are interned through NameTable, so they are compared by UniqueKey.
					int assemblyUniqueKey = NameTable.GetNameFor(assemblyName).UniqueKey;
					if (loadedUnit.Name.UniqueKey == assemblyUniqueKey) {
						assemblyIdentity = assembly.GetAssemblyIdentity();
						break;
					} else {
						assemblyReference = assembly.AssemblyReferences.FirstOrDefault(reference => reference.Name.UniqueKey == assemblyUniqueKey);
						if (assemblyReference != null) // Reference.
						{
							assemblyIdentity = assemblyReference.ResolvedAssembly.AssemblyIdentity;
							break;
						}
					}
				}
			}
			return assemblyIdentity;
		}

		/// <summary>Perform the actual compilation of the assembly at the given location to Tama binary.</summary>
		public void Compile() {
			// A null or Dummy result means the location could not be loaded as a unit. This is
			// reported as an error instead of being converted.
			if (unit == null || unit == Dummy.Unit || unit == Dummy.Module || unit == Dummy.Assembly || unit.Name == Dummy.Name)
				ReportError(new TamaCompilerErrorMessage(sourceLocationProvider, this, Enumerable.Empty<ILocation>(), ErrorCode.MSBuildTaskIllegalAssembly, location));
			else
				unit.Dispatch(new MsilToTamaConverter(this));
		}

		/// <summary>
		/// Obsolete: Do not use.
		/// </summary>
		/// <returns></returns>
		public string[] GetProducedAssemblies() {
			return producedAssemblies.ToArray();
		}

		/// <summary>
		/// Obsolete: Do not use.
		/// </summary>
		public string[] GetProducedAssemblerSources() {
			return producedSources.ToArray();
		}

		/// <summary>
		/// Retrieves the VMID. Currently hardcoded to Vmid 5.
		/// </summary>
		/// <returns>Currently the number 5.</returns>
		public uint Vmid { get { return 5; } }


		/// <summary>Retrieves the VMID namespace as string.</summary>
		public string VmidNamespace { get { return "Vmid" + Vmid.ToString(CultureInfo.InvariantCulture); } }

		/// <summary>
		/// Cached, but the lookup is retried on each access while it still holds the dummy
		/// identity.
		/// </summary>
		AssemblyIdentity tamaAssemblySymbolicIdentity = Dummy_AssemblyIdentity;

		/// <summary>Returns the symbolic identity of the Tama assembly within the current program.</summary>
		public AssemblyIdentity TamaAssemblySymbolicIdentity {
			get {

				if (tamaAssemblySymbolicIdentity == Dummy_AssemblyIdentity)
					tamaAssemblySymbolicIdentity = GetAssemblyIdentityFromUnits("Tama");

				return tamaAssemblySymbolicIdentity;
			}
		}

		/// <summary>
		/// Unifies assembly identities, binding the Tama assembly to its symbolic identity.
		/// </summary>
		/// <param name="assemblyIdentity">The assembly identifier.</param>
		/// <returns></returns>
		public override AssemblyIdentity UnifyAssembly(AssemblyIdentity assemblyIdentity) {
			AssemblyIdentity result;
			// References are matched by name only, so any version of Tama binds to the symbolic
			// identity.
			if (assemblyIdentity.Name == tamaAssemblySymbolicIdentity.Name) {
				// Exception: bind to Tama as in asm-file, i.e. ignore loaded Tama version
				result = tamaAssemblySymbolicIdentity;
			} else
				result = base.UnifyAssembly(assemblyIdentity);

			return result;
		}

		/// <summary>The sole point to get the as-yet-unknown source location provider.</summary>
		public ISourceLocationProvider SourceLocationProvider { get { return sourceLocationProvider; } }

		static AssemblyIdentity dummy_assemblyIdentity;
		static AssemblyIdentity Dummy_AssemblyIdentity {
			get {
				// CompareExchange makes concurrent first calls agree on one instance. The
				// reference comparisons with this dummy then stay valid.
				if (dummy_assemblyIdentity == null)
					Interlocked.CompareExchange(ref dummy_assemblyIdentity, new AssemblyIdentity(Dummy.Name, "", new Version(0, 0), Enumerable.Empty<byte>(), ""), null);
				return dummy_assemblyIdentity;
			}
		}

		/// <summary>Reports errors synchronously.</summary>
		public override void ReportErrors(Microsoft.Cci.ErrorEventArgs errorEventArguments) {
			// Synchronous reporting means the Errors handlers have run before Compile returns and
			// Main reads its result.
			SynchronousReportErrors(errorEventArguments);
		}

		/// <summary>Called just before Microsoft.Cci.PeReader.DefaultHost.PlatformType is accessed.</summary>
		/// <returns>The tama platform type.</returns>
		protected override IPlatformType GetPlatformType() {
			// Supplies the Tama attribute type references used during conversion.
			return new TamaPlatformType(this);
		}

		/// <summary>Report some phase of the code generation process.</summary>
		/// <param name="message">Some code generation status message.</param>
		public void ReportMessage(string message) {
			if (VerboseMessageReporter != null)
				VerboseMessageReporter(message);
		}

		/// <summary>
		/// Both lists grow together, so entries at the same index belong to one compilation.
		/// </summary>
		void ITamaHost.ReportCompilation(string assembly, string source) {
			producedAssemblies.Add(assembly);
			producedSources.Add(source);
			ReportMessage("produced " + source);
			ReportMessage("produced " + assembly);
		}
	}
}
