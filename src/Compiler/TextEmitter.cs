/*
 * Writes a linked program as a readable listing. A '#' header gives IDs, sizes, compile time and
 * entry points in Linker.Tasks order, followed by the halt at code start. Then each method gets a
 * signature comment and one line per operation with offset, opcode name, padded argument columns
 * and the operation's comment. It is built with visitBaseClasses false, so its own jump and switch
 * overloads decide what is printed. Offsets must already be set by Linker.
 */
namespace Melbenex.Tama.Compiler {
	using System;
	using System.IO;

	using Melbenex.Tama;
	using Melbenex.Tama.Vmid5;
	using Melbenex.Tama.Vmid5.Compiler;

	internal sealed class TextEmitter : BaseTamaTraverser {
		const char COMMENT_CHAR = '#';
		readonly TextWriter writer;
		/// <summary>
		/// Arguments written on the current line, reset per operation and used for padding.
		/// </summary>
		int argumentCount;

		public TextEmitter(TextWriter writer)
			: base(false) {
			if (writer == null) {
				throw new ArgumentNullException(nameof(writer));
			}

			this.writer = writer;
		}

		void EmitWord(uint word) {
			// "0x" plus at least eight lowercase hex digits, left-aligned to 13 characters: 42
			// gives "0x0000002a" and three spaces.
			this.writer.Write("0x{0,-11:x8}", word);
		}

		public override void Visit(TamaProgram program) {
			this.writer.WriteLine("{0} Tama assembly file", COMMENT_CHAR);
			this.writer.WriteLine("{0} Target virtual machine (VMID): 0x{1:x8}", COMMENT_CHAR, program.VirtualMachineID);
			this.writer.WriteLine("{0} Source: {1}", COMMENT_CHAR, program.Source);
			// Local time, so two listings of the same program differ on this line.
			this.writer.WriteLine("{0} Compile time: {1}", COMMENT_CHAR, DateTime.Now);
			this.writer.WriteLine("{0} Target register layout (RLID): 0x{1:x8}", COMMENT_CHAR, program.RegisterLayoutID);
			this.writer.WriteLine("{0} Space for static fields: 0x{1:x8}", COMMENT_CHAR, program.StaticFieldSize);
			this.writer.WriteLine("{0} Maximal stack size: 0x{1:x8}", COMMENT_CHAR, program.MaximalStackSize);

			this.writer.WriteLine("{0} Init entry point                 : 0x{1:x8} (local stack size = 0x{2:x8})",
				COMMENT_CHAR,
				program.InitMethod != null ? program.InitMethod.Operations[0].Offset : Linker.CodeStartOffset,
				program.InitMethod != null ? program.InitMethod.LocalStackSize : 0);

			foreach (Task task in Linker.Tasks) {
				this.writer.WriteLine("{0} Task entry point {1,-16}: 0x{2:x8} (local stack size = 0x{3:x8})",
					COMMENT_CHAR,
					task,
					program.Tasks.ContainsKey(task) ? program.Tasks[task].Operations[0].Offset : Linker.CodeStartOffset,
					program.Tasks.ContainsKey(task) ? program.Tasks[task].LocalStackSize : 0);
			}

			TamaOperation operation = new TamaOperation(null, TamaOperationCode.Halt, "precautious halt");

			operation.Offset = Linker.CodeStartOffset;

			this.Visit(operation);

			base.Visit(program);
		}

		public override void Visit(TamaMethod method) {
			this.writer.WriteLine();
			this.writer.WriteLine("{0} Method {1}", COMMENT_CHAR, method.Signature);

			base.Visit(method);
		}

		public override void Visit(TamaOperation operation) {
			this.writer.Write("0x{0,-11:x8}", operation.Offset);

			this.writer.Write("{0,-10}", operation.OpCode.Replace('_', '.'));
			this.argumentCount = 0;

			base.Visit(operation);

			// Fills missing columns with 13 blanks so comments line up: one argument gives two
			// blank columns. With more than three arguments nothing is padded.
			while (this.argumentCount < TamaOperation.MAX_ARGUMENT_COUNT) {
				this.writer.Write("{0,-13}", ' ');
				this.argumentCount++;
			}

			this.writer.WriteLine("{0} {1}", COMMENT_CHAR, operation.Comment);
		}

		/// <summary>
		/// The operation overload already prints the jump's own argument, the target offset. With
		/// visitBaseClasses false, the base adds nothing.
		/// </summary>
		public override void Visit(TamaJump jump) {
			TamaOperation operation = jump;

			this.Visit(operation);
			base.Visit(jump);
		}

		/// <summary>
		/// The switch line, with its case count, ends first; the targets go on the next line in
		/// parentheses, one 13-character column each.
		/// </summary>
		public override void Visit(TamaSwitch switchOperation) {
			TamaOperation operation = switchOperation;

			this.Visit(operation);
			this.writer.Write("      (   ");
			base.Visit(switchOperation);
			this.writer.WriteLine(')');
		}

		/// <summary>
		/// The count is not raised, since the cases are written after the line's padding.
		/// </summary>
		public override void Visit(TamaCase @case) {
			this.EmitWord(@case.Target.Offset);
		}

		public override void Visit(ITamaArgument argument) {
			this.EmitWord(argument.Value);
			this.argumentCount++;
			base.Visit(argument);
		}
	}
}
