/*
 * Gives each operation its word offset before emission. Code starts one word past CodeStartOffset.
 */
namespace Melbenex.Tama.Compiler {
	using System;

	using Melbenex.Tama.Vmid5;
	using Melbenex.Tama.Vmid5.Compiler;

	internal sealed class Linker : BaseTamaTraverser {
		/// <summary>
		/// The Task enum's values in ascending order; both emitters write their entry points in
		/// this order.
		/// </summary>
		internal static readonly Array Tasks = Enum.GetValues(typeof(Task));
		uint offset;

		internal Linker() : base(true) {
		}

		public static uint CodeStartOffset {
			get {
				return 0;
			}
		}

		public override void Visit(TamaProgram program) {
			// Word 0 is kept for the halt the emitters write there.
			this.offset = CodeStartOffset + 1;

			base.Visit(program);
		}

		public override void Visit(TamaOperation operation) {
			operation.Offset = this.offset;
			// One word for the code plus one per argument: an operation at 1 with two arguments
			// takes 1 to 3, and the next starts at 4.
			this.offset += (uint)(1 + operation.Arguments.Count);

			base.Visit(operation);
		}

		public override void Visit(TamaCase @case) {
			// Cases follow the switch's arguments, one word each, as BinaryEmitter writes them.
			this.offset += 1;

			base.Visit(@case);
		}
	}
}
