using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using Microsoft.Cci;
using Melbenex.Tam.Registers.Esi;
using Melbenex.Tama.Compiler.Errors;
using Melbenex.Tama.Vmid5;

namespace Melbenex.Tama.Compiler {
	/// <summary>
	/// Entry point of all conversions. Traverses the metadata to find Tama tasks and launches
	/// their translation.
	/// </summary>
	sealed class MsilToTamaConverter : BaseMetadataTraverser {
		public MsilToTamaConverter(ITamaHost host) {
			if (host == null)
				throw new ArgumentNullException(nameof(host));
			this.host = host;
			Types = (ITamaPlatformType)host.PlatformType;
			generator = new TamaInstructionGenerator(host);
		}

		readonly ITamaHost host;

		public ITamaHost Host => host;

		readonly ITamaPlatformType Types;

		readonly TamaInstructionGenerator generator;

		/// <summary>
		/// Instruction sequence for writing Tama programs.
		/// </summary>
		public TamaInstructionGenerator Generator => generator;

		/// <summary>
		/// Reference to the type that is decorated with the <see cref="TamaAttribute"/>
		/// containing the Tama tasks to convert.
		/// </summary>
		ITypeReference ProgramType;

		/// <summary>
		/// Number of definitely compiled tasks within that program.
		/// </summary>
		int TaskCount;

		/// <summary>
		/// Remembers if any primary compiler errors were encountered during compilation.
		/// </summary>
		bool PrimaryErrorsEncountered;

		/// <summary>
		/// Maps declarative EtherCAT registers to their addresses.
		/// </summary>
		readonly IDictionary<IFieldDefinition, uint> staticFields =
			new Dictionary<IFieldDefinition, uint>();

		/// <summary>
		/// Keeps track of visited types to avoid cycles during type checking.
		/// </summary>
		readonly IDictionary<ITypeDefinition, object> visitedTypes =
			new Dictionary<ITypeDefinition, object>();

		/// <summary>
		/// Keeps track of visited methods to avoid cycles during the back-end code
		/// translation.
		/// </summary>
		readonly IDictionary<IMethodReference, MethodConverter> visitedMethods =
			new Dictionary<IMethodReference, MethodConverter>();

		/// <summary>
		/// Temporarily stores compiler errors that might only exist due to hardware
		/// malfunction.
		/// </summary>
		readonly List<TamaCompilerErrorMessage> secondaryErrors =
			new List<TamaCompilerErrorMessage>();

		/// <summary>
		/// Keeps track of ESI dictionaries mapping register addresses to register names.
		/// </summary>
		readonly IDictionary<uint, EtherCATDict> esiMaps =
			new Dictionary<uint, EtherCATDict>();

		/// <summary>
		/// Looks for ESI XML file defining the register names for a certain EtherCAT
		/// register layout.
		/// </summary>
		/// <param name="location">Location of a class implementing a register
		/// layout.</param>
		/// <param name="rlid">Register layout ID to check for.</param>
		/// <param name="assembly">The assembly containing the register layout.</param>
		/// <returns>The ESI dictionary or <c>null</c> if no matching XML file could be
		/// found.</returns>
		EtherCATDict LoadEsiFromFile(ILocation location, uint rlid, IAssembly assembly) {
			string path;
			try {
				path = Path.GetDirectoryName(assembly.Location);
			} catch (PathTooLongException exception) {
				ReportError(
					new[] { location },
					ErrorCode.InternalError,
					"Failed to determine the register layout directory. " + exception.Message);
				// A path error is reported but still falls back to the embedded dictionary.
				path = null;
			}
			if (path != null) {
				// Example: layout ID 7 is looked for as "EsiDict.7.xml".
				path = Path.Combine(path, "EsiDict." + rlid + ".xml");
				if (File.Exists(path)) {
					try {
						return EtherCATDict.Load(path);
					} catch (IOException exception) {
						ReportError(
							new[] { location },
							ErrorCode.InternalError,
							"Failed to load the ESI file. " + exception.Message);
						// Load failures of an existing file return null without trying the
						// embedded dictionary, since the caller only falls back on null and that
						// error has already been reported.
						return null;
					} catch (UnauthorizedAccessException exception) {
						ReportError(
							new[] { location },
							ErrorCode.InternalError,
							"Failed to load the ESI file. " + exception.Message);
						return null;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Extract ESI dictionary from assembly.
		/// </summary>
		/// <param name="assembly">The assembly possibly containing the register.
		/// </param>
		/// <returns>The ESI dictionary or <c>null</c> if none could be found.</returns>
		static EtherCATDict LoadEsiFromAssembly(IAssembly assembly) {
			EsiLocator locator = new(); 
			assembly.Dispatch(locator);
			if (locator.EsiXmlCompressed != null)
				return EtherCATDict.LoadFromBytes(locator.EsiXmlCompressed);
			else
				return null;
		}

		/// <summary>
		/// Loads the ESI file obtaining names for the given register layout and stores it to
		/// this converter.
		/// </summary>
		/// <param name="location">Location of the register layout for error
		/// messages.</param>
		/// <param name="methodToCall">The method that is being called that utilizes a
		/// register layout.</param>
		/// <param name="rlid">The register layout to get the names.</param>
		void LoadEsi(ILocation location, IMethodDefinition methodToCall, uint rlid) {
			AssemblyNavigator assemblyNavigator = new(); 
			methodToCall.Dispatch(assemblyNavigator);
			var assembly = assemblyNavigator.Assembly;
			// A file named after the layout ID next to the assembly takes precedence over a
			// dictionary embedded in the assembly.
			var esi = LoadEsiFromFile(location, rlid, assembly) ?? LoadEsiFromAssembly(assembly);
			if (esi != null)
				esiMaps.Add(rlid, esi);
		}

		/// <summary>
		/// Saves a primary compiler error for output to the Tama project.
		///
		/// Primary errors are checked before the artifacts are written to file, effectively
		/// inhibiting output in the face of errors.
		/// </summary>
		internal void ReportError(IEnumerable<ILocation> locations, ErrorCode errorCode, params object[] args) {
			var message = new TamaCompilerErrorMessage(Host.SourceLocationProvider, this, locations, errorCode, args);
			// Warnings never set the flag; once set, it blocks output until reset for the next
			// program.
			PrimaryErrorsEncountered |= !message.IsWarning;
			Host.ReportError(message);
		}

		/// <summary>
		/// Saves a potential compiler error for delayed output to the Tama project.
		///
		/// Use <see cref="ReportError"/> instead whenever possible to discover errors earlier.
		///
		/// Secondary recordings are output when the artifacts are written to file,
		/// hence at the end of the conversion process.  See also
		/// <see cref="ReportError"/>.
		/// </summary>
		internal void ReportSecondaryError(ILocation location, ErrorCode errorCode, params object[] args) {
			// Secondary errors are only held here and are emitted when the program's artifacts are
			// written.
			secondaryErrors.Add(new TamaCompilerErrorMessage(host.SourceLocationProvider, this, new[] { location }, errorCode, args));
		}

		/// <summary>
		/// Obtains the task of a Tama method, i.e., its Tama attribute.
		/// </summary>
		/// <returns>The <see cref="Task"/> of the Tama method, or <c>null</c> if the method is
		/// not a task.</returns>
		internal Task? GetTamacTask(IMethodReference method) {
			Task? result = null;
			foreach (var attribute in method.Attributes)
				if (TypeHelper.TypesAreEquivalent(attribute.Type, Types.TamaTaskAttribute)) {
					// The first constructor argument of the task attribute is taken as the Task
					// value; an attribute without arguments throws.
					result = (Task)((IMetadataConstant)attribute.Arguments.First()).Value;
					break;
				}
			return result;
		}

		/// <summary>
		/// Marks the given method as visited. Call this function AFTER
		/// <see cref="IsVisited"/>, since marking first makes <see cref="IsVisited"/>
		/// consider the method as being converted already.
		/// </summary>
		internal void VisitMethod(IMethodReference method) =>
			visitedMethods[method] = null;

		/// <summary>
		/// Save the converter for a specific method reference that is finished
		/// converting.
		/// </summary>
		/// <param name="method">The method that is about to be converted.</param>
		/// <param name="converter">The method converter converting that method.</param>
		internal void LeaveMethod(IMethodReference method, MethodConverter converter) =>
			visitedMethods[method] = converter;

		internal MethodConverter IsVisited(IMethodReference method, out bool reentrant) {
			// Looks up by the resolved method, so VisitMethod and LeaveMethod must be called with
			// the same resolved reference for the lookup to match.
			var converterWasCreated = visitedMethods.TryGetValue(method.ResolvedMethod, out MethodConverter converter);
			// A method counts as reentrant when it is marked visited but its converter is not yet
			// stored, i.e. it is still being converted, or when it carries the task attribute,
			// since tasks are only entered from the program type.
			reentrant = converterWasCreated && converter is null || method.Attributes.Any(
				attr => TypeHelper.TypesAreEquivalent(attr.Type, Types.TamaTaskAttribute));
			return converter;
		}

		/// <summary>
		/// Checks whether the given static field has been defined.
		/// </summary>
		/// <param name="field">The field to check.</param>
		/// <param name="caller">The method requesting the information.</param>
		/// <param name="offset">Defines the offset of the field in RAM when the return
		/// value is <c>true</c>, <c>0</c> otherwise.</param>
		/// <returns>Whether the offset for <paramref name="field"/> is known to the
		/// runtime.</returns>
		internal bool TryGetStaticFieldOffset(IFieldDefinition field, IMethodReference caller, out uint offset) {
			if (field is null) {
				offset = 0;
				return false;
			}
			// allow calling static methods of PDO structs, since visitSatelliteTypes
			// happens after all the code were translated
			if (!TypeHelper.TypesAreEquivalent(field.ContainingType, caller.ContainingType))
				VisitSatelliteType(field.ContainingType.ResolvedType);

			return staticFields.TryGetValue(field, out offset);
		}

		/// <summary>
		/// Process any type declarations which might be relevant.
		/// </summary>
		/// <param name="typeDefinition">A type definition which is not a task.</param>
		internal void VisitSatelliteType(ITypeDefinition typeDefinition) {
			// Types already visited are skipped to avoid cycles and duplicate field allocation.
			if (!visitedTypes.ContainsKey(typeDefinition)) {
				path.Push(typeDefinition);
				Visit(typeDefinition.Fields);
				Visit(typeDefinition.Methods);
				Visit(typeDefinition.NestedTypes);
				path.Pop();
				// The type is recorded only after its members are visited, so a reentrant request
				// for the same type during that walk would visit it again.
				visitedTypes.Add(typeDefinition, null);
			}
		}

		/// <summary>
		/// Registers a ESI register and returns its register layout ID.
		/// </summary>
		/// <param name="location">The source location usually in the Tama source code.
		/// </param>
		/// <param name="registerGetter">the getter of any field from the register layout in
		/// the Tama source code.</param>
		/// <returns>The register layout ID of the accessed group of registers. </returns>
		internal uint RegisterRlid(ILocation location, IMethodDefinition registerGetter) {
			var attr = registerGetter.ContainingType.ResolvedType.Attributes.Where(
				a => TypeHelper.TypesAreEquivalent(a.Type, Types.TamaRegisterLayoutAttribute)).Single();
			uint rlid = (uint)((IMetadataConstant)attr.Arguments.First()).Value;
			// The ESI dictionary is loaded at most once per layout ID and not at all when the host
			// ignores ESI; a layout whose dictionary was not found is looked up again on each
			// access.
			if (!host.IgnoreEsi && !esiMaps.ContainsKey(rlid))
				LoadEsi(location, registerGetter, rlid);
			var namedAlignment = attr.NamedArguments.Where(na => na.ArgumentName.Value == "Alignment").FirstOrDefault();
			Generator.DefineRegisterLayout(
				location,
				rlid,
				namedAlignment is null ? 4 : (int)(namedAlignment.ArgumentValue as IMetadataConstant).Value);
			return rlid;
		}

		/// <summary>
		/// Provides the ESI information for methods thar reference to register layouts.
		/// Works only after all register layouts that might be used have been determined,
		/// which is after the first compilation stage.
		/// </summary>
		/// <param name="rlid">The register layout for which the information is
		/// requested.</param>
		/// <returns>The ESI dictionary of this layout, or <c>null</c> if none is
		/// known.</returns>
		internal EtherCATDict GetEsiMap(uint rlid) {
			esiMaps.TryGetValue(rlid, out var esi);
			return esi;
		}

		/// <summary>
		/// Check the structure of a particular library or module and whether it makes
		/// sense.  Tama programs find their entry point in a <see
		/// cref="TamaAttribute"/>.
		/// </summary>
		public override void Visit(IAssembly assembly) {
			// The base traversal visits all types first, so the count is final here.
			base.Visit(assembly);
			if (TaskCount == 0)
				ReportError(
					new[] { new BinaryLocation(new BinaryDocument(assembly.Location, assembly.Name, 0), 0) },
					ErrorCode.NoTamaTasks);
		}

		/// <summary>
		/// Compiles a field ONLY IF it is static. Since the only thing the runtime has to do
		/// with an instance field is to allocate it as part of its parent, it does not need
		/// to find out what type that parent is in order to traverse the variables in it.
		/// </summary>
		public override void Visit(IFieldDefinition fieldDefinition) {
			// global fields are incrementally build up by global offset relocation
			// instructions
			if ((fieldDefinition.IsStatic && !(fieldDefinition is IGlobalFieldDefinition)) &&
					!fieldDefinition.IsCompileTimeConstant)
				staticFields.Add(fieldDefinition, Generator.AddStaticField(MethodConverter.GetSizeOfType(fieldDefinition.Type)));
			base.Visit(fieldDefinition);
		}

		/// <summary>
		/// Compile any task defined in this program. Tasks are the methods decorated with
		/// the <see cref="TamaTaskAttribute"/>.
		/// </summary>
		/// <param name="method">Which is possibly a task to be compiled.</param>
		public override void Visit(IMethodDefinition method) {
			if (TypeHelper.TypesAreEquivalent(method.ContainingType, ProgramType)) {
				if (GetTamacTask(method) is not null || method.IsStaticConstructor) {
					// Errors are reported but conversion continues, so further errors in the task
					// are found in the same run.
					if (!method.IsStatic)
						ReportError(
							method.Locations,
							ErrorCode.TaskNotStatic);
					if (method.ParameterCount > 0)
						ReportError(
							method.Locations,
							ErrorCode.TaskWithParameters);
					var converter = new MethodConverter(this, method, true);
					// Two stack slots are subtracted because the constant task value on the stack
					// is discarded before the task body runs.
					Generator.ReportMaxStackFromTask(converter.MaximalStackSize - 2); //constant Task is about to be thrown away
				}
			} else if (!(method is IGlobalMethodDefinition) && method.IsStaticConstructor)
				ReportError(
					method.Locations,
					ErrorCode.SatelliteTypeHasStaticConstructor);
		}

		/// <summary>
		/// Walks the given namespace recursively to find a class decorated with a <see
		/// cref="TamaAttribute"/>.
		/// </summary>
		/// <param name="typeDefinition">Wich is possibly the program to be
		/// compiled.</param>
		public override void Visit(ITypeDefinition typeDefinition) {
			// Attributes whose type could not be resolved are skipped before the equivalence
			// check.
			if (typeDefinition.Attributes.Any(attr => attr.Type.ResolvedType != Dummy.Type && TypeHelper.TypesAreEquivalent(attr.Type, Types.TamaAttribute))) {
				ProgramType = typeDefinition;
				// TaskCount is raised once per program type, not per task method, so the
				// NoTamaTasks error after the assembly walk fires only when no marked type was
				// found.
				TaskCount++;
				// Marks the program type as visited so that static field lookups from satellite
				// types never re-traverse it and never add its fields twice.
				visitedTypes.Add(typeDefinition, null);
				var namespaceType = typeDefinition as INamespaceTypeDefinition;
				string path;
				if (namespaceType is not null)
					path = namespaceType.ContainingUnitNamespace.Unit.Location;
				else
					path = "unit";

				var typeName = TypeHelper.GetTypeName(typeDefinition);
				Generator.ChangeProgram(typeName + ", " + path);
				
				this.path.Push(typeDefinition);
				Visit(typeDefinition.Fields);
				Visit(typeDefinition.Methods);
				Visit(typeDefinition.NestedTypes);
				this.path.Pop();

				// Secondary errors are reported only when no primary error occurred, so doubtful
				// hardware-related messages are not shown for a program that already failed.
				if (!PrimaryErrorsEncountered) {
					secondaryErrors.ForEach(error => host.ReportError(error));
					// Secondary warnings alone still allow output; any secondary error suppresses
					// writing both the listing and the binary.
					if (!secondaryErrors.Any(error => !error.IsWarning) && !Generator.ErrorReported) //don't write bad artifacts
						try {
							// Output names replace the extension of the unit location with the
							// type name, e.g. "Prog.dll" with type "Drive" gives "Prog.Drive.asm"
							// and "Prog.Drive.tama" beside the unit.
							var asmName = Path.ChangeExtension(path, typeName + ".asm");
							var tamaName = Path.ChangeExtension(path, typeName + ".tama");

							using (var assemblyFile = new StreamWriter(asmName))
							using (var tamaFile = new BinaryWriter(new FileStream(tamaName, FileMode.Create))) {
								Generator.Emit(assemblyFile, tamaFile);
							}
							// Emit refuses a program without register layout or with unresolved
							// jumps after the files were opened; they are not kept. Otherwise
							// compilation is reported once the files are closed.
							if (Generator.ErrorReported) {
								File.Delete(asmName);
								File.Delete(tamaName);
							} else {
								host.ReportCompilation(tamaName, asmName);
							}
						} catch (IOException exception) {
							ReportError(typeDefinition.Locations, ErrorCode.WritingFailed, exception.Message);
						} catch (SecurityException exception) {
							ReportError(typeDefinition.Locations, ErrorCode.WritingFailed, exception.Message);
						}
				}

				// Per-program state is reset so that a second type marked as a program starts with
				// empty field, method and error tables; TaskCount is not reset and keeps counting
				// programs across the assembly.
				visitedTypes.Clear();
				visitedMethods.Clear();
				staticFields.Clear();
				PrimaryErrorsEncountered = false;
				secondaryErrors.Clear();
			}
		}
	}
}
