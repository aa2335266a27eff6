/*
 * Walks upward from a method, type or namespace by dispatching to each element's container, one
 * level per override, until it reaches the owning assembly. That assembly is stored in Assembly,
 * and the walk ends at Visit(IAssembly).
 */
using Microsoft.Cci;
namespace Melbenex.Tama.Compiler {

	internal sealed class AssemblyNavigator : BaseMetadataVisitor {

		public IAssembly Assembly { get; private set; }

		public override void Visit(IMethodDefinition method) {
			method.ContainingType.Dispatch(this);
		}

		public override void Visit(INestedTypeDefinition nestedTypeDefinition) {
			nestedTypeDefinition.ContainingType.Dispatch(this);
		}

		public override void Visit(INamespaceTypeDefinition namespaceTypeDefinition) {
			namespaceTypeDefinition.ContainingNamespace.Dispatch(this);
		}

		public override void Visit(INestedUnitNamespace nestedUnitNamespace) {
			nestedUnitNamespace.Unit.Dispatch(this);
		}

		public override void Visit(IRootUnitNamespace rootUnitNamespace) {
			rootUnitNamespace.Unit.Dispatch(this);
		}

		public override void Visit(IAssembly assembly) {
			Assembly = assembly;
		}
	}
}
