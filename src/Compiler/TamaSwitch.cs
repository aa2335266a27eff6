/*
 * A switch whose single argument is itself, standing for its case count. Each TamaCase in
 * JumpTable adds one target-offset word after it. Dispatch sends visitors to the switch overload.
 */
namespace Melbenex.Tama.Compiler {
	using System.Collections.Generic;

	using Microsoft.Cci;

	using Melbenex.Tama.Vmid5.Compiler;

	internal sealed class TamaSwitch : TamaOperation, ITamaArgument {
		readonly IList<TamaCase> jumpTable = new List<TamaCase>();

		public TamaSwitch(ILocation ilSource)
			: base(ilSource, TamaOperationCode.Switch, "switch table") {
			this.Arguments.Add(this);
		}

		public IList<TamaCase> JumpTable { get { return this.jumpTable; } }

		public override void Dispatch(ITamaVisitor visitor) {
			visitor.Visit(this);
		}

		#region ITamaArgument methods

		/// <summary>
		/// Three cases give the word 3, written before the three target words.
		/// </summary>
		uint ITamaArgument.Value { get { return (uint)this.JumpTable.Count; } }

		#endregion
	}
}
