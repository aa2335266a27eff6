using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Microsoft.Cci;

namespace Melbenex.Tama.Compiler {
	/// <summary>
	/// Compares locations by their given IL-offset, enclosing method and containing type.
	/// </summary>
	internal class LocationComparer : IEqualityComparer<ILocation> {
		/// <summary>
		/// IL locations match on offset, method, type and document; any other pair matches on
		/// document only, and null matches only null.
		/// </summary>
		public bool Equals(ILocation x, ILocation y) {
			bool res;
			var a = x as IILLocation;
			var b = y as IILLocation;
			if (a != null && b != null) {
				res = a.Offset == b.Offset
					&& a.MethodDefinition.InternedKey == b.MethodDefinition.InternedKey
					&& a.MethodDefinition.ContainingType.InternedKey == b.MethodDefinition.ContainingType.InternedKey
					&& a.Document.Name.UniqueKey == b.Document.Name.UniqueKey;
			} else if (x != null && y != null) {
				res = x.Document.Name.UniqueKey == y.Document.Name.UniqueKey;
			} else {
				res = x == null && y == null;
			}

			return res;
		}

		public int GetHashCode(ILocation obj) {
			int code;
			var loc = obj as IILLocation;
			if (loc != null) {
				// Combines the same keys that Equals compares, so equal IL locations always hash
				// alike.
				code = (int)(loc.Offset ^ loc.MethodDefinition.InternedKey ^ loc.MethodDefinition.ContainingType.InternedKey ^ loc.Document.Name.UniqueKey);
			} else if (obj != null) {
				// Only the document, which is all that Equals compares for non-IL locations.
				code = obj.Document.Name.UniqueKey;
			} else {
				code = 0;
			}

			return code;
		}
	}
}
