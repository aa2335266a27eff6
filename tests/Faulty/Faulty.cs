// Test data: each program has one fault; the comment names the error reported on its line.
using Melbenex.Tama.Vmid5;

namespace Faulty {
	[Tama]
	public class NotStatic {
		[TamaTask(Task.Cyclic)]
		public void Cycle() { // TAM0002
		}
	}

	public class Shape {
		public virtual int Area() => 1;
	}

	[Tama]
	public static class Virtual {
		static Shape shape;
		static int area;

		[TamaTask(Task.Cyclic)]
		public static void Cycle() {
			area = shape.Area(); // TAM0107
		}
	}

	[Tama]
	public static class Exceptions {
		static int count;

		[TamaTask(Task.Cyclic)]
		public static void Cycle() {
			try {
				count++;
			} catch {
				count = 0;
			} // TAM0106
		}
	}

	[Tama]
	public static class Recursive {
		static int depth;

		static int Depth(int n) => n == 0 ? 0 : Depth(n - 1); // TAM0108

		[TamaTask(Task.Cyclic)]
		public static void Cycle() {
			depth = Depth(3);
		}
	}

	[Tama]
	public static class Wide {
		static long ticks;

		[TamaTask(Task.Cyclic)]
		public static void Cycle() {
			ticks = ticks + 1; // TAM0103
		}
	}

	[Tama]
	public static class Checked {
		static int count;

		[TamaTask(Task.Cyclic)]
		public static void Cycle() {
			count = checked(count + 1); // TAM0105
		}
	}

	[Tama]
	public static class Twice {
		static int count;

		[TamaTask(Task.Startup)]
		public static void First() {
			count = 1;
		}

		[TamaTask(Task.Startup)]
		public static void Second() { // TAM0004
			count = 2;
		}
	}

	public static class Native {
		public static extern int Get();
	}

	// A method without a body has no source position: the extern one is reported at the binary,
	// and the array's constructor and accessor, which Cecil cannot resolve, at no location.
	[Tama]
	public static class Bodiless {
		static int count;
		static int[,] matrix = new int[2, 2];

		[TamaTask(Task.Cyclic)]
		public static void Cycle() {
			count = Native.Get();
			matrix[0, 1] = count;
		}
	}

	[Tama]
	public static unsafe class Indirect {
		static int count;

		static int One() => 1;

		[TamaTask(Task.Cyclic)]
		public static void Cycle() {
			count = ((delegate*<int>)&One)(); // TAM0102
		}
	}

	[Tama]
	public static class NoRegister {
		static int count;

		[TamaTask(Task.Cyclic)]
		public static void Cycle() { // TAM0201
			count++;
		}
	}
}
