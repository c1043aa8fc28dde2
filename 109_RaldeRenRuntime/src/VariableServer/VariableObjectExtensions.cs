/*
 * Turns runtime variable objects into the driver request payloads for activation, synchronous read
 * and write, and asynchronous read, and pulls per-variable error codes and a diagnostic success
 * value back out of driver results. Structures get struct payloads built from their member
 * handles, other items a single payload keyed by ServerHandle. The array-level read and write
 * helpers return null for null or empty input, the bare single payload for one element, and a
 * MultiData wrapper otherwise.
 */
using System.Linq;
using System.Runtime.ConstrainedExecution;
using RaldeRen.Driver;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer.DriverClient;
using RaldeRen.Runtime.VariableServer.VariableObjects;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.Runtime.VariableServer
{
	static class VariableObjectExtensions
	{
		public static IActivationData ToActivationData(this IVariableObjectInstance variableObject)
		{
			// ObjectType alone selects this branch, so a Structure-typed object must implement
			// IStructureObject or the cast throws InvalidCastException.
			if (variableObject.ObjectType == DataItemType.Structure)
			{
				return new ActivateStruct(variableObject.ServerHandle, ((IStructureObject)variableObject).GetFlatMembersHandles());
			}
			return new ActivateSingle() { Item = variableObject.ServerHandle };
		}

		public static IDriverData ToSingleReadData(this IVariableValueObject variableObject)
		{
			if(variableObject.ObjectType == DataItemType.Structure)
			{
				// A Structure-typed object that is not an IStructureObject falls through to a
				// single read.
				if (variableObject is IStructureObject structureInstance)
				{
					return new ReadDataStruct() { ServerHandle = structureInstance.ServerHandle, MemberValues = structureInstance.CreateReadMembers() };
				}
			}
			return new ReadDataSingle() { ServerHandle = new DriverClient.ItemHandle { Item = variableObject.ServerHandle } };
		}

		public static IDriverData ToSingleWriteData(this VariableWithValue variableWithValue)
		{
			// Three cases: a whole structure; a struct member on a channel that cannot write
			// single structure elements, sent as a write of its parent structure; otherwise a
			// single item, possibly an array element.
			if (variableWithValue.Variable is IStructureObject structVar)
			{					
				var values = structVar.CreateWriteMembers(variableWithValue.Value as System.Array);
				return ToWriteStructData(structVar, values);
			}
			else if (variableWithValue.Variable.ValueInstance.ObjectType == DataItemType.StructMember && 
				!variableWithValue.Variable.VariableInstance.Channel.WriteStructureElement)
			{
				if (variableWithValue.Variable.VariableInstance is IStructureObject structInstance)
				{
					var members = structInstance.CreateWriteMembers(null);
					// SingleOrDefault throws if two members share the handle; with no match the
					// parent structure is still written, with member values as
					// CreateWriteMembers(null) produced them.
					var member = members.SingleOrDefault(m => m.ServerMemberHandle == variableWithValue.Variable.ValueInstance.ServerHandle);
					if (member != null)
						member.Value = variableWithValue.Value;
					return ToWriteStructData(structInstance, members);
				}
			}
			var writeData = new WriteDataSingle() { ServerHandle = new ItemHandle { Item = variableWithValue.Variable.ValueInstance.ServerHandle } };
			if (variableWithValue.Variable.AddressInfo?.IsArrayElementType == true)
			{
				// Channels that write array elements get the index plus the element value; others
				// get the value CreateClone returns for the current array with the element at
				// ArrayIndex replaced, and if that value is not an Array it is sent unchanged.
				if (variableWithValue.Variable.VariableInstance.Channel.WriteArrayElements)
				{
					writeData.ServerHandle.ArrayIndexes = variableWithValue.Variable.AddressInfo.ArrayIndex;
					writeData.Value = variableWithValue.Value;
				}
				else
				{
					writeData.Value = variableWithValue.Variable.ValueInstance.Value.CreateClone();
					(writeData.Value as System.Array)?.SetValue(variableWithValue.Value, variableWithValue.Variable.AddressInfo.ArrayIndex);
				}
			}
			else
			{
				writeData.Value = variableWithValue.Value;
			}
			return writeData;
		}

		public static IDriverData ToWriteStructData(this IStructureObject structureInstance, IWriteMember[] values)
		{
			// The variable handle travels as ClientHandle, which GetVariableErrorCodes reads back
			// as uint for struct results.
			return new WriteDataStruct() { ServerHandle = structureInstance.ServerHandle, ClientHandle = (int)structureInstance.VariableHandle, MemberValues = values };
		}

		public static IDriverData ToReadData(this IVariableValueObject[] variableObjects)
		{
			if (variableObjects?.Any() != true)
				return null;
			if (variableObjects.Length == 1)
				return ToSingleReadData(variableObjects[0]);
			return new MultiData(variableObjects.Select(rd => ToSingleReadData(rd)));
		}

		public static IDriverData ToWriteData(this VariableWithValue[] variableObjects)
		{
			if (variableObjects?.Any() != true)
				return null;
			if (variableObjects.Length == 1)
				return ToSingleWriteData(variableObjects[0]);
			return new MultiData(variableObjects.Select(vwv => ToSingleWriteData(vwv)));
		}

		public static RemVariableErrorCode[] GetVariableErrorCodes(this IDriverData driverData)
		{
			// Nested MultiData is flattened recursively in order; any other data type yields an
			// empty array, so the result can be shorter than the request.
			switch (driverData)
			{
				case IMultiData multiData:
					return multiData.Values.SelectMany(data => GetVariableErrorCodes(data)).ToArray();
				case IReadDataSingle readData:
					return new RemVariableErrorCode[] { new RemVariableErrorCode() { ErrorCode = readData.Quality.ToRemVariableValueErrorCode(), VariableHandle = (uint)readData.ClientHandle.Item } };
				case IReadDataStruct readData:
					return new RemVariableErrorCode[] { new RemVariableErrorCode() { ErrorCode = readData.Quality.ToRemVariableValueErrorCode(), VariableHandle = (uint)readData.ClientHandle } };
				case IWriteDataSingle writeData:
					return new RemVariableErrorCode[] { new RemVariableErrorCode() { ErrorCode = writeData.Quality.ToRemVariableValueErrorCode(), VariableHandle = (uint)writeData.ClientHandle.Item } };
				case IWriteDataStruct writeData:
					return new RemVariableErrorCode[] { new RemVariableErrorCode() { ErrorCode = writeData.Quality.ToRemVariableValueErrorCode(), VariableHandle = (uint)writeData.ClientHandle } };
			}
			return System.Array.Empty<RemVariableErrorCode>();
		}

		public static DiagnosticValueSuccess GetDiagnosticValueSuccess(this IDriverData driverData)
		{
			// IMultiData has no case here, so a batch result reports Unknown.
			switch (driverData)
			{
				case IReadDataSingle readData:
					return readData.Quality.ToDiagnosticValueSuccess();
				case IReadDataStruct readData:
					return readData.Quality.ToDiagnosticValueSuccess();
				case IWriteDataSingle writeData:
					return writeData.Quality.ToDiagnosticValueSuccess();
				case IWriteDataStruct writeData:
					return writeData.Quality.ToDiagnosticValueSuccess();
			}
			return DiagnosticValueSuccess.Unknown;
		}

		public static IAsyncMultiData ToAsyncMultiReadData(this IVariableValueObject[] variableObjects)
		{
			if(variableObjects?.Any() != true)
				return null;
			// Unlike ToReadData, a single element is still wrapped in AsyncMultiData.
			return new AsyncMultiData(variableObjects.Select(rd => ToAsyncReadData(rd)));
		}

		public static IAsyncDriverData ToAsyncReadData(this IVariableValueObject di)
		{
			// This tests the concrete VariableStructureObject type rather than ObjectType, as the
			// synchronous read does.
			if (di is VariableStructureObject structure)
				return new AsyncReadDataStruct() { ServerHandle = di.ServerHandle, ServerMemberHandles = structure.GetFlatMembersHandles()  };
			return new AsyncReadDataSingle() { Item = di.ServerHandle };
		}
	}
}
