// Replacement for Microsoft's CCI on Mono.Cecil: the helpers over types, members and the operand stack.
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;

namespace Microsoft.Cci {
	public static class TypeHelper {
		/// <summary>The same type, across assemblies: by full name and the unified assembly name.</summary>
		public static bool TypesAreEquivalent(ITypeReference type1, ITypeReference type2) {
			if (type1 == null || type2 == null)
				return false;
			if (ReferenceEquals(type1, type2))
				return true;
			var key = ((TypeBase)type1).Key;
			return key != null && key == ((TypeBase)type2).Key;
		}

		public static bool Type1DerivesFromOrIsTheSameAsType2(ITypeDefinition type1, ITypeReference type2) {
			for (var type = type1; type != null && type != Dummy.Type; type = type.BaseClasses.FirstOrDefault()?.ResolvedType)
				if (TypesAreEquivalent(type, type2))
					return true;
			return false;
		}

		public static string GetTypeName(ITypeReference type) => GetTypeName(type, NameFormattingOptions.None);

		public static string GetTypeName(ITypeReference type, NameFormattingOptions formattingOptions) => ((TypeBase)type).Format(formattingOptions);

		public static uint SizeOfType(ITypeReference type) => SizeOfType(type, false);

		/// <summary>
		/// The size in bytes on a 32-bit target; a reference takes 4 bytes unless
		/// <paramref name="sizeOfInstance"/> asks for the size of a class's instance.
		/// </summary>
		public static uint SizeOfType(ITypeReference type, bool sizeOfInstance) {
			// In this stub, pointers, arrays and, unless the instance size is asked for,
			// references take a fixed 4 bytes, whereas CCI uses the pointer size of the host's
			// platform.
			if (type is IPointerTypeReference || type is IArrayTypeReference)
				return 4;
			if (!(type.ResolvedType is TypeWrapper definition))
				return 0;
			if (definition.IsReferenceType && !sizeOfInstance)
				return 4;
			return Layout.Of(definition).Size;
		}
	}

	public static class MemberHelper {
		public static uint GetFieldOffset(IFieldDefinition field) =>
			field.ContainingTypeDefinition is TypeWrapper type && Layout.Of(type).Offsets.TryGetValue(((FieldWrapper)field).Definition, out var offset) ? offset : 0;

		public static string GetMethodSignature(IMethodReference method, NameFormattingOptions formattingOptions) {
			var signature = TypeHelper.GetTypeName(method.ContainingType, formattingOptions) + "." + method.Name.Value;
			if ((formattingOptions & NameFormattingOptions.Signature) != 0)
				signature += "(" + string.Join(", ", method.ResolvedMethod.Parameters.Select(parameter => TypeHelper.GetTypeName(parameter.Type, formattingOptions))) + ")";
			return signature;
		}
	}

	/// <summary>Fields laid out in order at their natural alignment, for a 32-bit target.</summary>
	sealed class Layout {
		internal readonly Dictionary<FieldDefinition, uint> Offsets = new Dictionary<FieldDefinition, uint>();
		internal uint Size;
		internal uint Alignment = 1;

		internal static Layout Of(TypeWrapper type) {
			var layout = new Layout();
			switch (type.IsEnum ? type.UnderlyingType.TypeCode : type.TypeCode) {
				case PrimitiveTypeCode.Boolean: case PrimitiveTypeCode.Int8: case PrimitiveTypeCode.UInt8:
					return layout.Primitive(1);
				case PrimitiveTypeCode.Char: case PrimitiveTypeCode.Int16: case PrimitiveTypeCode.UInt16:
					return layout.Primitive(2);
				case PrimitiveTypeCode.Int64: case PrimitiveTypeCode.UInt64: case PrimitiveTypeCode.Float64:
					return layout.Primitive(8);
				case PrimitiveTypeCode.Void:
					return layout;
				case PrimitiveTypeCode.NotPrimitive:
					break;
				default:
					return layout.Primitive(4);
			}
			var definition = type.Definition;
			if (definition.IsClass && !definition.IsValueType && definition.BaseType?.Resolve() is TypeDefinition baseType && baseType.BaseType != null)
				layout.Size = TypeHelper.SizeOfType(type.BaseClasses.First(), true);
			foreach (var field in definition.Fields.Where(field => !field.IsStatic)) {
				var fieldType = type.Host.Field(field).Type;
				uint size = TypeHelper.SizeOfType(fieldType), alignment = size;
				if (fieldType.ResolvedType is TypeWrapper fieldDefinition && fieldDefinition.IsValueType && fieldDefinition.TypeCode == PrimitiveTypeCode.NotPrimitive && !fieldDefinition.IsEnum)
					alignment = Of(fieldDefinition).Alignment;
				if (definition.PackingSize > 0)
					alignment = Math.Min(alignment, (uint)definition.PackingSize);
				alignment = Math.Max(1, alignment);
				uint offset = definition.IsExplicitLayout ? (uint)field.Offset : (layout.Size + alignment - 1) / alignment * alignment;
				layout.Offsets[field] = offset;
				layout.Size = Math.Max(layout.Size, offset + size);
				layout.Alignment = Math.Max(layout.Alignment, alignment);
			}
			layout.Size = Math.Max((layout.Size + layout.Alignment - 1) / layout.Alignment * layout.Alignment, (uint)Math.Max(0, definition.ClassSize));
			return layout;
		}

		Layout Primitive(uint size) {
			Size = Alignment = size;
			return this;
		}
	}

	public static class ClrHelper {
		const ClrOperandStackType I = ClrOperandStackType.Int32, L = ClrOperandStackType.Int64, N = ClrOperandStackType.NativeInt,
			F = ClrOperandStackType.Float, P = ClrOperandStackType.Pointer, O = ClrOperandStackType.Reference;

		/// <summary>The category of a value of this type on the operand stack (ECMA-335 III.1.5).</summary>
		public static ClrOperandStackType ClrOperandStackTypeFor(ITypeReference type) {
			if (type is IPointerTypeReference)
				return P;
			switch (type.IsEnum ? type.ResolvedType.UnderlyingType.TypeCode : type.TypeCode) {
				case PrimitiveTypeCode.Boolean: case PrimitiveTypeCode.Char: case PrimitiveTypeCode.Int8: case PrimitiveTypeCode.UInt8:
				case PrimitiveTypeCode.Int16: case PrimitiveTypeCode.UInt16: case PrimitiveTypeCode.Int32: case PrimitiveTypeCode.UInt32:
					return I;
				case PrimitiveTypeCode.Int64: case PrimitiveTypeCode.UInt64:
					return L;
				case PrimitiveTypeCode.IntPtr: case PrimitiveTypeCode.UIntPtr:
					return N;
				case PrimitiveTypeCode.Float32: case PrimitiveTypeCode.Float64:
					return F;
			}
			return type.ResolvedType.IsReferenceType ? O : ClrOperandStackType.Other;
		}

		static readonly (ClrOperandStackType, ClrOperandStackType, ClrOperandStackType)[] Numeric = { (I, I, I), (I, N, N), (L, L, L), (N, I, N), (N, N, N), (F, F, F) };
		static readonly (ClrOperandStackType, ClrOperandStackType, ClrOperandStackType)[] Comparable = { (I, I, I), (I, N, I), (L, L, I), (N, I, I), (N, N, I), (F, F, I), (P, P, I) };

		/// <summary>
		/// A table of the results of A op B, where B is the top of the stack: indexed [B, A], as the
		/// callers pop the operands top first. Pairs not given are Other.
		/// </summary>
		static Array Binary(IEnumerable<(ClrOperandStackType a, ClrOperandStackType b, ClrOperandStackType result)> valid) {
			var table = new ClrOperandStackType[7, 7];
			for (var b = 0; b < 7; b++)
				for (var a = 0; a < 7; a++)
					table[b, a] = ClrOperandStackType.Other;
			foreach (var (a, b, result) in valid)
				table[(int)b, (int)a] = result;
			return table;
		}

		public static readonly Array AddResult = Binary(Numeric.Concat(new[] { (I, P, P), (N, P, P), (P, I, P), (P, N, P) }));
		public static readonly Array SubResult = Binary(Numeric.Concat(new[] { (P, I, P), (P, N, P), (P, P, N) }));
		public static readonly Array DivMulRemResult = Binary(Numeric);
		public static readonly Array IntOperationResult = Binary(Numeric.Take(5));
		public static readonly Array ShiftOperationResult = Binary(new[] { (I, I, I), (I, N, I), (L, I, L), (L, N, L), (N, I, N), (N, N, N) });
		public static readonly Array CompResult = Binary(Comparable);
		public static readonly Array EqCompResult = Binary(Comparable.Concat(new[] { (N, P, I), (P, N, I), (O, O, I) }));
		public static readonly Array UnaryResult = new[] { I, L, N, F, ClrOperandStackType.Other, ClrOperandStackType.Other, ClrOperandStackType.Other };
	}

	public static class IteratorHelper {
		public static int EnumerableCount<T>(IEnumerable<T> enumerable) => enumerable.Count();

		public static T First<T>(IEnumerable<T> enumerable) => enumerable.First();
	}
}
