using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using Microsoft.Cci;

namespace Melbenex.Tama.Compiler {

	internal sealed class EsiLocator : BaseMetadataTraverser {

		/// <summary>
		/// Takes the data of the first key starting with "EsiDict_" in this resource; a later match
		/// in another resource replaces it.
		/// </summary>
		public override void Visit(IResourceReference resourceReference) {
			base.Visit(resourceReference);
			var n = resourceReference.Name.Value;
			// Only a .resources set is copied into memory and read; other data, such as a plain
			// file, would make the ResourceSet constructor throw.
			if (!n.EndsWith(".resources", StringComparison.Ordinal))
				return;
			var rs = new ResourceSet(new MemoryStream(resourceReference.Resource.Data.ToArray()));
			var e = rs.GetEnumerator();
			while (e.MoveNext()) {
				var key = e.Key as string;
				if (key != null && key.StartsWith("EsiDict_", StringComparison.Ordinal)) {
					this.EsiXmlCompressed = (byte[])e.Value;
					return;
				}
			}
		}

		public override void Visit(IEnumerable<IResourceReference> resourceReferences) {
			base.Visit(resourceReferences);
			// Stops the traversal once the resource list is done, so nothing after the resources
			// is visited.
			stopTraversal = true;
		}

		public byte[] EsiXmlCompressed { get; private set; }
	}
}
