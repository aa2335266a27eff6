using System;

namespace Melbenex.CommandLine {
	/// <summary>
	/// Represents the default argument of a program.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	sealed class DefaultArgumentAttribute : ArgumentAttribute {

		/// <summary>
		/// Creates a new default argument.
		/// </summary>
		public DefaultArgumentAttribute(ArgumentType type) : base(type) {

		}
	}
}
