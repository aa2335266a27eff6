namespace Melbenex.Tama.Compiler {
	using System;
	using System.Collections.Generic;
	using System.IO;

	using Melbenex.Tama.Vmid5;

	/// <summary>
	/// Everything the emitters need for one program: methods in emission order, task entry points,
	/// init method and header values.
	/// </summary>
	internal sealed class TamaProgram {
		readonly string source;
		readonly uint virtualMachineID;
		readonly IList<TamaMethod> methods = new List<TamaMethod>(4);
		readonly IDictionary<Task, TamaMethod> tasks = new Dictionary<Task, TamaMethod>();

		public TamaProgram(string source, uint virtualMachineID) {
			this.source = source;
			this.virtualMachineID = virtualMachineID;
		}

		public IList<TamaMethod> Methods { get { return this.methods; } }

		public IDictionary<Task, TamaMethod> Tasks { get { return this.tasks; } }

		public TamaMethod InitMethod { get; internal set; }

		public string Source { get { return this.source; } }

		public uint VirtualMachineID { get { return this.virtualMachineID; } }

		/// <summary>
		/// Zero means no register layout has been defined yet; emitting refuses a program that
		/// keeps it.
		/// </summary>
		public uint RegisterLayoutID { get; set; }

		public int RegisterAlignment { get; set; }

		/// <summary>
		/// Running total grown by AddStaticField; each field's offset is the total before it was
		/// added.
		/// </summary>
		public uint StaticFieldSize { get; set; }

		public uint MaximalStackSize { get; set; }

		/// <summary>
		/// The name of the binary that the compiler writes for a program type: its assembly's file
		/// name with the type's full name and ".tama" in place of the extension.
		/// </summary>
		public static string GetBinaryFileName(Type programType) =>
			Path.ChangeExtension(Path.GetFileName(programType.Assembly.Location), programType.FullName.Replace('+', '.') + ".tama");
	}
}
