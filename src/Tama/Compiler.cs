using System;

namespace Melbenex.Tama.Vmid5.Compiler {
	/// <summary>Names the mnemonic of a Tama operation code.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal sealed class OperationCodeAttribute : Attribute {
		public string Name { get; set; }
	}

	/// <summary>Marks a method whose call the compiler turns into the given instruction.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class BuiltInMethodAttribute : Attribute {
		public BuiltInMethodAttribute(TamaOperationCode operationCode) {
			OperationCode = operationCode;
		}

		public TamaOperationCode OperationCode { get; }
	}
}
