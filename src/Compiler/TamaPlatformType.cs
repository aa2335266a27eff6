using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Cci;

namespace Melbenex.Tama.Compiler {
	/// <summary>
	/// Lazily builds references to Tama attribute types. Each one is cached in a field that starts
	/// as a Dummy value.
	/// </summary>
	internal sealed class TamaPlatformType : PlatformType, ITamaPlatformType {

		private readonly ITamaHost host;

		public TamaPlatformType(ITamaHost host)
			: base(host) {
			if (host == null)
				throw new ArgumentNullException("host");
			this.host = host;
		}

		/// <summary>
		/// A reference is created on the first call with a non-null identity and reused afterwards.
		/// </summary>
		IAssemblyReference GetAssemblyRef(ref IAssemblyReference assemblyReference, AssemblyIdentity identity) {
			if (assemblyReference == Dummy.AssemblyReference && identity != null)
				assemblyReference = new AssemblyReference(host, identity);
			return assemblyReference;
		}
		/// <summary>
		/// While the assembly reference is still a dummy, the dummy type is returned and the next
		/// call tries again.
		/// </summary>
		INamespaceTypeReference GetNamespaceTypeRef(ref INamespaceTypeReference namespaceTypeReference, IAssemblyReference assemblyReference, params string[] names) {
			if (namespaceTypeReference == Dummy.NamespaceTypeReference && assemblyReference != Dummy.AssemblyReference)
				namespaceTypeReference = CreateReference(assemblyReference, names);
			return namespaceTypeReference;
		}

		IAssemblyReference tamaAssemblyRef = Dummy.AssemblyReference;
		private IAssemblyReference TamaAssemblyRef {
			get {
				return GetAssemblyRef(ref tamaAssemblyRef, host.TamaAssemblySymbolicIdentity);
			}
		}

		INamespaceTypeReference tamaAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.TamaAttribute"/>.</summary>
		public INamespaceTypeReference TamaAttribute {
			get {
				// The names form the namespace path plus the type name: with Vmid 5 this is
				// Melbenex.Tama.Vmid5.TamaAttribute.
				return GetNamespaceTypeRef(ref tamaAttribute, TamaAssemblyRef, "Melbenex", "Tama", host.VmidNamespace, "TamaAttribute");
			}
		}

		INamespaceTypeReference tamaTaskAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.TamaTaskAttribute"/>.</summary>
		public INamespaceTypeReference TamaTaskAttribute {
			get {
				return GetNamespaceTypeRef(ref tamaTaskAttribute, TamaAssemblyRef, "Melbenex", "Tama", host.VmidNamespace, "TamaTaskAttribute");
			}
		}

		INamespaceTypeReference tamaRegisterLayoutAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.Registers.TamaRegisterLayoutAttribute"/>.</summary>
		public INamespaceTypeReference TamaRegisterLayoutAttribute {
			get {
				// Register attributes sit in Melbenex.Tama.Registers, which has no VMID segment.
				return GetNamespaceTypeRef(ref tamaRegisterLayoutAttribute, TamaAssemblyRef, "Melbenex", "Tama", "Registers", "TamaRegisterLayoutAttribute");
			}
		}

		INamespaceTypeReference tamaRegisterAccessorAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.Registers.TamaRegisterAccessorAttribute"/>.</summary>
		public INamespaceTypeReference TamaRegisterAccessorAttribute {
			get {
				return GetNamespaceTypeRef(ref tamaRegisterAccessorAttribute, TamaAssemblyRef, "Melbenex", "Tama", "Registers", "TamaRegisterAccessorAttribute");
			}
		}

		INamespaceTypeReference tamaRegisterCompositeAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.Registers.TamaRegisterCompositeAttribute"/>.</summary>
		public INamespaceTypeReference TamaRegisterCompositeAttribute {
			get {
				return GetNamespaceTypeRef(ref tamaRegisterCompositeAttribute, TamaAssemblyRef, "Melbenex", "Tama", "Registers", "TamaRegisterCompositeAttribute");
			}
		}

		INamespaceTypeReference tamaRegisterLoadAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.Registers.TamaRegisterLoadAttribute"/>.</summary>
		public INamespaceTypeReference TamaRegisterLoadAttribute {
			get {
				return GetNamespaceTypeRef(ref tamaRegisterLoadAttribute, TamaAssemblyRef, "Melbenex", "Tama", "Registers", "TamaRegisterLoadAttribute");
			}
		}

		INamespaceTypeReference tamaRegisterStoreAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.Registers.TamaRegisterStoreAttribute"/>.</summary>
		public INamespaceTypeReference TamaRegisterStoreAttribute {
			get {
				return GetNamespaceTypeRef(ref tamaRegisterStoreAttribute, TamaAssemblyRef, "Melbenex", "Tama", "Registers", "TamaRegisterStoreAttribute");
			}
		}

		INamespaceTypeReference tamaRegisterLoadElementAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.Registers.TamaRegisterStoreElementAttribute"/>.</summary>
		public INamespaceTypeReference TamaRegisterStoreElementAttribute {
			get {
				return GetNamespaceTypeRef(ref tamaRegisterStoreElementAttribute, TamaAssemblyRef, "Melbenex", "Tama", "Registers", "TamaRegisterStoreElementAttribute");
			}
		}

		INamespaceTypeReference tamaRegisterStoreElementAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.Registers.TamaRegisterLoadElementAttribute"/>.</summary>
		public INamespaceTypeReference TamaRegisterLoadElementAttribute {
			get {
				return GetNamespaceTypeRef(ref tamaRegisterLoadElementAttribute, TamaAssemblyRef, "Melbenex", "Tama", "Registers", "TamaRegisterLoadElementAttribute");
			}
		}

		INamespaceTypeReference tamaBuiltInMethodAttribute = Dummy.NamespaceTypeReference;
		/// <summary>Get a type reference that represents a <see cref="Tama.Compiler.BuiltInMethodAttribute"/>.</summary>
		public INamespaceTypeReference TamaBuiltInMethodAttribute {
			get {
				// With Vmid 5 this resolves to
				// Melbenex.Tama.Vmid5.Compiler.BuiltInMethodAttribute.
				return GetNamespaceTypeRef(ref tamaBuiltInMethodAttribute, TamaAssemblyRef, "Melbenex", "Tama", host.VmidNamespace, "Compiler", "BuiltInMethodAttribute");
			}
		}
	}
}
