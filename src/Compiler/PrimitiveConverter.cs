/*
 * Gives the raw IEEE 754 bits of floating-point values so they can be emitted as operand words. A
 * float goes through two fields sharing offset 0, and a double through BitConverter. For example,
 * 1.0f gives 0x3F800000.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Melbenex.Tama.Compiler {

	[StructLayout(LayoutKind.Explicit)]
	internal struct PrimitiveConverter {
		[FieldOffset(0)]
		uint uintValue;
		[FieldOffset(0)]
		[SuppressMessage(
			"Microsoft.Performance", 
			"CA1823:AvoidUnusedPrivateFields", 
			Justification = "False positive because of explicit struct layout.")]
		float floatValue;

		internal static uint Convert(float floatValue) {
			var converter = new PrimitiveConverter {
				floatValue = floatValue,
			};

			return converter.uintValue;
		}

		internal static ulong Convert(double doubleValue) {
			return (ulong)BitConverter.DoubleToInt64Bits(doubleValue);
		}
	}
}
