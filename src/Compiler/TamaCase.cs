/*
 * One switch jump-table entry: it keeps the IL location it targets, and its Target is set once an
 * operation with that location is emitted.
 */
namespace Melbenex.Tama.Compiler {
	using Microsoft.Cci;

	using Melbenex.Tama.Vmid5.Compiler;

	internal sealed class TamaCase : ITamaOperationReference {
		readonly ILocation ilSource;

		public TamaCase(ILocation ilSource) {
			this.ilSource = ilSource;
		}

		public TamaOperation Target { get; set; }

		public ILocation ILSource { get { return this.ilSource; } }
	}
}
