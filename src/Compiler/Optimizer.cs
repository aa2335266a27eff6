namespace Melbenex.Tama.Compiler {
	using Melbenex.Tama.Vmid5.Compiler;

	internal sealed class Optimizer : BaseTamaTraverser {

		internal Optimizer() : base(true) {
		}

		// This is a very ad-hoc optimization phase
		public override void Visit(TamaMethod method) {
			// We remove skip operation of the method
			// unless the skip operation is the last operation of the method
			for (int i = 0; i < method.Operations.Count; i++) {
				// Removal moves references to the next operation, so removing a trailing skip that
				// is referenced would leave nothing to take them.
				TamaOperation operation = method.Operations[i];
				if (operation.OperationCode == TamaOperationCode.Skip && method.Operations.Count > 1) {
					if (!operation.HasReferences || i < method.Operations.Count - 1) {
						method.RemoveOperationAt(i);
						i--;
					}
				}
			}
		}
	}
}
