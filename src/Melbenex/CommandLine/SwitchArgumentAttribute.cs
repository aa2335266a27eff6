namespace Melbenex.CommandLine {
	/// <summary>
	/// Represents a switch argument of a program.
	/// </summary>
	sealed class SwitchArgumentAttribute : ArgumentAttribute {

		/// <summary>
		/// Creates a new switch argument.
		/// </summary>
		public SwitchArgumentAttribute(ArgumentType type) : base(type) {

		}
	}
}
