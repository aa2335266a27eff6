/*
 * Walks a compiled program depth-first: the program's methods in list order, each method's
 * operations through Dispatch, and each operation's arguments. Subclasses override single
 * overloads and call the base to keep descending. The visitBaseClasses flag decides whether jumps
 * and switches also pass through the plain operation overload, and with it their arguments.
 */
namespace Melbenex.Tama.Compiler {

	internal class BaseTamaTraverser : ITamaVisitor {
		readonly bool visitBaseClasses;

		internal BaseTamaTraverser(bool visitBaseClasses) {
			this.visitBaseClasses = visitBaseClasses;
		}

		public virtual void Visit(TamaProgram program) {
			foreach (TamaMethod method in program.Methods) {
				this.Visit(method);
			}
		}

		public virtual void Visit(TamaMethod method) {
			foreach (TamaOperation operation in method.Operations) {
				// Dispatch instead of Visit, so a TamaJump or TamaSwitch reaches its own overload
				// rather than the TamaOperation one.
				operation.Dispatch(this);
			}
		}

		public virtual void Visit(TamaOperation operation) {
			foreach (ITamaArgument argument in operation.Arguments) {
				this.Visit(argument);
			}
		}

		public virtual void Visit(TamaJump jump) {
			if (this.visitBaseClasses) {
				TamaOperation operation = jump;

				this.Visit(operation);
			}
		}

		public virtual void Visit(TamaSwitch switchOperation) {
			if (this.visitBaseClasses) {
				TamaOperation operation = switchOperation;

				this.Visit(operation);
			}

			// Cases are visited whatever the flag, and only after the switch's own arguments.
			foreach (TamaCase @case in switchOperation.JumpTable) {
				this.Visit(@case);
			}
		}

		public virtual void Visit(TamaCase @case) {
		}

		public virtual void Visit(ITamaArgument argument) {
		}
	}
}
