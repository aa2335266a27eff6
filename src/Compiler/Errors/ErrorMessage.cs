/*
 * Turns an ErrorCode and arguments into a reportable message. The code's ErrorAttribute supplies
 * number, reporter identifier and warning flag. The embedded resource string named after the code
 * is formatted with the arguments in the current culture. Callers build the displayed identifier
 * by joining ErrorReporterIdentifier and LiteralCode.
 */
namespace Melbenex.Tama.Compiler.Errors {
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Resources;

	using Microsoft.Cci;

	using Melbenex.Tama.Compiler;
	using Melbenex.Tama.Compiler.Errors;

	internal sealed class ErrorMessage {
		static ResourceManager resourceManager;

		readonly string message;
		readonly ErrorAttribute errorAttribute;

		static ResourceManager ResourceManager {
			get {
				if (resourceManager == null)
					resourceManager = new ResourceManager("Melbenex.Tama.Compiler.Errors.Errors", typeof(ErrorMessage).Assembly);

				return resourceManager;
			}
		}

		/// <summary>
		/// Each code passed here needs an ErrorAttribute on its enum field and a resource string of
		/// the same name. Without the attribute, indexing [0] throws; without the string,
		/// String.Format gets a null format and throws.
		/// </summary>
		internal static ErrorMessage Create(ErrorCode code, params object[] args) {
			return new ErrorMessage(
				(ErrorAttribute)typeof(ErrorCode).GetField(code.ToString())
				.GetCustomAttributes(typeof(ErrorAttribute), false)[0],
				String.Format(
					CultureInfo.CurrentCulture,
					ResourceManager.GetString(code.ToString()),
					args
				)
			);
		}

		ErrorMessage(ErrorAttribute errorAttribute, string message) {
			this.errorAttribute = errorAttribute;
			this.message = message;
		}

		internal string LiteralCode {
			get {
				return ErrorMessage.FormatCode(errorAttribute.Code);
			}
		}

		//row numbers have 4 chars like long error codes.
		//this padding is done in other visual studio tools, too.
		internal static string FormatCode(uint code) {
			// For example 42 becomes "0042"; codes with five or more digits are kept whole.
			return code.ToString("D4", CultureInfo.InvariantCulture);
		}

		public string ErrorReporterIdentifier {
			get { return errorAttribute.ErrorReporterIdentifier; }
		}

		public uint Code {
			get { return errorAttribute.Code; }
		}

		public bool IsWarning {
			get { return errorAttribute.IsWarning; }
		}

		public string Message {
			get { return message; }
		}
	}
}
