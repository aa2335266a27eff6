/*
 * Compiles the example program with Tamac and ties the binary's header, entry table, code length
 * and trailing MD5 to the listing it writes. A second run checks that nops survive without
 * optimization. A hand-built program then checks that the optimizer redirects the jump and the
 * switch case that targeted a removed nop, and checks the word offsets the linker assigns.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Melbenex.Tama.Vmid5.Compiler;
using Xunit;

namespace Melbenex.Tama.Compiler.Tests {
	public class CompileTests {
		[Fact]
		public void CompilesTheExampleToAListingAndABinaryBesideIt() {
			var folder = Tamac.Example();
			var (exitCode, output) = Tamac.Run(folder, "-v", "Prog.dll");

			Assert.Equal(0, exitCode);
			Assert.Contains("produced Prog.Example.Prog.asm", output);
			Assert.Contains("produced Prog.Example.Prog.tama", output);
			var listing = Tamac.Listing(folder);
			Assert.Contains("# Target virtual machine (VMID): 0x00000005", listing);
			Assert.Contains("# Source: Example.Prog, Prog.dll", listing);
			Assert.Contains("# Target register layout (RLID): 0x00000007", listing);
			Assert.Contains("# Space for static fields: 0x00000006", listing);
			// Word 0 holds the halt, so the init code starts at word 1.
			Assert.Matches(@"# Init entry point +: 0x00000001 ", listing);
			Assert.Contains("0x00000000   halt", listing);
			// Register indices come from EsiDict.7.xml as (index << 8) + subindex.
			Assert.Contains("rld       0x00601001                             # get Registers.Axis1.Position : float", listing);
			Assert.Contains("rst       0x00700000                             # set Registers.Command : int", listing);
			Assert.Contains("rste      0x00000004   0x00602001                # set Registers.Gains[TOS] : int", listing);
			// A built-in method becomes its single instruction.
			Assert.Matches(@"\n0x[0-9a-f]{8}   sqrt +# square root", listing);
			// Optimization is on by default, so no nop is left.
			Assert.DoesNotContain("   nop ", listing);
			// In a value type's method this is one slot, the instance's address, before the
			// parameters; each path of Range.Clamp counts only its own stack.
			Assert.Contains("ldloc     0x00000001                             # load 0th argument value : int", listing);
			Assert.Contains("ldfld     0x00000001                             # load field High : int", listing);
			Assert.Contains("# Maximal stack size: 0x00000011", listing);

			var binary = File.ReadAllBytes(Path.Combine(folder, "Prog.Example.Prog.tama"));
			Assert.Equal("Tama", Encoding.ASCII.GetString(binary, 0, 4));
			// After the four-byte magic, bytes 4, 8 and 12 hold the VMID, the RLID and the
			// static-field space printed in the listing.
			Assert.Equal(new uint[] { 5, 7, 6 }, new[] { 4, 8, 12 }.Select(offset => BitConverter.ToUInt32(binary, offset)));
			using (var md5 = MD5.Create())
				Assert.Equal(md5.ComputeHash(binary, 0, binary.Length - 16), binary.Skip(binary.Length - 16));
			// The entry table and the code match the listing: the Cyclic entry, then one word per
			// opcode and argument up to the last instruction.
			var cyclic = Regex.Match(listing, @"Task entry point Cyclic +: 0x([0-9a-f]{8})").Groups[1].Value;
			Assert.Equal(uint.Parse(cyclic, NumberStyles.HexNumber), BitConverter.ToUInt32(binary, 28));
			var last = Regex.Matches(listing, @"\n0x([0-9a-f]{8})   halt").Cast<Match>().Last().Groups[1].Value;
			// The code words are what remains after a 52-byte head and the 16-byte hash; with the
			// last halt at 0x20 there must be 33 of them, a file of 52 + 132 + 16 = 200 bytes.
			Assert.Equal(uint.Parse(last, NumberStyles.HexNumber) + 1, (uint)(binary.Length - 52 - 16) / 4);
		}

		[Fact]
		public void KeepsTheNopsWithoutOptimization() {
			var folder = Tamac.Example();
			// -o- turns the optimizer off.
			var (exitCode, _) = Tamac.Run(folder, "-nologo", "-o-", "Prog.dll");

			Assert.Equal(0, exitCode);
			Assert.Contains("   nop ", Tamac.Listing(folder));
		}

		[Fact]
		public void OptimizerMovesReferencesOfARemovedNopAndLinkerCountsWords() {
			var program = new TamaProgram("test", 5);
			var method = new TamaMethod("m");
			program.Methods.Add(method);
			var jump = new TamaJump(null, TamaOperationCode.Branch, "");
			var nop = new TamaOperation(null, TamaOperationCode.Skip, "");
			var load = new TamaOperation(null, TamaOperationCode.LoadConstant, "", 42);
			var tamaSwitch = new TamaSwitch(null);
			var @case = new TamaCase(null);
			tamaSwitch.JumpTable.Add(@case);
			tamaSwitch.JumpTable.Add(new TamaCase(null));
			var halt = new TamaOperation(null, TamaOperationCode.Halt, "");
			foreach (var operation in new[] { jump, nop, load, tamaSwitch, halt })
				method.Operations.Add(operation);
			// The jump and the first case are pointed at the nop, so removing it must move both to
			// the following load.
			nop.Assign(jump);
			nop.Assign(@case);

			new Optimizer().Visit(program);
			// The offsets follow from the word counts: the jump at 1 takes opcode and target, the
			// load at 3 takes opcode and constant, and the switch at 5 takes opcode, count and two
			// cases, so the halt lands at 9.
			new Linker().Visit(program);

			Assert.Equal(new[] { jump, load, tamaSwitch, halt }, method.Operations);
			Assert.Same(load, jump.Target);
			Assert.Same(load, @case.Target);
			// Word 0 holds the precautious halt; a switch takes its count and one word per case.
			Assert.Equal(new uint[] { 1, 3, 5, 9 }, method.Operations.Select(operation => operation.Offset));
		}
	}
}
