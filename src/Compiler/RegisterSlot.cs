/*
 * Immutable holder for one register slot: a primary offset, a shadow offset, dereference text, a
 * length, and axis details made of an index, the first axis's dereference text and a host type
 * reference. All values are set once in the constructor and exposed through read-only properties.
 * Default is a placeholder with zero numbers, the dereference text "ILLEGAL" and null axis fields.
 */
using Microsoft.Cci;

namespace Melbenex.Tama.Compiler {
	internal class RegisterSlot {
		private readonly uint _offset;
		private readonly uint _shadowOffset;
		private readonly string _dereference;
		private readonly int _length;
		private readonly int _axisIndex;
		private readonly string _firstAxisDereference;
		private readonly ITypeReference _axisHost;

		public RegisterSlot(uint offset, uint shadowOffset, string dereference, int length, int axisIndex, string firstAxisDereference, ITypeReference axisHost) {
			_offset = offset;
			_shadowOffset = shadowOffset;
			_dereference = dereference;
			_length = length;
			_axisIndex = axisIndex;
			_axisHost = axisHost;
			_firstAxisDereference = firstAxisDereference;
		}

		public uint Offset { get { return _offset; } }
		public uint ShadowOffset { get { return _shadowOffset; } }
		public string Dereference { get { return _dereference; } }
		public int Length { get { return _length; } }
		public int AxisIndex { get { return _axisIndex; } }
		public string FirstAxisDereference { get { return _firstAxisDereference; } }
		public ITypeReference AxisHost { get { return _axisHost; } }

		public static readonly RegisterSlot Default = new RegisterSlot(0, 0, "ILLEGAL", 0, 0, null, null);
	}
}
