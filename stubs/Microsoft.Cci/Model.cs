// Replacement for Microsoft's CCI on Mono.Cecil: the metadata objects, each wrapping one Cecil object.
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Microsoft.Cci.PeReader;

namespace Microsoft.Cci {
	sealed class AssemblyWrapper : IAssembly {
		readonly DefaultHost host;

		internal AssemblyWrapper(DefaultHost host, AssemblyDefinition definition, string location) {
			this.host = host;
			Definition = definition;
			Location = location;
			Name = host.NameTable.GetNameFor(definition.Name.Name);
			Document = new BinaryDocument(location, Name, 0);
			AssemblyIdentity = Identity(host, definition.Name, location);
		}

		internal static AssemblyIdentity Identity(DefaultHost host, AssemblyNameReference name, string location) =>
			new AssemblyIdentity(host.NameTable.GetNameFor(name.Name), name.Culture ?? "", name.Version, name.PublicKeyToken ?? new byte[0], location);

		internal AssemblyDefinition Definition { get; }
		internal BinaryDocument Document { get; }
		public IName Name { get; }
		public string Location { get; }
		public AssemblyIdentity AssemblyIdentity { get; }
		/// <summary>
		/// CCI gives an assembly's custom attributes here; this stub always gives none, whatever
		/// the assembly declares.
		/// </summary>
		public IEnumerable<ICustomAttribute> Attributes => Enumerable.Empty<ICustomAttribute>();
		public IEnumerable<ILocation> Locations => new ILocation[] { new BinaryLocation(Document, 0) };

		public IEnumerable<IAssemblyReference> AssemblyReferences =>
			Definition.MainModule.AssemblyReferences.Select(reference => new AssemblyReference(host, Identity(host, reference, "")));

		/// <summary>
		/// Only embedded resources are listed, so a resource linked to a file outside the assembly
		/// is dropped, where CCI lists it as well.
		/// </summary>
		public IEnumerable<IResourceReference> Resources =>
			Definition.MainModule.Resources.OfType<EmbeddedResource>().Select(resource => new ResourceWrapper(host.NameTable.GetNameFor(resource.Name), resource.GetResourceData()));

		public IEnumerable<INamespaceTypeDefinition> Types =>
			Definition.MainModule.Types.Where(type => type.Name != "<Module>").Select(type => (INamespaceTypeDefinition)host.Type(type));

		public void Dispatch(IMetadataVisitor visitor) => visitor.Visit(this);
	}

	sealed class ResourceWrapper : IResourceReference, IResource {
		internal ResourceWrapper(IName name, byte[] data) {
			Name = name;
			Data = data;
		}

		public IName Name { get; }
		public IResource Resource => this;
		public IEnumerable<byte> Data { get; }
	}

	sealed class UnitNamespace : INestedUnitNamespace, IRootUnitNamespace {
		readonly bool isRoot;

		internal UnitNamespace(IUnit unit, bool isRoot) {
			Unit = unit;
			this.isRoot = isRoot;
		}

		public IUnit Unit { get; }

		public void Dispatch(IMetadataVisitor visitor) {
			if (isRoot)
				visitor.Visit((IRootUnitNamespace)this);
			else
				visitor.Visit((INestedUnitNamespace)this);
		}
	}

	/// <summary>Defaults for every kind of type: no members, no attributes, nothing resolved.</summary>
	abstract class TypeBase : ITypeDefinition {
		uint internedKey;

		public virtual IEnumerable<ICustomAttribute> Attributes => Enumerable.Empty<ICustomAttribute>();
		public virtual IEnumerable<ILocation> Locations => Enumerable.Empty<ILocation>();
		public virtual ITypeDefinition ResolvedType => Dummy.Type;
		public virtual bool IsEnum => false;
		public virtual bool IsValueType => false;
		public virtual PrimitiveTypeCode TypeCode => PrimitiveTypeCode.NotPrimitive;
		/// <summary>
		/// The key is drawn once per object, on first read. CCI's intern factory gives structurally
		/// equal types the same key, but here two wrappers of one type get different keys. For
		/// example, a NamedTypeReference built by PlatformType.CreateReference and one cached by
		/// DefaultHost.Type get different keys.
		/// </summary>
		public uint InternedKey => internedKey != 0 ? internedKey : (internedKey = Dummy.NextKey());
		public virtual IEnumerable<ITypeReference> BaseClasses => Enumerable.Empty<ITypeReference>();
		public virtual IEnumerable<IFieldDefinition> Fields => Enumerable.Empty<IFieldDefinition>();
		public virtual IEnumerable<IMethodDefinition> Methods => Enumerable.Empty<IMethodDefinition>();
		public virtual IEnumerable<INestedTypeDefinition> NestedTypes => Enumerable.Empty<INestedTypeDefinition>();
		public virtual IEnumerable<IPropertyDefinition> Properties => Enumerable.Empty<IPropertyDefinition>();
		public virtual bool IsReferenceType => false;
		public virtual ITypeReference UnderlyingType => Dummy.TypeReference;
		public virtual void Dispatch(IMetadataVisitor visitor) {
		}

		/// <summary>What makes two types the same across assemblies; null for a type equal to none.</summary>
		internal abstract string Key { get; }

		internal abstract string Format(NameFormattingOptions options);
	}

	sealed class NamedTypeReference : TypeBase, INamespaceTypeReference {
		readonly DefaultHost host;
		readonly AssemblyIdentity assembly;
		readonly string fullName;

		internal NamedTypeReference(DefaultHost host, AssemblyIdentity assembly, string fullName) {
			this.host = host;
			this.assembly = assembly;
			this.fullName = fullName;
		}

		public IName Name => host.NameTable.GetNameFor(fullName.Substring(fullName.LastIndexOf('.') + 1));
		internal override string Key => host.UnifyAssembly(assembly).Name.Value + "!" + fullName;
		internal override string Format(NameFormattingOptions options) =>
			(options & NameFormattingOptions.OmitContainingNamespace) != 0 ? Name.Value : fullName;
	}

	sealed class ArrayTypeWrapper : TypeBase, IArrayType {
		readonly int rank;

		internal ArrayTypeWrapper(ITypeReference elementType, int rank) {
			ElementType = elementType;
			this.rank = rank;
		}

		public ITypeReference ElementType { get; }
		/// <summary>
		/// Any rank-1 array counts as a vector, including one declared with bounds (int[*]). CCI
		/// calls only a zero-based single-dimensional array a vector, and both forms share one
		/// cached wrapper here.
		/// </summary>
		public bool IsVector => rank == 1;
		public override ITypeDefinition ResolvedType => this;
		public override bool IsReferenceType => true;
		internal override string Key => ((TypeBase)ElementType).Key + Brackets;
		internal override string Format(NameFormattingOptions options) => TypeHelper.GetTypeName(ElementType, options) + Brackets;
		string Brackets => "[" + new string(',', rank - 1) + "]";
	}

	sealed class PointerTypeWrapper : TypeBase, IPointerTypeReference {
		internal PointerTypeWrapper(ITypeReference targetType) {
			TargetType = targetType;
		}

		public ITypeReference TargetType { get; }
		public override PrimitiveTypeCode TypeCode => PrimitiveTypeCode.Pointer;
		internal override string Key => ((TypeBase)TargetType).Key + "*";
		internal override string Format(NameFormattingOptions options) => TypeHelper.GetTypeName(TargetType, options) + "*";
	}

	/// <summary>The type of a function pointer, calli's operand: the signature of the method it points to.</summary>
	sealed class FunctionPointerTypeWrapper : TypeBase, IFunctionPointerTypeReference {
		readonly DefaultHost host;
		readonly IMethodSignature signature;

		internal FunctionPointerTypeWrapper(DefaultHost host, IMethodSignature signature) {
			this.host = host;
			this.signature = signature;
		}

		public bool IsStatic => !signature.HasThis;
		public ushort ParameterCount => (ushort)signature.Parameters.Count;
		public ITypeReference Type => host.Type(signature.ReturnType);
		internal override string Key => null;
		internal override string Format(NameFormattingOptions options) => "function pointer";
	}

	abstract class TypeWrapper : TypeBase {
		static readonly Dictionary<string, PrimitiveTypeCode> primitives = new Dictionary<string, PrimitiveTypeCode> {
			{ "Boolean", PrimitiveTypeCode.Boolean }, { "Char", PrimitiveTypeCode.Char }, { "SByte", PrimitiveTypeCode.Int8 },
			{ "Byte", PrimitiveTypeCode.UInt8 }, { "Int16", PrimitiveTypeCode.Int16 }, { "UInt16", PrimitiveTypeCode.UInt16 },
			{ "Int32", PrimitiveTypeCode.Int32 }, { "UInt32", PrimitiveTypeCode.UInt32 }, { "Int64", PrimitiveTypeCode.Int64 },
			{ "UInt64", PrimitiveTypeCode.UInt64 }, { "IntPtr", PrimitiveTypeCode.IntPtr }, { "UIntPtr", PrimitiveTypeCode.UIntPtr },
			{ "Single", PrimitiveTypeCode.Float32 }, { "Double", PrimitiveTypeCode.Float64 }, { "Void", PrimitiveTypeCode.Void },
		};

		static readonly Dictionary<string, string> keywords = new Dictionary<string, string> {
			{ "Boolean", "bool" }, { "Char", "char" }, { "SByte", "sbyte" }, { "Byte", "byte" }, { "Int16", "short" },
			{ "UInt16", "ushort" }, { "Int32", "int" }, { "UInt32", "uint" }, { "Int64", "long" }, { "UInt64", "ulong" },
			{ "Single", "float" }, { "Double", "double" }, { "Void", "void" }, { "String", "string" }, { "Object", "object" },
		};

		protected readonly DefaultHost host;
		IFieldDefinition[] fields;
		IMethodDefinition[] methods;

		protected TypeWrapper(DefaultHost host, TypeDefinition definition) {
			this.host = host;
			Definition = definition;
			Name = host.NameTable.GetNameFor(definition.Name);
			var isCoreSystem = definition.Namespace == "System" && host.IsCore(definition.Module);
			TypeCode = isCoreSystem && primitives.TryGetValue(definition.Name, out var code) ? code : PrimitiveTypeCode.NotPrimitive;
			Keyword = isCoreSystem && keywords.TryGetValue(definition.Name, out var keyword) ? keyword : null;
		}

		internal TypeDefinition Definition { get; }
		internal DefaultHost Host => host;
		internal string Keyword { get; }
		public IName Name { get; }
		public override PrimitiveTypeCode TypeCode { get; }
		public override IEnumerable<ICustomAttribute> Attributes => AttributeWrapper.Of(host, Definition.CustomAttributes);
		public override IEnumerable<ILocation> Locations => new ILocation[] { new BinaryLocation(host.Assembly(Definition.Module.Assembly).Document, Definition.MetadataToken.ToUInt32()) };
		public override ITypeDefinition ResolvedType => this;
		public override bool IsEnum => Definition.IsEnum;
		public override bool IsValueType => Definition.IsValueType;
		public override bool IsReferenceType => !Definition.IsValueType;
		public override IEnumerable<ITypeReference> BaseClasses =>
			Definition.BaseType == null ? Enumerable.Empty<ITypeReference>() : new[] { host.Type(Definition.BaseType) };
		public override IEnumerable<IFieldDefinition> Fields => fields ?? (fields = Definition.Fields.Select(host.Field).ToArray());
		public override IEnumerable<IMethodDefinition> Methods => methods ?? (methods = Definition.Methods.Select(host.Method).ToArray());
		public override IEnumerable<INestedTypeDefinition> NestedTypes => Definition.NestedTypes.Select(type => (INestedTypeDefinition)host.Type(type));
		public override IEnumerable<IPropertyDefinition> Properties =>
			Definition.Properties.Select(property => host.Get(property, () => new PropertyWrapper(host.NameTable.GetNameFor(property.Name), host.Type(property.PropertyType))));
		public override ITypeReference UnderlyingType =>
			IsEnum ? host.Type(Definition.Fields.First(candidate => !candidate.IsStatic).FieldType) : Dummy.TypeReference;
		internal override string Key =>
			host.UnifyAssembly(host.Assembly(Definition.Module.Assembly).AssemblyIdentity).Name.Value + "!" + Definition.FullName;
	}

	sealed class NamespaceTypeWrapper : TypeWrapper, INamespaceTypeDefinition {
		internal NamespaceTypeWrapper(DefaultHost host, TypeDefinition definition) : base(host, definition) {
		}

		public IUnitNamespace ContainingUnitNamespace =>
			new UnitNamespace(host.Assembly(Definition.Module.Assembly), string.IsNullOrEmpty(Definition.Namespace));
		public IUnitNamespace ContainingNamespace => ContainingUnitNamespace;
		public override void Dispatch(IMetadataVisitor visitor) => visitor.Visit(this);
		internal override string Format(NameFormattingOptions options) {
			if (Keyword != null && (options & NameFormattingOptions.UseTypeKeywords) != 0)
				return Keyword;
			return string.IsNullOrEmpty(Definition.Namespace) || (options & NameFormattingOptions.OmitContainingNamespace) != 0
				? Definition.Name
				: Definition.Namespace + "." + Definition.Name;
		}
	}

	sealed class NestedTypeWrapper : TypeWrapper, INestedTypeDefinition {
		internal NestedTypeWrapper(DefaultHost host, TypeDefinition definition) : base(host, definition) {
		}

		public ITypeReference ContainingType => host.Type(Definition.DeclaringType);
		public override void Dispatch(IMetadataVisitor visitor) => visitor.Visit(this);
		internal override string Format(NameFormattingOptions options) => TypeHelper.GetTypeName(ContainingType, options) + "." + Definition.Name;
	}

	sealed class PropertyWrapper : IPropertyDefinition {
		internal PropertyWrapper(IName name, ITypeReference type) {
			Name = name;
			Type = type;
		}

		public IName Name { get; }
		public ITypeReference Type { get; }
	}

	sealed class FieldWrapper : IFieldDefinition {
		readonly DefaultHost host;

		internal FieldWrapper(DefaultHost host, FieldDefinition definition) {
			this.host = host;
			Definition = definition;
			Name = host.NameTable.GetNameFor(definition.Name);
		}

		internal FieldDefinition Definition { get; }
		public IName Name { get; }
		public ITypeReference Type => host.Type(Definition.FieldType);
		public bool IsStatic => Definition.IsStatic;
		public bool IsCompileTimeConstant => Definition.IsLiteral;
		public ITypeReference ContainingType => host.Type(Definition.DeclaringType);
		public ITypeDefinition ContainingTypeDefinition => (ITypeDefinition)ContainingType;
		public IEnumerable<ICustomAttribute> Attributes => AttributeWrapper.Of(host, Definition.CustomAttributes);
		/// <summary>
		/// A field reports its declaring type's location. CCI gives each field a location at its
		/// own metadata token.
		/// </summary>
		public IEnumerable<ILocation> Locations => ContainingTypeDefinition.Locations;
	}

	/// <summary>
	/// What a method's signature gives, the same for a definition and for a callee that Mono.Cecil
	/// cannot resolve, such as a method of a missing assembly or an accessor of a multi-dimensional
	/// array. Like CCI's dummy, such a callee has no attributes, location or body.
	/// </summary>
	class UnresolvedMethod : IMethodDefinition {
		protected readonly DefaultHost host;
		readonly MethodReference signature;
		IParameterDefinition[] parameters;

		internal UnresolvedMethod(DefaultHost host, MethodReference signature) {
			this.host = host;
			this.signature = signature;
			Name = host.NameTable.GetNameFor(signature.Name);
			// As for types, each unresolved callee object takes a fresh key, not one shared by
			// equal method references as in CCI.
			InternedKey = Dummy.NextKey();
		}

		public IName Name { get; }
		public uint InternedKey { get; }
		public ITypeReference ContainingType => host.Type(signature.DeclaringType);
		public ITypeDefinition ContainingTypeDefinition => ContainingType.ResolvedType;
		public ITypeReference Type => host.ReferencedType(signature.ReturnType);
		public bool ReturnValueIsByRef => signature.ReturnType is ByReferenceType;
		public IMethodDefinition ResolvedMethod => this;
		public ushort ParameterCount => (ushort)signature.Parameters.Count;
		public virtual bool IsStatic => !signature.HasThis;
		public virtual bool IsVirtual => false;
		public virtual bool IsStaticConstructor => false;
		public CallingConvention CallingConvention =>
			(CallingConvention)signature.CallingConvention
			| (signature.HasThis ? CallingConvention.HasThis : 0)
			| (signature.ExplicitThis ? CallingConvention.ExplicitThis : 0);
		public IEnumerable<IParameterDefinition> Parameters =>
			parameters ?? (parameters = signature.Parameters.Select(parameter => (IParameterDefinition)new ParameterWrapper(host, this, parameter)).ToArray());
		public virtual IMethodBody Body => Dummy.MethodBody;
		public virtual IEnumerable<ICustomAttribute> Attributes => Enumerable.Empty<ICustomAttribute>();
		public virtual IEnumerable<ILocation> Locations => Enumerable.Empty<ILocation>();
		public void Dispatch(IMetadataVisitor visitor) => visitor.Visit(this);
	}

	sealed class MethodWrapper : UnresolvedMethod {
		IMethodBody body;

		internal MethodWrapper(DefaultHost host, MethodDefinition definition) : base(host, definition) {
			Definition = definition;
		}

		internal MethodDefinition Definition { get; }
		internal AssemblyWrapper Unit => host.Assembly(Definition.Module.Assembly);
		public override bool IsStatic => Definition.IsStatic;
		public override bool IsVirtual => Definition.IsVirtual;
		public override bool IsStaticConstructor => Definition.IsConstructor && Definition.IsStatic;
		/// <summary>An extern method without DllImport has no flag that Cecil's HasBody reads, only no RVA.</summary>
		public override IMethodBody Body => body ?? (body = Definition.HasBody && Definition.RVA != 0 ? new MethodBodyWrapper(host, this) : Dummy.MethodBody);
		public override IEnumerable<ICustomAttribute> Attributes => AttributeWrapper.Of(host, Definition.CustomAttributes);
		/// <summary>A method's location is its start.</summary>
		public override IEnumerable<ILocation> Locations => new ILocation[] { new ILLocation(this, 0) };
	}

	sealed class ParameterWrapper : IParameterDefinition {
		readonly DefaultHost host;
		readonly IMethodDefinition method;
		readonly ParameterDefinition definition;

		internal ParameterWrapper(DefaultHost host, IMethodDefinition method, ParameterDefinition definition) {
			this.host = host;
			this.method = method;
			this.definition = definition;
			Name = host.NameTable.GetNameFor(definition.Name);
		}

		public ushort Index => (ushort)definition.Index;
		public IName Name { get; }
		public bool IsByReference => definition.ParameterType is ByReferenceType;
		public ITypeReference Type => host.ReferencedType(definition.ParameterType);
		public IEnumerable<ICustomAttribute> Attributes => AttributeWrapper.Of(host, definition.CustomAttributes);
		public IEnumerable<ILocation> Locations => method.Locations;
	}

	sealed class LocalWrapper : ILocalDefinition {
		readonly DefaultHost host;

		internal LocalWrapper(DefaultHost host, MethodWrapper method, VariableDefinition variable) {
			this.host = host;
			Method = method;
			Variable = variable;
			Name = host.NameTable.GetNameFor("V_" + variable.Index);
		}

		internal MethodWrapper Method { get; }
		internal VariableDefinition Variable { get; }
		public IName Name { get; }
		/// <summary>
		/// Pinning is dropped: a pinned by-ref local reads only as a reference, and its Type is the
		/// pinned element's. CCI's ILocalDefinition also reports IsPinned, which this stub lacks.
		/// </summary>
		public bool IsReference => Variable.VariableType is ByReferenceType || (Variable.VariableType as PinnedType)?.ElementType is ByReferenceType;
		public ITypeReference Type {
			get {
				var type = Variable.VariableType is PinnedType pinned ? pinned.ElementType : Variable.VariableType;
				return host.ReferencedType(type);
			}
		}
		public IEnumerable<ILocation> Locations => Method.Locations;
	}

	sealed class MethodBodyWrapper : IMethodBody {
		readonly DefaultHost host;
		readonly MethodWrapper method;
		ILocalDefinition[] locals;
		IOperation[] operations;

		internal MethodBodyWrapper(DefaultHost host, MethodWrapper method) {
			this.host = host;
			this.method = method;
		}

		public IMethodDefinition MethodDefinition => method;

		public IEnumerable<ILocalDefinition> LocalVariables =>
			locals ?? (locals = method.Definition.Body.Variables.Select(variable => (ILocalDefinition)new LocalWrapper(host, method, variable)).ToArray());

		public IEnumerable<IOperation> Operations =>
			operations ?? (operations = method.Definition.Body.Instructions.Select(instruction => (IOperation)new Operation(
				(OperationCode)(int)instruction.OpCode.Code, (uint)instruction.Offset, new ILLocation(method, (uint)instruction.Offset), ValueOf(instruction))).ToArray());

		IParameterDefinition Parameter(int index) {
			if (method.Definition.HasThis)
				index--;
			return index < 0 ? null : method.Parameters.ElementAt(index);
		}

		/// <summary>The operand as the compiler reads it: definitions, an int for every ldc.i4, absolute offsets for branches.</summary>
		object ValueOf(Instruction instruction) {
			var code = instruction.OpCode.Code;
			if (code >= Code.Ldarg_0 && code <= Code.Ldarg_3)
				return Parameter(code - Code.Ldarg_0);
			if (code >= Code.Ldloc_0 && code <= Code.Ldloc_3)
				return LocalVariables.ElementAt(code - Code.Ldloc_0);
			if (code >= Code.Stloc_0 && code <= Code.Stloc_3)
				return LocalVariables.ElementAt(code - Code.Stloc_0);
			if (code >= Code.Ldc_I4_M1 && code <= Code.Ldc_I4_8)
				return code - Code.Ldc_I4_0;
			switch (instruction.Operand) {
				case sbyte value:
					return (int)value;
				case Instruction target:
					return (uint)target.Offset;
				case Instruction[] targets:
					return targets.Select(target => (uint)target.Offset).ToArray();
				case ParameterDefinition parameter:
					return parameter.Index < 0 ? null : method.Parameters.ElementAt(parameter.Index);
				case VariableDefinition variable:
					return LocalVariables.ElementAt(variable.Index);
				case FieldReference field:
					// A field that Cecil cannot resolve gives a null operand, where CCI always
					// gives a field reference.
					return host.Field(Resolve(field.Resolve));
				case MethodReference callee:
					return host.Method(Resolve(callee.Resolve)) ?? host.Get(callee, () => (IMethodReference)new UnresolvedMethod(host, callee));
				case TypeReference type:
					return host.Type(code == Code.Newarr ? new ArrayType(type) : type);
				case CallSite signature:
					return new FunctionPointerTypeWrapper(host, signature);
				default:
					return instruction.Operand;
			}
		}

		static T Resolve<T>(Func<T> resolve) where T : class {
			try {
				return resolve();
			} catch (AssemblyResolutionException) {
				return null;
			}
		}
	}

	sealed class Operation : IOperation {
		internal Operation(OperationCode operationCode, uint offset, ILocation location, object value) {
			OperationCode = operationCode;
			Offset = offset;
			Location = location;
			Value = value;
		}

		public OperationCode OperationCode { get; }
		public uint Offset { get; }
		public ILocation Location { get; }
		public object Value { get; }
	}

	sealed class ILLocation : IILLocation {
		internal ILLocation(MethodWrapper method, uint offset) {
			Method = method;
			Offset = offset;
		}

		internal MethodWrapper Method { get; }
		public uint Offset { get; }
		public IMethodDefinition MethodDefinition => Method;
		public IDocument Document => Method.Unit.Document;
	}

	sealed class AttributeWrapper : ICustomAttribute {
		readonly DefaultHost host;
		readonly CustomAttribute attribute;

		AttributeWrapper(DefaultHost host, CustomAttribute attribute) {
			this.host = host;
			this.attribute = attribute;
		}

		internal static IEnumerable<ICustomAttribute> Of(DefaultHost host, IEnumerable<CustomAttribute> attributes) =>
			attributes.Select(attribute => new AttributeWrapper(host, attribute));

		public ITypeReference Type => host.Type(attribute.AttributeType);
		public IEnumerable<IMetadataExpression> Arguments => attribute.ConstructorArguments.Select(argument => (IMetadataExpression)new MetadataConstant(argument));
		public IEnumerable<IMetadataNamedArgument> NamedArguments =>
			attribute.Properties.Concat(attribute.Fields).Select(argument => new NamedArgument(host.NameTable.GetNameFor(argument.Name), new MetadataConstant(argument.Argument)));
	}

	sealed class MetadataConstant : IMetadataConstant {
		internal MetadataConstant(CustomAttributeArgument argument) {
			// Only a boxed object argument is unwrapped. A typeof argument stays a raw Cecil
			// TypeReference, and an array argument stays Cecil's argument array. CCI represents
			// these as IMetadataTypeOf and IMetadataCreateArray instead of constants.
			Value = argument.Value is CustomAttributeArgument boxed ? boxed.Value : argument.Value;
		}

		public object Value { get; }
	}

	sealed class NamedArgument : IMetadataNamedArgument {
		internal NamedArgument(IName argumentName, IMetadataExpression argumentValue) {
			ArgumentName = argumentName;
			ArgumentValue = argumentValue;
		}

		public IName ArgumentName { get; }
		public IMetadataExpression ArgumentValue { get; }
	}
}
