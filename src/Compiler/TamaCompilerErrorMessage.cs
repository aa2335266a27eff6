/*
 * Builds a CCI error message from an error code and arguments, with text, code and warning flag
 * taken from ErrorMessage.Create. The constructor settles on one location: the first primary
 * source location the provider maps, else the first given location, else Dummy.Location.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Cci;
using Melbenex.Tama.Compiler.Errors;

namespace Melbenex.Tama.Compiler {
	internal class TamaCompilerErrorMessage : ISourceErrorMessage {
		public TamaCompilerErrorMessage(
			ISourceLocationProvider sourceLocationProvider,
			object errorReporter,
			IEnumerable<ILocation> locations,
			ErrorCode errorCode,
			params object[] args
		) {
			this.errorReporter = errorReporter;
			this.message = ErrorMessage.Create(errorCode, args);
			var primarySourceLocations = sourceLocationProvider.GetPrimarySourceLocationsFor(locations);
			if (IteratorHelper.EnumerableCount(primarySourceLocations) > 0) {
				this.location = IteratorHelper.First(primarySourceLocations);
			} else {
				// The loop takes only the first element. An empty sequence leaves the field null,
				// which the next line replaces.
				foreach (var loc in locations) {
					this.location = loc;
					break;
				}
				if (this.location == null) this.location = Dummy.Location;
			}
		}

		#region ISourceErrorMessage

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Interface is uneditable.")]
		public ISourceErrorMessage MakeShallowCopy(ISourceDocument targetDocument) {
			// Returns this instance only when the location already belongs to the target document.
			// Any other document, or a location that is not a source location, throws.
			var sourceLocation = this.SourceLocation;
			if (sourceLocation != null && sourceLocation.SourceDocument == targetDocument)
				return this;
			else
				throw new System.NotImplementedException();
		}

		public ISourceLocation SourceLocation {
			get { return this.location as ISourceLocation; }
		}

		#endregion

		#region IErrorMessage

		public object ErrorReporter {
			get { return this.errorReporter; }
		}

		public string ErrorReporterIdentifier {
			get { return this.message.ErrorReporterIdentifier; }
		}

		public long Code {
			get { return this.message.Code; }
		}

		public bool IsWarning {
			get { return this.message.IsWarning; }
		}

		public string Message {
			get { return this.message.Message; }
		}

		public ILocation Location {
			get { return this.location; }
		}

		public IEnumerable<ILocation> RelatedLocations {
			get {
				// Callers get null here, not an empty sequence.
				return null;
			}
		}

		#endregion

		readonly object errorReporter;
		readonly ErrorMessage message;
		readonly ILocation location;
	}
}
