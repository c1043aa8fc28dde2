/*
 * Gathers the results of one read request for a list of variables, given either by name or by
 * handle. Initialize decides, per entry, whether the cached value answers at once or a channel
 * read is needed. For a channel read it registers the value object in VariableObjects and adds a
 * handler whose ResultValue takes that entry's place in the result list. The caller then feeds
 * outcomes through UpdateResults or SetErrorResult, keyed by value handle, and collects
 * GetResults.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Driver;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.Runtime.VariableServer.VariableObjects;

namespace RaldeRen.Runtime.VariableServer
{
	internal class RemVariableValueResultCollection
	{
		/// <summary>
		/// When true, every external variable whose channel allows reading is fetched from the
		/// channel, skipping the quality and outdated checks.
		/// </summary>
		public bool AvoidCache { get; } 

		#region Initialization

		private readonly List<RemVariableValue> resultValues;

		private readonly HashSet<IVariableValueObject> variableObjects = new HashSet<IVariableValueObject>();

		/// <summary>
		/// Keyed by the value instance's handle. It holds a list because several requested entries
		/// can map to one handle, and each entry needs its own handler.
		/// </summary>
		private readonly ConcurrentDictionary<uint, List<VariableValueResultHandler>> resultHandlers = new ConcurrentDictionary<uint, List<VariableValueResultHandler>>();

		private RemVariableValueResultCollection((IVariableObject variableObject, uint variableHandle)[] variables, bool avoidCache)
		{
			this.AvoidCache = avoidCache;
			this.variableObjects = new HashSet<IVariableValueObject>();
			this.resultValues = new List<RemVariableValue>(variables.Length);
			this.resultHandlers = new ConcurrentDictionary<uint, List<VariableValueResultHandler>>();
			this.Initialize(variables);
		}

		/// <summary>
		/// The handle paired with each name is its position in the request. That position only
		/// shows up on VariableNotFound entries.
		/// </summary>
		internal static RemVariableValueResultCollection Create(ChannelManager channelManager, string[] variableNames, bool avoidCache)
		{
			return new RemVariableValueResultCollection(
				variableNames
					.Select((vn, i) => (channelManager.GetVariableInfo(vn), (uint)i))
					.ToArray(), avoidCache);
		}

		internal static RemVariableValueResultCollection Create(ChannelManager channelManager, uint[] variableHandles, bool avoidCache)
		{
			return new RemVariableValueResultCollection(
				variableHandles
					.Select(vh => (channelManager.GetVariableInstance(vh), vh))
					.ToArray(), avoidCache);
		}

		private void Initialize((IVariableObject variableObject, uint variableHandle)[] variables)
		{
			// Takes one timestamp for the whole request, so every outdated check compares against
			// the same moment.
			var now = FastDateTime.Now;

			foreach (var (variable, variableHandle) in variables)
			{
				if (variable == null)
				{
					resultValues.Add(new RemVariableValue { ErrorCode = RemVariableValueErrorCode.VariableNotFound, VariableHandle = variableHandle });
				}
				else
				{
					// Variables defined internally, or on an internal channel, never need a
					// channel read and are answered from the cache.
					var isUpdateNeeded = !(variable.VariableInstance.IsDefinedInternal || variable.VariableInstance.Channel.Definition.IsInternChannel);
					if (isUpdateNeeded && !this.AvoidCache)
					{
						if (variable.ValueInstance.MustBeActive)
						{
							// Values that must stay active are re-read only while their quality is
							// uncertain. Auto-activated ones are re-read when outdated at now, and
							// any other variable keeps needing a read.
							isUpdateNeeded = variable.ValueInstance.Quality.IsUncertain;
						}
						else if (variable.VariableInstance.AutomaticActivation)
						{
							isUpdateNeeded = variable.ValueInstance.CheckIsOutdated(now);
						}
					}

					// if the reading of the channel has been disabled, no variables need to be updated
					if (!isUpdateNeeded || !variable.VariableInstance.IsReadFromChannelAllowed)
					{
						resultValues.Add(variable.GetVariableValue());
					}
					else
					{

						// The channel setting decides which object is read: the value instance or
						// the variable instance.
						var variableValueObject = variable.VariableInstance.Channel.ReadStructureElement
							 ? variable.ValueInstance
							 : (IVariableValueObject)variable.VariableInstance;

						// The set removes duplicates, so an object requested several times is read
						// only once.
						variableObjects.Add(variableValueObject);
						var resultHandler = VariableValueResultHandler.Create(variable);
						this.resultHandlers
							.GetOrAdd(variable.ValueInstance.VariableHandle, _ => new List<VariableValueResultHandler>())
							.Add(resultHandler);
						this.resultValues.Add(resultHandler.ResultValue);
					}
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Stays null until some error occurs, so a request with no channel reads reports true.
		/// </summary>
		public bool Succeeded => this.succeeded ?? true;

		public IEnumerable<IVariableValueObject> VariableObjects => this.variableObjects;
		#endregion

		#region Public methods
		/// <summary>
		/// Handles that are not registered are ignored. Otherwise every handler for the handle gets
		/// the NoChannel code with quality 0, and the whole request is marked as failed.
		/// </summary>
		public void SetErrorResult(uint variableHandle, DateTime timestamp)
		{
			if (!this.resultHandlers.ContainsKey(variableHandle))
			{
				return;
			}

			this.succeeded = false;
			foreach (var resultHandler in this.resultHandlers[variableHandle])
			{
				resultHandler.SetErrorResult(timestamp);
			}
		}

		public RemVariableValue[] GetResults() => this.resultValues.ToArray();

		/// <summary>
		/// A success code never resets an earlier failure; once Succeeded turns false it stays
		/// false.
		/// </summary>
		public void UpdateResults(uint variableHandle, OPCQuality quality, DateTime timestamp, RemVariableValueErrorCode remVariableValueErrorCode)
		{
			if (!this.resultHandlers.ContainsKey(variableHandle))
			{
				return;
			}

			foreach (var resultHandler in this.resultHandlers[variableHandle])
			{
				resultHandler.UpdateResult(quality, timestamp, remVariableValueErrorCode);
			}

			if (remVariableValueErrorCode != RemVariableValueErrorCode.Succeeded)
			{
				this.succeeded = false;
			}
		}

		public bool Contains(uint variableHandle)
		{
			return this.resultHandlers.ContainsKey(variableHandle);
		}
		#endregion

		private bool? succeeded;

		internal class VariableValueResultHandler
		{
			public RemVariableValue ResultValue { get; set; }

			public IVariableObject Variable { get; set; }

			internal static VariableValueResultHandler Create(IVariableObject variable)
			{
				return new VariableValueResultHandler
				{
					Variable = variable,
					ResultValue = new RemVariableValue { VariableHandle = variable.VariableHandle, ErrorCode = RemVariableValueErrorCode.VariableExistsOnlyOnServer }
				};

            }

			public void SetErrorResult(DateTime timestamp)
			{
				this.ResultValue.Timestamp = timestamp;
				this.ResultValue.Quality = 0;
				this.ResultValue.ErrorCode = RemVariableValueErrorCode.NoChannel;
			}

			public void UpdateResult(OPCQuality quality, DateTime timestamp, RemVariableValueErrorCode remVariableValueErrorCode)
			{
				// Re-reads the value from the value instance, so it must be called after that
				// instance holds the new data.
				this.ResultValue.Value = Variable.ValueInstance.GetDiscreteValue(Variable.AddressInfo);
				this.ResultValue.Timestamp = timestamp;
				this.ResultValue.Quality = quality.Value;
				this.ResultValue.ErrorCode = remVariableValueErrorCode;
			}
		}

	}
}
