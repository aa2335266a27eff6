/*
 * Gives Tama programs the math functions of the virtual machine as ordinary static methods, each
 * tagged with the operation code that the compiler emits in place of its call. Every function has
 * a float overload, tagged with the single-precision code, and a double overload, tagged with the
 * code ending in Double. C# overload resolution on the argument type therefore picks the
 * instruction, so Prog's Sqrt((float)energy) gets SquareRoot. In .NET each body calls Math, the
 * float ones through double with the result cast back to float.
 */
using System;

namespace Melbenex.Tama.Vmid5.Compiler {
	/// <summary>
	/// The math functions of the Tama virtual machine: a call to one of them becomes the single
	/// instruction named by its attribute. In .NET they compute the same value.
	/// </summary>
	public static class TamaMath {
		/// <summary>
		/// Out-of-range input gives NaN here, as Math does: Acos(2f) is NaN.
		/// </summary>
		[BuiltInMethod(TamaOperationCode.ArcCosine)]
		public static float Acos(float x) => (float)Math.Acos(x);

		[BuiltInMethod(TamaOperationCode.ArcCosineDouble)]
		public static double Acos(double x) => Math.Acos(x);

		[BuiltInMethod(TamaOperationCode.ArcSine)]
		public static float Asin(float x) => (float)Math.Asin(x);

		[BuiltInMethod(TamaOperationCode.ArcSineDouble)]
		public static double Asin(double x) => Math.Asin(x);

		[BuiltInMethod(TamaOperationCode.ArcTangent)]
		public static float Atan(float x) => (float)Math.Atan(x);

		[BuiltInMethod(TamaOperationCode.ArcTangentDouble)]
		public static double Atan(double x) => Math.Atan(x);

		/// <summary>
		/// As in Math.Atan2, y comes first: Atan2(1f, 0f) is about 1.5708, or pi/2.
		/// </summary>
		[BuiltInMethod(TamaOperationCode.ArcTangent2)]
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

		[BuiltInMethod(TamaOperationCode.ArcTangent2Double)]
		public static double Atan2(double y, double x) => Math.Atan2(y, x);

		[BuiltInMethod(TamaOperationCode.Cosine)]
		public static float Cos(float x) => (float)Math.Cos(x);

		[BuiltInMethod(TamaOperationCode.CosineDouble)]
		public static double Cos(double x) => Math.Cos(x);

		[BuiltInMethod(TamaOperationCode.Sine)]
		public static float Sin(float x) => (float)Math.Sin(x);

		[BuiltInMethod(TamaOperationCode.SineDouble)]
		public static double Sin(double x) => Math.Sin(x);

		[BuiltInMethod(TamaOperationCode.Tangent)]
		public static float Tan(float x) => (float)Math.Tan(x);

		[BuiltInMethod(TamaOperationCode.TangentDouble)]
		public static double Tan(double x) => Math.Tan(x);

		/// <summary>
		/// The cast to float can overflow where the double result does not: Cosh(100f) is about
		/// 1.3e43 in double and becomes positive infinity as a float.
		/// </summary>
		[BuiltInMethod(TamaOperationCode.HyperbolicCosine)]
		public static float Cosh(float x) => (float)Math.Cosh(x);

		[BuiltInMethod(TamaOperationCode.HyperbolicCosineDouble)]
		public static double Cosh(double x) => Math.Cosh(x);

		[BuiltInMethod(TamaOperationCode.HyperbolicSine)]
		public static float Sinh(float x) => (float)Math.Sinh(x);

		[BuiltInMethod(TamaOperationCode.HyperbolicSineDouble)]
		public static double Sinh(double x) => Math.Sinh(x);

		[BuiltInMethod(TamaOperationCode.HyperbolicTangent)]
		public static float Tanh(float x) => (float)Math.Tanh(x);

		[BuiltInMethod(TamaOperationCode.HyperbolicTangentDouble)]
		public static double Tanh(double x) => Math.Tanh(x);

		/// <summary>
		/// Exp(89f) exceeds the float maximum of about 3.4e38 and gives infinity, while Exp(89.0)
		/// stays finite.
		/// </summary>
		[BuiltInMethod(TamaOperationCode.Exponential)]
		public static float Exp(float x) => (float)Math.Exp(x);

		[BuiltInMethod(TamaOperationCode.ExponentialDouble)]
		public static double Exp(double x) => Math.Exp(x);

		/// <summary>
		/// Log(0f) is negative infinity and Log(-1f) is NaN, as with Math.Log.
		/// </summary>
		[BuiltInMethod(TamaOperationCode.Logarithm)]
		public static float Log(float x) => (float)Math.Log(x);

		[BuiltInMethod(TamaOperationCode.LogarithmDouble)]
		public static double Log(double x) => Math.Log(x);

		[BuiltInMethod(TamaOperationCode.LogarithmBase10)]
		public static float Log10(float x) => (float)Math.Log10(x);

		[BuiltInMethod(TamaOperationCode.LogarithmBase10Double)]
		public static double Log10(double x) => Math.Log10(x);

		[BuiltInMethod(TamaOperationCode.Power)]
		public static float Pow(float x, float y) => (float)Math.Pow(x, y);

		[BuiltInMethod(TamaOperationCode.PowerDouble)]
		public static double Pow(double x, double y) => Math.Pow(x, y);

		[BuiltInMethod(TamaOperationCode.SquareRoot)]
		public static float Sqrt(float x) => (float)Math.Sqrt(x);

		[BuiltInMethod(TamaOperationCode.SquareRootDouble)]
		public static double Sqrt(double x) => Math.Sqrt(x);

		/// <summary>
		/// Math has no float Ceiling, so the value is widened to double and back; Ceiling(-1.5f) is
		/// -1.
		/// </summary>
		[BuiltInMethod(TamaOperationCode.Ceiling)]
		public static float Ceiling(float x) => (float)Math.Ceiling(x);

		[BuiltInMethod(TamaOperationCode.CeilingDouble)]
		public static double Ceiling(double x) => Math.Ceiling(x);

		/// <summary>
		/// Math.Abs has a float overload, so this cast changes nothing.
		/// </summary>
		[BuiltInMethod(TamaOperationCode.Absolute)]
		public static float Abs(float x) => (float)Math.Abs(x);

		[BuiltInMethod(TamaOperationCode.AbsoluteDouble)]
		public static double Abs(double x) => Math.Abs(x);

		/// <summary>
		/// Floor rounds toward negative infinity: Floor(-1.5f) is -2.
		/// </summary>
		[BuiltInMethod(TamaOperationCode.Floor)]
		public static float Floor(float x) => (float)Math.Floor(x);

		[BuiltInMethod(TamaOperationCode.FloorDouble)]
		public static double Floor(double x) => Math.Floor(x);
	}
}
