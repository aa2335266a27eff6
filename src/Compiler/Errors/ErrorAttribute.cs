/*
 * Attribute on ErrorCode fields carrying a group, the reporter identifier prefix, the numeric code
 * and a warning flag. ErrorMessage.Create finds it by reflection on the field whose name matches
 * the code.
 */
namespace Melbenex.Tama.Compiler.Errors {
	using System;
	using System.Resources;

	internal sealed class ErrorAttribute : Attribute {
		private readonly string group;
		private readonly string errorReporterIdentifier;
		private readonly uint code;
		private readonly bool isWarning;

		internal ErrorAttribute(string group, string errorReporterIdentifier, uint code, bool isWarning) {
			this.group = group;
			this.errorReporterIdentifier = errorReporterIdentifier;
			this.code = code;
			this.isWarning = isWarning;
		}

		public string Group {
			get { return group; }
		}

		public string ErrorReporterIdentifier {
			get { return errorReporterIdentifier; }
		}

		public uint Code {
			get { return code; }
		}

		public bool IsWarning {
			get { return isWarning; }
		}
	}
}
