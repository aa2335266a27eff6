using System;
using System.Collections.Generic;
using Microsoft.Cci;
using System.Linq;
using Melbenex.Tama.Compiler.Errors;
using Melbenex.Tama.Vmid5;
using Melbenex.Tama.Vmid5.Compiler;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Melbenex.Tama.Compiler {

	internal sealed class MethodConverter : BaseMetadataTraverser {

		private readonly MsilToTamaConverter programConverter;
		private readonly TamaInstructionGenerator generator;
		private readonly StackSimulator stackSimulator;
		private readonly ITamaPlatformType types;
		private readonly bool isEntryPoint;
		private readonly IMethodDefinition method;

		private readonly IDictionary<IParameterDefinition, KeyValuePair<uint, uint>> parameters = new Dictionary<IParameterDefinition, KeyValuePair<uint, uint>>();
		private readonly IDictionary<ILocalDefinition, KeyValuePair<uint, uint>> locals = new Dictionary<ILocalDefinition, KeyValuePair<uint, uint>>();
		private Stack<object> currentStack;

		public MethodConverter(MsilToTamaConverter programConverter, IMethodReference methodReference, bool isTamaTask) {
			this.programConverter = programConverter;
			this.method = methodReference.ResolvedMethod;
			// The program converter is told about this method before its body is visited, so a
			// recursive call reaching it again is seen as "being visited" and reported as
			// re-entrant.
			this.programConverter.VisitMethod(method);
			this.generator = this.programConverter.Generator;
			this.types = (ITamaPlatformType)programConverter.Host.PlatformType;
			this.isEntryPoint = isTamaTask;
			this.stackSimulator = new StackSimulator(this);
			this.stackSimulator.Visit(method);

			// Visit must run after the stack simulator has walked the method, because every
			// operation looks up its simulated stack and possible substitute by location.
			this.Visit(method);
			// The frame adds the simulated evaluation stack depth, the locals (again, since callee
			// frames sit on top) and two more slots; MaximalStackSize may already hold the largest
			// callee requirement raised in ProcessCall during Visit.
			this.MaximalStackSize += this.stackSimulator.MaxStackSize + this.LocalsOnlySize + 2;
			// LeaveMethod is called only once all sizes are final, so callers reading LocalsSize,
			// LocalsOnlySize and MaximalStackSize see complete values.
			this.programConverter.LeaveMethod(method, this);
		}

		/// <summary>
		/// Gets the parent of this instance.
		/// </summary>
		public MsilToTamaConverter ProgramConverter {
			get {
				return programConverter;
			}
		}

		/// <summary>
		/// Total size of parameters and locals in 4-byte quantities
		/// </summary>
		public uint LocalsSize { get; private set; }

		/// <summary>
		/// Size of locals in 4-byte quantities
		/// </summary>
		public uint LocalsOnlySize { get; private set; }

		/// <summary>
		/// The size of the stack needed in 4-byte quantities
		/// </summary>
		public uint MaximalStackSize { get; private set; }

		/// <summary>
		/// The location of the method for being called
		/// </summary>
		public ILocation MethodLocation { get; private set; }

		private static uint GetFieldOffsetWithinType(IFieldDefinition field) {
			// Field offsets are converted from bytes to 4-byte slots; a field at byte offset 12
			// becomes slot 3. Offsets that are not a multiple of four are truncated.
			return MemberHelper.GetFieldOffset(field) >> 2;
		}

		// returns the ILLocation of an operation in the method body at a given offset from the current ILLocation (as a result of a (compressed) branch instruction)
		private ILocation GetTargetLocation(ILocation source, uint offset) {
			return this.stackSimulator.GetTargetOperation(source, offset).Location;
		}

		/// <summary>
		/// Pops the simulated type for the current operation. An empty stack or a non-type entry is
		/// reported as illegal MSIL and a dummy type is returned so translation can carry on and
		/// gather more errors.
		/// </summary>
		private ITypeReference PopEvalStack(ILocation location) {
			if (currentStack.Count > 0) {
				var type = currentStack.Pop() as ITypeReference;
				if (type == null) {
					ReportSecondaryError(location, ErrorCode.IllegalMsil);
					return Dummy.TypeReference;
				}
				return type;
			}
			ReportSecondaryError(location, ErrorCode.IllegalMsil);
			return Dummy.TypeReference;
		}

		/// <summary>
		/// The table is indexed by the CLR operand stack category of each operand, one dimension
		/// per operand, so its rank gives the operand count. Operands are popped top first, so
		/// index 0 is the top of stack.
		/// </summary>
		private ClrOperandStackType Evaluate(ILocation location, Array table, out ITypeReference resultType) {
			var operandTypes = new ITypeReference[table.Rank];
			var operands = new int[table.Rank];
			for (int i = 0; i < operandTypes.Length; i++) {
				operandTypes[i] = PopEvalStack(location);
				operands[i] = (int)ClrHelper.ClrOperandStackTypeFor(operandTypes[i]);
			}
			ClrOperandStackType result = (ClrOperandStackType)table.GetValue(operands);
			switch (result) {
				case ClrOperandStackType.Int32:
					resultType = types.SystemInt32;
					break;
				case ClrOperandStackType.Int64:
					// 64-bit results are reported but still given a type so later lookups do not
					// fail.
					ReportError(location, ErrorCode.UnsupportedWidth);
					resultType = types.SystemInt64;
					break;
				case ClrOperandStackType.NativeInt:
					resultType = types.SystemIntPtr;
					break;
				case ClrOperandStackType.Reference:
					ReportError(location, ErrorCode.InternalError, "Operation not supported with reference types.");
					resultType = Dummy.TypeReference;
					break;
				case ClrOperandStackType.Float:
				case ClrOperandStackType.Pointer:
					// For float and pointer results the type of the deepest popped operand is kept
					// so float32 and float64 stay distinct for opcode selection.
					resultType = operandTypes[operandTypes.Length - 1];
					break;
				default:
					ReportError(location, ErrorCode.IllegalMsil);
					resultType = Dummy.TypeReference;
					break;
			}
			return result;
		}

		/// <summary>
		/// Determines if a certain methodcall should be directly translated into an Tama Instruction
		/// </summary>
		/// <param name="method">The method to be inspected</param>
		/// <returns>Indicator for translated operation. Skip if unknown</returns>
		private TamaOperationCode GetBuiltInOperation(IMethodReference method) {
			// Skip means "not built in"; ProcessCall relies on this value to decide between a real
			// call and a direct instruction.
			TamaOperationCode opCode = TamaOperationCode.Skip;
			foreach (ICustomAttribute attribute in method.ResolvedMethod.Attributes) {
				if (TypeHelper.TypesAreEquivalent(attribute.Type, this.types.TamaBuiltInMethodAttribute)) {
					// The attribute's first argument is taken to hold the target opcode; an
					// attribute without arguments would throw here.
					IMetadataConstant argument = (IMetadataConstant)attribute.Arguments.First();
					opCode = (TamaOperationCode)argument.Value;
					break;
				}
			}
			return opCode;
		}

		/// <summary>
		/// Generates a loading or storing instruction for a parameter.
		/// </summary>
		/// <param name="operation">The parameter operation.</param>
		/// <param name="store">Whether to store it (or load it)</param>
		private void EmitParam(IOperation operation, bool store) {
			var param = operation.Value as IParameterDefinition;
			if (param == null) {
				// Without a parameter definition, ldarg.0 in an instance method means the implicit
				// this, which sits at slot 0 of the frame, ahead of the declared parameters.
				if (operation.OperationCode == OperationCode.Ldarg_0 && !this.method.IsStatic) {
					this.generator.Emit(TamaOperationCode.LoadLocal, operation.Location, string.Format(CultureInfo.InvariantCulture, "load this : {0}", GetName(this.method.ContainingType)), 0);
				} else {
					this.ReportError(operation.Location, ErrorCode.InternalError, "Parameter definition not present.");
				}
				return;
			}
			string verb = store ? "store" : "load";
			string comment = string.Format(CultureInfo.InvariantCulture, "{0} {1}th argument {2} : {3}{4}", verb, param.Index, param.Name, GetName(param.Type), (param.IsByReference ? "*" : string.Empty));
			var code = !store ? TamaOperationCode.LoadLocal : TamaOperationCode.StoreLocal;
			var sizedCode = !store ? TamaOperationCode.LoadLocalSized : TamaOperationCode.StoreLocalSized;

			uint offset;
			uint size;
			this.GetOffsetAndSizeOf(param, out offset, out size);
			// Single-slot values use the short form; anything larger needs the sized form carrying
			// the slot count. A size of 0, which follows a lookup failure, also takes the sized
			// form.
			if (size == 1) {
				this.generator.Emit(code, operation.Location, comment, offset);
			} else {
				this.generator.Emit(sizedCode, operation.Location, comment, size, offset);
			}
		}

		private void EmitLocal(IOperation operation, bool store) {
			var local = (ILocalDefinition)operation.Value;
			bool isModified;
			var localName = this.programConverter.Host.SourceLocationProvider.GetSourceNameFor(local, out isModified);
			string verb = store ? "store" : "load";
			string comment = string.Format(CultureInfo.InvariantCulture, "{0} local variable {1} : {2}{3}", verb, localName, GetName(local.Type), (local.IsReference ? "*" : string.Empty));
			var code = !store ? TamaOperationCode.LoadLocal : TamaOperationCode.StoreLocal;
			var sizedCode = !store ? TamaOperationCode.LoadLocalSized : TamaOperationCode.StoreLocalSized;

			uint offset;
			uint size;
			this.GetOffsetAndSizeOf(local, out offset, out size);
			if (size == 1) {
				this.generator.Emit(code, operation.Location, comment, offset);
			} else {
				this.generator.Emit(sizedCode, operation.Location, comment, size, offset);
			}
		}

		/// <summary>
		/// Indirect loading from stack
		/// </summary>
		private void EmitLoadIndirect(IOperation operation, ITypeReference type, TamaOperationCode tamaOperationCode) {
			this.generator.Emit(tamaOperationCode, operation.Location, string.Format(CultureInfo.InvariantCulture, "load value at address : {0}", GetName(type)));
		}

		/// <summary>
		/// Indirect loading from stack
		/// </summary>
		private void EmitLoadIndirect(IOperation operation, ITypeReference type) {
			this.EmitLoadIndirect(operation, type, TamaOperationCode.LoadIndirect);
		}

		private void EmitStoreIndirect(IOperation operation, ITypeReference type, TamaOperationCode tamaOperationCode) {
			this.generator.Emit(tamaOperationCode, operation.Location, string.Format(CultureInfo.InvariantCulture, "store value at address : {0}", GetName(type)));
		}

		private void EmitStoreIndirect(IOperation operation, ITypeReference type) {
			this.EmitStoreIndirect(operation, type, TamaOperationCode.StoreIndirect);
		}

		private void EmitBranch(IOperation operation, TamaOperationCode tamaOperationCode, string comment) {
			this.generator.EmitJump(tamaOperationCode, operation.Location, this.GetTargetLocation(operation.Location, (uint)operation.Value), comment);
		}

		private TamaOperationCode ChooseCodeFromOperandType(IOperation operation, TamaOperationCode tamaOperationCode, TamaOperationCode tamaOperationDoubleCode) {
			TamaOperationCode code;
			// Only the top operand is inspected, and only float64 picks the double variant;
			// float32 and integers share the plain opcode.
			if (TypeHelper.TypesAreEquivalent(this.PopEvalStack(operation.Location), this.types.SystemFloat64)) {
				code = tamaOperationDoubleCode;
			} else {
				code = tamaOperationCode;
			}
			return code;
		}

		private void EmitBranch(IOperation operation, TamaOperationCode tamaOperationCode, TamaOperationCode tamaOperationDoubleCode, string comment) {
			var code = this.ChooseCodeFromOperandType(operation, tamaOperationCode, tamaOperationDoubleCode);
			this.EmitBranch(operation, code, comment);
		}

		private void ProcessComparison(IOperation operation, TamaOperationCode intOpcode, TamaOperationCode floatOpcode, TamaOperationCode doubleOpcode, string comment, bool isBranch) {
			// Only the top operand's type decides the opcode; the second operand is assumed to be
			// of the same category. Int64 and unknown categories fall through the switch and emit
			// nothing.
			var t = PopEvalStack(operation.Location);
			var clrType = ClrHelper.ClrOperandStackTypeFor(t);
			switch (clrType) {
				case ClrOperandStackType.Int32:
				case ClrOperandStackType.NativeInt:
				case ClrOperandStackType.Reference:
				case ClrOperandStackType.Pointer:
					if (isBranch) {
						this.EmitBranch(operation, intOpcode, comment);
					} else {
						this.generator.Emit(intOpcode, operation.Location, comment);
					}
					break;
				case ClrOperandStackType.Float: {
						// A float category that is not float32 is treated as double.
						var opcode = TypeHelper.TypesAreEquivalent(t, types.SystemFloat32) ? floatOpcode : doubleOpcode;
						if (isBranch) {
							this.EmitBranch(operation, opcode, comment);
						} else {
							this.generator.Emit(opcode, operation.Location, comment);
						}
					}
					break;
			}
		}

		private void ProcessOperation(ILocation location, string comment, Array clrOperandStackType, TamaOperationCode integerOpcode, TamaOperationCode floatOpcode, TamaOperationCode doubleOpcode) {
			ITypeReference t;
			var clrType = Evaluate(location, clrOperandStackType, out t);
			switch (clrType) {
				case ClrOperandStackType.Int32:
				case ClrOperandStackType.NativeInt:
					this.generator.Emit(integerOpcode, location, "integer " + comment);
					break;
				case ClrOperandStackType.Int64:
					this.ReportError(location, ErrorCode.UnsupportedWidth);
					break;
				case ClrOperandStackType.Float:
					// Halt is used as a marker for "no float form exists"; the integer-only
					// overload passes it, so a float operand to an integer-only operation is
					// illegal MSIL.
					if (floatOpcode == TamaOperationCode.Halt) {
						this.ReportError(location, ErrorCode.IllegalMsil);
					} else {
						string typename;
						TamaOperationCode opcode;
						if (TypeHelper.TypesAreEquivalent(t, this.types.SystemFloat32)) {
							opcode = floatOpcode;
							typename = "float";
						} else {
							opcode = doubleOpcode;
							typename = "double";
						}
						this.generator.Emit(opcode, location, typename + " " + comment);
					}
					break;
				case ClrOperandStackType.Reference:
				case ClrOperandStackType.Pointer:
					this.generator.Emit(integerOpcode, location, "pointer " + comment);
					break;
			}
		}

		private void ProcessOperation(ILocation location, string comment, Array clrOperandStackType, TamaOperationCode integerOpcode) {
			this.ProcessOperation(location, comment, clrOperandStackType, integerOpcode, TamaOperationCode.Halt, TamaOperationCode.Halt);
		}

		/// <summary>
		/// For conversions that need no work on the target, callers pass Skip, e.g. int to int32,
		/// so the instruction becomes a no-op that still keeps its comment.
		/// </summary>
		private void ProcessConversion(ILocation location, ITypeReference toType, TamaOperationCode fromIntOpcode, TamaOperationCode fromUintOpcode, TamaOperationCode fromFloatOpcode, TamaOperationCode fromDoubleOpcode) {
			string toName = GetName(toType);
			var fromType = this.PopEvalStack(location);
			string fromName = GetName(fromType);
			string comment = "convert " + fromName + " to " + toName;
			// Enums convert through their underlying integer type so that an enum value selects
			// the integer opcode.
			if (fromType.IsEnum) {
				fromType = fromType.ResolvedType.UnderlyingType;
			}
			switch (fromType.TypeCode) {
				case PrimitiveTypeCode.Int32:
				case PrimitiveTypeCode.IntPtr:
					this.generator.Emit(fromIntOpcode, location, comment);
					break;
				case PrimitiveTypeCode.Float32:
					this.generator.Emit(fromFloatOpcode, location, comment);
					break;
				case PrimitiveTypeCode.Float64:
					this.generator.Emit(fromDoubleOpcode, location, comment);
					break;
				case PrimitiveTypeCode.UInt32:
				case PrimitiveTypeCode.UIntPtr:
					this.generator.Emit(fromUintOpcode, location, comment);
					break;
				default:
					this.ReportError(location, ErrorCode.InternalError, comment + " not possible");
					break;
			}
		}

		/// <summary>
		/// Returns the already converted callee, or converts it now, which recursively builds the
		/// callee's frame sizes. A callee still being visited means recursion, which is reported
		/// and yields null.
		/// </summary>
		private MethodConverter GetCalleeInfo(ILocation callerLocation, IMethodReference callee) {
			bool isBeingVisited;
			var calleeInfo = programConverter.IsVisited(callee, out isBeingVisited);

			if (isBeingVisited) {
				ReportError(callerLocation, ErrorCode.ReEntrantCodeNotSupported);
			} else if (calleeInfo == null) {
				// Callees from another type need that type's static layout set up before their
				// bodies are converted.
				if (!TypeHelper.TypesAreEquivalent(callee.ContainingType, this.method.ContainingType)) {
					programConverter.VisitSatelliteType(callee.ContainingType.ResolvedType);
				}
				calleeInfo = new MethodConverter(programConverter, callee, false);
			}
			return calleeInfo;
		}

		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Domain is under control")]
		private void ProcessCall(IOperation call) {
			var callee = (IMethodReference)call.Value;
			var tamaOpCode = this.GetBuiltInOperation(callee);
			if (tamaOpCode == TamaOperationCode.Skip) {
				MethodConverter calleeInfo = this.GetCalleeInfo(call.Location, callee);
				if (calleeInfo != null) {
					// A callee with no operations has no location and no call is emitted for it.
					if (calleeInfo.MethodLocation != null) {
						// The caller's stack must fit the deepest callee, so its requirement grows
						// to at least the callee's.
						MaximalStackSize = Math.Max(MaximalStackSize, calleeInfo.MaximalStackSize);
						generator.EmitJump(TamaOperationCode.Call, call.Location, calleeInfo.MethodLocation, string.Format(CultureInfo.InvariantCulture, "call {0}", MemberHelper.GetMethodSignature(callee, NameFormattingOptions.Signature)), calleeInfo.LocalsOnlySize, calleeInfo.LocalsSize);
					}
				}
			} else {
				// Builds a readable comment from the opcode name, e.g. "SetSpeedLimit" becomes
				// "set speed limit"; Substring drops the leading space added before the first
				// capital.
				var comment = Regex.Replace(tamaOpCode.ToString(), "([A-Z])", " $1").Substring(1).ToLowerInvariant();
				generator.Emit(tamaOpCode, call.Location, comment);
			}
		}

		internal static uint GetSizeOfReferenceType(ITypeReference type) {
			// Rounds the byte size up to whole 4-byte slots, e.g. 9 bytes gives (9 + 3) >> 2 = 3
			// slots. The second argument asks for the size of the instance itself rather than of a
			// reference.
			return (TypeHelper.SizeOfType(type, true) + 3) >> 2;
		}

		/// <summary>
		/// Reference types always occupy one slot because only the reference is stored; value types
		/// round up to 4-byte slots, so a 1-byte struct still takes one slot and a double takes
		/// two.
		/// </summary>
		internal static uint GetSizeOfType(ITypeReference type) {
			if (type.ResolvedType.IsReferenceType) {
				return 1;
			}
			return (TypeHelper.SizeOfType(type) + 3) >> 2;
		}

		internal static string GetName(ITypeReference type) {
			return TypeHelper.GetTypeName(type, NameFormattingOptions.OmitContainingNamespace | NameFormattingOptions.UseTypeKeywords);
		}

		internal void ReportError(ILocation location, ErrorCode errorCode, params object[] args) {
			this.programConverter.ReportError(new ILocation[] { location }, errorCode, args);
		}

		internal void ReportSecondaryError(ILocation location, ErrorCode errorCode, params object[] args) {
			this.programConverter.ReportSecondaryError(location, errorCode, args);
		}

		internal void GetOffsetAndSizeOf(IParameterDefinition parameter, out uint offset, out uint size) {
			KeyValuePair<uint, uint> values;
			if (this.parameters.TryGetValue(parameter, out values)) {
				offset = values.Key;
				size = values.Value;
			} else {
				this.programConverter.ReportError(parameter.Locations, ErrorCode.InternalError, "Parameter not found");
				offset = 0;
				size = 0;
			}
		}

		internal void GetOffsetAndSizeOf(ILocalDefinition local, out uint offset, out uint size) {
			KeyValuePair<uint, uint> values;
			if (this.locals.TryGetValue(local, out values)) {
				offset = values.Key;
				size = values.Value;
			} else {
				this.programConverter.ReportError(local.Locations, ErrorCode.InternalError, "Local variable not found");
				offset = 0;
				size = 0;
			}
		}

		/// <summary>
		/// Each local gets the next free slot after parameters and earlier locals; references and
		/// reference types take one slot. Locals count toward both totals, parameters only toward
		/// LocalsSize.
		/// </summary>
		public override void Visit(ILocalDefinition localDefinition) {
			uint size;
			if (localDefinition.IsReference || !localDefinition.Type.IsValueType) {
				size = 1;
			} else {
				size = GetSizeOfType(localDefinition.Type);
			}
			// A zero size is reported but the local is still registered, so later lookups find it
			// and do not report a second error.
			if (size == 0) {
				this.programConverter.ReportError(localDefinition.Locations, ErrorCode.InternalError, string.Format(CultureInfo.InvariantCulture, "The size of type {0} is not known.", TypeHelper.GetTypeName(localDefinition.Type)));
			}
			this.locals.Add(localDefinition, new KeyValuePair<uint, uint>(LocalsSize, size));
			LocalsSize += size;
			LocalsOnlySize += size;
			base.Visit(localDefinition);
		}

		public override void Visit(IMethodBody methodBody) {
			if(methodBody == Dummy.MethodBody) {
				this.programConverter.ReportError(this.method.Locations, ErrorCode.NoAbstractMethods);
			}
			this.stackSimulator.Visit(methodBody);
			base.Visit(methodBody);
		}

		/// <summary>
		/// Order matters: the this slot is reserved before base.Visit assigns parameters, so
		/// parameter offsets start at 1 in instance methods and at 0 in static ones.
		/// </summary>
		public override void Visit(IMethodDefinition method) {
			if (method.IsStatic && method.CallingConvention != CallingConvention.Default
				|| !method.IsStatic && method.CallingConvention != CallingConvention.HasThis) {
				this.programConverter.ReportError(method.Locations, ErrorCode.InternalError, string.Format(CultureInfo.InvariantCulture, "Unsupported calling convention {0}.", method.CallingConvention));
			}

			// The method is pushed on the generator before any instruction is emitted and popped
			// with the final frame size afterwards.
			Task? task = this.programConverter.GetTamacTask(method);
			this.generator.PushMethod(method, task);
			// The this slot holds a reference, or in a value type the address of the instance.
			if (!method.IsStatic) {
				LocalsSize += 1;
			}

			base.Visit(method);
			path.Push(method);
			this.Visit(method.Body);
			path.Pop();
			this.generator.PopMethod(LocalsSize);
		}

		public override void Visit(IOperation operation) {
			ILocation current = operation.Location;
			// The first operation visited marks the entry point callers jump to.
			if (MethodLocation == null)
				MethodLocation = current;

			currentStack = this.stackSimulator.GetStackAt(current);
			TamaOperation substitute;
			// The stack simulator may have replaced an operation with a precomputed instruction,
			// which then takes the place of the normal lowering.
			if (this.stackSimulator.TryGetSubstitute(current, out substitute)) {
				this.generator.Emit(substitute);
			} else {
				switch (operation.OperationCode) {
					case OperationCode.Nop:
						this.generator.Emit(TamaOperationCode.Skip, current, string.Empty);
						break;

					case OperationCode.Break:
						this.generator.Emit(TamaOperationCode.Skip, current, "Unsupported breakpoint");
						break;

					case OperationCode.Ldarg_0:
					case OperationCode.Ldarg_1:
					case OperationCode.Ldarg_2:
					case OperationCode.Ldarg_3:
					case OperationCode.Ldarg_S:
					case OperationCode.Ldarg:
						this.EmitParam(operation, false);
						break;

					case OperationCode.Ldloc_0:
					case OperationCode.Ldloc_1:
					case OperationCode.Ldloc_2:
					case OperationCode.Ldloc_3:
					case OperationCode.Ldloc_S:
					case OperationCode.Ldloc:
						this.EmitLocal(operation, false);
						break;

					case OperationCode.Starg_S:
					case OperationCode.Starg:
						this.EmitParam(operation, true);
						break;

					case OperationCode.Stloc_0:
					case OperationCode.Stloc_1:
					case OperationCode.Stloc_2:
					case OperationCode.Stloc_3:
					case OperationCode.Stloc_S:
					case OperationCode.Stloc:
						this.EmitLocal(operation, true);
						break;

					case OperationCode.Ldarga_S:
					case OperationCode.Ldarga: { // load argument as address on the stack
							var param = operation.Value as IParameterDefinition;
							if (param == null) {
								this.ReportError(current, ErrorCode.InternalError, "Parameter definition not present.");
							} else {
								string typeName = GetName(param.Type);
								uint offset, size;
								this.GetOffsetAndSizeOf(param, out offset, out size);
								// The slot offset of the argument is emitted so the instruction
								// can form its address within the frame.
								this.generator.Emit(TamaOperationCode.LoadLocalHome, current, string.Format(CultureInfo.InvariantCulture, "load home of {0}th argument {1} : {2}", param.Index, param.Name, typeName), offset);
							}
						} break;

					case OperationCode.Ldloca_S:
					case OperationCode.Ldloca: { // load address of local
							var local = (ILocalDefinition)operation.Value;
							bool isModified;
							var localName = this.programConverter.Host.SourceLocationProvider.GetSourceNameFor(local, out isModified);
							string typeName = GetName(local.Type);
							uint offset, size;
							this.GetOffsetAndSizeOf(local, out offset, out size);
							this.generator.Emit(TamaOperationCode.LoadLocalHome, current, string.Format(CultureInfo.InvariantCulture, "load home of local variable {0} : {1}", localName, typeName), offset);
						} break;

					case OperationCode.Ldc_I4_M1:
						this.generator.Emit(TamaOperationCode.LoadMinusOne, current, "-1");
						break;

					// ldnull is emitted as zero; null references are represented as the value 0.
					case OperationCode.Ldnull:
					case OperationCode.Ldc_I4_0:
						this.generator.Emit(TamaOperationCode.LoadZero, current, "0");
						break;

					case OperationCode.Ldc_I4_1:
						this.generator.Emit(TamaOperationCode.LoadOne, current, "1");
						break;

					case OperationCode.Ldc_I4_2:
						this.generator.Emit(TamaOperationCode.LoadTwo, current, "2");
						break;

					case OperationCode.Ldc_I4_3:
						this.generator.Emit(TamaOperationCode.LoadThree, current, "3");
						break;

					case OperationCode.Ldc_I4_4:
						this.generator.Emit(TamaOperationCode.LoadFour, current, "4");
						break;

					case OperationCode.Ldc_I4_5:
						this.generator.Emit(TamaOperationCode.LoadFive, current, "5");
						break;

					case OperationCode.Ldc_I4_6:
						this.generator.Emit(TamaOperationCode.LoadSix, current, "6");
						break;

					case OperationCode.Ldc_I4_7:
						this.generator.Emit(TamaOperationCode.LoadSeven, current, "7");
						break;

					case OperationCode.Ldc_I4_8:
						this.generator.Emit(TamaOperationCode.LoadEight, current, "8");
						break;

					case OperationCode.Ldc_I4_S: // load 2-byte compressed immediate operand
					case OperationCode.Ldc_I4: { // load 4-byte immediate operand
							var immediate = (int)operation.Value;
							this.generator.Emit(TamaOperationCode.LoadConstant, current, immediate.ToString(CultureInfo.InvariantCulture), (uint)immediate);
						}
						break;

					case OperationCode.Ldc_R4: { // load 4-byte floating-point immediate operand
							var immediate = (float)operation.Value;
							this.generator.Emit(TamaOperationCode.LoadConstant, current, immediate.ToString(CultureInfo.InvariantCulture), PrimitiveConverter.Convert(immediate));
						}
						break;

					case OperationCode.Ldc_R8: { // load 8-byte floating-point immediate operand
							var immediate = PrimitiveConverter.Convert((double)operation.Value);
							// A double occupies two 32-bit words, emitted low word first.
							this.generator.Emit(TamaOperationCode.LoadDoubleConstant, current, ((double)operation.Value).ToString(CultureInfo.InvariantCulture), (uint)immediate, (uint)(immediate >> 32));
						}
						break;

					case OperationCode.Dup: { // clone TOS and push it
							var type = this.PopEvalStack(current);
							var size = GetSizeOfType(type);
							// Size 0 means the type could not be sized, which is reported instead
							// of emitting a duplicate of unknown width.
							if (size == 0) {
								this.ReportError(current, ErrorCode.IllegalMsil);
							} else if (size == 1) {
								this.generator.Emit(TamaOperationCode.Duplicate, current, "duplicate top of stack : " + GetName(type));
							} else {
								this.generator.Emit(TamaOperationCode.DuplicateSeveral, current, "duplicate top of stack : " + GetName(type), size);
							}
						}
						break;

					case OperationCode.Pop: { // discard TOS
							var size = GetSizeOfType(this.PopEvalStack(current));
							if (size == 0) {
								this.ReportError(current, ErrorCode.IllegalMsil);
							} else if (size == 1) {
								this.generator.Emit(TamaOperationCode.Pop, current, "discard top of stack");
							} else {
								this.generator.Emit(TamaOperationCode.PopSeveral, current, "discard top of stack", size);
							}
						}
						break;

					case OperationCode.Call:    // call the method indicated by the callee
					case OperationCode.Callvirt: { // call the method indicated by the callee, using dynamic dispatch (in Tama this is not polymorphic!)
						this.ProcessCall(operation);
					} break;

					case OperationCode.Ret: {
							// A task's entry method has no caller to return to, so its ret stops
							// the task.
							if (this.isEntryPoint) {
								this.generator.Emit(TamaOperationCode.Halt, current, "return from Tama task routine");        // return from Tama program
							} else {
								var type = this.method.Type;
								// The return size in slots tells the VM how much of the result to
								// keep; void returns 0.
								this.generator.Emit(TamaOperationCode.Return, current, "return from routine", TypeHelper.TypesAreEquivalent(type, this.types.SystemVoid) ? 0 : GetSizeOfType(type));      // return into method
							}
						}
						break;

					case OperationCode.Br_S:    // branch to offset unconditionally to target at offset of 1 byte
					case OperationCode.Br: {    // branch to offset unconditionally to target at offset of 4 bytes
							this.EmitBranch(operation, TamaOperationCode.Branch, "branch unconditionally");
						}
						break;

					case OperationCode.Brfalse_S: // branch to offset if zero (can be nullref, false, 0) with 1-byte offset
					case OperationCode.Brfalse: { // branch to offset if zero (can be nullref, false, 0) with 4-byte offset
							this.EmitBranch(operation, TamaOperationCode.BranchFalse, "branch if zero");
						}
						break;

					case OperationCode.Brtrue_S: // branch to offset if nonzero (can be something else than 1, e.g. 42) with 1-byte offset
					case OperationCode.Brtrue: { // branch to offset if nonzero (can be something else than 1, e.g. 42) with 4-byte offset
							this.EmitBranch(operation, TamaOperationCode.BranchTrue, "branch if not zero");
						}
						break;

					case OperationCode.Beq_S:   // branch to offset if equal with 1-byte offset
					case OperationCode.Beq: {   // branch to offset if equal with 4-byte offset
							this.EmitBranch(operation, TamaOperationCode.BranchEqual, TamaOperationCode.BranchEqualDouble, "branch if equal");
						}
						break;

					case OperationCode.Bne_Un_S: // branch to offset if not equal with 1-byte offset
					case OperationCode.Bne_Un: { // branch to offset if not equal with 4-byte offset (for floats this may be NaN)
							this.EmitBranch(operation, TamaOperationCode.BranchNotEqual, TamaOperationCode.BranchNotEqualDouble, "branch if not equal");
						}
						break;

					case OperationCode.Bge_S:   // branch to offset if greater or equal with 1-byte offset
					case OperationCode.Bge:     // branch to offset if greater or equal with 4-byte offset
						this.ProcessComparison(operation, TamaOperationCode.BranchGreaterOrEqualInteger, TamaOperationCode.BranchGreaterOrEqualReal, TamaOperationCode.BranchGreaterOrEqualDouble, "branch if greater", true);
						break;

					case OperationCode.Bge_Un_S: // branch to offset if unsigned >= arguments
					case OperationCode.Bge_Un:
						this.ProcessComparison(operation, TamaOperationCode.BranchGreaterOrEqualUnsigned, TamaOperationCode.BranchGreaterOrEqualReal, TamaOperationCode.BranchGreaterOrEqualDouble, "branch if greater or equal", true);
						break;

					case OperationCode.Bgt_S:   // branch to offset if greater than with 1-byte offset
					case OperationCode.Bgt:     // branch to offset if greater than with 4-byte offset
						this.ProcessComparison(operation, TamaOperationCode.BranchGreaterInteger, TamaOperationCode.BranchGreaterReal, TamaOperationCode.BranchGreaterDouble, "branch if greater", true);
						break;

					case OperationCode.Bgt_Un_S: // branch to offset if unsigned > arguments
					case OperationCode.Bgt_Un:
						this.ProcessComparison(operation, TamaOperationCode.BranchGreaterUnsigned, TamaOperationCode.BranchGreaterReal, TamaOperationCode.BranchGreaterDouble, "branch if greater", true);
						break;

					case OperationCode.Ble_S:   // branch to offset if less than or equal to with 1-byte offset
					case OperationCode.Ble:     // branch to offset if less than or equal to with 4-byte offset
						this.ProcessComparison(operation, TamaOperationCode.BranchLessOrEqualInteger, TamaOperationCode.BranchLessOrEqualReal, TamaOperationCode.BranchLessOrEqualDouble, "branch if less than or equal", true);
						break;

					case OperationCode.Ble_Un_S: // branch to offset if unsigned <= arguments
					case OperationCode.Ble_Un:
						this.ProcessComparison(operation, TamaOperationCode.BranchLessOrEqualUnsigned, TamaOperationCode.BranchLessOrEqualReal, TamaOperationCode.BranchLessOrEqualDouble, "branch if less than or equal", true);
						break;

					case OperationCode.Blt_S:   // branch to offset if less than with 1-byte offset
					case OperationCode.Blt:     // branch to offset if less than with 4-byte offset
						this.ProcessComparison(operation, TamaOperationCode.BranchLessInteger, TamaOperationCode.BranchLessReal, TamaOperationCode.BranchLessDouble, "branch if less", true);
						break;

					case OperationCode.Blt_Un_S: // branch to offset if unsigned < arguments
					case OperationCode.Blt_Un:
						this.ProcessComparison(operation, TamaOperationCode.BranchLessUnsigned, TamaOperationCode.BranchLessReal, TamaOperationCode.BranchLessDouble, "branch if less", true);
						break;

					case OperationCode.Ceq:     // compare the two values on the stack and stores 1 if they are equal and 0 otherwise, pushing this result to stack
						this.generator.Emit(this.ChooseCodeFromOperandType(operation, TamaOperationCode.CompareEqual, TamaOperationCode.CompareEqualDouble), current, "compare if equal");
						break;

					case OperationCode.Cgt:     // compare the two values on the stack and stores 1 if the first is greater than  the second and 0 otherwise, pushing this result to stack
						this.ProcessComparison(operation, TamaOperationCode.CompareGreaterInteger, TamaOperationCode.CompareGreaterReal, TamaOperationCode.CompareGreaterDouble, "compare if greater", false);
						break;

					case OperationCode.Cgt_Un:  // compare the two values on the stack and stores 1 if the first is greater than  the second and 0 otherwise, pushing this result to stack (unsigned)
						this.ProcessComparison(operation, TamaOperationCode.CompareGreaterUnsigned, TamaOperationCode.CompareGreaterReal, TamaOperationCode.CompareGreaterDouble, "compare if greater", false);
						break;

					case OperationCode.Clt:     // compare the two values on the stack and stores 1 if the first value is less than the second value and 0 otherwise, pushing this result to stack
						this.ProcessComparison(operation, TamaOperationCode.CompareLessInteger, TamaOperationCode.CompareLessReal, TamaOperationCode.CompareLessDouble, "compare if less", false);
						break;

					case OperationCode.Clt_Un:  // compare the two values on the stack and stores 1 if the first value is less than the second value and 0 otherwise, pushing this result to stack (unsigned)
						this.ProcessComparison(operation, TamaOperationCode.CompareLessUnsigned, TamaOperationCode.CompareLessReal, TamaOperationCode.CompareLessDouble, "compare if less", false);
						break;

					case OperationCode.Switch:  // like a jump table with 4-byte offsets in a table
						// Each switch target is resolved to the location of its operation, in
						// table order.
						this.generator.EmitSwitch(current, Array.ConvertAll<uint, ILocation>((uint[])operation.Value, index => {
							return this.GetTargetLocation(current, index);
						}));
						break;

					// ldind.i1 is handled as a full 32-bit load.
					case OperationCode.Ldind_I1:  // Turn the location on the top of the stack into a byte with sign extension
					case OperationCode.Ldind_I4:  // Turn the location on the top of the stack into a int32
					case OperationCode.Ldind_I:   // Turn the location on the top of the stack into a native int
						this.EmitLoadIndirect(operation, this.types.SystemInt32);
						break;

					case OperationCode.Ldind_U4:  // Turn the location on the top of the stack into a uint32
						this.EmitLoadIndirect(operation, this.types.SystemUInt32);
						break;

					case OperationCode.Ldind_R4:  // Turn the location on the top of the stack into a float32
						this.EmitLoadIndirect(operation, this.types.SystemFloat32);
						break;

					case OperationCode.Ldind_R8:  // Turn the location on the top of the stack into a float64
						this.EmitLoadIndirect(operation, this.types.SystemFloat64, TamaOperationCode.LoadDoubleIndirect);
						break;

					case OperationCode.Ldind_Ref:  // Turn the location on the top of the stack into a reference
						this.EmitLoadIndirect(operation, this.types.SystemIntPtr);
						break;

					case OperationCode.Stind_Ref:  // stores a value of type ref at a certain address
						// For stind.ref the value type is taken from the simulated stack, which
						// only affects the comment.
						this.EmitStoreIndirect(operation, this.PopEvalStack(current));
						break;

					case OperationCode.Stind_I1:  // stores a value of type int8 at a certain address
					case OperationCode.Stind_I4:  // stores a value of type int32 at a certain address
					case OperationCode.Stind_I:   // stores a value of type native int at a certain address
						this.EmitStoreIndirect(operation, this.types.SystemInt32);
						break;

					case OperationCode.Stind_R4:  // stores a value of type float32 at a certain address
						this.EmitStoreIndirect(operation, this.types.SystemFloat32);
						break;

					case OperationCode.Stind_R8:  // stores a value of type float64 at a certain address
						this.EmitStoreIndirect(operation, this.types.SystemFloat64, TamaOperationCode.StoreDoubleIndirect);
						break;

					case OperationCode.Add:     // add the two values and push the result to stack
						this.ProcessOperation(current, "addition", ClrHelper.AddResult, TamaOperationCode.AddInteger, TamaOperationCode.AddReal, TamaOperationCode.AddDouble);
						break;

					case OperationCode.Sub:     // substract the two values and push the result to stack
						this.ProcessOperation(current, "subtraction", ClrHelper.SubResult, TamaOperationCode.SubtractInteger, TamaOperationCode.SubtractReal, TamaOperationCode.SubtractDouble);
						break;

					case OperationCode.Mul:     // multiply the two values and push the result to stack
						this.ProcessOperation(current, "multiplication", ClrHelper.DivMulRemResult, TamaOperationCode.MultiplyInteger, TamaOperationCode.MultiplyReal, TamaOperationCode.MultiplyDouble);
						break;

					case OperationCode.Div:     // divide the two values and push the result to stack (signed)
						this.ProcessOperation(current, "division", ClrHelper.DivMulRemResult, TamaOperationCode.DivideInteger, TamaOperationCode.DivideReal, TamaOperationCode.DivideDouble);
						break;

					case OperationCode.Div_Un:  // divide the two values and push the result to stack (unsigned)
						this.ProcessOperation(current, "division", ClrHelper.DivMulRemResult, TamaOperationCode.DivideUnsigned);
						break;

					case OperationCode.Rem:     // divide the two values and push the remainder to stack (signed)
						this.ProcessOperation(current, "remainder", ClrHelper.DivMulRemResult, TamaOperationCode.RemainderInteger, TamaOperationCode.RemainderReal, TamaOperationCode.RemainderDouble);
						break;

					case OperationCode.Rem_Un:  // divide the two unsigned values and push the remainder to stack
						this.ProcessOperation(current, "remainder", ClrHelper.DivMulRemResult, TamaOperationCode.RemainderUnsigned);
						break;

					case OperationCode.And:     // binary bit AND of the two values which pushes the result on the stack
						this.ProcessOperation(current, "bitwise AND", ClrHelper.IntOperationResult, TamaOperationCode.And);
						break;

					case OperationCode.Or:      // binary bit OR of the two values which pushes the result on the stack
						this.ProcessOperation(current, "bitwise OR", ClrHelper.IntOperationResult, TamaOperationCode.Or);
						break;

					case OperationCode.Xor:     // binary bit XOR of the two values which pushes the result on the stack
						this.ProcessOperation(current, "bitwise exclusive OR", ClrHelper.IntOperationResult, TamaOperationCode.ExclusiveOr);
						break;

					case OperationCode.Shl:     // shift the first operand to the left by the second operand's value and add with zeros
						this.ProcessOperation(current, "shift left", ClrHelper.ShiftOperationResult, TamaOperationCode.ShiftLeft);
						break;

					case OperationCode.Shr:     // shift the first operand to the right by the second operand's value which is a signed value
						this.ProcessOperation(current, "shift right (signed)", ClrHelper.ShiftOperationResult, TamaOperationCode.ShiftRightSigned);
						break;

					case OperationCode.Shr_Un:  // shift the first operand to the right by the second operand's value which is an unsigned value
						this.ProcessOperation(current, "shift right (unsigned)", ClrHelper.ShiftOperationResult, TamaOperationCode.ShiftRightUnsigned);
						break;

					case OperationCode.Neg:     // turn the value on the top of the stack into its negative value and push the result to stack (signed)
						this.ProcessOperation(current, "negation", ClrHelper.UnaryResult, TamaOperationCode.NegateInteger, TamaOperationCode.NegateReal, TamaOperationCode.NegateDouble);
						break;

					case OperationCode.Not:     // turn on the top of the stack into its binary opposite and push the result to stack
						this.ProcessOperation(current, "bitwise inversion", ClrHelper.UnaryResult, TamaOperationCode.Not);
						break;

					case OperationCode.Conv_I4:
					case OperationCode.Conv_I:
						// Integer sources need no work to become int32 or native int, as both are
						// one 32-bit slot.
						this.ProcessConversion(current, this.types.SystemInt32, TamaOperationCode.Skip, TamaOperationCode.Skip, TamaOperationCode.ConvertFloatToInteger, TamaOperationCode.ConvertDoubleToInteger);
						break;

					case OperationCode.Conv_R4:
						this.ProcessConversion(current, this.types.SystemFloat32, TamaOperationCode.ConvertIntegerToFloat, TamaOperationCode.ConvertUnsignedToFloat, TamaOperationCode.Skip, TamaOperationCode.ConvertDoubleToFloat);
						break;

					case OperationCode.Conv_R8:
						this.ProcessConversion(current, this.types.SystemFloat64, TamaOperationCode.ConvertIntegerToDouble, TamaOperationCode.ConvertUnsignedToDouble, TamaOperationCode.ConvertFloatToDouble, TamaOperationCode.Skip);
						break;

					case OperationCode.Conv_U4:
					case OperationCode.Conv_U:
						this.ProcessConversion(current, this.types.SystemInt32, TamaOperationCode.Skip, TamaOperationCode.Skip, TamaOperationCode.ConvertFloatToUnsigned, TamaOperationCode.ConvertDoubleToUnsigned);
						break;

					case OperationCode.Conv_R_Un:
						// conv.r.un emits nothing; the following conversion uses the unsigned
						// source type to choose the opcode.
						this.generator.Emit(TamaOperationCode.Skip, current, "conv.r.un");
						break;

					case OperationCode.Ldfld: {	// load instance field from struct or reference
							var fieldDefinition = operation.Value as IFieldDefinition;
							if (fieldDefinition == null) {
								this.ReportError(current, ErrorCode.InternalError, "Field value expected.");
							} else {
								var containingType = this.PopEvalStack(current);
								uint? valueTypeFieldSize;
								// Through a reference or native pointer only the field offset is
								// needed; for a struct held on the stack the whole struct size is
								// passed as well.
								if (containingType.ResolvedType.IsReferenceType || TypeHelper.TypesAreEquivalent(containingType, this.types.SystemIntPtr)) {
									valueTypeFieldSize = null;
								} else {
									// A struct on the stack of another type than the field's owner
									// is reported as a secondary error but is still translated.
									if (!TypeHelper.TypesAreEquivalent(containingType, fieldDefinition.ContainingTypeDefinition)) {
										ReportSecondaryError(current, ErrorCode.IllegalMsil);
									}
									valueTypeFieldSize = GetSizeOfType(fieldDefinition.ContainingTypeDefinition);
								}

								uint offset = GetFieldOffsetWithinType(fieldDefinition);
								string comment = string.Format(CultureInfo.InvariantCulture, "load field {0} : {1}", fieldDefinition.Name, GetName(fieldDefinition.Type));
								uint size = GetSizeOfType(fieldDefinition.Type);
								if (size == 1) {
									if (valueTypeFieldSize.HasValue) {
										this.generator.Emit(TamaOperationCode.LoadValueTypeField, current, comment, valueTypeFieldSize.Value, offset);
									} else {
										this.generator.Emit(TamaOperationCode.LoadField, current, comment, offset);
									}
								} else {
									if (valueTypeFieldSize.HasValue) {
										this.generator.Emit(TamaOperationCode.LoadValueTypeFieldSized, current, comment, valueTypeFieldSize.Value, size, offset);
									} else {
										this.generator.Emit(TamaOperationCode.LoadFieldSized, current, comment, size, offset);
									}
								}
							}
						}
						break;

					case OperationCode.Ldflda: {	// load instance field's address from struct or reference
							var fieldDefinition = operation.Value as IFieldDefinition;
							if (fieldDefinition == null) {
								this.ReportError(current, ErrorCode.InternalError, "Field value expected.");
							} else {
								this.generator.Emit(TamaOperationCode.LoadFieldHome, current, string.Format(CultureInfo.InvariantCulture, "load home of field {0}", fieldDefinition.Name), GetFieldOffsetWithinType(fieldDefinition));
							}
						}
						break;

					case OperationCode.Stfld: {	// store instance field
							var fieldDefinition = operation.Value as IFieldDefinition;
							if (fieldDefinition == null) {
								this.ReportError(current, ErrorCode.InternalError, "Field value expected.");
							} else {
								uint offset = GetFieldOffsetWithinType(fieldDefinition);
								string comment = string.Format(CultureInfo.InvariantCulture, "store field {0} : {1}", fieldDefinition.Name, GetName(fieldDefinition.Type));
								uint size = GetSizeOfType(fieldDefinition.Type);
								if (size == 1) {
									this.generator.Emit(TamaOperationCode.StoreField, current, comment, offset);
								} else {
									this.generator.Emit(TamaOperationCode.StoreFieldSized, current, comment, size, offset);
								}
							}
						}
						break;

					case OperationCode.Ldsfld: { // load static field
							var fieldDefinition = operation.Value as IFieldDefinition;
							uint offset;
							if (this.programConverter.TryGetStaticFieldOffset(fieldDefinition, this.method, out offset)) {
								string comment = string.Format(CultureInfo.InvariantCulture, "load static field {0} : {1}", fieldDefinition.Name, GetName(fieldDefinition.Type));
								uint size = GetSizeOfType(fieldDefinition.Type);
								if (size == 1) {
									this.generator.Emit(TamaOperationCode.LoadAbsolute, current, comment, offset);
								} else {
									this.generator.Emit(TamaOperationCode.LoadAbsoluteSized, current, comment, size, offset);
								}
							} else {
								this.ReportError(current, ErrorCode.InternalError, "Static field value expected.");
							}
						}
						break;

					case OperationCode.Ldsflda: { 	// load static field's address
							var fieldDefinition = operation.Value as IFieldDefinition;
							uint offset;
							if (this.programConverter.TryGetStaticFieldOffset(fieldDefinition, this.method, out offset)) {
								this.generator.Emit(TamaOperationCode.LoadAbsoluteHome, current, string.Format(CultureInfo.InvariantCulture, "load home of static field {0} : {1}", fieldDefinition.Name, GetName(fieldDefinition.Type)), offset);
							} else {
								this.ReportError(current, ErrorCode.InternalError, "Static field value expected.");
							}
						}
						break;

					case OperationCode.Stsfld: {	// store static field
							var fieldDefinition = operation.Value as IFieldDefinition;
							uint offset;
							if (this.programConverter.TryGetStaticFieldOffset(fieldDefinition, this.method, out offset)) {
								string comment = string.Format(CultureInfo.InvariantCulture, "store static field {0} : {1}", fieldDefinition.Name, GetName(fieldDefinition.Type));
								uint size = GetSizeOfType(fieldDefinition.Type);
								if (size == 1) {
									this.generator.Emit(TamaOperationCode.StoreAbsolute, current, comment, offset);
								} else {
									this.generator.Emit(TamaOperationCode.StoreAbsoluteSized, current, comment, size, offset);
								}
							} else {
								this.ReportError(current, ErrorCode.InternalError, "Static field value expected.");
							}
						}
						break;

					case OperationCode.Newobj: {		// create a new object
							var method = (IMethodReference)operation.Value;
							var calleeInfo = this.GetCalleeInfo(current, method);
							var newType = method.ContainingType;
							if (calleeInfo != null) {
								// The object is allocated before the constructor call; the last
								// argument is the constructor's parameter slot count without the
								// this slot.
								this.generator.Emit(TamaOperationCode.New, current, "allocate space on the heap for a new instance of class " + GetName(newType), GetSizeOfReferenceType(newType), calleeInfo.LocalsSize - calleeInfo.LocalsOnlySize - 1);
							}
							// After allocation the constructor is called like any other method.
							this.ProcessCall(operation);
						}
						break;

					case OperationCode.Newarr: {
							var arrayType = (IArrayTypeReference)operation.Value;
							uint size = GetSizeOfType(arrayType.ElementType);
							string comment = string.Format(CultureInfo.InvariantCulture, "allocate {0}", GetName(arrayType));
							if (size == 1) {
								this.generator.Emit(TamaOperationCode.NewArray, current, comment);
							} else {
								this.generator.Emit(TamaOperationCode.NewArraySized, current, comment, size);
							}
						}
						break;

					case OperationCode.Ldlen:
						this.generator.Emit(TamaOperationCode.LoadIndirect, current, "load vector length");
						break;

					case OperationCode.Ldelema: {	// load address of element in a vector
							var arrayType = (ITypeReference)operation.Value;
							// The operand is used directly as the element type, so its size gives
							// the element stride.
							uint elementsize = GetSizeOfType(arrayType);
							string comment = string.Format(CultureInfo.InvariantCulture, "load address of element : {0}", GetName(arrayType));
							if (elementsize == 1) {
								this.generator.Emit(TamaOperationCode.LoadElementAddress, current, comment);
							} else {
								this.generator.Emit(TamaOperationCode.LoadElementAddressSized, current, comment, elementsize);
							}
						}
						break;

					case OperationCode.Ldelem_I4:
					case OperationCode.Ldelem_U4:
					case OperationCode.Ldelem_I:
					case OperationCode.Ldelem_R4:
					case OperationCode.Ldelem_Ref:
					case OperationCode.Ldelem:		// load element from vector
						// The index is popped first and only the array type is named in the
						// comment.
						this.PopEvalStack(current);
						this.generator.Emit(TamaOperationCode.LoadElement, current, string.Format(CultureInfo.InvariantCulture, "load element of {0}", GetName(this.PopEvalStack(current))));
						break;

					case OperationCode.Ldelem_R8:		// load double element from vector
						this.generator.Emit(TamaOperationCode.LoadDoubleElement, current, "load element of double[]");
						break;

					case OperationCode.Stelem_I:
					case OperationCode.Stelem_I4:
					case OperationCode.Stelem_R4:
					case OperationCode.Stelem_Ref:
					case OperationCode.Stelem: // store element to vector
						// Value and index are popped before the array type is read for the
						// comment.
						this.PopEvalStack(current);
						this.PopEvalStack(current);
						this.generator.Emit(TamaOperationCode.StoreElement, current, string.Format(CultureInfo.InvariantCulture, "store element of {0}", GetName(this.PopEvalStack(current))));
						break;
					case OperationCode.Stelem_R8:		// store double element to vector
						this.generator.Emit(TamaOperationCode.StoreDoubleElement, current, "store element of double[]");
						break;
					case OperationCode.Throw:   // throw an exception
					case OperationCode.Endfinally: // end a finally clause
					case OperationCode.Leave:   // Exit a lexically protected region of code with 4-byte offset to target for transfering control
					case OperationCode.Leave_S: // Exit a lexically protected region of code with 1-byte offset to target for transfering control
					case OperationCode.Endfilter: // end a filter clause
					case OperationCode.Rethrow: // rethrow the current exception
						this.ReportError(current, ErrorCode.NoExceptions);
						break;
					case OperationCode.Ldc_I8:
					case OperationCode.Ldind_U1:
					case OperationCode.Ldind_I2:
					case OperationCode.Ldind_U2:
					case OperationCode.Ldind_I8:
					case OperationCode.Stind_I2:
					case OperationCode.Stind_I8:
					case OperationCode.Conv_I2:
					case OperationCode.Conv_I8:
					case OperationCode.Conv_U8:
					case OperationCode.Conv_Ovf_I1_Un:
					case OperationCode.Conv_Ovf_I2_Un:
					case OperationCode.Conv_Ovf_I8_Un:
					case OperationCode.Conv_Ovf_U1_Un:
					case OperationCode.Conv_Ovf_U2_Un:
					case OperationCode.Conv_Ovf_U8_Un:
					case OperationCode.Ldelem_I1:
					case OperationCode.Ldelem_U1:
					case OperationCode.Ldelem_I2:
					case OperationCode.Ldelem_U2:
					case OperationCode.Ldelem_I8:
					case OperationCode.Stelem_I1:
					case OperationCode.Stelem_I2:
					case OperationCode.Stelem_I8:
					case OperationCode.Conv_Ovf_I1:
					case OperationCode.Conv_Ovf_U1:
					case OperationCode.Conv_Ovf_I2:
					case OperationCode.Conv_Ovf_U2:
					case OperationCode.Conv_Ovf_I8:
					case OperationCode.Conv_Ovf_U8:
					case OperationCode.Conv_U2:
						this.ReportError(current, ErrorCode.UnsupportedWidth);
						break;

					case OperationCode.Conv_I1:
					case OperationCode.Conv_U1:
						// Byte conversions are reported but emitted as no-ops, so the value keeps
						// all 32 bits.
						this.ReportError(current, ErrorCode.UnsafeConversion, "byte");
						this.generator.Emit(TamaOperationCode.Skip, current, "Convert to byte");
						break;

					case OperationCode.Conv_Ovf_I4_Un:
					case OperationCode.Conv_Ovf_U4_Un:
					case OperationCode.Conv_Ovf_I_Un:
					case OperationCode.Conv_Ovf_U_Un:
					case OperationCode.Conv_Ovf_I4:
					case OperationCode.Conv_Ovf_U4:
					case OperationCode.Conv_Ovf_I:
					case OperationCode.Conv_Ovf_U:

					case OperationCode.Add_Ovf:    // add two integers with overflow testing
					case OperationCode.Add_Ovf_Un: // add two unsigned integer values with overflow testing
					case OperationCode.Mul_Ovf:    // multiplies two integers with overflow testing
					case OperationCode.Mul_Ovf_Un:  // multiplies two unsigned integers with overflow testing
					case OperationCode.Sub_Ovf:   // Subtract two ints with overflow checking
					case OperationCode.Sub_Ovf_Un: // Subtract two unsigned ints with overflow checking
						this.ReportError(current, ErrorCode.OverflowChecked);
						break;

					// Any unhandled opcode halts the VM at run time besides being reported.
					default:
						this.ReportError(current, ErrorCode.UnsupportedOperationCode, operation.OperationCode);
						this.generator.Emit(TamaOperationCode.Halt, current, string.Format(CultureInfo.InvariantCulture, "UNSUPPORTED OPCODE {0}", operation.OperationCode));
						break;
				}
			}
			base.Visit(operation);
		}

		/// <summary>
		/// Parameters are laid out in visit order after the this slot; byref and reference-type
		/// parameters take one slot. Unlike locals they are not added to LocalsOnlySize.
		/// </summary>
		public override void Visit(IParameterDefinition parameterDefinition) {
			uint size;
			if (parameterDefinition.IsByReference || !parameterDefinition.Type.IsValueType) {
				size = 1;
			} else {
				size = GetSizeOfType(parameterDefinition.Type);
				if (size == 0) {
					this.programConverter.ReportError(parameterDefinition.Locations, ErrorCode.InternalError, string.Format(CultureInfo.InvariantCulture, "The size of type {0} is not known.", TypeHelper.GetTypeName(parameterDefinition.Type)));
				}
			}
			this.parameters.Add(parameterDefinition, new KeyValuePair<uint, uint>(LocalsSize, size));
			LocalsSize += size;
			base.Visit(parameterDefinition);
		}
	}
}
