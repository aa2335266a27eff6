using System;
using Microsoft.Cci;

namespace Melbenex.Tama.Compiler {
	/// <summary>The metadata host that a compilation runs in, with the compiler's settings and its output record.</summary>
	internal interface ITamaHost : IMetadataHost, IDisposable {
		bool Optimize { get; }

		bool IgnoreEsi { get; }

		uint Vmid { get; }

		string VmidNamespace { get; }

		AssemblyIdentity TamaAssemblySymbolicIdentity { get; }

		ISourceLocationProvider SourceLocationProvider { get; }

		void ReportCompilation(string assembly, string source);
	}

	/// <summary>The platform types plus references to the attribute types of the Tama library.</summary>
	internal interface ITamaPlatformType : IPlatformType {
		INamespaceTypeReference TamaAttribute { get; }
		INamespaceTypeReference TamaTaskAttribute { get; }
		INamespaceTypeReference TamaRegisterLayoutAttribute { get; }
		INamespaceTypeReference TamaRegisterAccessorAttribute { get; }
		INamespaceTypeReference TamaRegisterCompositeAttribute { get; }
		INamespaceTypeReference TamaRegisterLoadAttribute { get; }
		INamespaceTypeReference TamaRegisterStoreAttribute { get; }
		INamespaceTypeReference TamaRegisterLoadElementAttribute { get; }
		INamespaceTypeReference TamaRegisterStoreElementAttribute { get; }
		INamespaceTypeReference TamaBuiltInMethodAttribute { get; }
	}

	internal interface ITamaVisitor {
		void Visit(TamaProgram program);
		void Visit(TamaMethod method);
		void Visit(TamaOperation operation);
		void Visit(TamaJump jump);
		void Visit(TamaSwitch switchOperation);
		void Visit(TamaCase @case);
		void Visit(ITamaArgument argument);
	}

	/// <summary>One argument word of an operation.</summary>
	internal interface ITamaArgument {
		uint Value { get; }
	}

	/// <summary>A jump source, bound to its target operation once that is emitted.</summary>
	internal interface ITamaOperationReference {
		TamaOperation Target { get; set; }
		ILocation ILSource { get; }
	}
}
