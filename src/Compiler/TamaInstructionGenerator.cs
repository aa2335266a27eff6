/*
 * Builds one program at a time and then writes it out. ChangeProgram must come first, since it
 * creates the program and resets all state. PushMethod and PopMethod bracket each method, and Emit
 * appends to the innermost one. Jumps and switch cases are bound by IL location: a target already
 * emitted is assigned at once, and other references wait in forwardOperations until an operation
 * with that location is emitted. The final Emit stops on a missing register layout or unresolved
 * targets; otherwise it optimizes if asked, links offsets and writes text and/or binary output.
 */
namespace Melbenex.Tama.Compiler {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	using Microsoft.Cci;

	using Melbenex.Tama.Compiler.Errors;
	using Melbenex.Tama.Vmid5;
	using Melbenex.Tama.Vmid5.Compiler;

	internal class TamaInstructionGenerator {

		/// <summary>
		/// Locations are matched by IL offset, method, containing type and document, not by
		/// reference.
		/// </summary>
		static readonly LocationComparer locationComparer = new LocationComparer();

		readonly ITamaHost host;
		TamaProgram currentProgram;

		/// <summary>
		/// References waiting for a target not yet emitted, keyed by target location; an entry is
		/// removed once that location is emitted.
		/// </summary>
		readonly Dictionary<ILocation, ICollection<ITamaOperationReference>> forwardOperations = new Dictionary<ILocation, ICollection<ITamaOperationReference>>(locationComparer);
		/// <summary>
		/// Only the first operation emitted for a location is recorded, so a jump to an IL
		/// instruction lands on the first Tama operation generated for it.
		/// </summary>
		readonly Dictionary<ILocation, TamaOperation> operations = new Dictionary<ILocation, TamaOperation>(locationComparer);

		readonly Stack<TamaMethod> methodStack = new Stack<TamaMethod>(4);

		public TamaInstructionGenerator(ITamaHost host) {
			if (host == null) {
				throw new ArgumentNullException(nameof(host));
			}

			this.host = host;
		}

		/// <summary>
		/// Whether an error was reported for the current program; its artifacts are then not kept.
		/// </summary>
		internal bool ErrorReported { get; private set; }

		void ReportError(ILocation location, ErrorCode errorCode, params object[] args) {
			var message = new TamaCompilerErrorMessage(this.host.SourceLocationProvider, this, new[] { location }, errorCode, args);
			// Warnings leave the flag alone; once set, it stays true until ChangeProgram.
			this.ErrorReported |= !message.IsWarning;
			this.host.ReportError(message);
		}

		void RegisterJump(ITamaOperationReference source, ILocation target) {
			// Backward jump: the target exists already and is bound right away.
			if (this.operations.ContainsKey(target)) {
				this.operations[target].Assign(source);
				return;
			}

			if (!this.forwardOperations.ContainsKey(target)) {
				this.forwardOperations[target] = new List<ITamaOperationReference>();
			}

			this.forwardOperations[target].Add(source);
		}

		/// <summary>
		/// Methods are laid out in push order. A static constructor becomes InitMethod even when a
		/// task is given. A second method for the same task is reported and the first one is kept,
		/// but both are still added to Methods.
		/// </summary>
		internal void PushMethod(IMethodDefinition method, Task? task) {
			TamaMethod tamaMethod = new TamaMethod(MemberHelper.GetMethodSignature(method, NameFormattingOptions.None));

			this.methodStack.Push(tamaMethod);
			this.currentProgram.Methods.Add(tamaMethod);

			if (method.IsStaticConstructor) {
				this.currentProgram.InitMethod = tamaMethod;
			} else if (task != null) {
				if (this.currentProgram.Tasks.ContainsKey(task.Value)) {
					this.ReportError(
						method.Locations.FirstOrDefault(),
						ErrorCode.TaskDefinedMultipleTimes,
						task.Value
					);
				} else {
					this.currentProgram.Tasks[task.Value] = tamaMethod;
				}
			}
		}

		/// <summary>
		/// The local stack size is known only once the method's body is done, so it is set on pop.
		/// </summary>
		internal void PopMethod(uint localStackSize) {
			TamaMethod method = this.methodStack.Pop();
			method.LocalStackSize = localStackSize;
		}

		/// <summary>
		/// Clears the jump tables and method stack, so nothing from the previous program leaks into
		/// the new one.
		/// </summary>
		internal void ChangeProgram(string sourceLocation) {
			this.forwardOperations.Clear();
			this.operations.Clear();
			this.methodStack.Clear();
			this.ErrorReported = false;

			this.currentProgram = new TamaProgram(sourceLocation, this.host.Vmid);
		}

		internal void DefineRegisterLayout(ILocation location, uint registerLayoutID, int alignment) {
			// ID 0 means no layout yet. The first call sets ID and alignment, a repeat with the
			// same ID is accepted, and a different ID is reported.
			if (this.currentProgram.RegisterLayoutID == 0) {
				this.currentProgram.RegisterLayoutID = registerLayoutID;
				this.currentProgram.RegisterAlignment = alignment;
			} else if (this.currentProgram.RegisterLayoutID != registerLayoutID) {
				this.ReportError(location, ErrorCode.MultipleRegisterLayouts);
			}
		}

		/// <summary>
		/// Bump allocation: sizes 4 then 8 return offsets 0 and 4, and leave StaticFieldSize at 12.
		/// </summary>
		internal uint AddStaticField(uint size) {
			uint offset = this.currentProgram.StaticFieldSize;

			this.currentProgram.StaticFieldSize += size;
			return offset;
		}

		/// <summary>
		/// Keeps the largest stack size reported by any task.
		/// </summary>
		internal void ReportMaxStackFromTask(uint maximalStackSize) {
			this.currentProgram.MaximalStackSize = Math.Max(this.currentProgram.MaximalStackSize, maximalStackSize);
		}

		/// <summary>
		/// Needs a pushed method. Operations without an IL source are added but can never be jump
		/// targets.
		/// </summary>
		internal void Emit(TamaOperation operation) {
			this.methodStack.Peek().Operations.Add(operation);
			ILocation location = operation.ILSource;

			if ((operation.ILSource != null) && !this.operations.ContainsKey(operation.ILSource)) {
				this.operations[location] = operation;

				if (this.forwardOperations.ContainsKey(location)) {

					foreach (ITamaOperationReference source in this.forwardOperations[location]) {
						operation.Assign(source);
					}

					this.forwardOperations.Remove(location);
				}
			}
		}

		internal void Emit(TamaOperationCode opcode, ILocation ilLocation, string comment, params uint[] arguments) {
			// The check uses the opcode's low 16 bits and the register alignment; after the report
			// the operation is still emitted.
			if ((((int)opcode & 0xffff) > 0x75) && this.currentProgram.RegisterAlignment < 8) {
				this.ReportError(ilLocation, ErrorCode.UnsupportedWidth);
			}

			this.Emit(new TamaOperation(ilLocation, opcode, comment, arguments));
		}

		internal void EmitJump(TamaOperationCode opcode, ILocation ilLocation, ILocation target, string comment, params uint[] arguments) {
			TamaJump jump = new TamaJump(ilLocation, opcode, comment, arguments);

			this.Emit(jump);
			// Emitted before registering, so a jump that targets its own location binds to itself.
			this.RegisterJump(jump, target);
		}

		/// <summary>
		/// The switch is emitted first; each case is added in target order and resolved like a
		/// jump.
		/// </summary>
		internal void EmitSwitch(ILocation location, params ILocation[] targets) {
			TamaSwitch tamaSwitch = new TamaSwitch(location);

			this.Emit(tamaSwitch);

			foreach (ILocation target in targets) {
				TamaCase tamaCase = new TamaCase(target);

				tamaSwitch.JumpTable.Add(tamaCase);
				this.RegisterJump(tamaCase, target);
			}
		}

		public void Emit(TextWriter textWriter, BinaryWriter binaryWriter) {
			// Without a register layout nothing is written; the error points at the first method's
			// first operation, or at no location when there are no methods.
			if (this.currentProgram.RegisterLayoutID == 0) {
				this.ReportError(this.currentProgram.Methods.Count > 0
					? this.currentProgram.Methods.First().Operations.First().ILSource
					: null, ErrorCode.RegisterNotReferenced);

				return;
			}

			// Each reference still waiting is reported separately, and no output is produced.
			if (this.forwardOperations.Count > 0) {

				foreach (ICollection<ITamaOperationReference> forwardOperations in this.forwardOperations.Values) {
					foreach (ITamaOperationReference forwardOperation in forwardOperations) {
						this.ReportError(forwardOperation.ILSource, ErrorCode.UnresolvedCall, '?');
					}
				}

				return;
			}

			// The optimizer runs before the linker so removed operations get no offset; the linker
			// runs before the emitters because both read offsets.
			if (this.host.Optimize) {
				new Optimizer().Visit(this.currentProgram);
			}

			new Linker().Visit(this.currentProgram);

			if (textWriter != null) {
				new TextEmitter(textWriter).Visit(this.currentProgram);
			}

			if (binaryWriter != null) {
				new BinaryEmitter(binaryWriter).Visit(this.currentProgram);
			}
		}
	}
}
