/*
 * A fixed operand word: TamaOperation wraps each uint it is given in one. Jumps and switches
 * instead compute their word through ITamaArgument. The assembly attributes silence two
 * code-analysis warnings for TamaInstructionGenerator.
 */
using System.Diagnostics.CodeAnalysis;

using Melbenex.Tama.Vmid5.Compiler;

[assembly: SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Acceptable for compiler generated code.", Scope = "type", Target = "Melbenex.Tama.Compiler.TamaInstructionGenerator")]
[assembly: SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Acceptable for compiler generated code.", Scope = "type", Target = "Melbenex.Tama.Compiler.TamaInstructionGenerator")]

namespace Melbenex.Tama.Compiler {
	internal sealed class ImmutableTamaArgument : ITamaArgument {
		readonly uint value;
		public ImmutableTamaArgument(uint value) {
			this.value = value;
		}

		public uint Value { get { return this.value; } }
	}
}
