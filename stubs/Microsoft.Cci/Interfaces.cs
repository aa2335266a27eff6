// Replacement for Microsoft's CCI metadata model on Mono.Cecil: the interfaces that the compiler calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Cci {
	/// <summary>
	/// Unlike CCI's IName, this interface has no UniqueKeyIgnoringCase, so no name here offers a
	/// key that ignores case.
	/// </summary>
	public interface IName {
		int UniqueKey { get; }
		string Value { get; }
	}

	public interface IObjectWithLocations {
		IEnumerable<ILocation> Locations { get; }
	}

	public interface IReference : IObjectWithLocations {
		IEnumerable<ICustomAttribute> Attributes { get; }
	}

	public interface IMetadataVisitor {
		void Visit(IAssembly assembly);
		void Visit(INamespaceTypeDefinition namespaceTypeDefinition);
		void Visit(INestedTypeDefinition nestedTypeDefinition);
		void Visit(INestedUnitNamespace nestedUnitNamespace);
		void Visit(IRootUnitNamespace rootUnitNamespace);
		void Visit(IMethodDefinition method);
	}

	public interface IUnit : IReference {
		IName Name { get; }
		string Location { get; }
		void Dispatch(IMetadataVisitor visitor);
	}

	public interface IModule : IUnit {
	}

	public interface IAssembly : IModule {
		AssemblyIdentity AssemblyIdentity { get; }
		IEnumerable<IAssemblyReference> AssemblyReferences { get; }
		IEnumerable<IResourceReference> Resources { get; }
		IEnumerable<INamespaceTypeDefinition> Types { get; }
	}

	public interface IAssemblyReference {
		IName Name { get; }
		IAssembly ResolvedAssembly { get; }
		AssemblyIdentity AssemblyIdentity { get; }
	}

	public interface IUnitNamespace {
		IUnit Unit { get; }
		void Dispatch(IMetadataVisitor visitor);
	}

	public interface INestedUnitNamespace : IUnitNamespace {
	}

	public interface IRootUnitNamespace : IUnitNamespace {
	}

	public interface IResourceReference {
		IName Name { get; }
		IResource Resource { get; }
	}

	public interface IResource {
		IEnumerable<byte> Data { get; }
	}

	public interface ITypeReference : IReference {
		ITypeDefinition ResolvedType { get; }
		bool IsEnum { get; }
		bool IsValueType { get; }
		PrimitiveTypeCode TypeCode { get; }
		uint InternedKey { get; }
		void Dispatch(IMetadataVisitor visitor);
	}

	public interface INamespaceTypeReference : ITypeReference {
		IName Name { get; }
	}

	public interface IArrayTypeReference : ITypeReference {
		ITypeReference ElementType { get; }
		bool IsVector { get; }
	}

	public interface IArrayType : IArrayTypeReference {
	}

	public interface IPointerTypeReference : ITypeReference {
		ITypeReference TargetType { get; }
	}

	public interface IFunctionPointerTypeReference : ITypeReference {
		bool IsStatic { get; }
		ushort ParameterCount { get; }
		ITypeReference Type { get; }
	}

	public interface ITypeDefinition : ITypeReference {
		IEnumerable<ITypeReference> BaseClasses { get; }
		IEnumerable<IFieldDefinition> Fields { get; }
		IEnumerable<IMethodDefinition> Methods { get; }
		IEnumerable<INestedTypeDefinition> NestedTypes { get; }
		IEnumerable<IPropertyDefinition> Properties { get; }
		bool IsReferenceType { get; }
		ITypeReference UnderlyingType { get; }
	}

	public interface INamespaceTypeDefinition : ITypeDefinition, INamespaceTypeReference {
		IUnitNamespace ContainingUnitNamespace { get; }
		IUnitNamespace ContainingNamespace { get; }
	}

	public interface INestedTypeDefinition : ITypeDefinition {
		ITypeReference ContainingType { get; }
	}

	public interface IFieldDefinition : IReference {
		IName Name { get; }
		ITypeReference Type { get; }
		bool IsStatic { get; }
		bool IsCompileTimeConstant { get; }
		ITypeReference ContainingType { get; }
		ITypeDefinition ContainingTypeDefinition { get; }
	}

	public interface IGlobalFieldDefinition : IFieldDefinition {
	}

	public interface IMethodReference : IReference {
		IName Name { get; }
		ITypeReference ContainingType { get; }
		ITypeReference Type { get; }
		IMethodDefinition ResolvedMethod { get; }
		uint InternedKey { get; }
		ushort ParameterCount { get; }
		bool IsStatic { get; }
		CallingConvention CallingConvention { get; }
	}

	public interface IMethodDefinition : IMethodReference {
		IEnumerable<IParameterDefinition> Parameters { get; }
		IMethodBody Body { get; }
		bool IsStaticConstructor { get; }
		bool IsVirtual { get; }
		bool ReturnValueIsByRef { get; }
		ITypeDefinition ContainingTypeDefinition { get; }
		void Dispatch(IMetadataVisitor visitor);
	}

	public interface IGlobalMethodDefinition : IMethodDefinition {
	}

	public interface IParameterDefinition : IReference {
		ushort Index { get; }
		IName Name { get; }
		ITypeReference Type { get; }
		bool IsByReference { get; }
	}

	public interface ILocalDefinition : IObjectWithLocations {
		IName Name { get; }
		ITypeReference Type { get; }
		bool IsReference { get; }
	}

	public interface IPropertyDefinition {
		IName Name { get; }
		ITypeReference Type { get; }
	}

	public interface IMethodBody {
		IMethodDefinition MethodDefinition { get; }
		IEnumerable<ILocalDefinition> LocalVariables { get; }
		IEnumerable<IOperation> Operations { get; }
	}

	public interface IOperation {
		OperationCode OperationCode { get; }
		uint Offset { get; }
		ILocation Location { get; }
		object Value { get; }
	}

	public interface ICustomAttribute {
		ITypeReference Type { get; }
		IEnumerable<IMetadataExpression> Arguments { get; }
		IEnumerable<IMetadataNamedArgument> NamedArguments { get; }
	}

	public interface IMetadataExpression {
	}

	public interface IMetadataConstant : IMetadataExpression {
		object Value { get; }
	}

	public interface IMetadataNamedArgument {
		IName ArgumentName { get; }
		IMetadataExpression ArgumentValue { get; }
	}

	public interface IDocument {
		IName Name { get; }
		string Location { get; }
	}

	public interface ISourceDocument : IDocument {
	}

	public interface ILocation {
		IDocument Document { get; }
	}

	public interface IILLocation : ILocation {
		uint Offset { get; }
		IMethodDefinition MethodDefinition { get; }
	}

	public interface ISourceLocation : ILocation {
		ISourceDocument SourceDocument { get; }
		int StartIndex { get; }
		int EndIndex { get; }
	}

	public interface IPrimarySourceLocation : ISourceLocation {
		int StartLine { get; }
		int StartColumn { get; }
		int EndLine { get; }
		int EndColumn { get; }
	}

	public interface ISourceLocationProvider {
		IEnumerable<IPrimarySourceLocation> GetPrimarySourceLocationsFor(IEnumerable<ILocation> locations);
		string GetSourceNameFor(ILocalDefinition localDefinition, out bool isCompilerGenerated);
	}

	public interface IErrorMessage {
		object ErrorReporter { get; }
		string ErrorReporterIdentifier { get; }
		long Code { get; }
		bool IsWarning { get; }
		string Message { get; }
		ILocation Location { get; }
		IEnumerable<ILocation> RelatedLocations { get; }
	}

	public interface ISourceErrorMessage : IErrorMessage {
		ISourceLocation SourceLocation { get; }
		ISourceErrorMessage MakeShallowCopy(ISourceDocument targetDocument);
	}

	/// <summary>
	/// CCI's IPlatformType names many more core types, such as System.String and System.Object;
	/// this one names only these seven.
	/// </summary>
	public interface IPlatformType {
		INamespaceTypeReference SystemInt32 { get; }
		INamespaceTypeReference SystemUInt32 { get; }
		INamespaceTypeReference SystemInt64 { get; }
		INamespaceTypeReference SystemIntPtr { get; }
		INamespaceTypeReference SystemFloat32 { get; }
		INamespaceTypeReference SystemFloat64 { get; }
		INamespaceTypeReference SystemVoid { get; }
	}

	public interface IMetadataHost {
		IPlatformType PlatformType { get; }
		NameTable NameTable { get; }
		AssemblyIdentity CoreAssemblySymbolicIdentity { get; }
		IEnumerable<IUnit> LoadedUnits { get; }
		IUnit LoadUnitFrom(string location);
		IUnit LoadUnit(AssemblyIdentity unitIdentity);
		AssemblyIdentity UnifyAssembly(AssemblyIdentity assemblyIdentity);
		void ReportError(IErrorMessage error);
		void ReportErrors(ErrorEventArgs errorEventArguments);
		event EventHandler<ErrorEventArgs> Errors;
	}

	public enum PrimitiveTypeCode {
		/// <summary>
		/// CCI's PrimitiveTypeCode also has a String code; here it is absent, so System.String
		/// reads as NotPrimitive.
		/// </summary>
		NotPrimitive, Boolean, Char, Int8, UInt8, Int16, UInt16, Int32, UInt32, Int64, UInt64, IntPtr, UIntPtr, Float32, Float64, Void, Pointer, Reference,
	}

	[Flags]
	public enum CallingConvention {
		Default = 0, ExtraArguments = 5, Generic = 0x10, HasThis = 0x20, ExplicitThis = 0x40,
	}

	[Flags]
	public enum NameFormattingOptions {
		None = 0, OmitContainingNamespace = 1, UseTypeKeywords = 2, Signature = 4,
	}

	/// <summary>The operand categories of ECMA-335 Partition III 1.5, Other for all that the tables reject.</summary>
	public enum ClrOperandStackType {
		Int32, Int64, NativeInt, Float, Pointer, Reference, Other,
	}
}
