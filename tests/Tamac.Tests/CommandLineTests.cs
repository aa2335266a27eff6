/*
 * Checks the command line of Tamac. A run with no assembly, or with an unknown option, fails with
 * exit code 1 and prints the reason and the usage; the parser fills both argument classes, applies
 * their defaults and rejects malformed input.
 */
using Melbenex.CommandLine.Parser;
using Xunit;

namespace Melbenex.Tama.Compiler.Tests {
	public class CommandLineTests {
		[Fact]
		public void PrintsTheReasonAndTheUsageOnMissingOrUnknownArguments() {
			var folder = Tamac.Example();

			var (exitCode, output) = Tamac.Run(folder);
			Assert.Equal(1, exitCode);
			Assert.Contains("Tamac version", output);
			Assert.Contains("Missing required argument 'assembly'.", output);
			Assert.Contains("-optimize[+|-]", output);

			(exitCode, output) = Tamac.Run(folder, "-nologo", "-bogus", "Prog.dll");
			Assert.Equal(1, exitCode);
			Assert.DoesNotContain("Tamac version", output);
			Assert.Contains("Unknown option '-bogus'.", output);
			Assert.Contains("-verbose", output);
		}

		[Fact]
		public void ParsesOptionsAndAppliesTheirRules() {
			var sources = new CSharpCommandArguments();
			// -r: and /reference: both append to Reference, -o- turns optimization off and -v
			// turns verbose on.
			Assert.True(Parser.ParseArguments(new[] { "/home/me/a.cs", "b.cs", "-r:Tama.dll", "/reference:Other.dll", "-o-", "-v" }, sources));
			Assert.Equal(new[] { "/home/me/a.cs", "b.cs" }, sources.SourceFiles);
			Assert.Equal(new[] { "Tama.dll", "Other.dll" }, sources.Reference);
			Assert.False(sources.Optimize);
			Assert.True(sources.Verbose);

			var assembly = new CommandArguments();
			Assert.True(Parser.ParseArguments(new[] { "Prog.dll" }, assembly));
			Assert.True(assembly.Optimize);
			Assert.False(assembly.Verbose);

			// Each is rejected: a repeated source file, a second assembly, a repeated switch, a
			// value -o can't take, and -r with no value.
			Assert.False(Parser.ParseArguments(new[] { "a.cs", "a.cs" }, new CSharpCommandArguments()));
			Assert.False(Parser.ParseArguments(new[] { "Prog.dll", "Other.dll" }, new CommandArguments()));
			Assert.False(Parser.ParseArguments(new[] { "-v", "-v", "Prog.dll" }, new CommandArguments()));
			Assert.False(Parser.ParseArguments(new[] { "-o:maybe", "Prog.dll" }, new CommandArguments()));
			Assert.False(Parser.ParseArguments(new[] { "-r", "a.cs" }, new CSharpCommandArguments()));
		}
	}
}
