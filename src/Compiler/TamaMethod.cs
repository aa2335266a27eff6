/*
 * Holds one method's ordered operations, signature and local stack size. RemoveOperationAt keeps
 * jumps valid by moving references off the removed operation.
 */
namespace Melbenex.Tama.Compiler {
	using System.Collections.Generic;

	internal sealed class TamaMethod {
		readonly string signature;
		readonly IList<TamaOperation> operations = new List<TamaOperation>(10);

		public TamaMethod(string signature) {
			this.signature = signature;
		}

		public IList<TamaOperation> Operations { get { return this.operations; } }

		public string Signature { get { return this.signature; } }

		public uint LocalStackSize { get; set; }

		public void RemoveOperationAt(int operationIndex) {
			TamaOperation operation = this.Operations[operationIndex];

			this.Operations.RemoveAt(operationIndex);

			// Each reference to the removed operation is rebound to the one that moved into its
			// index: removing index 2 sends its jumps to the old index 3.
			foreach (ITamaOperationReference source in operation.Sources) {
				this.Operations[operationIndex].Assign(source);
			}
		}
	}
}
