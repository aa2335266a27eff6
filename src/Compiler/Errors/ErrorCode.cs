/*
 * Lists every diagnostic of the compiler, each tagged by an Error attribute with a category, the
 * prefix "TAM", a number and a flag. The numbers are grouped by category: 1 to 6 for the program,
 * 101 to 110 for methods, 201 to 203 for registers, and 901 and 902 for the internal and MSBuild
 * ones.
 */
namespace Melbenex.Tama.Compiler.Errors {
	/// <summary>
	/// Every error and warning that the compiler reports; the message of each is the resource
	/// named after it in Errors.resx.
	/// </summary>
	internal enum ErrorCode {
		[Error("Program", "TAM", 1, false)]
		NoTamaTasks,
		[Error("Program", "TAM", 2, false)]
		TaskNotStatic,
		[Error("Program", "TAM", 3, false)]
		TaskWithParameters,
		[Error("Program", "TAM", 4, false)]
		TaskDefinedMultipleTimes,
		[Error("Program", "TAM", 5, false)]
		SatelliteTypeHasStaticConstructor,
		[Error("Program", "TAM", 6, false)]
		WritingFailed,
		[Error("Method", "TAM", 101, false)]
		IllegalMsil,
		[Error("Method", "TAM", 102, false)]
		UnsupportedOperationCode,
		[Error("Method", "TAM", 103, false)]
		UnsupportedWidth,
		/// <summary>
		/// UnsafeConversion is the only code whose flag is true.
		/// </summary>
		[Error("Method", "TAM", 104, true)]
		UnsafeConversion,
		[Error("Method", "TAM", 105, false)]
		OverflowChecked,
		[Error("Method", "TAM", 106, false)]
		NoExceptions,
		[Error("Method", "TAM", 107, false)]
		VirtualCall,
		[Error("Method", "TAM", 108, false)]
		ReEntrantCodeNotSupported,
		[Error("Method", "TAM", 109, false)]
		NoAbstractMethods,
		[Error("Method", "TAM", 110, false)]
		UnresolvedCall,
		[Error("Register", "TAM", 201, false)]
		RegisterNotReferenced,
		[Error("Register", "TAM", 202, false)]
		MultipleRegisterLayouts,
		[Error("Register", "TAM", 203, false)]
		RegisterIsHomed,
		[Error("Internal", "TAM", 901, false)]
		InternalError,
		[Error("MSBuild", "TAM", 902, false)]
		MSBuildTaskIllegalAssembly,
	}
}
