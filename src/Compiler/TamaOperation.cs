/*
 * One Tama instruction: opcode, comment, originating IL location, argument words, and the jumps
 * and cases that target it. Linker sets Offset, and the emitters and jump arguments read it.
 * Dispatch is virtual so subclasses reach their own visitor overloads.
 */
namespace Melbenex.Tama.Compiler {
	using System;
	using System.Collections.Generic;

	using Microsoft.Cci;

	using Melbenex.Tama.Vmid5.Compiler;

	class TamaOperation {
		/// <summary>
		/// Used as the list's starting capacity and as the number of argument columns in
		/// TextEmitter; the count is not limited here.
		/// </summary>
		internal const int MAX_ARGUMENT_COUNT = 3;
		readonly TamaOperationCode operationCode;
		readonly string comment;
		readonly ILocation ilSource;
		readonly IList<ITamaArgument> arguments = new List<ITamaArgument>(MAX_ARGUMENT_COUNT);
		readonly IList<ITamaOperationReference> sources = new List<ITamaOperationReference>();

		public TamaOperation(ILocation ilSource, TamaOperationCode operationCode, string comment, params uint[] arguments) {
			this.ilSource = ilSource;
			this.operationCode = operationCode;
			this.comment = comment;
			Array.ForEach<uint>(arguments, argument => this.arguments.Add(new ImmutableTamaArgument(argument)));
		}

		public TamaOperationCode OperationCode { get { return this.operationCode; } }

		public string OpCode {
			get {
				// The name comes from the OperationCodeAttribute on the enum field; a code without
				// one makes the [0] index throw.
				return ((OperationCodeAttribute)typeof(TamaOperationCode).GetField(this.OperationCode.ToString()).GetCustomAttributes(typeof(OperationCodeAttribute), true)[0]).Name;
			}
		}

		public IList<ITamaArgument> Arguments { get { return this.arguments; } }

		public string Comment { get { return this.comment; } }

		public uint Offset { get; internal set; }

		public IEnumerable<ITamaOperationReference> Sources { get { return this.sources; } }

		public bool HasReferences { get { return this.sources.Count > 0; } }

		public ILocation ILSource { get { return this.ilSource; } }

		/// <summary>
		/// Binds both ways: the reference's Target is overwritten and the reference is added here.
		/// An earlier target's Sources list is left as it was.
		/// </summary>
		public void Assign(ITamaOperationReference reference) {
			reference.Target = this;
			this.sources.Add(reference);
		}

		public virtual void Dispatch(ITamaVisitor visitor) {
			visitor.Visit(this);
		}
	}
}
