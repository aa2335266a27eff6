// Replacement for Microsoft's CCI on Mono.Cecil: names, identities, errors, the host and the platform types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Mono.Cecil;

namespace Microsoft.Cci {
	/// <summary>Interns names, so that equal strings give the same name and key.</summary>
	public sealed class NameTable {
		/// <summary>
		/// Keys compare by exact string, so names that differ only in case get different names and
		/// keys.
		/// </summary>
		readonly Dictionary<string, IName> names = new Dictionary<string, IName>();

		public IName GetNameFor(string value) {
			if (!names.TryGetValue(value, out var name))
				names.Add(value, name = new Name(value, names.Count + 1));
			return name;
		}
	}

	sealed class Name : IName {
		internal Name(string value, int uniqueKey) {
			Value = value;
			UniqueKey = uniqueKey;
		}

		public int UniqueKey { get; }
		public string Value { get; }
		public override string ToString() => Value;
	}

	public sealed class AssemblyIdentity {
		public AssemblyIdentity(IName name, string culture, Version version, IEnumerable<byte> publicKeyToken, string location) {
			Name = name;
			Culture = culture;
			Version = version;
			PublicKeyToken = publicKeyToken;
			Location = location;
		}

		public IName Name { get; }
		public string Culture { get; }
		public Version Version { get; }
		public IEnumerable<byte> PublicKeyToken { get; }
		public string Location { get; }
	}

	public sealed class AssemblyReference : IAssemblyReference {
		readonly IMetadataHost host;

		public AssemblyReference(IMetadataHost host, AssemblyIdentity assemblyIdentity) {
			this.host = host;
			AssemblyIdentity = assemblyIdentity;
		}

		public AssemblyIdentity AssemblyIdentity { get; }
		public IName Name => AssemblyIdentity.Name;
		public IAssembly ResolvedAssembly => host.LoadUnit(AssemblyIdentity) as IAssembly ?? Dummy.Assembly;
	}

	public static class UnitHelper {
		public static AssemblyIdentity GetAssemblyIdentity(this IAssembly assembly) => assembly.AssemblyIdentity;
	}

	public class ErrorEventArgs : EventArgs {
		public ErrorEventArgs(object errorReporter, ILocation location, IEnumerable<IErrorMessage> errors) {
			ErrorReporter = errorReporter;
			Location = location;
			Errors = errors;
		}

		public object ErrorReporter { get; }
		public ILocation Location { get; }
		public IEnumerable<IErrorMessage> Errors { get; }
	}

	/// <summary>The types of the core library that the compiler names, and references to others.</summary>
	public class PlatformType : IPlatformType {
		readonly PeReader.DefaultHost host;
		readonly Dictionary<string, INamespaceTypeReference> coreTypes = new Dictionary<string, INamespaceTypeReference>();

		public PlatformType(IMetadataHost host) {
			this.host = (PeReader.DefaultHost)host;
		}

		/// <summary>The type's definition where its assembly is found, else a reference that resolves to nothing.</summary>
		public INamespaceTypeReference CreateReference(IAssemblyReference assemblyReference, params string[] names) {
			var fullName = string.Join(".", names);
			if (assemblyReference.ResolvedAssembly is AssemblyWrapper assembly && assembly.Definition.MainModule.GetType(fullName) is TypeDefinition type)
				return (INamespaceTypeReference)host.Type(type);
			return new NamedTypeReference(host, assemblyReference.AssemblyIdentity, fullName);
		}

		INamespaceTypeReference Core(string name) {
			if (!coreTypes.TryGetValue(name, out var type))
				coreTypes.Add(name, type = CreateReference(new AssemblyReference(host, host.CoreAssemblySymbolicIdentity), "System", name));
			return type;
		}

		public INamespaceTypeReference SystemInt32 => Core("Int32");
		public INamespaceTypeReference SystemUInt32 => Core("UInt32");
		public INamespaceTypeReference SystemInt64 => Core("Int64");
		public INamespaceTypeReference SystemIntPtr => Core("IntPtr");
		public INamespaceTypeReference SystemFloat32 => Core("Single");
		public INamespaceTypeReference SystemFloat64 => Core("Double");
		public INamespaceTypeReference SystemVoid => Core("Void");
	}
}

namespace Microsoft.Cci.PeReader {
	/// <summary>
	/// Loads assemblies with Mono.Cecil and hands out one object per definition. Assemblies are
	/// bound by simple name: the first one loaded under a name serves every reference to it.
	/// </summary>
	public class DefaultHost : IMetadataHost, IDisposable {
		readonly Dictionary<string, AssemblyDefinition> assemblies = new Dictionary<string, AssemblyDefinition>(StringComparer.OrdinalIgnoreCase);
		readonly List<IUnit> loadedUnits = new List<IUnit>();
		readonly Dictionary<object, object> objects = new Dictionary<object, object>();
		readonly Resolver resolver;
		readonly DefaultAssemblyResolver fallback = new DefaultAssemblyResolver();
		IPlatformType platformType;
		AssemblyIdentity coreAssemblySymbolicIdentity;

		public DefaultHost() {
			resolver = new Resolver(this);
		}

		public NameTable NameTable { get; } = new NameTable();

		public IPlatformType PlatformType => platformType ?? (platformType = GetPlatformType());

		protected virtual IPlatformType GetPlatformType() => new PlatformType(this);

		public IEnumerable<IUnit> LoadedUnits => loadedUnits;

		/// <summary>The core library that this process runs on.</summary>
		public AssemblyIdentity CoreAssemblySymbolicIdentity {
			get {
				if (coreAssemblySymbolicIdentity == null) {
					var core = typeof(object).Assembly;
					coreAssemblySymbolicIdentity = new AssemblyIdentity(NameTable.GetNameFor(core.GetName().Name), "", core.GetName().Version, Enumerable.Empty<byte>(), core.Location);
				}
				return coreAssemblySymbolicIdentity;
			}
		}

		/// <summary>A missing file or one that is no assembly, such as a module without a manifest, gives Dummy.Unit.</summary>
		public IUnit LoadUnitFrom(string location) {
			try {
				var module = ModuleDefinition.ReadModule(location, new ReaderParameters { AssemblyResolver = resolver, InMemory = true });
				return module.Assembly == null ? Dummy.Unit : Register(module.Assembly, location);
			} catch (Exception e) when (e is IOException || e is BadImageFormatException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException) {
				return Dummy.Unit;
			}
		}

		public IUnit LoadUnit(AssemblyIdentity unitIdentity) {
			var assembly = Find(unitIdentity.Name.Value, unitIdentity.Location);
			return assembly == null ? Dummy.Unit : (IUnit)objects[assembly];
		}

		public virtual AssemblyIdentity UnifyAssembly(AssemblyIdentity assemblyIdentity) => assemblyIdentity;

		public event EventHandler<ErrorEventArgs> Errors;

		public void ReportError(IErrorMessage error) => ReportErrors(new ErrorEventArgs(this, error.Location, new[] { error }));

		/// <summary>Raises Errors on a pool thread; override with SynchronousReportErrors to raise it at once.</summary>
		public virtual void ReportErrors(ErrorEventArgs errorEventArguments) =>
			ThreadPool.QueueUserWorkItem(state => SynchronousReportErrors(errorEventArguments));

		public void SynchronousReportErrors(ErrorEventArgs errorEventArguments) => Errors?.Invoke(this, errorEventArguments);

		public void Dispose() {
			foreach (var assembly in assemblies.Values)
				assembly.Dispose();
			fallback.Dispose();
		}

		IUnit Register(AssemblyDefinition assembly, string location) {
			if (assemblies.TryGetValue(assembly.Name.Name, out var loaded))
				return (IUnit)objects[loaded];
			assemblies.Add(assembly.Name.Name, assembly);
			var unit = new AssemblyWrapper(this, assembly, location);
			objects.Add(assembly, unit);
			loadedUnits.Add(unit);
			return unit;
		}

		/// <summary>
		/// An assembly by simple name: one loaded already, else the file at location, else one beside
		/// a loaded unit or the core library (and its facades), else one that Cecil finds.
		/// </summary>
		internal AssemblyDefinition Find(string name, string location) {
			if (assemblies.TryGetValue(name, out var assembly))
				return assembly;
			var folders = loadedUnits.Select(unit => Path.GetDirectoryName(unit.Location)).ToList();
			var coreFolder = Path.GetDirectoryName(typeof(object).Assembly.Location);
			folders.Add(coreFolder);
			folders.Add(Path.Combine(coreFolder, "Facades"));
			var candidates = folders.Where(folder => !string.IsNullOrEmpty(folder))
				.SelectMany(folder => new[] { Path.Combine(folder, name + ".dll"), Path.Combine(folder, name + ".exe") });
			if (!string.IsNullOrEmpty(location))
				candidates = new[] { location }.Concat(candidates);
			var file = candidates.FirstOrDefault(File.Exists);
			if (file != null && LoadUnitFrom(file) is AssemblyWrapper wrapper)
				return wrapper.Definition;
			try {
				assembly = fallback.Resolve(AssemblyNameReference.Parse(name), new ReaderParameters { AssemblyResolver = resolver, InMemory = true });
			} catch (AssemblyResolutionException) {
				return null;
			}
			Register(assembly, assembly.MainModule.FileName);
			return assemblies[assembly.Name.Name];
		}

		internal T Get<T>(object key, Func<T> create) {
			if (!objects.TryGetValue(key, out var value))
				objects.Add(key, value = create());
			return (T)value;
		}

		internal AssemblyWrapper Assembly(AssemblyDefinition assembly) => (AssemblyWrapper)objects[assembly];

		/// <summary>The one object for a Cecil type: a definition where it resolves.</summary>
		internal ITypeReference Type(TypeReference type) {
			// Generic parameters give Dummy.TypeReference, and a generic instance or a modified
			// type falls through to its element type, so List<int> reads as List`1. CCI has
			// distinct generic parameter and generic instance references for these.
			switch (type) {
				case null:
				case GenericParameter _:
					return Dummy.TypeReference;
				// A managed reference and an unmanaged pointer to the same type share one
				// PointerTypeWrapper, whose TypeCode is Pointer, because both are cached under the
				// key ("*", target). CCI keeps a managed pointer as a kind of its own, with
				// TypeCode Reference.
				case ByReferenceType _:
				case PointerType _:
					var target = Type(((TypeSpecification)type).ElementType);
					return Get(("*", target), () => new PointerTypeWrapper(target));
				case ArrayType array:
					return Get(("[]", Type(array.ElementType), array.Rank), () => new ArrayTypeWrapper(Type(array.ElementType), array.Rank));
				case TypeSpecification specification:
					return Type(specification.ElementType);
			}
			TypeDefinition definition;
			try {
				definition = type.Resolve();
			} catch (AssemblyResolutionException) {
				definition = null;
			}
			if (definition == null) {
				var scope = type.Scope.Name;
				return Get((scope, type.FullName), () => new NamedTypeReference(this, new AssemblyIdentity(NameTable.GetNameFor(scope), "", new Version(0, 0), Enumerable.Empty<byte>(), ""), type.FullName));
			}
			return Get(definition, () => definition.IsNested ? (TypeWrapper)new NestedTypeWrapper(this, definition) : new NamespaceTypeWrapper(this, definition));
		}

		/// <summary>The type of a value passed or held by reference, as CCI names it beside an IsByReference flag.</summary>
		internal ITypeReference ReferencedType(TypeReference type) => Type(type is ByReferenceType byReference ? byReference.ElementType : type);

		internal IFieldDefinition Field(FieldDefinition field) => field == null ? null : Get(field, () => new FieldWrapper(this, field));

		internal IMethodDefinition Method(MethodDefinition method) => method == null ? null : Get(method, () => new MethodWrapper(this, method));

		internal bool IsCore(ModuleDefinition module) => module.Assembly.Name.Name == CoreAssemblySymbolicIdentity.Name.Value;

		sealed class Resolver : IAssemblyResolver {
			readonly DefaultHost host;

			internal Resolver(DefaultHost host) {
				this.host = host;
			}

			public AssemblyDefinition Resolve(AssemblyNameReference name) => Resolve(name, null);

			public AssemblyDefinition Resolve(AssemblyNameReference name, ReaderParameters parameters) =>
				host.Find(name.Name, null) ?? throw new AssemblyResolutionException(name);

			public void Dispose() {
			}
		}
	}
}
