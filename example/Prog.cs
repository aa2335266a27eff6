// The example Tama program: a drive controller with a register layout of its own.
using Melbenex.Tama.Registers;
using Melbenex.Tama.Vmid5;
using Melbenex.Tama.Vmid5.Compiler;

namespace Example {
	/// <summary>The registers of the drive; their indices come from EsiDict.7.xml.</summary>
	[TamaRegisterLayout(7, Alignment = 8)]
	public static class Registers {
		public static int Status { [TamaRegisterLoad(Offset = 0)] get { return 0; } }

		public static int Command { [TamaRegisterStore(Offset = 4)] set { } }

		public static Axis Axis1 { [TamaRegisterComposite(Offset = 0x100, ShadowOffset = 0x200)] get { return null; } }

		public static Gains Gains { [TamaRegisterComposite(Offset = 0x40, ShadowOffset = 0x80, Length = 4)] get { return null; } }
	}

	public sealed class Axis {
		public float Position { [TamaRegisterLoad(Offset = 0)] get { return 0; } }

		public float Velocity { [TamaRegisterStore(Offset = 4)] set { } }
	}

	public sealed class Gains {
		public int this[int index] {
			[TamaRegisterLoadElement] get { return 0; }
			[TamaRegisterStoreElement] set { }
		}
	}

	/// <summary>A first-order filter, an object on the Tama heap.</summary>
	public sealed class Filter {
		float state;

		public float Update(float input) {
			state = state + (input - state) * 0.25f;
			return state;
		}
	}

	/// <summary>The limits of a value; a value type, whose methods get the address of the instance.</summary>
	public struct Range {
		public int Low;
		public int High;

		public int Clamp(int value) {
			if (value > High)
				return High;
			if (value < Low)
				return Low;
			return value;
		}
	}

	[Tama]
	public static class Prog {
		static int mode;
		static int cycles;
		static float[] history;
		static Filter filter;
		static Range range;

		static Prog() {
			mode = 1;
			history = new float[4];
			filter = new Filter();
			range.Low = -1000;
			range.High = 1000;
		}

		[TamaTask(Task.Cyclic)]
		public static void Cycle() {
			cycles++;
			var position = Registers.Axis1.Position;
			var smooth = filter.Update(position);
			history[cycles & 3] = smooth;
			double energy = smooth * (double)smooth / 2.0;
			switch (mode) {
				case 0:
					Registers.Axis1.Velocity = 0;
					break;
				case 1:
					Registers.Axis1.Velocity = TamaMath.Sqrt((float)energy);
					break;
				case 2:
					Registers.Axis1.Velocity = -smooth;
					break;
			}
			Registers.Command = range.Clamp((int)(smooth * 100));
		}

		[TamaTask(Task.Startup)]
		public static void Start() {
			var sum = 0;
			for (var i = 0; i < 4; i++) {
				Registers.Gains[i] = i * 2;
				sum += Registers.Gains[i];
			}
			mode = Registers.Status == 0 ? 1 : 2;
			cycles = sum;
		}
	}
}
