/*
 * Writes a linked program as a binary image. The header holds the magic word, machine and register
 * layout IDs, static and stack sizes, and an offset and local stack size pair for init and for
 * each task. A halt at the code start follows, then every operation as its code word, its argument
 * words and, for switches, one target word per case. Offsets must already be set by Linker. Last,
 * an MD5 digest of everything written is appended.
 */
namespace Melbenex.Tama.Compiler {
	using System;
	using System.IO;
	using System.Security.Cryptography;

	using Melbenex.Tama.Vmid5;
	using Melbenex.Tama.Vmid5.Compiler;

	internal sealed class BinaryEmitter : BaseTamaTraverser {
		/// <summary>
		/// With 'T' in the lowest byte, the little-endian BinaryWriter output puts the bytes T, a,
		/// m, a in that order.
		/// </summary>
		internal const int TAMA = ('a' << 24) | ('m' << 16) | ('a' << 8) | 'T';
		readonly BinaryWriter writer;

		public BinaryEmitter(BinaryWriter writer)
			: base(true) {
			if (writer == null) {
				throw new ArgumentNullException(nameof(writer));
			}

			this.writer = writer;
		}

		public override void Visit(TamaProgram program) {
			this.writer.Write(TAMA);

			this.writer.Write(program.VirtualMachineID);
			this.writer.Write(program.RegisterLayoutID);
			this.writer.Write(program.StaticFieldSize);
			this.writer.Write(program.MaximalStackSize);

			// A program without a static constructor gets its init entry at the code start, where
			// the halt is, with a local stack size of 0.
			if (program.InitMethod != null) {
				this.writer.Write(program.InitMethod.Operations[0].Offset);
				this.writer.Write(program.InitMethod.LocalStackSize);
			} else {
				this.writer.Write(Linker.CodeStartOffset);
				this.writer.Write(0u);
			}

			// One pair per member of the Task enum in Linker.Tasks order, so the header has a
			// fixed size; tasks without a method point to the halt.
			foreach (Task task in Linker.Tasks) {
				if (program.Tasks.ContainsKey(task)) {
					this.writer.Write(program.Tasks[task].Operations[0].Offset);
					this.writer.Write(program.Tasks[task].LocalStackSize);
				} else {
					this.writer.Write(Linker.CodeStartOffset);
					this.writer.Write(0u);
				}
			}

			// This halt fills the word at CodeStartOffset that Linker leaves free by starting code
			// one word later, so missing entry points stop the machine.
			TamaOperation operation = new TamaOperation(null, TamaOperationCode.Halt, "precautious halt");

			operation.Offset = Linker.CodeStartOffset;

			this.Visit(operation);

			// base, not this, so the header is not written a second time.
			base.Visit(program);

			using (MD5 md5 = new MD5CryptoServiceProvider()) {
				md5.Initialize();
				this.writer.Flush();
				// The stream must be seekable and readable. ComputeHash reads from the start to
				// the end, which leaves the position at the end, so the 16-byte digest is
				// appended.
				this.writer.BaseStream.Seek(0, SeekOrigin.Begin);
				this.writer.Write(md5.ComputeHash(this.writer.BaseStream));
			}
		}

		public override void Visit(TamaOperation operation) {
			this.writer.Write((uint)operation.OperationCode);

			base.Visit(operation);
		}

		public override void Visit(TamaCase @case) {
			this.writer.Write(@case.Target.Offset);

			base.Visit(@case);
		}

		/// <summary>
		/// For plain arguments this is the constructor value, for a jump the target offset and for
		/// a switch the case count.
		/// </summary>
		public override void Visit(ITamaArgument argument) {
			this.writer.Write(argument.Value);
			base.Visit(argument);
		}
	}
}
