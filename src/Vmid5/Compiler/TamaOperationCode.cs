namespace Melbenex.Tama.Vmid5.Compiler {
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    [GeneratedCode("OpcodesToCsharp.xsl", "10041")]
    [SuppressMessage("Microsoft.Usage", "CA2243:AttributeStringLiteralsShouldParseCorrectly", Justification="Specifies source control revision number.")]
    internal enum TamaOperationCode {
        /// <summary>
        ///     Halt: return from interrupt routine.
        /// </summary>
        [System.ComponentModel.Description("Halt: return from interrupt routine.")]
        [OperationCode(Name = "halt")]
        Halt = 0,
        /// <summary>
        ///     Nop: do nothing.
        /// </summary>
        [System.ComponentModel.Description("Nop: do nothing.")]
        [OperationCode(Name = "nop")]
        Skip = 1,
        /// <summary>
        ///     Ldc value: load specified constant.
        /// </summary>
        [System.ComponentModel.Description("Ldc value: load specified constant.")]
        [OperationCode(Name = "ldc")]
        LoadConstant = 65538,
        /// <summary>
        ///     Ldc.m1: load constant -1.
        /// </summary>
        [System.ComponentModel.Description("Ldc.m1: load constant -1.")]
        [OperationCode(Name = "ldc_m1")]
        LoadMinusOne = 3,
        /// <summary>
        ///     Ldc.0: load constant 0.
        /// </summary>
        [System.ComponentModel.Description("Ldc.0: load constant 0.")]
        [OperationCode(Name = "ldc_0")]
        LoadZero = 4,
        /// <summary>
        ///     Ldc.1: load constant 1.
        /// </summary>
        [System.ComponentModel.Description("Ldc.1: load constant 1.")]
        [OperationCode(Name = "ldc_1")]
        LoadOne = 5,
        /// <summary>
        ///     Ldc.2: load constant 2.
        /// </summary>
        [System.ComponentModel.Description("Ldc.2: load constant 2.")]
        [OperationCode(Name = "ldc_2")]
        LoadTwo = 6,
        /// <summary>
        ///     Ldc.3: load constant 3.
        /// </summary>
        [System.ComponentModel.Description("Ldc.3: load constant 3.")]
        [OperationCode(Name = "ldc_3")]
        LoadThree = 7,
        /// <summary>
        ///     Ldc.4: load constant 4.
        /// </summary>
        [System.ComponentModel.Description("Ldc.4: load constant 4.")]
        [OperationCode(Name = "ldc_4")]
        LoadFour = 8,
        /// <summary>
        ///     Ldc.5: load constant 5.
        /// </summary>
        [System.ComponentModel.Description("Ldc.5: load constant 5.")]
        [OperationCode(Name = "ldc_5")]
        LoadFive = 9,
        /// <summary>
        ///     Ldc.6: load constant 6.
        /// </summary>
        [System.ComponentModel.Description("Ldc.6: load constant 6.")]
        [OperationCode(Name = "ldc_6")]
        LoadSix = 10,
        /// <summary>
        ///     Ldc.7: load constant 7.
        /// </summary>
        [System.ComponentModel.Description("Ldc.7: load constant 7.")]
        [OperationCode(Name = "ldc_7")]
        LoadSeven = 11,
        /// <summary>
        ///     Ldc.8: load constant 8.
        /// </summary>
        [System.ComponentModel.Description("Ldc.8: load constant 8.")]
        [OperationCode(Name = "ldc_8")]
        LoadEight = 12,
        /// <summary>
        ///     Neg.i4: negate integer TOS.
        /// </summary>
        [System.ComponentModel.Description("Neg.i4: negate integer TOS.")]
        [OperationCode(Name = "neg_i4")]
        NegateInteger = 13,
        /// <summary>
        ///     Neg.r4: negate float TOS.
        /// </summary>
        [System.ComponentModel.Description("Neg.r4: negate float TOS.")]
        [OperationCode(Name = "neg_r4")]
        NegateReal = 14,
        /// <summary>
        ///     Add.i4: pops two integers, pushes sum.
        /// </summary>
        [System.ComponentModel.Description("Add.i4: pops two integers, pushes sum.")]
        [OperationCode(Name = "add_i4")]
        AddInteger = 15,
        /// <summary>
        ///     Add.r4: pops two floats, pushes sum.
        /// </summary>
        [System.ComponentModel.Description("Add.r4: pops two floats, pushes sum.")]
        [OperationCode(Name = "add_r4")]
        AddReal = 16,
        /// <summary>
        ///     Sub.i4: subtracts popped integer TOS from STOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Sub.i4: subtracts popped integer TOS from STOS, pushes result.")]
        [OperationCode(Name = "sub_i4")]
        SubtractInteger = 17,
        /// <summary>
        ///     Sub.r4: subtracts popped double TOS from STOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Sub.r4: subtracts popped double TOS from STOS, pushes result.")]
        [OperationCode(Name = "sub_r4")]
        SubtractReal = 18,
        /// <summary>
        ///     Mul.i4: pops two integers, pushes product.
        /// </summary>
        [System.ComponentModel.Description("Mul.i4: pops two integers, pushes product.")]
        [OperationCode(Name = "mul_i4")]
        MultiplyInteger = 19,
        /// <summary>
        ///     Mul.r4: pops two floats, pushes product.
        /// </summary>
        [System.ComponentModel.Description("Mul.r4: pops two floats, pushes product.")]
        [OperationCode(Name = "mul_r4")]
        MultiplyReal = 20,
        /// <summary>
        ///     Div.i4: divides popped integer STOS by TOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Div.i4: divides popped integer STOS by TOS, pushes result.")]
        [OperationCode(Name = "div_i4")]
        DivideInteger = 21,
        /// <summary>
        ///     Div.u4: divides popped unsigned integer STOS by TOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Div.u4: divides popped unsigned integer STOS by TOS, pushes result.")]
        [OperationCode(Name = "div_u4")]
        DivideUnsigned = 22,
        /// <summary>
        ///     Div.r4: divides popped float STOS by TOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Div.r4: divides popped float STOS by TOS, pushes result.")]
        [OperationCode(Name = "div_r4")]
        DivideReal = 23,
        /// <summary>
        ///     Rem.i4: divides popped integer STOS by TOS, pushes remainder.
        /// </summary>
        [System.ComponentModel.Description("Rem.i4: divides popped integer STOS by TOS, pushes remainder.")]
        [OperationCode(Name = "rem_i4")]
        RemainderInteger = 24,
        /// <summary>
        ///     Div.u4: divides popped unsigned integer STOS by TOS, pushes remainder.
        /// </summary>
        [System.ComponentModel.Description("Div.u4: divides popped unsigned integer STOS by TOS, pushes remainder.")]
        [OperationCode(Name = "rem_u4")]
        RemainderUnsigned = 25,
        /// <summary>
        ///     Div.r4: divides popped float STOS by TOS, pushes remainder.
        /// </summary>
        [System.ComponentModel.Description("Div.r4: divides popped float STOS by TOS, pushes remainder.")]
        [OperationCode(Name = "rem_r4")]
        RemainderReal = 26,
        /// <summary>
        ///     Not: bitwise inverts TOS.
        /// </summary>
        [System.ComponentModel.Description("Not: bitwise inverts TOS.")]
        [OperationCode(Name = "not")]
        Not = 27,
        /// <summary>
        ///     And: bitwise ands popped STOS and TOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("And: bitwise ands popped STOS and TOS, pushes result.")]
        [OperationCode(Name = "and")]
        And = 28,
        /// <summary>
        ///     Or: bitwise ors popped STOS and TOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Or: bitwise ors popped STOS and TOS, pushes result.")]
        [OperationCode(Name = "or")]
        Or = 29,
        /// <summary>
        ///     Xor: bitwise xors popped STOS and TOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Xor: bitwise xors popped STOS and TOS, pushes result.")]
        [OperationCode(Name = "xor")]
        ExclusiveOr = 30,
        /// <summary>
        ///     Shl: shifts popped STOS left by TOS bits, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Shl: shifts popped STOS left by TOS bits, pushes result.")]
        [OperationCode(Name = "shl")]
        ShiftLeft = 31,
        /// <summary>
        ///     Shr.i: shifts popped signed integer STOS left by TOS bits, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Shr.i: shifts popped signed integer STOS left by TOS bits, pushes result.")]
        [OperationCode(Name = "shr_i")]
        ShiftRightSigned = 32,
        /// <summary>
        ///     Shr.u: shifts popped unsigned integer STOS left by TOS bits, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Shr.u: shifts popped unsigned integer STOS left by TOS bits, pushes result.")]
        [OperationCode(Name = "shr_u")]
        ShiftRightUnsigned = 33,
        /// <summary>
        ///     Conv.r4.i4: pops float TOS, converts to signed integer and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.r4.i4: pops float TOS, converts to signed integer and pushes result.")]
        [OperationCode(Name = "conv_r4_i4")]
        ConvertFloatToInteger = 34,
        /// <summary>
        ///     Conv.r4.u4: pops float TOS, converts to unsigned integer and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.r4.u4: pops float TOS, converts to unsigned integer and pushes result.")]
        [OperationCode(Name = "conv_r4_u4")]
        ConvertFloatToUnsigned = 35,
        /// <summary>
        ///     Conv.i4.r4: pops signed integer TOS, converts to float and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.i4.r4: pops signed integer TOS, converts to float and pushes result.")]
        [OperationCode(Name = "conv_i4_r4")]
        ConvertIntegerToFloat = 36,
        /// <summary>
        ///     Conv.u4.r4: pops unsigned integer TOS, converts to float and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.u4.r4: pops unsigned integer TOS, converts to float and pushes result.")]
        [OperationCode(Name = "conv_u4_r4")]
        ConvertUnsignedToFloat = 37,
        /// <summary>
        ///     Ldloc offset: pushes local or argument at specified offset.
        /// </summary>
        [System.ComponentModel.Description("Ldloc offset: pushes local or argument at specified offset.")]
        [OperationCode(Name = "ldloc")]
        LoadLocal = 65574,
        /// <summary>
        ///     Stloc offset: stores popped value at local or argument at specified offset.
        /// </summary>
        [System.ComponentModel.Description("Stloc offset: stores popped value at local or argument at specified offset.")]
        [OperationCode(Name = "stloc")]
        StoreLocal = 65575,
        /// <summary>
        ///     Ldloc.n len offset: pushes local or argument at specified offset with specified word size.
        /// </summary>
        [System.ComponentModel.Description("Ldloc.n len offset: pushes local or argument at specified offset with specified word size.")]
        [OperationCode(Name = "ldloc_n")]
        LoadLocalSized = 131112,
        /// <summary>
        ///     Stloc.n len offset: stores popped value at local or argument at specified offset with word size.
        /// </summary>
        [System.ComponentModel.Description("Stloc.n len offset: stores popped value at local or argument at specified offset with word size.")]
        [OperationCode(Name = "stloc_n")]
        StoreLocalSized = 131113,
        /// <summary>
        ///     Ldloca offset: pushes home address of local or argument with specified offset.
        /// </summary>
        [System.ComponentModel.Description("Ldloca offset: pushes home address of local or argument with specified offset.")]
        [OperationCode(Name = "ldloca")]
        LoadLocalHome = 65578,
        /// <summary>
        ///     Ldind: pops address, pushes value at address.
        /// </summary>
        [System.ComponentModel.Description("Ldind: pops address, pushes value at address.")]
        [OperationCode(Name = "ldind")]
        LoadIndirect = 43,
        /// <summary>
        ///     Stind: pops value and address, and stores value at address.
        /// </summary>
        [System.ComponentModel.Description("Stind: pops value and address, and stores value at address.")]
        [OperationCode(Name = "stind")]
        StoreIndirect = 44,
        /// <summary>
        ///     Ldfld offset: pushes field value from specified offset.
        /// </summary>
        [System.ComponentModel.Description("Ldfld offset: pushes field value from specified offset.")]
        [OperationCode(Name = "ldfld")]
        LoadField = 65581,
        /// <summary>
        ///     Stfld offset: pops value and stores it to the field at specified offset.
        /// </summary>
        [System.ComponentModel.Description("Stfld offset: pops value and stores it to the field at specified offset.")]
        [OperationCode(Name = "stfld")]
        StoreField = 65582,
        /// <summary>
        ///     Ldfld.n len offset: pushes field value from specified offset, with word size.
        /// </summary>
        [System.ComponentModel.Description("Ldfld.n len offset: pushes field value from specified offset, with word size.")]
        [OperationCode(Name = "ldfld_n")]
        LoadFieldSized = 131119,
        /// <summary>
        ///     Stfld.n len offset: pops value and stores it to the field at specified offset, with word size.
        /// </summary>
        [System.ComponentModel.Description("Stfld.n len offset: pops value and stores it to the field at specified offset, with word size.")]
        [OperationCode(Name = "stfld_n")]
        StoreFieldSized = 131120,
        /// <summary>
        ///     Ldfldvt size offset: pops struct of specified size, pushes field at specified offset.
        /// </summary>
        [System.ComponentModel.Description("Ldfldvt size offset: pops struct of specified size, pushes field at specified offset.")]
        [OperationCode(Name = "ldfldvt")]
        LoadValueTypeField = 131121,
        /// <summary>
        ///     Ldfltvt.n size len offset: pops struct, pushes field at specified offset, with word size len.
        /// </summary>
        [System.ComponentModel.Description("Ldfltvt.n size len offset: pops struct, pushes field at specified offset, with word size len.")]
        [OperationCode(Name = "ldfldvt_n")]
        LoadValueTypeFieldSized = 196658,
        /// <summary>
        ///     Ldflda offset: Pops an instance address; pushes the home of the field within that instance.
        /// </summary>
        [System.ComponentModel.Description("Ldflda offset: Pops an instance address; pushes the home of the field within that instance.")]
        [OperationCode(Name = "ldflda")]
        LoadFieldHome = 65587,
        /// <summary>
        ///     Ldabs offset: Pushes the value of a static field.
        /// </summary>
        [System.ComponentModel.Description("Ldabs offset: Pushes the value of a static field.")]
        [OperationCode(Name = "ldabs")]
        LoadAbsolute = 65588,
        /// <summary>
        ///     Ldabs.n len offset: Pushes the value of a static field with specified word length.
        /// </summary>
        [System.ComponentModel.Description("Ldabs.n len offset: Pushes the value of a static field with specified word length.")]
        [OperationCode(Name = "ldabs_n")]
        LoadAbsoluteSized = 65589,
        /// <summary>
        ///     Ldabsa offset: Pushes the home address of the static field at specified offset.
        /// </summary>
        [System.ComponentModel.Description("Ldabsa offset: Pushes the home address of the static field at specified offset.")]
        [OperationCode(Name = "ldabsa")]
        LoadAbsoluteHome = 65590,
        /// <summary>
        ///     Stabs offset: Pops a value and stores it to a static field.
        /// </summary>
        [System.ComponentModel.Description("Stabs offset: Pops a value and stores it to a static field.")]
        [OperationCode(Name = "stabs")]
        StoreAbsolute = 65591,
        /// <summary>
        ///     Stabs.n len offset: Pops a value with specified word length and stores it to a static field.
        /// </summary>
        [System.ComponentModel.Description("Stabs.n len offset: Pops a value with specified word length and stores it to a static field.")]
        [OperationCode(Name = "stabs_n")]
        StoreAbsoluteSized = 65592,
        /// <summary>
        ///     Ldelem: pops element index and vector address, and pushes the element.
        /// </summary>
        [System.ComponentModel.Description("Ldelem: pops element index and vector address, and pushes the element.")]
        [OperationCode(Name = "ldelem")]
        LoadElement = 57,
        /// <summary>
        ///     Ldelema: pops element index and vector address, and pushes the element address.
        /// </summary>
        [System.ComponentModel.Description("Ldelema: pops element index and vector address, and pushes the element address.")]
        [OperationCode(Name = "ldelema")]
        LoadElementAddress = 58,
        /// <summary>
        ///     Ldelema.n size: pops index of sized element, pops vector address, and pushes the element address.
        /// </summary>
        [System.ComponentModel.Description("Ldelema.n size: pops index of sized element, pops vector address, and pushes the element address.")]
        [OperationCode(Name = "ldelema_n")]
        LoadElementAddressSized = 65595,
        /// <summary>
        ///     Stelem: pops value, element index and vector, and stores the value to the specified element.
        /// </summary>
        [System.ComponentModel.Description("Stelem: pops value, element index and vector, and stores the value to the specified element.")]
        [OperationCode(Name = "stelem")]
        StoreElement = 60,
        /// <summary>
        ///     Rld offset: pushes value of native register at specified word offset.
        /// </summary>
        [System.ComponentModel.Description("Rld offset: pushes value of native register at specified word offset.")]
        [OperationCode(Name = "rld")]
        RegisterLoad = 65597,
        /// <summary>
        ///     Rst offset: pops value and stores it to native register at specified word offset.
        /// </summary>
        [System.ComponentModel.Description("Rst offset: pops value and stores it to native register at specified word offset.")]
        [OperationCode(Name = "rst")]
        RegisterStore = 65598,
        /// <summary>
        ///     Rlde len offset: pops index, pushes value of native register at accumulated address.
        /// </summary>
        [System.ComponentModel.Description("Rlde len offset: pops index, pushes value of native register at accumulated address.")]
        [OperationCode(Name = "rlde")]
        RegisterLoadElement = 131135,
        /// <summary>
        ///     Rste len offset: pops value and index, and stores value to native register at accumulated address.
        /// </summary>
        [System.ComponentModel.Description("Rste len offset: pops value and index, and stores value to native register at accumulated address.")]
        [OperationCode(Name = "rste")]
        RegisterStoreElement = 131136,
        /// <summary>
        ///     Br: unconditional branch.
        /// </summary>
        [System.ComponentModel.Description("Br: unconditional branch.")]
        [OperationCode(Name = "br")]
        Branch = 65601,
        /// <summary>
        ///     Brfalse target: branch to specified target if TOS is 0.
        /// </summary>
        [System.ComponentModel.Description("Brfalse target: branch to specified target if TOS is 0.")]
        [OperationCode(Name = "brfalse")]
        BranchFalse = 65602,
        /// <summary>
        ///     Brtrue target: branch to specified target if TOS is not 0.
        /// </summary>
        [System.ComponentModel.Description("Brtrue target: branch to specified target if TOS is not 0.")]
        [OperationCode(Name = "brtrue")]
        BranchTrue = 65603,
        /// <summary>
        ///     Beq target: branch to specified target if two topmost elements are equal.
        /// </summary>
        [System.ComponentModel.Description("Beq target: branch to specified target if two topmost elements are equal.")]
        [OperationCode(Name = "beq")]
        BranchEqual = 65604,
        /// <summary>
        ///     Bne target: branch to specified target if two topmost elements are not equal or unordered.
        /// </summary>
        [System.ComponentModel.Description("Bne target: branch to specified target if two topmost elements are not equal or unordered.")]
        [OperationCode(Name = "bne")]
        BranchNotEqual = 65605,
        /// <summary>
        ///     Bge.i target: branch to specified target if STOS is greater or equal to TOS (signed).
        /// </summary>
        [System.ComponentModel.Description("Bge.i target: branch to specified target if STOS is greater or equal to TOS (signed).")]
        [OperationCode(Name = "bge_i")]
        BranchGreaterOrEqualInteger = 65606,
        /// <summary>
        ///     Bge.u target: branch to specified target if STOS is greater or equal to TOS (unsigned).
        /// </summary>
        [System.ComponentModel.Description("Bge.u target: branch to specified target if STOS is greater or equal to TOS (unsigned).")]
        [OperationCode(Name = "bge_u")]
        BranchGreaterOrEqualUnsigned = 65607,
        /// <summary>
        ///     Bge.f target: branch to specified target if STOS is greater or equal to TOS, or unordered.
        /// </summary>
        [System.ComponentModel.Description("Bge.f target: branch to specified target if STOS is greater or equal to TOS, or unordered.")]
        [OperationCode(Name = "bge_f")]
        BranchGreaterOrEqualReal = 65608,
        /// <summary>
        ///     Bgt.i target: branch to specified target if STOS is greater as TOS (signed).
        /// </summary>
        [System.ComponentModel.Description("Bgt.i target: branch to specified target if STOS is greater as TOS (signed).")]
        [OperationCode(Name = "bgt_i")]
        BranchGreaterInteger = 65609,
        /// <summary>
        ///     Bgt.u target: branch to specified target if STOS is greater as TOS (unsigned).
        /// </summary>
        [System.ComponentModel.Description("Bgt.u target: branch to specified target if STOS is greater as TOS (unsigned).")]
        [OperationCode(Name = "bgt_u")]
        BranchGreaterUnsigned = 65610,
        /// <summary>
        ///     Bgt.f target: branch to specified target if STOS is greater as TOS, or unordered.
        /// </summary>
        [System.ComponentModel.Description("Bgt.f target: branch to specified target if STOS is greater as TOS, or unordered.")]
        [OperationCode(Name = "bgt_f")]
        BranchGreaterReal = 65611,
        /// <summary>
        ///     Ble.i target: branch to specified target if STOS is less than or equal to TOS (signed).
        /// </summary>
        [System.ComponentModel.Description("Ble.i target: branch to specified target if STOS is less than or equal to TOS (signed).")]
        [OperationCode(Name = "ble_i")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        BranchLessOrEqualInteger = 65612,
        /// <summary>
        ///     Ble.u target: branch to specified target if STOS is less than or equal to TOS (unsigned).
        /// </summary>
        [System.ComponentModel.Description("Ble.u target: branch to specified target if STOS is less than or equal to TOS (unsigned).")]
        [OperationCode(Name = "ble_u")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        BranchLessOrEqualUnsigned = 65613,
        /// <summary>
        ///     Ble.f target: branch to specified target if STOS is less than or equal to TOS, or unordered.
        /// </summary>
        [System.ComponentModel.Description("Ble.f target: branch to specified target if STOS is less than or equal to TOS, or unordered.")]
        [OperationCode(Name = "ble_f")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        BranchLessOrEqualReal = 65614,
        /// <summary>
        ///     Blt.i target: branch to specified target if STOS is less than TOS (signed).
        /// </summary>
        [System.ComponentModel.Description("Blt.i target: branch to specified target if STOS is less than TOS (signed).")]
        [OperationCode(Name = "blt_i")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        BranchLessInteger = 65615,
        /// <summary>
        ///     Blt.u target: branch to specified target if STOS is less than TOS (unsigned).
        /// </summary>
        [System.ComponentModel.Description("Blt.u target: branch to specified target if STOS is less than TOS (unsigned).")]
        [OperationCode(Name = "blt_u")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        BranchLessUnsigned = 65616,
        /// <summary>
        ///     Blt.f target: branch to specified target if STOS is less than TOS, or unordered.
        /// </summary>
        [System.ComponentModel.Description("Blt.f target: branch to specified target if STOS is less than TOS, or unordered.")]
        [OperationCode(Name = "blt_f")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        BranchLessReal = 65617,
        /// <summary>
        ///     Ceq: pops two values, pushes 1 if equal; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Ceq: pops two values, pushes 1 if equal; otherwise 0.")]
        [OperationCode(Name = "ceq")]
        CompareEqual = 82,
        /// <summary>
        ///     Cgt.i: pops two integers, pushes 1 if 2nd value is greater than the 1st; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Cgt.i: pops two integers, pushes 1 if 2nd value is greater than the 1st; otherwise 0.")]
        [OperationCode(Name = "cgt_i")]
        CompareGreaterInteger = 83,
        /// <summary>
        ///     Cgt.u: pops two unsigned integers, pushes 1 if 2nd value is greater than the 1st; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Cgt.u: pops two unsigned integers, pushes 1 if 2nd value is greater than the 1st; otherwise 0.")]
        [OperationCode(Name = "cgt_u")]
        CompareGreaterUnsigned = 84,
        /// <summary>
        ///     Cgt.f: pops two floats, pushes 1 if 2nd value is greater than the 1st; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Cgt.f: pops two floats, pushes 1 if 2nd value is greater than the 1st; otherwise 0.")]
        [OperationCode(Name = "cgt_f")]
        CompareGreaterReal = 85,
        /// <summary>
        ///     Clt.i: pops two integers, pushes 1 if 2nd value is less than the 1st; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Clt.i: pops two integers, pushes 1 if 2nd value is less than the 1st; otherwise 0.")]
        [OperationCode(Name = "clt_i")]
        CompareLessInteger = 86,
        /// <summary>
        ///     Clt.u: pops two unsigned integers, pushes 1 if 2nd value is less than the 1st; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Clt.u: pops two unsigned integers, pushes 1 if 2nd value is less than the 1st; otherwise 0.")]
        [OperationCode(Name = "clt_u")]
        CompareLessUnsigned = 87,
        /// <summary>
        ///     Clt.f: pops two floats, pushes 1 if 2nd value is less than the 1st; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Clt.f: pops two floats, pushes 1 if 2nd value is less than the 1st; otherwise 0.")]
        [OperationCode(Name = "clt_f")]
        CompareLessReal = 88,
        /// <summary>
        ///     Call nloc len target: static call.
        /// </summary>
        [System.ComponentModel.Description("Call nloc len target: static call.")]
        [OperationCode(Name = "call")]
        Call = 196697,
        /// <summary>
        ///     Calli nloc len: dynamic call.
        /// </summary>
        [System.ComponentModel.Description("Calli nloc len: dynamic call.")]
        [OperationCode(Name = "calli")]
        CallIndirect = 131162,
        /// <summary>
        ///     Ret len: return from method, return value has specified word size.
        /// </summary>
        [System.ComponentModel.Description("Ret len: return from method, return value has specified word size.")]
        [OperationCode(Name = "ret")]
        Return = 65627,
        /// <summary>
        ///     Switch len [targets]: pops table index, jumps to target at index or falls true if not in range.
        /// </summary>
        [System.ComponentModel.Description("Switch len [targets]: pops table index, jumps to target at index or falls true if not in range.")]
        [OperationCode(Name = "switch_")]
        Switch = 65628,
        /// <summary>
        ///     Dup: push what's at TOS.
        /// </summary>
        [System.ComponentModel.Description("Dup: push what's at TOS.")]
        [OperationCode(Name = "dup")]
        Duplicate = 93,
        /// <summary>
        ///     Dup.n: pushes a value with specified word at TOS again.
        /// </summary>
        [System.ComponentModel.Description("Dup.n: pushes a value with specified word at TOS again.")]
        [OperationCode(Name = "dup_n")]
        DuplicateSeveral = 65630,
        /// <summary>
        ///     Pop: pops the stack.
        /// </summary>
        [System.ComponentModel.Description("Pop: pops the stack.")]
        [OperationCode(Name = "pop")]
        Pop = 95,
        /// <summary>
        ///     Pop.n: pops the stack n times.
        /// </summary>
        [System.ComponentModel.Description("Pop.n: pops the stack n times.")]
        [OperationCode(Name = "pop_n")]
        PopSeveral = 65632,
        /// <summary>
        ///     Acos: pushes the angle whose cosine is the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Acos: pushes the angle whose cosine is the popped TOS.")]
        [OperationCode(Name = "acos")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        ArcCosine = 97,
        /// <summary>
        ///     Asin: pushes the angle whose cosine is the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Asin: pushes the angle whose cosine is the popped TOS.")]
        [OperationCode(Name = "asin")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        ArcSine = 98,
        /// <summary>
        ///     Atan: pushes the angle whose tangent is the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Atan: pushes the angle whose tangent is the popped TOS.")]
        [OperationCode(Name = "atan")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        ArcTangent = 99,
        /// <summary>
        ///     Atan2: pushes the angle whose tangent is the quotient of STOS and TOS.
        /// </summary>
        [System.ComponentModel.Description("Atan2: pushes the angle whose tangent is the quotient of STOS and TOS.")]
        [OperationCode(Name = "atan2")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        ArcTangent2 = 100,
        /// <summary>
        ///     Cos: pushes the cosine of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Cos: pushes the cosine of the popped TOS.")]
        [OperationCode(Name = "cos")]
        Cosine = 101,
        /// <summary>
        ///     Sin: pushes the sine of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Sin: pushes the sine of the popped TOS.")]
        [OperationCode(Name = "sin")]
        Sine = 102,
        /// <summary>
        ///     Tan: pushes the tangent of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Tan: pushes the tangent of the popped TOS.")]
        [OperationCode(Name = "tan")]
        Tangent = 103,
        /// <summary>
        ///     Cosh: pushes the hyperbolic cosine of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Cosh: pushes the hyperbolic cosine of the popped TOS.")]
        [OperationCode(Name = "cosh")]
        HyperbolicCosine = 104,
        /// <summary>
        ///     Sinh: pushes the hyperbolic sine of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Sinh: pushes the hyperbolic sine of the popped TOS.")]
        [OperationCode(Name = "sinh")]
        HyperbolicSine = 105,
        /// <summary>
        ///     Tanh: pushes the hyperbolic tangent of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Tanh: pushes the hyperbolic tangent of the popped TOS.")]
        [OperationCode(Name = "tanh")]
        HyperbolicTangent = 106,
        /// <summary>
        ///     Exp: pushes e raised to the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Exp: pushes e raised to the popped TOS.")]
        [OperationCode(Name = "exp")]
        Exponential = 107,
        /// <summary>
        ///     Log: pushes the natural logarithm of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Log: pushes the natural logarithm of the popped TOS.")]
        [OperationCode(Name = "log")]
        Logarithm = 108,
        /// <summary>
        ///     Log10: pushes base 10 logarithm of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Log10: pushes base 10 logarithm of the popped TOS.")]
        [OperationCode(Name = "log10")]
        LogarithmBase10 = 109,
        /// <summary>
        ///     Pow: pushes the popped STOS raised to the (popped) TOSth power.
        /// </summary>
        [System.ComponentModel.Description("Pow: pushes the popped STOS raised to the (popped) TOSth power.")]
        [OperationCode(Name = "pow")]
        Power = 110,
        /// <summary>
        ///     Sqrt: pushes the square root of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Sqrt: pushes the square root of the popped TOS.")]
        [OperationCode(Name = "sqrt")]
        SquareRoot = 111,
        /// <summary>
        ///     Ceil: pushes the smallest integer greater than or equal to the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Ceil: pushes the smallest integer greater than or equal to the popped TOS.")]
        [OperationCode(Name = "ceil")]
        Ceiling = 112,
        /// <summary>
        ///     Fabs: pushes the absolute value of the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Fabs: pushes the absolute value of the popped TOS.")]
        [OperationCode(Name = "fabs")]
        Absolute = 113,
        /// <summary>
        ///     Floor: pushes the largest integer less than or equal to the popped TOS.
        /// </summary>
        [System.ComponentModel.Description("Floor: pushes the largest integer less than or equal to the popped TOS.")]
        [OperationCode(Name = "floor")]
        Floor = 114,
        /// <summary>
        ///     New size len: allocates space of the specified size on the heap and saves the address twice before the arguments of the specified length.
        /// </summary>
        [System.ComponentModel.Description("New size len: allocates space of the specified size on the heap and saves the address twice before the arguments of the specified length.")]
        [OperationCode(Name = "new")]
        New = 131187,
        /// <summary>
        ///     Newarr: allocates space for a vector with the popped length on the heap and pushes the address.
        /// </summary>
        [System.ComponentModel.Description("Newarr: allocates space for a vector with the popped length on the heap and pushes the address.")]
        [OperationCode(Name = "newarr")]
        NewArray = 116,
        /// <summary>
        ///     Newarr len: same as newarr, but individual elements have specified length.
        /// </summary>
        [System.ComponentModel.Description("Newarr len: same as newarr, but individual elements have specified length.")]
        [OperationCode(Name = "newarr_n")]
        NewArraySized = 65653,
        /// <summary>
        ///     Ldc.r8 value: load specified double constant, laid out in little endian format.
        /// </summary>
        [System.ComponentModel.Description("Ldc.r8 value: load specified double constant, laid out in little endian format.")]
        [OperationCode(Name = "ldc_r8")]
        LoadDoubleConstant = 131190,
        /// <summary>
        ///     Neg.r8: negate double TOS.
        /// </summary>
        [System.ComponentModel.Description("Neg.r8: negate double TOS.")]
        [OperationCode(Name = "neg_r8")]
        NegateDouble = 119,
        /// <summary>
        ///     Add.r8: pops two doubles, pushes sum.
        /// </summary>
        [System.ComponentModel.Description("Add.r8: pops two doubles, pushes sum.")]
        [OperationCode(Name = "add_r8")]
        AddDouble = 120,
        /// <summary>
        ///     Sub.r8: subtracts popped double TOS from STOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Sub.r8: subtracts popped double TOS from STOS, pushes result.")]
        [OperationCode(Name = "sub_r8")]
        SubtractDouble = 121,
        /// <summary>
        ///     Mul.r8: pops two doubles, pushes product.
        /// </summary>
        [System.ComponentModel.Description("Mul.r8: pops two doubles, pushes product.")]
        [OperationCode(Name = "mul_r8")]
        MultiplyDouble = 122,
        /// <summary>
        ///     Div.r8: divides popped double STOS by TOS, pushes result.
        /// </summary>
        [System.ComponentModel.Description("Div.r8: divides popped double STOS by TOS, pushes result.")]
        [OperationCode(Name = "div_r8")]
        DivideDouble = 123,
        /// <summary>
        ///     Div.d4: divides popped double STOS by TOS, pushes remainder.
        /// </summary>
        [System.ComponentModel.Description("Div.d4: divides popped double STOS by TOS, pushes remainder.")]
        [OperationCode(Name = "rem_r8")]
        RemainderDouble = 124,
        /// <summary>
        ///     Conv.r8.i4: pops double TOS, converts to signed integer and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.r8.i4: pops double TOS, converts to signed integer and pushes result.")]
        [OperationCode(Name = "conv_r8_i4")]
        ConvertDoubleToInteger = 125,
        /// <summary>
        ///     Conv.r8.u4: pops double TOS, converts to unsigned integer and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.r8.u4: pops double TOS, converts to unsigned integer and pushes result.")]
        [OperationCode(Name = "conv_r8_u4")]
        ConvertDoubleToUnsigned = 126,
        /// <summary>
        ///     Conv.i4.r8: pops signed integer TOS, converts to double and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.i4.r8: pops signed integer TOS, converts to double and pushes result.")]
        [OperationCode(Name = "conv_i4_r8")]
        ConvertIntegerToDouble = 127,
        /// <summary>
        ///     Conv.u4.r8: pops unsigned integer TOS, converts to double and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.u4.r8: pops unsigned integer TOS, converts to double and pushes result.")]
        [OperationCode(Name = "conv_u4_r8")]
        ConvertUnsignedToDouble = 128,
        /// <summary>
        ///     Conv.r4.r8: pops float TOS, converts to double and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.r4.r8: pops float TOS, converts to double and pushes result.")]
        [OperationCode(Name = "conv_r4_r8")]
        ConvertFloatToDouble = 129,
        /// <summary>
        ///     Conv.r8.r4: pops double TOS, converts to float and pushes result.
        /// </summary>
        [System.ComponentModel.Description("Conv.r8.r4: pops double TOS, converts to float and pushes result.")]
        [OperationCode(Name = "conv_r8_r4")]
        ConvertDoubleToFloat = 130,
        /// <summary>
        ///     Ldind.r8: pops address, pushes double value at address.
        /// </summary>
        [System.ComponentModel.Description("Ldind.r8: pops address, pushes double value at address.")]
        [OperationCode(Name = "ldind_r8")]
        LoadDoubleIndirect = 131,
        /// <summary>
        ///     Stind.r8: pops double value and address, and stores value at address.
        /// </summary>
        [System.ComponentModel.Description("Stind.r8: pops double value and address, and stores value at address.")]
        [OperationCode(Name = "stind_r8")]
        StoreDoubleIndirect = 132,
        /// <summary>
        ///     Ldelem.r8: pops element index and vector address, and pushes the double element.
        /// </summary>
        [System.ComponentModel.Description("Ldelem.r8: pops element index and vector address, and pushes the double element.")]
        [OperationCode(Name = "ldelem_r8")]
        LoadDoubleElement = 133,
        /// <summary>
        ///     Stelem.r8: pops double value, element index and vector, and stores the value to the specified element.
        /// </summary>
        [System.ComponentModel.Description("Stelem.r8: pops double value, element index and vector, and stores the value to the specified element.")]
        [OperationCode(Name = "stelem_r8")]
        StoreDoubleElement = 134,
        /// <summary>
        ///     Rld.2 offset: pushes 64bit value of native register at specified word offset.
        /// </summary>
        [System.ComponentModel.Description("Rld.2 offset: pushes 64bit value of native register at specified word offset.")]
        [OperationCode(Name = "rld_2")]
        RegisterLoad2 = 65671,
        /// <summary>
        ///     Rst.2 offset: pops 64bit value and stores it to native register at specified word offset.
        /// </summary>
        [System.ComponentModel.Description("Rst.2 offset: pops 64bit value and stores it to native register at specified word offset.")]
        [OperationCode(Name = "rst_2")]
        RegisterStore2 = 65672,
        /// <summary>
        ///     Rlde.2 len offset: pops index, pushes 64bit value of native register at accumulated address.
        /// </summary>
        [System.ComponentModel.Description("Rlde.2 len offset: pops index, pushes 64bit value of native register at accumulated address.")]
        [OperationCode(Name = "rlde_2")]
        RegisterLoadElement2 = 131209,
        /// <summary>
        ///     Rste.2 len offset: pops 64bit value and index, and stores 64bit value to native register at accumulated address.
        /// </summary>
        [System.ComponentModel.Description("Rste.2 len offset: pops 64bit value and index, and stores 64bit value to native register at accumulated address.")]
        [OperationCode(Name = "rste_2")]
        RegisterStoreElement2 = 131210,
        /// <summary>
        ///     Bge.r8 target: branch to specified target if STOS is greater or equal to TOS, or unordered.
        /// </summary>
        [System.ComponentModel.Description("Bge.r8 target: branch to specified target if STOS is greater or equal to TOS, or unordered.")]
        [OperationCode(Name = "bge_r8")]
        BranchGreaterOrEqualDouble = 65675,
        /// <summary>
        ///     Bgt.r8 target: branch to specified target if STOS is greater as TOS, or unordered.
        /// </summary>
        [System.ComponentModel.Description("Bgt.r8 target: branch to specified target if STOS is greater as TOS, or unordered.")]
        [OperationCode(Name = "bgt_r8")]
        BranchGreaterDouble = 65676,
        /// <summary>
        ///     Ble.r8 target: branch to specified target if STOS is less than or equal to TOS, or unordered.
        /// </summary>
        [System.ComponentModel.Description("Ble.r8 target: branch to specified target if STOS is less than or equal to TOS, or unordered.")]
        [OperationCode(Name = "ble_r8")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        BranchLessOrEqualDouble = 65677,
        /// <summary>
        ///     Blt.r8 target: branch to specified target if STOS is less than TOS, or unordered.
        /// </summary>
        [System.ComponentModel.Description("Blt.r8 target: branch to specified target if STOS is less than TOS, or unordered.")]
        [OperationCode(Name = "blt_r8")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        BranchLessDouble = 65678,
        /// <summary>
        ///     Cgt.r8: pops two floats, pushes 1 if 2nd value is greater than the 1st; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Cgt.r8: pops two floats, pushes 1 if 2nd value is greater than the 1st; otherwise 0.")]
        [OperationCode(Name = "cgt_r8")]
        CompareGreaterDouble = 143,
        /// <summary>
        ///     Clt.r8: pops two floats, pushes 1 if 2nd value is less than the 1st; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Clt.r8: pops two floats, pushes 1 if 2nd value is less than the 1st; otherwise 0.")]
        [OperationCode(Name = "clt_r8")]
        CompareLessDouble = 144,
        /// <summary>
        ///     Beq.r8 target: branch to specified target if two topmost doubles are equal.
        /// </summary>
        [System.ComponentModel.Description("Beq.r8 target: branch to specified target if two topmost doubles are equal.")]
        [OperationCode(Name = "beq_r8")]
        BranchEqualDouble = 65681,
        /// <summary>
        ///     Bne.r8 target: branch to specified target if two topmost doubles are not equal or unordered.
        /// </summary>
        [System.ComponentModel.Description("Bne.r8 target: branch to specified target if two topmost doubles are not equal or unordered.")]
        [OperationCode(Name = "bne_r8")]
        BranchNotEqualDouble = 65682,
        /// <summary>
        ///     Ceq.r8: pops two doubles, pushes 1 if equal; otherwise 0.
        /// </summary>
        [System.ComponentModel.Description("Ceq.r8: pops two doubles, pushes 1 if equal; otherwise 0.")]
        [OperationCode(Name = "ceq_r8")]
        CompareEqualDouble = 147,
        /// <summary>
        ///     Acos: pushes the angle whose cosine is the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Acos: pushes the angle whose cosine is the popped TOS (double precision).")]
        [OperationCode(Name = "acos_r8")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        ArcCosineDouble = 148,
        /// <summary>
        ///     Asin: pushes the angle whose cosine is the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Asin: pushes the angle whose cosine is the popped TOS (double precision).")]
        [OperationCode(Name = "asin_r8")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        ArcSineDouble = 149,
        /// <summary>
        ///     Atan: pushes the angle whose tangent is the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Atan: pushes the angle whose tangent is the popped TOS (double precision).")]
        [OperationCode(Name = "atan_r8")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        ArcTangentDouble = 150,
        /// <summary>
        ///     Atan2: pushes the angle whose tangent is the quotient of STOS and TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Atan2: pushes the angle whose tangent is the quotient of STOS and TOS (double precision).")]
        [OperationCode(Name = "atan2_r8")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Is compound")]
        ArcTangent2Double = 151,
        /// <summary>
        ///     Cos: pushes the cosine of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Cos: pushes the cosine of the popped TOS (double precision).")]
        [OperationCode(Name = "cos_r8")]
        CosineDouble = 152,
        /// <summary>
        ///     Sin: pushes the sine of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Sin: pushes the sine of the popped TOS (double precision).")]
        [OperationCode(Name = "sin_r8")]
        SineDouble = 153,
        /// <summary>
        ///     Tan: pushes the tangent of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Tan: pushes the tangent of the popped TOS (double precision).")]
        [OperationCode(Name = "tan_r8")]
        TangentDouble = 154,
        /// <summary>
        ///     Cosh: pushes the hyperbolic cosine of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Cosh: pushes the hyperbolic cosine of the popped TOS (double precision).")]
        [OperationCode(Name = "cosh_r8")]
        HyperbolicCosineDouble = 155,
        /// <summary>
        ///     Sinh: pushes the hyperbolic sine of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Sinh: pushes the hyperbolic sine of the popped TOS (double precision).")]
        [OperationCode(Name = "sinh_r8")]
        HyperbolicSineDouble = 156,
        /// <summary>
        ///     Tanh: pushes the hyperbolic tangent of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Tanh: pushes the hyperbolic tangent of the popped TOS (double precision).")]
        [OperationCode(Name = "tanh_r8")]
        HyperbolicTangentDouble = 157,
        /// <summary>
        ///     Exp: pushes e raised to the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Exp: pushes e raised to the popped TOS (double precision).")]
        [OperationCode(Name = "exp_r8")]
        ExponentialDouble = 158,
        /// <summary>
        ///     Log: pushes the natural logarithm of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Log: pushes the natural logarithm of the popped TOS (double precision).")]
        [OperationCode(Name = "log_r8")]
        LogarithmDouble = 159,
        /// <summary>
        ///     Log10: pushes base 10 logarithm of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Log10: pushes base 10 logarithm of the popped TOS (double precision).")]
        [OperationCode(Name = "log10_r8")]
        LogarithmBase10Double = 160,
        /// <summary>
        ///     Pow: pushes the popped STOS raised to the (popped) TOSth power (double precision).
        /// </summary>
        [System.ComponentModel.Description("Pow: pushes the popped STOS raised to the (popped) TOSth power (double precision).")]
        [OperationCode(Name = "pow_r8")]
        PowerDouble = 161,
        /// <summary>
        ///     Sqrt: pushes the square root of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Sqrt: pushes the square root of the popped TOS (double precision).")]
        [OperationCode(Name = "sqrt_r8")]
        SquareRootDouble = 162,
        /// <summary>
        ///     Ceil: pushes the smallest integer greater than or equal to the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Ceil: pushes the smallest integer greater than or equal to the popped TOS (double precision).")]
        [OperationCode(Name = "ceil_r8")]
        CeilingDouble = 163,
        /// <summary>
        ///     Fabs: pushes the absolute value of the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Fabs: pushes the absolute value of the popped TOS (double precision).")]
        [OperationCode(Name = "fabs_r8")]
        AbsoluteDouble = 164,
        /// <summary>
        ///     Floor: pushes the largest integer less than or equal to the popped TOS (double precision).
        /// </summary>
        [System.ComponentModel.Description("Floor: pushes the largest integer less than or equal to the popped TOS (double precision).")]
        [OperationCode(Name = "floor_r8")]
        FloorDouble = 165,
    }
}
