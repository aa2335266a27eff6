// Replacement for Microsoft's CCI on Mono.Cecil: documents, locations and the source locations that a pdb gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Cecil.Cil;
using Mono.Cecil.Pdb;

namespace Microsoft.Cci {
	public sealed class BinaryDocument : IDocument {
		public BinaryDocument(string location, IName name, uint length) {
			Location = location;
			Name = name;
			Length = length;
		}

		public string Location { get; }
		public IName Name { get; }
		public uint Length { get; }
	}

	public sealed class BinaryLocation : ILocation {
		public BinaryLocation(BinaryDocument binaryDocument, uint offset) {
			BinaryDocument = binaryDocument;
			Offset = offset;
		}

		public BinaryDocument BinaryDocument { get; }
		public uint Offset { get; }
		public IDocument Document => BinaryDocument;
	}

	sealed class SourceDocument : ISourceDocument {
		internal SourceDocument(string location) {
			Location = location;
			Name = new Name(Path.GetFileName(location), 0);
		}

		public IName Name { get; }
		public string Location { get; }
	}

	sealed class PrimarySourceLocation : IPrimarySourceLocation {
		internal PrimarySourceLocation(SequencePoint point) {
			SourceDocument = new SourceDocument(point.Document.Url);
			StartLine = point.StartLine;
			StartColumn = point.StartColumn;
			EndLine = point.EndLine;
			EndColumn = point.EndColumn;
		}

		public ISourceDocument SourceDocument { get; }
		public IDocument Document => SourceDocument;
		public int StartIndex => 0;
		public int EndIndex => 0;
		public int StartLine { get; }
		public int StartColumn { get; }
		public int EndLine { get; }
		public int EndColumn { get; }
	}

	/// <summary>Reads a portable or Windows pdb of one unit, bound to that unit's module on first use.</summary>
	public sealed class PdbReader : ISourceLocationProvider, IDisposable {
		readonly Stream pdbStream;
		ISymbolReader reader;
		bool unreadable;

		/// <summary>
		/// The host argument is ignored here, and the pdb is read only on the first lookup, whereas
		/// CCI's reader keeps the host and reads the whole pdb in its constructor.
		/// </summary>
		public PdbReader(Stream pdbStream, IMetadataHost host) {
			this.pdbStream = pdbStream;
		}

		MethodDebugInformation DebugInformation(MethodWrapper method) {
			if (reader == null && !unreadable) {
				var module = method.Definition.Module;
				try {
					reader = new PdbReaderProvider().GetSymbolReader(module, pdbStream);
					if (!reader.ProcessDebugHeader(module.GetDebugHeader()))
						reader = null;
				} catch (Exception e) when (e is IOException || e is BadImageFormatException || e is InvalidOperationException || e is NotSupportedException) {
					reader = null;
				}
				unreadable = reader == null;
			}
			return reader?.Read(method.Definition);
		}

		/// <summary>For each IL location, the sequence point that covers it.</summary>
		public IEnumerable<IPrimarySourceLocation> GetPrimarySourceLocationsFor(IEnumerable<ILocation> locations) {
			foreach (var location in locations.OfType<ILLocation>()) {
				var point = DebugInformation(location.Method)?.SequencePoints.LastOrDefault(p => !p.IsHidden && p.Offset <= location.Offset);
				if (point != null)
					yield return new PrimarySourceLocation(point);
			}
		}

		public string GetSourceNameFor(ILocalDefinition localDefinition, out bool isCompilerGenerated) {
			// isCompilerGenerated is always false in this stub, while CCI sets it from the flags
			// of the local's pdb record.
			isCompilerGenerated = false;
			var local = (LocalWrapper)localDefinition;
			var information = DebugInformation(local.Method);
			return information != null && information.TryGetName(local.Variable, out var name) ? name : local.Name.Value;
		}

		public void Dispose() => reader?.Dispose();
	}

	/// <summary>Hands each location to the provider of its unit; a unit without one has no source locations.</summary>
	public sealed class AggregatingSourceLocationProvider : ISourceLocationProvider, IDisposable {
		readonly IDictionary<IUnit, ISourceLocationProvider> providers;

		public AggregatingSourceLocationProvider(IDictionary<IUnit, ISourceLocationProvider> unitToProviderMap) {
			providers = unitToProviderMap;
		}

		ISourceLocationProvider ProviderOf(MethodWrapper method) =>
			providers.TryGetValue(method.Unit, out var provider) ? provider : null;

		public IEnumerable<IPrimarySourceLocation> GetPrimarySourceLocationsFor(IEnumerable<ILocation> locations) =>
			locations.OfType<ILLocation>().SelectMany(location => ProviderOf(location.Method)?.GetPrimarySourceLocationsFor(new[] { location }) ?? Enumerable.Empty<IPrimarySourceLocation>());

		public string GetSourceNameFor(ILocalDefinition localDefinition, out bool isCompilerGenerated) {
			isCompilerGenerated = false;
			var provider = ProviderOf(((LocalWrapper)localDefinition).Method);
			return provider != null ? provider.GetSourceNameFor(localDefinition, out isCompilerGenerated) : localDefinition.Name.Value;
		}

		public void Dispose() {
			foreach (var provider in providers.Values.OfType<IDisposable>())
				provider.Dispose();
		}
	}
}
