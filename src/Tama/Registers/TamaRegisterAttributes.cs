using System;

namespace Melbenex.Tama.Registers {
	/// <summary>Marks a class whose static accessors address the registers of one register layout.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TamaRegisterLayoutAttribute : Attribute {
		public TamaRegisterLayoutAttribute(uint registerLayoutId) {
			RegisterLayoutId = registerLayoutId;
		}

		public uint RegisterLayoutId { get; }

		/// <summary>The register alignment in bytes; 8 allows 64-bit values.</summary>
		public int Alignment { get; set; }
	}

	/// <summary>Base of the attributes that mark the accessors of a register layout.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public abstract class TamaRegisterAccessorAttribute : Attribute {
		/// <summary>Byte offset of the register within its layout, block or axis.</summary>
		public uint Offset { get; set; }

		/// <summary>Number of elements of an array register.</summary>
		public int Length { get; set; }

		/// <summary>Whether the register exists once for each axis.</summary>
		public bool IsAxisSpecific { get; set; }
	}

	/// <summary>Marks an accessor that returns a block or axis of registers.</summary>
	public sealed class TamaRegisterCompositeAttribute : TamaRegisterAccessorAttribute {
		/// <summary>Byte offset of the block's shadow registers, the target of stores.</summary>
		public uint ShadowOffset { get; set; }
	}

	/// <summary>Marks an accessor that loads a register.</summary>
	public sealed class TamaRegisterLoadAttribute : TamaRegisterAccessorAttribute {
	}

	/// <summary>Marks an accessor that stores a register.</summary>
	public sealed class TamaRegisterStoreAttribute : TamaRegisterAccessorAttribute {
	}

	/// <summary>Marks an accessor that loads an element of an array register.</summary>
	public sealed class TamaRegisterLoadElementAttribute : TamaRegisterAccessorAttribute {
	}

	/// <summary>Marks an accessor that stores an element of an array register.</summary>
	public sealed class TamaRegisterStoreElementAttribute : TamaRegisterAccessorAttribute {
	}
}
