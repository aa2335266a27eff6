/*
 * Turns a compiler error message into a file name plus start and end positions, and formats them
 * as file(line,column) text. The constructor reads the source location when the message has one.
 * Otherwise it keeps only the document path, with every position at zero. ToString then picks the
 * shortest form those values allow.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Cci;

namespace Melbenex.Tama.Compiler {

	internal struct ErrorSource {

		/// <summary>
		/// Precedence: a primary source location gives real lines and columns. A plain source
		/// location gives character indices, stored as the line numbers with both columns zero.
		/// Anything else leaves only the file name.
		/// </summary>
		public ErrorSource(IErrorMessage message) {
			var sourceErrorMessage = message as ISourceErrorMessage;
			if (sourceErrorMessage != null) {
				var location = sourceErrorMessage.SourceLocation;
				if (location != null) {
					var document = location.SourceDocument;
					this.fileName = document.Location;
					var primaryLocation = location as IPrimarySourceLocation;
					if (primaryLocation != null) {
						this.startLine = primaryLocation.StartLine;
						this.startColumn = primaryLocation.StartColumn;
						this.endLine = primaryLocation.EndLine;
						this.endColumn = primaryLocation.EndColumn;
					} else {
						this.startLine = location.StartIndex;
						this.startColumn = 0;
						this.endLine = location.EndIndex;
						this.endColumn = 0;
					}
				} else {
					this.fileName = message.Location.Document.Location;
					this.startLine = this.startColumn = this.endLine = this.endColumn = 0;
				}
			} else {
				this.fileName = message.Location.Document.Location;
				this.startLine = this.startColumn = this.endLine = this.endColumn = 0;
			}
		}

		#region public properties

		public string FileName {
			get { return this.fileName; }
		}

		public int StartLine {
			get { return this.startLine; }
		}

		public int StartColumn {
			get { return this.startColumn; }
		}

		public int EndLine {
			get { return this.endLine; }
		}

		public int EndColumn {
			get { return this.endColumn; }
		}

		#endregion

		[SuppressMessage("ReSharper", "FormatStringProblem"), SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)", Justification = "This method generates output for console or an XML document, hence there is no need to consider localization.")]
		[SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods")]
		public override string ToString() {
			string result;

			// A single point prints one pair, for example start and end (3,5) give file(3,5). A
			// span such as (3,5) to (4,1) prints file(3,5)-(4,1).
			if (this.EndLine == this.StartLine && this.EndColumn == this.StartColumn) {

				if(this.StartLine == 0 && this.StartColumn == 0) {
					// No line and column. Avoid the ':0:128:128:'
					result = this.FileName;
				}
				else { 
					result = String.Format(CultureInfo.InvariantCulture, "{0}({1},{2})", this.FileName, this.StartLine, this.StartColumn);
				}
			}
			else {
				result = String.Format(CultureInfo.InvariantCulture, "{0}({1},{2})-({3},{4})", this.FileName, this.StartLine, this.StartColumn, this.EndLine, this.EndColumn);
			}
			return result;
		}

#region private fields

		/// <summary>
		/// These fields are set only in the constructor. A default-constructed value has a null
		/// file name and zero positions.
		/// </summary>
		private readonly string fileName;
		private readonly int startLine;
		private readonly int startColumn;
		private readonly int endLine;
		private readonly int endColumn;

#endregion
	}
}
