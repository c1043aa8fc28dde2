/*
 * Reads and writes the LEM logbook filter request as a single remote variable, filters logbook
 * entries against a LogbookFilterOptions and cuts the filtered list into pages. GetFilteredLogbook
 * first walks the LMH application view tree with GetNode to collect the instance ID of the
 * component named by InstanceId and every ID beneath it into _instanceIdParents. It then keeps
 * only the entries that pass each active filter. GetSelectionOfFilteredLogbook takes one page from
 * that result, counted from the end of the list. Both methods clear and refill lists on each call,
 * so their results reflect only the most recent call.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using FAST.UI.LEM.Contracts;

using FAST.UI.Logbook;
using FAST.UI.Logbook.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.LMH.Contracts;
using FAST.UI.LMH.Contracts.LMH;
using FAST.UI.Service.Provider.Contracts;

using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer;

#endregion

namespace FAST.UI.LEM
{
	public class LEMServiceLogbookFilterOptions : ILEMServiceLogbookFilterOptions
	{
		public const string LEMRequestLogbookFilterVariableName = "__FAST.LEM.RequestLogbookFilter";
		/// <summary>
		/// An empty value or "0x0" means no subtree restriction in GetFilteredLogbook; any other
		/// value limits entries to IDs found under that component.
		/// </summary>
		public string InstanceId { get; set; } = "0x0";

		private readonly ILogger _logger;
		private readonly IVariableConnectionManager _variableConnectionManager;
		private readonly ILMHServiceProvider _lmhServiceProvider;

		/// <summary>
		/// Result buffer reused by GetSelectionOfFilteredLogbook and cleared at the start of each
		/// call.
		/// </summary>
		private readonly IList<ILogbookEntry> _lemSelectionFilteredLogbookEntries = new List<ILogbookEntry>();
		/// <summary>
		/// Filled by GetNode during each GetFilteredLogbook call. It holds the ID of the component
		/// matching InstanceId and the IDs beneath it, and the Contains checks keep duplicates out.
		/// </summary>
		private List<string> _instanceIdParents = new List<string>();

		public LEMServiceLogbookFilterOptions(
			ILogger logger,
			IVariableConnectionManager variableConnectionManager,
			ILMHServiceProvider lmhServiceProvider
		)
		{
			_logger = logger;
			_variableConnectionManager = variableConnectionManager;
			_lmhServiceProvider = lmhServiceProvider;
		}

		/// <summary>
		/// Blocks on the asynchronous read through Result and returns the value's text. It gives an
		/// empty string when there is no connection manager, and null when the read or the ToString
		/// call throws.
		/// </summary>
		public string ReadLEMLogbookFilterOptions()
		{
			if (_variableConnectionManager == null)
			{
				return string.Empty;
			}

			_logger.Log($@"ReadLEMLogbookFilterOptions Value: LEMLogbookFilterOptionsVariableName: {LEMRequestLogbookFilterVariableName}");

			try
			{
				var valueTask =
					_variableConnectionManager.GetValueAsync(
						LEMRequestLogbookFilterVariableName
					);

				_logger.Log($"ReadLEMLogbookFilterOptions GetValueAsync Value:  {LEMRequestLogbookFilterVariableName} :\n\n{valueTask?.Result}\n");

				return valueTask?.Result.ToString();
			}
			catch (Exception e)
			{
				_logger.Log($@"ReadLEMLogbookFilterOptions Value: ReadAsync failed: {e.Message}", LogType.Error);

				return null;
			}
		}

		/// <summary>
		/// Stores the given text in the filter request variable, marked as an HMI change. Returns
		/// true only when the server reports success, and false with no manager or on any
		/// exception.
		/// </summary>
		public async Task<bool> WriteLEMLogbookFilterOptions(
			string lemLogbookFilterOptions
		)
		{
			if (_variableConnectionManager == null)
			{
				return false;
			}
			_logger.Log($@"WriteLEMLogbookFilterOptions Value: LEMLogbookFilterOptionsVariableName: {LEMRequestLogbookFilterVariableName}");

			try
			{
				var variableValues =
				new List<RemValueWithFullName>()
				{
					new()
					{
						VariableFullName = LEMRequestLogbookFilterVariableName,
						ChangeSource = RemChangeSources.HMI,
						Value = lemLogbookFilterOptions
					}
				};

				var remWriteVariableValuesResult =
					await _variableConnectionManager.SetVariableValuesAsync(
						variableValues
					);

				_logger.Log($@"WriteLEMLogbookFilterOptions SetVariableValuesAsync Result: {remWriteVariableValuesResult.Succeeded}");

				return remWriteVariableValuesResult.Succeeded;
			}
			catch (Exception e)
			{
				_logger.Log($@"WriteLEMLogbookFilterOptions Value: WriteAsync failed: {e.Message}", LogType.Error);

				return false;
			}
		}

		/// <summary>
		/// Changes the page number in place and returns the same instance, so a null argument comes
		/// back as null.
		/// </summary>
		public LogbookFilterOptions SetLogbookFilterOptionsPageNumber(
			int pageNumber,
			LogbookFilterOptions logbookFilterOptions
		)
		{
			if (logbookFilterOptions != null)
			{
				logbookFilterOptions.pageNumber = pageNumber;
			}

			return logbookFilterOptions;
		}

		/// <summary>
		/// Empty arrays leave their filters inactive, because GetFilteredLogbook checks each array
		/// only when its Length is above zero. An instanceId of "0x0" likewise means no instance
		/// filter. Page 1 with size 50 selects the last 50 filtered entries.
		/// </summary>
		public LogbookFilterOptions SetLogbookFilterOptionsInitial()
		{
			var logbookfilteroptions =
				new LogbookFilterOptions()
				{
					lcid = 1033,
					instanceId = "0x0",
					pageNumber = 1,
					pageSize = 50,
					severities = new int[] { },
					layers = new int[] { },
					componentNames = new string[] { },
					componentTypes = new int[] { },
					targetGroups = new int[] { }
				};

			return logbookfilteroptions;
		}

		/// <summary>
		/// Walks the component tree depth first. Once it reaches the component whose InstanceID
		/// equals instanceId, it adds that component and each descendant to instanceIdParents. The
		/// flag is passed by value, so a match inside a child does not switch it on for that
		/// child's later siblings. Example: for tree A→{B→{C}, D} and instanceId B, the list
		/// becomes [B, C]. Every exit returns null, so the filled list is the only result.
		/// </summary>
		public ILMHApplicationViewComponent GetNode(
			ILMHApplicationViewComponent component,
			string instanceId,
			bool startFillChildComponents,
			ref List<string> instanceIdParents
		)
		{
			if (component == null)
			{
				return null;
			}

			if (startFillChildComponents &&
				instanceIdParents.Contains(component.InstanceID) == false
			)
			{
				instanceIdParents.Add(component.InstanceID);
				_logger.Log(@"InstanceIdParents " + component.InstanceID);
			}

			if (component.InstanceID.Equals(instanceId))
			{
				startFillChildComponents = true;
				if (instanceIdParents.Contains(component.InstanceID) == false)
				{
					instanceIdParents.Add(component.InstanceID);
					_logger.Log(@"InstanceIdParents " + component.InstanceID);
				}
			}

			// A leaf ends here, after its own ID has been recorded above.
			if (component.Component == null)
			{
				return null;
			}

			foreach (LMHApplicationViewComponent lmhApplicationViewComponent in component.Component)
			{
				if (startFillChildComponents &&
					instanceIdParents.Contains(lmhApplicationViewComponent.InstanceID) == false
				)
				{
					instanceIdParents.Add(lmhApplicationViewComponent.InstanceID);
					_logger.Log(@"InstanceIdParents " + lmhApplicationViewComponent.InstanceID);
				}

				var node =
					GetNode(
						lmhApplicationViewComponent,
						instanceId,
						startFillChildComponents,
						ref instanceIdParents
					);

				if (node != null)
				{
					if (startFillChildComponents &&
						instanceIdParents.Contains(component.InstanceID) == false
					)
					{
						instanceIdParents.Add(component.InstanceID);
						_logger.Log(@"InstanceIdParents " + component.InstanceID);
					}

					return node;
				}

				if (startFillChildComponents == false)
				{
					continue;
				}

				// Inside a flagged frame, a child with the target ID switches the flag off for its
				// remaining siblings.
				if (instanceId == lmhApplicationViewComponent.InstanceID)
				{
					startFillChildComponents = false;
				}
			}

			return null;
		}

		/// <summary>
		/// Clears the caller's lemFilteredLogbookEntries, refills it with the entries that pass,
		/// and returns that same list. With null options, every entry is kept.
		/// </summary>
		public IList<ILogbookEntry> GetFilteredLogbook(
			IEnumerable<ILogbookEntry> lemLogbookEntries,
			IList<ILogbookEntry> lemFilteredLogbookEntries,
			LogbookFilterOptions logbookFilterOptions
		)
		{
			_logger.Log($@"LogbookService GetFilteredLogbook before ");

			lemFilteredLogbookEntries.Clear();

			_logger.Log($@"LogbookService GetFilteredLogbook ReadComponentInformation before ");

			var lMHComponent = _lmhServiceProvider?.ReadComponentInformation(
				logbookFilterOptions?.instanceId
			);

			_logger.Log($@"LogbookService GetFilteredLogbook ReadComponentInformation after " + lMHComponent?.InstanceID);

			// Rebuilt on each call so that IDs from an earlier InstanceId do not carry over into
			// this filter.
			_instanceIdParents.Clear();

			var lmhApplicationViewComponent = _lmhServiceProvider.LMHFunctionView.ApplicationView.Component;

			_logger.Log($@"InstanceIdParents before");

			// The subtree root comes from the InstanceId property, not from the options'
			// instanceId.
			GetNode(
				lmhApplicationViewComponent,
				InstanceId,
				false,
				ref _instanceIdParents
			);

			_logger.Log($@"InstanceIdParents after");

			foreach (ILogbookEntry logbookEntry in lemLogbookEntries)
			{
				try
				{
					var lMHComponent2 = _lmhServiceProvider?.ReadComponentInformation(
						logbookEntry.ID
					);

					if (logbookFilterOptions != null)
					{
						// When the options name an instance, entries without an ID are dropped.
						// All entries are also dropped unless that instance's ID is in the
						// collected list, compared case-insensitively.
						if (string.IsNullOrEmpty(logbookFilterOptions.instanceId) == false &&
							logbookFilterOptions.instanceId != "0x0"
						)
						{
							if (string.IsNullOrEmpty(logbookEntry.ID))
							{
								continue;
							}

							if (_instanceIdParents.Any(
									x => string.Equals(
										x,
										logbookFilterOptions.instanceId,
										StringComparison.OrdinalIgnoreCase
									)
								) == false
							)
							{
								continue;
							}
						}

						// With a subtree set through InstanceId, an entry passes only when its own
						// ID is in the collected list.
						if (string.IsNullOrEmpty(InstanceId) == false &&
							InstanceId != "0x0"
						)
						{
							if (string.IsNullOrEmpty(logbookEntry.ID))
							{
								continue;
							}

							if (_instanceIdParents.Any(
									x => string.Equals(
										x,
										logbookEntry.ID,
										StringComparison.OrdinalIgnoreCase
									)
								) == false
							)
							{
								continue;
							}
						}

						var layerEnum = logbookEntry.L;

						// Layers and severities pass when the entry's value is in the array. A
						// null or empty array lets everything through.
						if (logbookFilterOptions.layers?.Length > 0)
						{
							if (logbookFilterOptions.layers.All(x => x != layerEnum))
							{
								continue;
							}
						}

						var severityEnum = logbookEntry.S;

						if (logbookFilterOptions.severities?.Length > 0)
						{
							if (logbookFilterOptions.severities.All(x => x != severityEnum))
							{
								continue;
							}
						}

						var targetGroup = logbookEntry.TG;

						if (logbookFilterOptions.targetGroups?.Length > 0)
						{
							// Target groups 5 and 12 count as one group: an entry in either passes
							// if the filter holds 5 or 12. For example, filter {5} keeps an entry
							// with TG 12, while filter {3} drops it.
							if (targetGroup == 12
							    || targetGroup == 5)
							{
								if (logbookFilterOptions.targetGroups.All(x => x != 5 && x != 12))
								{
									continue;
								}
							}
							else
							{
								if (logbookFilterOptions.targetGroups.All(x => x != targetGroup))
								{
									continue;
								}
							}
						}

						// Component type and name are checked only when component information
						// exists for the entry's ID.
						if (lMHComponent2 != null)
						{
							var componentType = lMHComponent2.ComponentType;

							if (logbookFilterOptions.componentTypes?.Length > 0)
							{
								if (logbookFilterOptions.componentTypes.All(x => x != componentType))
								{
									continue;
								}
							}

							var componentName = lMHComponent2.Name;

							if (logbookFilterOptions.componentNames?.Length > 0)
							{
								if (logbookFilterOptions.componentNames.All(x => x != componentName))
								{
									continue;
								}
							}
						}
						else
						{
							// Without component information, active name or type filters drop the
							// entry only when no instance is requested. With an instance
							// requested, the entry is kept.
							if (logbookFilterOptions.componentNames?.Length > 0 ||
								logbookFilterOptions.componentTypes?.Length > 0
							)
							{
								if (string.IsNullOrEmpty(logbookFilterOptions.instanceId) ||
									logbookFilterOptions.instanceId == "0x0"
								)
								{
									continue;
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					// An entry whose checks throw is logged and is still added below, because the
					// Add sits after the try block.
					_logger.Log($@"LogbookService GetFilteredLogbook foreach exception {e.Message} {e.StackTrace}",
						LogType.Warning
					);
				}

				// Reached only by entries that no continue has skipped.
				lemFilteredLogbookEntries.Add(logbookEntry);
			}

			_logger.Log($@"LogbookService GetFilteredLogbook after ");

			var lemFilteredLogbookEntries2 = lemFilteredLogbookEntries;

			return lemFilteredLogbookEntries2;
		}

		/// <summary>
		/// Returns one page counted from the end of the filtered list, in reverse order, so the
		/// highest index comes first. With 120 entries and pageSize 50, page 1 takes indexes 70 to
		/// 119, page 2 takes 20 to 69, page 3 takes 0 to 19, and page 4 is empty.
		/// logbookFilterOptions must not be null here.
		/// </summary>
		public IEnumerable<ILogbookEntry> GetSelectionOfFilteredLogbook(
			IList<ILogbookEntry> lemLogbookEntries,
			IList<ILogbookEntry> lemFilteredLogbookEntries,
			LogbookFilterOptions logbookFilterOptions
		)
		{
			_logger.Log($@"LogbookService GetSelectionOfFilteredLogbook before ");

			_lemSelectionFilteredLogbookEntries.Clear();

			for (var i = 0; i < lemFilteredLogbookEntries.Count; i++)
			{
				var logbookEntry = lemFilteredLogbookEntries[i];
				long pageNumberLowestStartingPosition = 0;

				// The start index is count minus pageSize times pageNumber, clamped at zero so
				// that the last page is short instead of starting at a negative index.
				if (lemFilteredLogbookEntries.Count -
					logbookFilterOptions.pageSize * logbookFilterOptions.pageNumber
					> 0
				)
				{
					pageNumberLowestStartingPosition =
						lemFilteredLogbookEntries.Count -
						logbookFilterOptions.pageSize *
						logbookFilterOptions.pageNumber;
				}

				if (i < pageNumberLowestStartingPosition)
				{
					continue;
				}

				// The exclusive end bound is count minus pageSize times (pageNumber − 1). If that
				// bound is zero or negative, the loop stops at once.
				if (i >= lemFilteredLogbookEntries.Count -
					logbookFilterOptions.pageSize * (logbookFilterOptions.pageNumber - 1)
				)
				{
					break;
				}

				_lemSelectionFilteredLogbookEntries.Add(logbookEntry);

				// Caps the page at pageSize entries.
				if (_lemSelectionFilteredLogbookEntries.Count == logbookFilterOptions.pageSize)
				{
					break;
				}
			}

			_logger.Log($@"LogbookService GetSelectionOfFilteredLogbook after ");

			_logger.Log($@"LogbookService Reverse SelectionOfFilteredLogbook before ");

			// Enumerable.Reverse is deferred and reads the shared field, so enumerate the result
			// before calling this method again, because the next call clears that field.
			var logbookEntries2 = _lemSelectionFilteredLogbookEntries.Reverse();

			_logger.Log($@"LogbookService Reverse SelectionOfFilteredLogbook after ");

			return logbookEntries2;
		}

	}
}
