using System;

namespace Melbenex.Tama.Vmid5 {
	/// <summary>Marks a class as a Tama program; its tasks are compiled to one Tama binary.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class TamaAttribute : Attribute {
	}

	/// <summary>Marks a static method of a Tama program as the entry point of a task.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class TamaTaskAttribute : Attribute {
		public TamaTaskAttribute(Task task) {
			Task = task;
		}

		public Task Task { get; }
	}

	/// <summary>The task entry points of a Tama program, in the order of the binary's entry table.</summary>
	public enum Task {
		Cyclic,
		Startup,
		Shutdown,
	}
}
