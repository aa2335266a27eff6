/*
 * A jump whose last argument is itself: the emitted word is the target operation's offset, or 0
 * while no target is assigned. Dispatch sends visitors to the jump overload.
 */
namespace Melbenex.Tama.Compiler {
	using Microsoft.Cci;

	using Melbenex.Tama.Vmid5.Compiler;

	internal sealed class TamaJump : TamaOperation, ITamaOperationReference, ITamaArgument {
		public TamaJump(ILocation ilSource, TamaOperationCode operationCode, string comment, params uint[] arguments)
			: base(ilSource, operationCode, comment, arguments) {
			this.Arguments.Add(this);
		}

		public TamaOperation Target { get; set; }

		#region ITamaArgument methods

		uint ITamaArgument.Value { get { return this.Target != null ? this.Target.Offset : 0; } }

		#endregion

		public override void Dispatch(ITamaVisitor visitor) {
			visitor.Visit(this);
		}
	}
}
