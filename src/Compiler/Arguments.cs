/*
 * Declares the two command-line forms of the compiler as property sets that Melbenex.CommandLine
 * fills in from the parser attributes. Both forms share the optimize and verbose options; one
 * takes a compiled assembly, the other takes C# source files plus optional references.
 */
using System.Diagnostics.CodeAnalysis;
using Melbenex.CommandLine;
using Melbenex.CommandLine.Parser;
using Melbenex.Tama.Compiler;

namespace Melbenex.Tama.Compiler {
	/// <summary>
	/// Main reads these two options whichever form was parsed. Optimize defaults to true, so debug
	/// information is left out unless the user turns it off.
	/// </summary>
	internal abstract class BaseCommandArguments : LogoArgument {
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Set by reflection")]
		[Argument(ArgumentType.AtMostOnce, DefaultValue = true, ShortName = "o", LongName = "optimize", HelpText = "Whether to produce an optimized Tama binary")]
		public bool Optimize { get; set; }

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Set by reflection")]
		[SwitchArgument(ArgumentType.AtMostOnce, ShortName = "v", LongName = "verbose", HelpText = "Whether to produce verbose output")]
		public bool Verbose { get; set; }
	}

	/// <summary>
	/// Main uses this form when no argument ends in ".cs".
	/// </summary>
	internal sealed class CommandArguments : BaseCommandArguments {
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Set by reflection")]
		[DefaultArgument(ArgumentType.Required, LongName = "assembly", HelpText = "Dynamic link library containing Tama tasks")]
		public string Assembly { get; set; }
	}

	/// <summary>
	/// Main uses this form as soon as any argument ends in ".cs", in any letter case.
	/// </summary>
	internal sealed class CSharpCommandArguments : BaseCommandArguments {
		[DefaultArgument(ArgumentType.Required | ArgumentType.Unique | ArgumentType.Multiple, LongName = "source files", HelpText = "C# source files containing Tama tasks. By default, the output will be saved beneath the first provided source file.")]
		public string[] SourceFiles { get; set; }

		/// <summary>
		/// Main may leave this null when no reference is given, and CompileSource checks for that.
		/// </summary>
		[Argument(ArgumentType.MultipleUnique, LongName = "reference", ShortName = "r", HelpText = "Reference metadata from the specified assembly files")]
		public string[] Reference { get; set; }
	}
}
