// Replacement for Microsoft's CCI on Mono.Cecil: the visitor and the traverser over the metadata model.
using System.Collections.Generic;

namespace Microsoft.Cci {
	/// <summary>Does nothing for every kind of object it is dispatched to.</summary>
	public class BaseMetadataVisitor : IMetadataVisitor {
		public virtual void Visit(IAssembly assembly) {
		}

		public virtual void Visit(INamespaceTypeDefinition namespaceTypeDefinition) {
		}

		public virtual void Visit(INestedTypeDefinition nestedTypeDefinition) {
		}

		public virtual void Visit(INestedUnitNamespace nestedUnitNamespace) {
		}

		public virtual void Visit(IRootUnitNamespace rootUnitNamespace) {
		}

		public virtual void Visit(IMethodDefinition method) {
		}
	}

	/// <summary>
	/// Walks an assembly: its resources, then each type with its fields, methods and nested types;
	/// a method's parameters, and a body's locals and operations. Setting stopTraversal ends the walk.
	/// </summary>
	public class BaseMetadataTraverser : BaseMetadataVisitor {
		protected readonly Stack<object> path = new Stack<object>();
		protected bool stopTraversal;

		public override void Visit(IAssembly assembly) {
			path.Push(assembly);
			Visit(assembly.Resources);
			foreach (var type in assembly.Types) {
				if (stopTraversal)
					break;
				Visit((ITypeDefinition)type);
			}
			path.Pop();
		}

		public virtual void Visit(IEnumerable<IResourceReference> resourceReferences) {
			foreach (var resourceReference in resourceReferences) {
				if (stopTraversal)
					return;
				Visit(resourceReference);
			}
		}

		public virtual void Visit(IResourceReference resourceReference) {
		}

		public override void Visit(INamespaceTypeDefinition namespaceTypeDefinition) => Visit((ITypeDefinition)namespaceTypeDefinition);

		public override void Visit(INestedTypeDefinition nestedTypeDefinition) => Visit((ITypeDefinition)nestedTypeDefinition);

		public virtual void Visit(ITypeDefinition typeDefinition) {
			path.Push(typeDefinition);
			Visit(typeDefinition.Fields);
			Visit(typeDefinition.Methods);
			Visit(typeDefinition.NestedTypes);
			path.Pop();
		}

		public virtual void Visit(IEnumerable<IFieldDefinition> fields) {
			foreach (var field in fields)
				if (!stopTraversal)
					Visit(field);
		}

		public virtual void Visit(IFieldDefinition fieldDefinition) {
		}

		public virtual void Visit(IEnumerable<IMethodDefinition> methods) {
			foreach (var method in methods)
				if (!stopTraversal)
					Visit(method);
		}

		public virtual void Visit(IEnumerable<INestedTypeDefinition> nestedTypes) {
			foreach (var nestedType in nestedTypes)
				if (!stopTraversal)
					Visit((ITypeDefinition)nestedType);
		}

		/// <summary>Visits the parameters; the body is left to the caller.</summary>
		public override void Visit(IMethodDefinition method) {
			path.Push(method);
			foreach (var parameter in method.Parameters)
				Visit(parameter);
			path.Pop();
		}

		public virtual void Visit(IParameterDefinition parameterDefinition) {
		}

		public virtual void Visit(IMethodBody methodBody) {
			path.Push(methodBody);
			foreach (var local in methodBody.LocalVariables)
				Visit(local);
			Visit(methodBody.Operations);
			path.Pop();
		}

		public virtual void Visit(ILocalDefinition localDefinition) {
		}

		public virtual void Visit(IEnumerable<IOperation> operations) {
			foreach (var operation in operations)
				Visit(operation);
		}

		public virtual void Visit(IOperation operation) {
		}
	}
}
