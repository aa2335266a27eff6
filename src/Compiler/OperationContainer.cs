/*
 * Indexes one method's operations by IL offset, so a caller can find the operation at an offset
 * and the one after it. Reset must run before any lookup, and each call replaces the previous
 * contents.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;

namespace Melbenex.Tama.Compiler {

	internal sealed class OperationContainer {

		public IOperation this[uint offset] {
			get {
				int index;
				// An offset that is not indexed yields Dummy.Operation instead of throwing.
				return this.indices.TryGetValue(offset, out index) ? this.operations[index] : Dummy.Operation;
			}
		}

		public void Reset(IEnumerable<IOperation> operations) {
			this.operations = operations.ToArray();
			this.indices.Clear();
			for (var i = 0; i < this.operations.Length; i++) {
				this.indices.Add(this.operations[i].Offset, i);
			}
		}

		public IOperation Successor(IOperation operation) {
			var index = this.indices[operation.Offset];
			return this.operations[index + 1];
		}

		readonly IDictionary<uint, int> indices = new Dictionary<uint, int>();
		IOperation[] operations;
	}
}
