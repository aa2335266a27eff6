using System;

namespace Melbenex.CommandLine {
	/// <summary>How often an argument may or must be given.</summary>
	[Flags]
	enum ArgumentType {
		/// <summary>Given once at the most.</summary>
		AtMostOnce = 0,
		/// <summary>Must be given.</summary>
		Required = 1,
		/// <summary>The same value may not be given twice.</summary>
		Unique = 2,
		/// <summary>May be given more than once; the property is an array.</summary>
		Multiple = 4,
		MultipleUnique = Multiple | Unique,
	}

	/// <summary>
	/// Marks a property that the parser sets from the command line: <c>-LongName:value</c> or
	/// <c>-ShortName:value</c>, a bool also as <c>-name+</c> or <c>-name-</c>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	class ArgumentAttribute : Attribute {
		public ArgumentAttribute(ArgumentType type) {
			Type = type;
		}

		public ArgumentType Type { get; }

		/// <summary>The value that an absent argument takes.</summary>
		public object DefaultValue { get; set; }

		public string ShortName { get; set; }

		public string LongName { get; set; }

		public string HelpText { get; set; }
	}

	/// <summary>Arguments that hold the switch which leaves out the logo.</summary>
	abstract class LogoArgument {
		[SwitchArgument(ArgumentType.AtMostOnce, LongName = "nologo", HelpText = "Suppress the logo")]
		public bool NoLogo { get; set; }
	}

	/// <summary>Receives a message to report.</summary>
	delegate void ErrorReporter(string message);
}
