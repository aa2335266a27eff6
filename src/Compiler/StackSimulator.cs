/*
 * Simulates the evaluation stack of a method body's IL to learn which types are on the stack when
 * each reachable operation starts, and the largest total size the stack reaches. A worklist of
 * (operation, stack) pairs follows control flow through the body. Each operation is visited once,
 * on a copy of the first stack it was reached with, and then queues its successor and any branch
 * targets. Calls to methods that carry register accessor attributes are not simulated as calls;
 * they become replacement TamaOperations keyed by location. RegisterSlot objects share the stack
 * with types between a composite lookup and the load or store that uses it. After a method body is
 * visited, callers read the results through GetStackAt, TryGetSubstitute, GetTargetOperation and
 * MaxStackSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;

using Melbenex.Tam.Registers.Esi;

using Melbenex.Tama.Compiler.Errors;
using Melbenex.Tama.Vmid5.Compiler;

namespace Melbenex.Tama.Compiler {
	internal sealed class StackSimulator : BaseMetadataTraverser {
		/// <summary>
		/// Receives every error report and gives access to the program converter, its host, its
		/// RLID registration and its ESI maps.
		/// </summary>
		readonly MethodConverter owner;

		/// <summary>
		/// A single comparer instance serves both location-keyed dictionaries, so they match
		/// locations the same way.
		/// </summary>
		static readonly LocationComparer locationComparer = new LocationComparer();

		readonly ITamaPlatformType types;

		IMethodDefinition currentMethod;

		/// <summary>
		/// Working stack for the operation being visited: ITypeReference entries for ordinary
		/// values and RegisterSlot entries for register blocks or axes waiting for a load or store.
		/// VisitOperations replaces it with a fresh copy before each visit.
		/// </summary>
		Stack<Object> evalStack;

		/// <summary>
		/// Sum of GetSizeOfType over the typed entries of evalStack; RegisterSlot entries add
		/// nothing to it.
		/// </summary>
		uint currentStackSize;

		/// <summary>
		/// Stack on entry to each visited location, keeping the first stack that reached it; a
		/// key's presence also marks the location as already simulated.
		/// </summary>
		readonly IDictionary<ILocation, Stack<Object>> stacks
			 = new Dictionary<ILocation, Stack<Object>>(locationComparer);

		readonly IDictionary<ILocation, TamaOperation> substitutions
			= new Dictionary<ILocation, TamaOperation>(locationComparer);

		OperationContainer operations = new OperationContainer();

		/// <summary>
		/// Worklist pairing an operation with the stack object that was current when it was queued;
		/// being a stack, the most recently queued entry is visited first.
		/// </summary>
		Stack<KeyValuePair<IOperation, Stack<Object>>> operationsToVisit
			 = new Stack<KeyValuePair<IOperation, Stack<Object>>>();

		/// <summary>
		/// Set only when a static register accessor is processed and read by GetEsiObjectIndex to
		/// pick an ESI map, so instance accesses use whichever static call was simulated last in
		/// visiting order.
		/// </summary>
		uint mostRecentlyCalledRlid;

		public StackSimulator(MethodConverter owner) {
			this.owner = owner;
			// The host's platform type must implement ITamaPlatformType, otherwise this cast
			// throws.
			this.types = (ITamaPlatformType)owner.ProgramConverter.Host.PlatformType;
		}

		/// <summary>
		/// Largest currentStackSize seen after any typed push; within this class it is only ever
		/// raised.
		/// </summary>
		public UInt32 MaxStackSize { get; private set; }

		/// <summary>
		/// Two types are equivalent here when ClrHelper places them in the same CLR operand stack
		/// category, even if the types themselves differ.
		/// </summary>
		static Boolean TypesAreStackEquivalent(ITypeReference type1, ITypeReference type2) {
			return ClrHelper.ClrOperandStackTypeFor(type1) == ClrHelper.ClrOperandStackTypeFor(type2);
		}

		/// <summary>
		/// Returns the constant of the named argument with that name, cast to T, or default(T) when
		/// no such argument exists, so a missing Offset reads as 0. SingleOrDefault throws if the
		/// name appears more than once.
		/// </summary>
		static T GetNamedArgumentConstantValue<T>(ICustomAttribute attribute, String name) {
			return attribute.NamedArguments
				.Where(namedArg => namedArg.ArgumentName.Value == name)
				.Select(namedArg => (T)((IMetadataConstant)namedArg.ArgumentValue).Value)
				.SingleOrDefault();
		}

		static Boolean IsVector(ITypeReference typeRef) {
			var arrayTypeRef = typeRef as IArrayTypeReference;
			return arrayTypeRef != null && arrayTypeRef.IsVector;
		}

		/// <summary>
		/// Pops a value that must be a type. A RegisterSlot on top is reported as RegisterIsHomed
		/// and an empty stack as illegal MSIL; both yield Dummy.TypeReference so the simulation can
		/// continue and report further errors.
		/// </summary>
		ITypeReference PopEvalStack(ILocation location) {
			ITypeReference result;
			if (evalStack.Count > 0) {
				result = evalStack.Pop() as ITypeReference;
				if (result == null) {
					owner.ReportError(location, ErrorCode.RegisterIsHomed);
					result = Dummy.TypeReference;
				}
				// Only typed entries were counted when pushed, so only they are subtracted here.
				currentStackSize -= MethodConverter.GetSizeOfType(result);
			} else {
				owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
				result = Dummy.TypeReference;
			}
			return result;
		}

		/// <summary>
		/// Makes the same checks as PopEvalStack but leaves the entry and currentStackSize
		/// unchanged.
		/// </summary>
		ITypeReference PeekEvalStack(ILocation location) {
			ITypeReference result;
			if (evalStack.Count > 0) {
				result = evalStack.Peek() as ITypeReference;
				if (result == null) {
					owner.ReportError(location, ErrorCode.RegisterIsHomed);
					result = Dummy.TypeReference;
				}
			} else {
				owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
				result = Dummy.TypeReference;
			}
			return result;
		}

		/// <summary>
		/// Every typed push raises the running size and, if needed, MaxStackSize, so the maximum
		/// reflects the deepest point on any simulated path.
		/// </summary>
		void PushEvalStack(ITypeReference type) {
			if (type == null) throw new ArgumentNullException(nameof(type));
			evalStack.Push(type);
			currentStackSize += MethodConverter.GetSizeOfType(type);
			MaxStackSize = Math.Max(MaxStackSize, currentStackSize);
		}

		/// <summary>
		/// Counterpart of PopEvalStack for register slots: a missing entry or a typed entry on top
		/// is reported as illegal MSIL, and RegisterSlot.Default is returned.
		/// </summary>
		RegisterSlot PopRegisterEvalStack(ILocation location) {
			RegisterSlot result;
			if (evalStack.Count > 0) {
				result = evalStack.Pop() as RegisterSlot;
				if (result == null) {
					owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
					result = RegisterSlot.Default;
				}
			} else {
				owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
				result = RegisterSlot.Default;
			}
			return result;
		}

		/// <summary>
		/// Slots are pushed without touching currentStackSize, so they never count toward
		/// MaxStackSize.
		/// </summary>
		void PushRegisterEvalStack(RegisterSlot registerSlot) {
			evalStack.Push(registerSlot);
		}

		/// <summary>
		/// Pops as many operands as the table has dimensions and uses their operand stack
		/// categories as indices to look up the result category. operandTypes[0] is the top of the
		/// stack, which is the last operand in IL order.
		/// </summary>
		void Evaluate(ILocation location, Array table, Boolean pushResult) {
			var operandTypes = new ITypeReference[table.Rank];
			var operandTypesClr = new Int32[table.Rank];
			for (var i = 0; i < operandTypes.Length; i++) {
				operandTypes[i] = PopEvalStack(location);
				operandTypesClr[i] = (Int32)ClrHelper.ClrOperandStackTypeFor(operandTypes[i]);
			}
			// For a two-dimensional table the element read is [category of the second IL operand,
			// category of the first].
			var operationResult = (ClrOperandStackType)table.GetValue(operandTypesClr);
			ITypeReference result;
			switch (operationResult) {
				case ClrOperandStackType.Int32:
					result = types.SystemInt32;
					break;
				// Int64 is reported as unsupported but still pushed, so the simulation continues
				// with a 64-bit entry.
				case ClrOperandStackType.Int64:
					owner.ReportError(location, ErrorCode.UnsupportedWidth);
					result = types.SystemInt64;
					break;
				case ClrOperandStackType.NativeInt:
					result = types.SystemIntPtr;
					break;
				case ClrOperandStackType.Reference:
					owner.ReportError(location, ErrorCode.InternalError, "Operation not supported with reference types.");
					result = Dummy.TypeReference;
					break;
				case ClrOperandStackType.Float:
				case ClrOperandStackType.Pointer:
					// For float and pointer results the deepest popped operand's own type is kept,
					// so its exact width is preserved rather than replaced by a generic category.
					result = operandTypes.Last();
					break;
				default:
					owner.ReportError(location, ErrorCode.IllegalMsil);
					result = Dummy.TypeReference;
					break;
			}
			// Branch forms pass false, so the operands are consumed and nothing is pushed.
			if (pushResult) PushEvalStack(result);
		}

		void EvaluateLoadIndirect(IOperation operation, ITypeReference type) {
			var location = operation.Location;
			var operandType = PopEvalStack(location);
			// UInt32 and IntPtr are accepted as untyped addresses; any other operand must be a
			// pointer to a type that the loaded type stands for on the stack, e.g. sbyte for int.
			if (operandType != types.SystemUInt32 && operandType != types.SystemIntPtr) {
				var pointerType = operandType as IPointerTypeReference;
				if (pointerType == null || !TypesAreStackEquivalent(pointerType.TargetType, type)) {
					owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
				}
			}
			PushEvalStack(type);
		}

		void EvaluateComparison(IOperation operation, Boolean isBranch) {
			// Conditional branches only consume their operands; compare instructions push the
			// CompResult outcome.
			Evaluate(operation.Location, ClrHelper.CompResult, !isBranch);
		}

		void EvaluateConversion(ILocation location, ITypeReference toType) {
			// The source type is popped without any check, and toType is pushed in its place.
			PopEvalStack(location);
			PushEvalStack(toType);
		}

		/// <summary>
		/// Builds the RegisterSlot for one register accessor call. Byte offsets from the attribute
		/// are divided by four to give 32-bit word offsets, so an Offset of 12 becomes 3. The path
		/// starts from the method name minus its first four characters, so get_Speed would give
		/// .Speed. For instance calls, the slot left by the preceding composite call is popped and
		/// its offsets and path are prepended.
		/// </summary>
		RegisterSlot ProcessRegisterCall(Boolean isComposite, ICustomAttribute attribute, ILocation location, IMethodDefinition methodToCall) {
			var offset = GetNamedArgumentConstantValue<UInt32>(attribute, "Offset") / sizeof(Int32);
			// Non-composite accesses use the same word for the value and its shadow.
			var shadowOffset = isComposite
				? GetNamedArgumentConstantValue<UInt32>(attribute, "ShadowOffset") / sizeof(Int32)
				: offset;
			var length = GetNamedArgumentConstantValue<Int32>(attribute, "Length");
			var functionName = "." + methodToCall.Name.Value.Remove(0, 4);
			var isAxisSpecific = GetNamedArgumentConstantValue<Boolean>(attribute, "IsAxisSpecific");

			String firstAxisDereference;
			int axisIndex;
			ITypeReference axisHost;
			// A static accessor is the root of a path. The containing type's name starts the path,
			// axis handling is switched off, and the call's RLID is registered and remembered for
			// later ESI lookups.
			if (methodToCall.IsStatic) {
				var name = MethodConverter.GetName(methodToCall.ContainingType);
				firstAxisDereference = null;
				functionName = name + functionName;
				axisHost = methodToCall.ContainingType;
				axisIndex = 0;
				isAxisSpecific = false;
				mostRecentlyCalledRlid = owner.ProgramConverter.RegisterRlid(location, methodToCall);
			} else {
				// The object of an instance accessor is the slot produced by the preceding
				// composite access, not a typed value.
				var blockOrAxisSlot = PopRegisterEvalStack(location);
				offset += blockOrAxisSlot.Offset;
				shadowOffset += blockOrAxisSlot.ShadowOffset;
				var blockOrAxisDereference = blockOrAxisSlot.Dereference;
				// Already inside an axis: extend the first-axis path with this call and keep the
				// axis index.
				if (blockOrAxisSlot.AxisIndex > 0) {
					firstAxisDereference = blockOrAxisSlot.FirstAxisDereference + functionName;
					axisIndex = blockOrAxisSlot.AxisIndex;
					axisHost = Dummy.TypeReference;
					isAxisSpecific = true;
				} else if (isAxisSpecific) {
					// The axis is found by its property name. For a dereference Drive.Y on a host
					// with matching properties X, Y and Z, the prefix is "Drive.", the first-axis
					// path becomes Drive.X plus the function name, and axisIndex is 1, the count
					// of matching properties before Y. If no property is named Y, axisIndex
					// becomes the count of all matching properties.
					var propertyStart = blockOrAxisDereference.LastIndexOf('.') + 1;
					var axisName = blockOrAxisDereference.Substring(propertyStart);
					var propertyPrefix = blockOrAxisDereference.Substring(0, propertyStart);
					IPropertyDefinition[] properties = blockOrAxisSlot.AxisHost.ResolvedType.Properties
						.Where(property => TypeHelper.TypesAreEquivalent(property.Type, methodToCall.ContainingType))
						.ToArray();
					// Requires at least one host property whose type is the accessor's containing
					// type; indexing an empty array throws.
					firstAxisDereference = propertyPrefix + properties[0].Name.Value + functionName;
					axisIndex = properties
						.TakeWhile(property => property.Name.Value != axisName)
						.Count();
					axisHost = Dummy.TypeReference;
				} else {
					firstAxisDereference = null;
					axisIndex = 0;
					axisHost = methodToCall.ContainingType;
				}
				// The full path always ends with this call's function name.
				functionName = blockOrAxisDereference + functionName;
			}
			return new RegisterSlot(
				offset,
				shadowOffset,
				functionName,
				length,
				axisIndex,
				firstAxisDereference,
				axisHost
			);
		}

		/// <summary>
		/// Derives the ESI index for a register access. With no ESI map for the most recent RLID,
		/// the fallback word offset is returned unchanged. Otherwise the path becomes an ESI
		/// address: the first segment is dropped, dots become slashes, and "_digits/" becomes a
		/// subscript. For example, Dev.SM_Ms_Axes_100.Pos becomes SM_Ms_Axes[100]/Pos. A trailing
		/// _digits with no slash after it is left as is.
		/// </summary>
		UInt32 GetEsiObjectIndex(ILocation location, RegisterSlot slot, UInt32 registerSize, UInt32 fallback) {
			UInt32 indexWithRlid;
			var map = owner.ProgramConverter.GetEsiMap(mostRecentlyCalledRlid);
			if (map == null) indexWithRlid = fallback;
			else {
				var objects = map.Dictionary.Objects;
				var axisIndex = slot.AxisIndex;
				var dereference = slot.AxisIndex == 0 ? slot.Dereference : slot.FirstAxisDereference;
				var address = dereference.Substring(dereference.IndexOf('.') + 1).Replace('.', '/');
				// SM_Ms_Axes_100 to SM_Ms_Axes[100]
				address = System.Text.RegularExpressions.Regex.Replace(address, @"_(?<i>\d+)/", "[${i}]/");

				int index;
				// For arrays, ObjectType supplies both an address postfix and the low-byte index.
				// Scalars use index 1 when wider than four bytes and 0 otherwise.
				if (slot.Length > 0) {
					address += ObjectType.GetArraySegmentPostfix(slot.Length, 0, out index);
				} else {
					if (registerSize > 4) index = 1; else index = 0;
				}
				var o = objects.FirstOrDefault(obj => obj.FullName == address);
				if (o != null) {
					// Packs two fields: (ParsedIndex + 0x800 × axisIndex) shifted left by 8, plus
					// index in the low byte. For example, ParsedIndex 5, axisIndex 1 and index 1
					// give (5 + 2048) << 8 + 1 = 525569.
					indexWithRlid = o.ParsedIndex + (UInt32)(0x00000800 * axisIndex);
					// Used so that power of 10 works (VMID-736).
					indexWithRlid = (indexWithRlid << 8) + (UInt32)index;
				} else {
					// With no exact match, the last segment is treated as a member of its parent
					// object, and its index is taken from the parent's data type. Members wider
					// than four bytes are looked up with a "[0]" suffix.
					var lastSlash = address.LastIndexOf('/');
					if (lastSlash > 0) {
						var parentAddress = address.Substring(0, lastSlash);
						var memberName = address.Substring(lastSlash + 1);
						if (registerSize > 4) memberName += "[0]";
						o = objects.FirstOrDefault(obj => obj.FullName == parentAddress);
						if (o != null) {
							// Single throws unless exactly one data type and exactly one sub item
							// match.
							index = (Int32)map.Dictionary.DataTypes.Single(t => t.Name == o.Type).Items.Cast<SubItemType>().Single(subItem => subItem.Name == memberName).ParsedIndex;
							indexWithRlid = o.ParsedIndex + (UInt32)(0x00000800 * axisIndex);
							// Used so that power of 10 works (VMID-736).
							indexWithRlid = (indexWithRlid << 8) + (UInt32)index;
						} else indexWithRlid = 0;
					} else indexWithRlid = 0;
					// Zero here means neither lookup found the address; it is reported, and 0 is
					// still returned.
					if (indexWithRlid == 0) owner.ReportError(location, ErrorCode.InternalError, address + " not found in ESI dictionary.");
				}
			}
			return indexWithRlid;
		}

		/// <summary>
		/// Replaces one register accessor call with a TamaOperation at the call's location and
		/// applies the call's stack effect, choosing the case by the attribute's type. Values wider
		/// than four bytes use the 2 variants of each operation code.
		/// </summary>
		void SubstituteRegisterCall(IOperation call, ICustomAttribute attribute) {
			var method = ((IMethodReference)call.Value).ResolvedMethod;
			var location = call.Location;
			if (TypeHelper.TypesAreEquivalent(attribute.Type, types.TamaRegisterCompositeAttribute)) {
				// processing as part of load/store element operation
				PushRegisterEvalStack(ProcessRegisterCall(true, attribute, location, method));
				substitutions.Add(
					location,
					new TamaOperation(location, TamaOperationCode.Skip, "substituted register composite retrieval")
				);
			} else if (TypeHelper.TypesAreEquivalent(attribute.Type, types.TamaRegisterLoadAttribute)) {
				// load register
				var result = method.Type;
				UInt32 sizeOfResult = TypeHelper.SizeOfType(result);

				// A plain load pushes the result type and falls back to Offset as its ESI index.
				RegisterSlot slot = ProcessRegisterCall(false, attribute, location, method);

				var esiObjectIndex = GetEsiObjectIndex(call.Location, slot, sizeOfResult, slot.Offset);

				substitutions.Add(
					location,
					new TamaOperation(
						location,
						sizeOfResult > 4 ? TamaOperationCode.RegisterLoad2 : TamaOperationCode.RegisterLoad,
						"get " + slot.Dereference + " : " + MethodConverter.GetName(result),
						esiObjectIndex
					)
				);
				PushEvalStack(result);
			} else if (TypeHelper.TypesAreEquivalent(attribute.Type, types.TamaRegisterStoreAttribute)) {
				// store register
				var operand = method.Parameters.First().Type;
				UInt32 sizeOfOperand = TypeHelper.SizeOfType(operand);

				// retrieve operand from stack
				PopEvalStack(location);
				// The value to store sits above the object slot, so it is popped before
				// ProcessRegisterCall pops the slot.
				RegisterSlot slot = ProcessRegisterCall(false, attribute, location, method);

				// Stores fall back to ShadowOffset where loads use Offset.
				var esiObjectIndex = GetEsiObjectIndex(call.Location, slot, sizeOfOperand, slot.ShadowOffset);

				substitutions.Add(
					location,
					new TamaOperation(
						location,
						sizeOfOperand > 4 ? TamaOperationCode.RegisterStore2 : TamaOperationCode.RegisterStore,
						"set " + slot.Dereference + " : " + MethodConverter.GetName(operand),
						esiObjectIndex
					)
				);
			} else if (TypeHelper.TypesAreEquivalent(attribute.Type, types.TamaRegisterLoadElementAttribute)) {
				var result = method.Type;
				UInt32 sizeOfResult = TypeHelper.SizeOfType(result);

				// retrieve index from stack
				PopEvalStack(location);

				// From the top, the stack holds the index and then the slot of the register array
				// left by a composite access.
				RegisterSlot slot = PopRegisterEvalStack(location);

				var esiObjectIndex = GetEsiObjectIndex(call.Location, slot, sizeOfResult, slot.Offset);

				substitutions.Add(
					location,
					new TamaOperation(
						location,
						sizeOfResult > 4 ? TamaOperationCode.RegisterLoadElement2 : TamaOperationCode.RegisterLoadElement,
						"get " + slot.Dereference + "[TOS] : " + MethodConverter.GetName(result),
						(UInt32)slot.Length, esiObjectIndex
					)
				);
				PushEvalStack(result);
			} else if (TypeHelper.TypesAreEquivalent(attribute.Type, types.TamaRegisterStoreElementAttribute)) {
				// The stored value is the second parameter; the first is the index.
				var operand = method.Parameters.ElementAt(1).Type;
				UInt32 sizeOfOperand = TypeHelper.SizeOfType(operand);

				// retrieve operand from stack
				PopEvalStack(location);

				// retrieve index from stack
				PopEvalStack(location);

				// From the top, the stack holds the value, the index and then the array slot.
				RegisterSlot slot = PopRegisterEvalStack(location);

				var esiObjectIndex = GetEsiObjectIndex(call.Location, slot, sizeOfOperand, slot.ShadowOffset);

				substitutions.Add(
					location,
					new TamaOperation(
						location,
						sizeOfOperand > 4 ? TamaOperationCode.RegisterStoreElement2 : TamaOperationCode.RegisterStoreElement,
						"set " + slot.Dereference + "[TOS] : " + MethodConverter.GetName(operand),
						(UInt32)slot.Length,
						esiObjectIndex
					)
				);
			} else if (method.Name.Value == "get_Length") {
				// The length is fixed in the slot, so it is emitted as a constant and the slot is
				// consumed.
				var result = method.Type;
				RegisterSlot slot = PopRegisterEvalStack(location);
				substitutions.Add(
					location,
					new TamaOperation(
						location, TamaOperationCode.LoadConstant,
						"load length of " + slot.Dereference + " : int", (UInt32)slot.Length
					)
				);
				PushEvalStack(result);
			} else owner.ReportError(location, ErrorCode.InternalError, "Unknown substitution.");
		}

		/// <summary>
		/// Simulates a call's stack effect. Only the first attribute deriving from
		/// TamaRegisterAccessorAttribute matters, and such calls are substituted. Other calls pop
		/// one value per parameter, then the object unless the method is static or the operation is
		/// Newobj, and then push any return value. A by-ref return is modeled as IntPtr, and
		/// virtual methods are reported but still simulated.
		/// </summary>
		void EvaluateCall(IOperation call) {
			var method = ((IMethodReference)call.Value).ResolvedMethod;
			var substituted = false;
			foreach (var attribute in method.Attributes) {
				if (TypeHelper.Type1DerivesFromOrIsTheSameAsType2(attribute.Type.ResolvedType, types.TamaRegisterAccessorAttribute)) {
					SubstituteRegisterCall(call, attribute);
					substituted = true;
					break;
				}
			}
			if (!substituted) {
				// Pop a value from evaluation stack for each argument of the method.
				for (var i = 0; i < method.ParameterCount; i++) PopEvalStack(call.Location);
				// If the method is an instance method and the operation is not Newobj, expect a reference to the object on the stack.
				if (!method.IsStatic && call.OperationCode != OperationCode.Newobj) PopEvalStack(call.Location);
				// Virtual calls are not supported.
				if (method.IsVirtual) owner.ReportError(call.Location, ErrorCode.VirtualCall);
				// If the method returns a value of any type other than System.Void, push it to the evaluation stack.
				if (!TypeHelper.TypesAreEquivalent(method.Type, types.SystemVoid)) {
					if (method.ReturnValueIsByRef) PushEvalStack(types.SystemIntPtr);
					else PushEvalStack(method.Type);
				}
			}
		}

		void RegisterOperationToVisit(IOperation operation) {
			// The current stack object itself is queued, not a copy; VisitOperations copies it
			// before any operation changes it.
			operationsToVisit.Push(new KeyValuePair<IOperation, Stack<Object>>(operation, evalStack));
		}

		/// <summary>
		/// Drains the worklist. A location already in stacks is skipped, so each operation is
		/// simulated once with the first stack that reaches it, and later paths reaching it with a
		/// different stack are not compared.
		/// </summary>
		void VisitOperations() {
			while (operationsToVisit.Count > 0) {
				var pair = operationsToVisit.Pop();
				var operation = pair.Key;
				var associatedEvalStack = pair.Value;
				var location = operation.Location;
				if (!stacks.ContainsKey(location)) {
					stacks.Add(location, associatedEvalStack);
					// A stack enumerates top first, so the reversed sequence pushed into the
					// constructor rebuilds the same order. A stack with int on top of float is
					// copied with int still on top.
					evalStack = new Stack<Object>(associatedEvalStack.Reverse());
					// The size follows the stack of this path, not the one where the last path ended.
					currentStackSize = (uint)evalStack.OfType<ITypeReference>().Sum(type => MethodConverter.GetSizeOfType(type));
					Visit(operation);
				}
			}
		}

		/// <summary>
		/// Returns the stack on entry to the location, which enumerates top first. An unvisited
		/// location is reported and yields an empty stack.
		/// </summary>
		public Stack<Object> GetStackAt(ILocation location) {
			Stack<Object> result;
			if (!stacks.TryGetValue(location, out result)) {
				owner.ReportError(location, ErrorCode.InternalError, "Stack evaluation problem.");
				result = new Stack<Object>(0);
			}
			return result;
		}

		public IOperation GetTargetOperation(ILocation source, UInt32 target) {
			var result = operations[target];
			// Dummy.Operation from the container marks a target that could not be resolved, and it
			// is reported against the source location.
			if (result == Dummy.Operation) owner.ReportError(source, ErrorCode.UnresolvedCall, '?');
			return result;
		}

		internal Boolean TryGetSubstitute(ILocation location, out TamaOperation substitute) {
			return substitutions.TryGetValue(location, out substitute);
		}

		public override void Visit(IMethodBody methodBody) {
			// Resets per-method state here for substitutions and the worklist; stacks and the
			// operation container are reset in the operations overload.
			substitutions.Clear();
			operationsToVisit.Clear();
			currentMethod = methodBody.MethodDefinition;
			base.Visit(methodBody);
		}

		public override void Visit(IEnumerable<IOperation> operations) {
			this.operations.Reset(operations);
			stacks.Clear();
			// The walk is seeded with the first operation and an empty stack; an empty body
			// records nothing.
			var first = operations.FirstOrDefault();
			if (first != null) {
				var stack = new Stack<Object>(0);
				operationsToVisit.Push(new KeyValuePair<IOperation, Stack<Object>>(first, stack));
				VisitOperations();
			}
		}

		/// <summary>
		/// Applies one operation's effect to evalStack and queues what runs next. Most cases end by
		/// queuing the successor, while Ret, Throw and unconditional branches return early so no
		/// successor is queued.
		/// </summary>
		public override void Visit(IOperation operation) {
			var location = operation.Location;
			switch (operation.OperationCode) {
				// OperationCode.Ldarg_0/1/2/3, Ldarg, Ldarg_S
				case OperationCode.Ldarg_0:
				case OperationCode.Ldarg_1:
				case OperationCode.Ldarg_2:
				case OperationCode.Ldarg_3:
				case OperationCode.Ldarg_S:
				case OperationCode.Ldarg:
					var parameter = operation.Value as IParameterDefinition;
					if (parameter != null) {
						if (parameter.IsByReference) PushEvalStack(types.SystemIntPtr);
						else PushEvalStack(parameter.Type);
					} else PushEvalStack(currentMethod.ContainingType.IsValueType ? types.SystemIntPtr : currentMethod.ContainingType);
					break;

				// OperationCode.Ldloc_0/1/2/3, Ldloc, Ldloc_S
				case OperationCode.Ldloc_0:
				case OperationCode.Ldloc_1:
				case OperationCode.Ldloc_2:
				case OperationCode.Ldloc_3:
				case OperationCode.Ldloc_S:
				case OperationCode.Ldloc:
					var local = (ILocalDefinition)operation.Value;
					// By-reference locals hold addresses, which are modeled as IntPtr.
					if (local.IsReference) PushEvalStack(types.SystemIntPtr);
					else PushEvalStack(local.Type);
					break;

				// OperationCode.Stloc_0/1/2/3 and Starg_S, Stloc_S, Starg, Stloc
				case OperationCode.Stloc_0:
				case OperationCode.Stloc_1:
				case OperationCode.Stloc_2:
				case OperationCode.Stloc_3:
				case OperationCode.Starg_S:
				case OperationCode.Stloc_S:
				case OperationCode.Starg:
				case OperationCode.Stloc:
					PopEvalStack(location);
					break;

				// OperationCode.Ldarga_S, Ldloca_S, Ldarga, Ldloca 
				case OperationCode.Ldarga_S:
				case OperationCode.Ldloca_S:
				case OperationCode.Ldarga:
				case OperationCode.Ldloca:
					PushEvalStack(types.SystemIntPtr);
					break;

				// OperationCode.Ldc_I4_M1, Ldc_I4_0/1/2/3/4/5/6/7/8, Ldc_I4_S, Ldc_I4, Ldnull
				case OperationCode.Ldnull:
				// Ldnull is modeled as a 32-bit value, like the integer constants.
				case OperationCode.Ldc_I4_M1:
				case OperationCode.Ldc_I4_0:
				case OperationCode.Ldc_I4_1:
				case OperationCode.Ldc_I4_2:
				case OperationCode.Ldc_I4_3:
				case OperationCode.Ldc_I4_4:
				case OperationCode.Ldc_I4_5:
				case OperationCode.Ldc_I4_6:
				case OperationCode.Ldc_I4_7:
				case OperationCode.Ldc_I4_8:
				case OperationCode.Ldc_I4_S:
				case OperationCode.Ldc_I4:
					PushEvalStack(types.SystemInt32);
					break;

				case OperationCode.Ldc_R4:
					PushEvalStack(types.SystemFloat32);
					break;

				case OperationCode.Ldc_R8:
					PushEvalStack(types.SystemFloat64);
					break;

				case OperationCode.Dup:
					// The duplicate has the same type and size, so it also raises the running
					// size.
					PushEvalStack(PeekEvalStack(location));
					break;

				case OperationCode.Pop:
					PopEvalStack(location);
					break;

				case OperationCode.Call:
				case OperationCode.Callvirt:
					EvaluateCall(operation);
					break;

				case OperationCode.Calli: {
						// The operand is the function pointer's type, whose signature gives the
						// arguments below the pointer and the result.
						PopEvalStack(location);
						var signature = (IFunctionPointerTypeReference)operation.Value;
						for (var i = 0; i < signature.ParameterCount; i++) PopEvalStack(location);
						if (!signature.IsStatic) PopEvalStack(location);
						if (!TypeHelper.TypesAreEquivalent(signature.Type, types.SystemVoid)) PushEvalStack(signature.Type);
					}
					break;

				case OperationCode.Ret: {
						// A void method must end with an empty stack; any other method must end
						// with exactly one value in the same category as its return type.
						var resultIsCorrect = TypeHelper.TypesAreEquivalent(currentMethod.Type, types.SystemVoid)
							? evalStack.Count == 0
							: evalStack.Count == 1 && TypesAreStackEquivalent(PeekEvalStack(location), currentMethod.Type);
						if (!resultIsCorrect) owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
					}
					return;

				case OperationCode.Br_S:
				case OperationCode.Br:
					// Only the target is queued; the following operation is reached only if some
					// other path leads to it.
					RegisterOperationToVisit(operations[(UInt32)operation.Value]);
					return;

				case OperationCode.Brfalse:
				case OperationCode.Brtrue_S:
				case OperationCode.Brfalse_S:
				case OperationCode.Brtrue:
					// The condition is popped before queuing, so the target and the fall-through
					// both start without it. Because the successor is queued after the target, the
					// fall-through path is visited first.
					PopEvalStack(location);
					RegisterOperationToVisit(operations[(UInt32)operation.Value]);
					break;

				case OperationCode.Beq:
				case OperationCode.Beq_S:
				case OperationCode.Bne_Un:
				case OperationCode.Bne_Un_S:
					// Equality branches look up their operands in EqCompResult and push nothing.
					Evaluate(location, ClrHelper.EqCompResult, false);
					RegisterOperationToVisit(operations[(UInt32)operation.Value]);
					break;

				case OperationCode.Ceq:
					Evaluate(location, ClrHelper.EqCompResult, true);
					break;

				case OperationCode.Bge_S:
				case OperationCode.Bgt_S:
				case OperationCode.Ble_S:
				case OperationCode.Blt_S:
				case OperationCode.Bge_Un_S:
				case OperationCode.Bgt_Un_S:
				case OperationCode.Ble_Un_S:
				case OperationCode.Blt_Un_S:
				case OperationCode.Bge:
				case OperationCode.Bgt:
				case OperationCode.Ble:
				case OperationCode.Blt:
				case OperationCode.Bge_Un:
				case OperationCode.Bgt_Un:
				case OperationCode.Ble_Un:
				case OperationCode.Blt_Un:
					EvaluateComparison(operation, true);
					RegisterOperationToVisit(operations[(UInt32)operation.Value]);
					break;

				case OperationCode.Cgt:
				case OperationCode.Cgt_Un:
				case OperationCode.Clt:
				case OperationCode.Clt_Un:
					EvaluateComparison(operation, false);
					break;

				case OperationCode.Switch: {
						var indexType = PopEvalStack(location);
						// The index must be in the UInt32 operand category. Every listed target,
						// and then the successor, is queued with the same stack.
						if (!TypesAreStackEquivalent(indexType, types.SystemUInt32)) {
							owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
						}
						foreach (var branchTarget in (UInt32[])operation.Value) {
							RegisterOperationToVisit(operations[branchTarget]);
						}
					}
					break;

				case OperationCode.Ldind_I1:
				// Ldind_I1 loads a byte, but the stack holds it as Int32.
				case OperationCode.Ldind_I4:
					EvaluateLoadIndirect(operation, types.SystemInt32);
					break;

				case OperationCode.Ldind_I:
					EvaluateLoadIndirect(operation, types.SystemIntPtr);
					break;

				case OperationCode.Ldind_U4:
					EvaluateLoadIndirect(operation, types.SystemUInt32);
					break;

				case OperationCode.Ldind_R4:
					EvaluateLoadIndirect(operation, types.SystemFloat32);
					break;

				case OperationCode.Ldind_R8:
					EvaluateLoadIndirect(operation, types.SystemFloat64);
					break;

				case OperationCode.Ldind_Ref:
					// Object references are modeled as IntPtr, like addresses.
					EvaluateLoadIndirect(operation, types.SystemIntPtr);
					break;

				case OperationCode.Stind_Ref:
				case OperationCode.Stind_I1:
				case OperationCode.Stind_I4:
				case OperationCode.Stind_R4:
				case OperationCode.Stind_R8:
				case OperationCode.Stind_I:
					// The stored value comes off first, then the address.
					PopEvalStack(location);
					PopEvalStack(location);
					break;

				case OperationCode.Add:
					Evaluate(location, ClrHelper.AddResult, true);
					break;

				case OperationCode.Sub:
					Evaluate(location, ClrHelper.SubResult, true);
					break;

				case OperationCode.Mul:
				case OperationCode.Div:
				case OperationCode.Div_Un:
				case OperationCode.Rem:
				case OperationCode.Rem_Un:
					Evaluate(location, ClrHelper.DivMulRemResult, true);
					break;

				case OperationCode.Shl:
				case OperationCode.Shr:
				case OperationCode.Shr_Un:
					Evaluate(location, ClrHelper.ShiftOperationResult, true);
					break;

				case OperationCode.And:
				case OperationCode.Or:
				case OperationCode.Xor:
					Evaluate(location, ClrHelper.IntOperationResult, true);
					break;

				case OperationCode.Neg:
					Evaluate(location, ClrHelper.UnaryResult, true);
					break;

				case OperationCode.Not:
					Evaluate(location, ClrHelper.UnaryResult, true);
					break;

				case OperationCode.Conv_I4:
				// Conv_I is simulated as producing Int32, the same as Conv_I4.
				case OperationCode.Conv_I:
					EvaluateConversion(location, types.SystemInt32);
					break;

				case OperationCode.Conv_R4:
					EvaluateConversion(location, types.SystemFloat32);
					break;

				case OperationCode.Conv_R_Un:
					// Conv_R_Un leaves the stack as it is and is accepted only when the next
					// operation is Conv_R4 or Conv_R8, which then does the pop and push.
					var followingCode = operations.Successor(operation).OperationCode;
					void ReportUnsupportedConversion() {
						owner.ReportError(location, ErrorCode.InternalError, "Unsupported conversion scheme from unsigned integer to floating point.");
					}

					switch (followingCode) {
						case OperationCode.Conv_R4:
						case OperationCode.Conv_R8:
							break;

						default:
							ReportUnsupportedConversion();
							break;
					}
					break;

				case OperationCode.Conv_R8:
					EvaluateConversion(location, types.SystemFloat64);
					break;

				case OperationCode.Conv_U4:
				case OperationCode.Conv_U:
					EvaluateConversion(location, types.SystemUInt32);
					break;

				// OperationCode.Ldfld
				case OperationCode.Ldfld:
					var fieldToLoad = operation.Value as IFieldDefinition;
					if (fieldToLoad != null) {
						// The object or its address is popped and the field's type pushed.
						PopEvalStack(location);
						PushEvalStack(fieldToLoad.Type);
					} else owner.ReportError(location, ErrorCode.InternalError, "Field value expected.");
					break;

				case OperationCode.Ldflda:
					PopEvalStack(location);
					// System.IntPtr is assumed as the size of any System.Reference.
					PushEvalStack(types.SystemIntPtr);
					break;

				// OperationCode.Stfld
				case OperationCode.Stfld:
					var fieldToStore = operation.Value as IFieldDefinition;
					if (fieldToStore != null) {
						// The value is checked against the field's stack category, then the object
						// below it is popped.
						if (!TypesAreStackEquivalent(PopEvalStack(location), fieldToStore.Type)) {
							owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
						}
						PopEvalStack(location);
					} else owner.ReportError(location, ErrorCode.InternalError, "Field value expected.");
					break;

				case OperationCode.Ldsfld:
					var staticFieldToLoad = operation.Value as IFieldDefinition;
					if (staticFieldToLoad != null) {
						PushEvalStack(staticFieldToLoad.Type);
					} else owner.ReportError(location, ErrorCode.InternalError, "Static field value expected.");
					break;

				case OperationCode.Ldsflda:
					PushEvalStack(types.SystemIntPtr);
					break;

				case OperationCode.Stsfld:
					var staticFieldToStore = operation.Value as IFieldDefinition;
					if (staticFieldToStore != null) {
						if (!TypesAreStackEquivalent(PopEvalStack(location), staticFieldToStore.Type)) {
							owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
						}
					} else owner.ReportError(location, ErrorCode.InternalError, "Static field value expected.");
					break;

				// OperationCode.Newobj
				case OperationCode.Newobj:
					// The constructor call pops its arguments but no object, and then the new
					// object's type is pushed.
					EvaluateCall(operation);
					PushEvalStack(((IMethodReference)operation.Value).ContainingType);
					break;

				// OperationCode.Newarr
				case OperationCode.Newarr:
					PopEvalStack(location);
					// The element count is replaced by the operand's type. If the operand is not a
					// type, as yields null and PushEvalStack throws ArgumentNullException.
					PushEvalStack(operation.Value as ITypeReference);
					break;

				// OperationCode.Ldlen
				case OperationCode.Ldlen:
					// The array must be a vector type; its length is then pushed.
					if (!IsVector(PopEvalStack(location))) owner.ReportSecondaryError(location, ErrorCode.IllegalMsil);
					// The length of an array is treated as System.UInt32.
					PushEvalStack(types.SystemUInt32);
					break;

				// OperationCode.Ldelema
				case OperationCode.Ldelema:
					PopEvalStack(location);
					PopEvalStack(location);
					// A System.IntPtr is the reference type on a x86 architecture. 
					PushEvalStack(types.SystemIntPtr);
					break;

				// OperationCode.Ldelem_I4, Ldelem_U4, Ldelem_I, Ldelem_R4, Ldelem_R8, Ldelem_Ref
				case OperationCode.Ldelem_I4:
				case OperationCode.Ldelem_U4:
				case OperationCode.Ldelem_I:
				case OperationCode.Ldelem_R4:
				case OperationCode.Ldelem_R8:
				case OperationCode.Ldelem_Ref:
					// The index comes off first, then the array. The cast requires the popped type
					// to be an IArrayType and throws otherwise.
					PopEvalStack(location);
					var arrayToLoad = (IArrayType)PopEvalStack(location);
					PushEvalStack(arrayToLoad.ElementType);
					break;

				// OperationCode.Stelem_I, Stelem_I4, Stelem_R4/8, Stelem_Ref, Stelem
				case OperationCode.Stelem_I:
				case OperationCode.Stelem_I4:
				case OperationCode.Stelem_R4:
				case OperationCode.Stelem_R8:
				case OperationCode.Stelem_Ref:
				case OperationCode.Stelem:   // Untyped
					// Pops the value, the index and the array, in that order.
					PopEvalStack(location);
					PopEvalStack(location);
					PopEvalStack(location);
					break;

				case OperationCode.Throw:
					// Throw ends the path, and nothing is queued after it.
					return;

				default:
					// Unlisted operations leave the stack unchanged and fall through to queuing
					// the successor.
					break;
			}
			// Queues the next operation with the stack as this operation left it.
			RegisterOperationToVisit(operations.Successor(operation));
		}
	}
}
