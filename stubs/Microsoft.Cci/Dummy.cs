// Replacement for Microsoft's CCI on Mono.Cecil: the placeholders that stand where nothing could be loaded or resolved.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Microsoft.Cci {
	public static class Dummy {
		static int keys;

		internal static uint NextKey() => (uint)Interlocked.Increment(ref keys);

		public static IName Name { get; } = new Name("Dummy", 0);
		static readonly DummyAssembly assembly = new DummyAssembly();
		static readonly DummyType type = new DummyType();
		public static IUnit Unit => assembly;
		public static IModule Module => assembly;
		public static IAssembly Assembly => assembly;
		public static IAssemblyReference AssemblyReference { get; } = new DummyAssemblyReference();
		public static ITypeDefinition Type => type;
		public static ITypeReference TypeReference => type;
		public static INamespaceTypeReference NamespaceTypeReference => type;
		public static ILocation Location { get; } = new BinaryLocation(new BinaryDocument("", Name, 0), 0);
		public static IMethodBody MethodBody { get; } = new DummyMethodBody();
		public static IOperation Operation { get; } = new Operation(OperationCode.Nop, 0, Location, null);

		sealed class DummyAssembly : IAssembly {
			public IName Name => Dummy.Name;
			public string Location => "";
			public AssemblyIdentity AssemblyIdentity { get; } = new AssemblyIdentity(Dummy.Name, "", new System.Version(0, 0), Enumerable.Empty<byte>(), "");
			public IEnumerable<IAssemblyReference> AssemblyReferences => Enumerable.Empty<IAssemblyReference>();
			public IEnumerable<IResourceReference> Resources => Enumerable.Empty<IResourceReference>();
			public IEnumerable<INamespaceTypeDefinition> Types => Enumerable.Empty<INamespaceTypeDefinition>();
			public IEnumerable<ICustomAttribute> Attributes => Enumerable.Empty<ICustomAttribute>();
			public IEnumerable<ILocation> Locations => Enumerable.Empty<ILocation>();
			public void Dispatch(IMetadataVisitor visitor) {
			}
		}

		sealed class DummyAssemblyReference : IAssemblyReference {
			public IName Name => Dummy.Name;
			public IAssembly ResolvedAssembly => Dummy.Assembly;
			public AssemblyIdentity AssemblyIdentity => Dummy.Assembly.AssemblyIdentity;
		}

		sealed class DummyType : TypeBase, INamespaceTypeDefinition {
			public IName Name => Dummy.Name;
			public IUnitNamespace ContainingUnitNamespace => new UnitNamespace(Unit, true);
			public IUnitNamespace ContainingNamespace => ContainingUnitNamespace;
			internal override string Key => null;
			internal override string Format(NameFormattingOptions options) => Name.Value;
		}

		sealed class DummyMethodBody : IMethodBody {
			public IMethodDefinition MethodDefinition => null;
			public IEnumerable<ILocalDefinition> LocalVariables => Enumerable.Empty<ILocalDefinition>();
			public IEnumerable<IOperation> Operations => Enumerable.Empty<IOperation>();
		}
	}
}
