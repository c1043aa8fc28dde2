/*
 * Keeps logbook filter options in a remote variable and applies them to logbook entries. Read and
 * Write exchange the options as a string through the variable connection manager.
 * SetLogbookFilterOptionsInitial builds a default set of options. GetFilteredLogbook first walks
 * the function view tree with GetNode to collect the InstanceId subtree into a shared list, then
 * drops entries that fail the instance, layer, severity, target group and component checks.
 * GetSelectionOfFilteredLogbook sorts that result and cuts one page from it, so it is meant to run
 * on the output of GetFilteredLogbook.
 */
using FAST.UI.Logbook;
using FAST.UI.Logbook.Contracts;
using FAST.UI.LMH.Contracts;
using static FAST.UI.LMH.Contracts.LMH;
using FAST.UI.Logging.Contracts;
using FAST.UI.Mappings;
using FAST.UI.Service.Provider.Contracts;
using log4net;
using log4net.Repository.Hierarchy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer;
using FAST.UI.DataProcessing.Contracts;
using Microsoft.Extensions.DependencyInjection;

namespace FAST.UI.LEM
{
	public class LEMServiceLogbookFilterOptions : ILEMServiceLogbookFilterOptions
	{
		/// <summary>
		/// Root of the subtree that GetFilteredLogbook limits entries to; an empty value or "0x0"
		/// applies no such limit.
		/// </summary>
		public string InstanceId { get; set; } = "0x0";
		/// <summary>
		/// Reused output of GetSelectionOfFilteredLogbook, cleared at the start of each call.
		/// </summary>
		private readonly IList<ILogbookEntry> _lemSelectionFilteredLogbookEntries = new List<ILogbookEntry>();
		private ILogger _logger;
		private IVariableConnectionManager _variableConnectionManager;
		private ILMHServiceProvider _lmhServiceProvider;
		private ILEMServiceProvider _lemServiceProvider;
		/// <summary>
		/// Holds the sorted list between steps; before any sort it points to the caller's filtered
		/// list itself, not to a copy.
		/// </summary>
		private IList<ILogbookEntry> _lemSortedLogbookEntries = new List<ILogbookEntry>();
		/// <summary>
		/// Full name of the remote variable that both ReadLEMLogbookFilterOptions and
		/// WriteLEMLogbookFilterOptions use.
		/// </summary>
		public const string LEMRequestLogbookFilterVariableName = "__FAST.LEM.RequestLogbookFilter";
		/// <summary>
		/// IDs of the InstanceId node and its descendants, rebuilt by each GetFilteredLogbook call
		/// and matched there ignoring case.
		/// </summary>
		private List<string> _instanceIdParents = new List<string>();

		public LEMServiceLogbookFilterOptions(ILogger logger, IVariableConnectionManager variableConnectionManager, ILMHServiceProvider lmhServiceProvider, ILEMServiceProvider lemServiceProvider)

		{
			_logger = logger;
			_variableConnectionManager = variableConnectionManager;
			_lmhServiceProvider = lmhServiceProvider;
			_lemServiceProvider = lemServiceProvider;
		}
		public string ReadLEMLogbookFilterOptions()
		{
			// Without a connection manager the result is an empty string, while a failure below
			// yields null, so callers can tell the two cases apart.
			if (_variableConnectionManager == null)
				return string.Empty;
			_logger.Log("ReadLEMLogbookFilterOptions Value: LEMLogbookFilterOptionsVariableName: " + LEMRequestLogbookFilterVariableName, LogType.Debug);

			try
			{
				// Async
				var res = _variableConnectionManager.GetValueAsync(LEMRequestLogbookFilterVariableName);
				// Result blocks until the remote read completes; any exception raised while
				// reading or converting lands in the catch.
				_logger.Log($"ReadLEMLogbookFilterOptions GetValueAsync Value:  { LEMRequestLogbookFilterVariableName} :\n\n{res?.Result}\n",LogType.Information);
				return res?.Result.ToString();
			}
			catch (Exception RE)
			{
				_logger.Log("ReadLEMLogbookFilterOptions Value: ReadAsync failed: " + RE.Message, LogType.Error);
				return null;
			}
		}

		public async Task<bool> WriteLEMLogbookFilterOptions(string lemLogbookFilterOptions)
		{
			if (_variableConnectionManager == null)
				return false;
			_logger.Log("WriteLEMLogbookFilterOptions Value: LEMLogbookFilterOptionsVariableName: " + LEMRequestLogbookFilterVariableName, LogType.Debug);

			try
			{
				// A single value is written and marked as an internal change; the method returns
				// the manager's Succeeded flag, and false on a missing manager or any exception.
				List<RemValueWithFullName> variableValues = new List<RemValueWithFullName>()
				{

					new RemValueWithFullName()
					{
						VariableFullName = LEMRequestLogbookFilterVariableName,
						ChangeSource = RemChangeSources.Internal,
						Value = lemLogbookFilterOptions,
					},
				};
				RemWriteVariableValuesResult result = await _variableConnectionManager.SetVariableValuesAsync(variableValues);
				_logger.Log($"WriteLEMLogbookFilterOptions SetVariableValuesAsync Result: { result.Succeeded}", LogType.Debug);
				return result.Succeeded;
			}
			catch (Exception e)
			{
				_logger.Log("WriteLEMLogbookFilterOptions Value: WriteAsync failed: " + e.Message, LogType.Error);
				return false;
			}
		}

		/// <summary>
		/// Changes the passed object in place and returns the same instance; a null input is
		/// returned as null.
		/// </summary>
		public ILogbookFilterOptions SetLogbookFilterOptionsPageNumber(int pageNumber, ILogbookFilterOptions logbookFilterOptions)
		{
			if (logbookFilterOptions != null)
			{
				logbookFilterOptions.pageNumber = pageNumber;
			}
			return logbookFilterOptions;
		}
		public ILogbookFilterOptions SetLogbookFilterOptionsInitial()
		{
			// In these defaults the empty arrays mean no restriction in GetFilteredLogbook, and
			// "0x0" means no instance restriction. They also ask for the first page of 50 entries,
			// sorted by field T in the Descending direction.
			LogbookFilterOptions logbookFilterOptions = new LogbookFilterOptions()
			{
				lcid = 1033,
				instanceId = "0x0",
				pageNumber = 1,
				pageSize = 50,
				severities = new int[] { },
				layers = new int[] { },
				componentNames = new string[] { },
				componentTypes = new int[] { },
				targetGroups = new int[] { },
				orderBy = new OrderBy[]
				{
				new OrderBy
				{ direction = Direction.Descending,
				field = "T"}
			}
			};
			return logbookFilterOptions;
		}

		/// <summary>
		/// Depth-first walk that fills instanceIdParents with the node whose InstanceID equals
		/// instanceId and every node below it, adding each ID once. The flag is a value parameter,
		/// so turning it on at the match affects only that node's subtree. Example: for A with
		/// child B, and B with children C and D, a search for B visits A without adding it, then
		/// adds B, C and D.
		/// </summary>
		public ILMHApplicationViewComponent GetNode(ILMHApplicationViewComponent component, string instanceId, bool startFillChildComponents, ref List<string> instanceIdParents)
		{
			if (component == null)
				return null;

			if (startFillChildComponents && !instanceIdParents.Contains(component.InstanceID))
			{
				instanceIdParents.Add(component.InstanceID);
				_logger.Log("InstanceIdParents " + component.InstanceID, LogType.Debug);

			}
			// Entering the target node starts collection for this call and for every recursive
			// call beneath it.
			if (component.InstanceID.Equals(instanceId))
			{
				startFillChildComponents = true;
				if (!instanceIdParents.Contains(component.InstanceID))
				{
					instanceIdParents.Add(component.InstanceID);
					_logger.Log("InstanceIdParents " + component.InstanceID, LogType.Debug);

				}

			}

			// A leaf returns here, after it may already have been added above.
			if (component.Component == null)
				return null;
			foreach (var child in component.Component)
			{
				if (startFillChildComponents && !instanceIdParents.Contains(child.InstanceID))
				{
					instanceIdParents.Add(child.InstanceID);
					_logger.Log("InstanceIdParents " + child.InstanceID, LogType.Debug);

				}
				ILMHApplicationViewComponent ic = GetNode(child, instanceId, startFillChildComponents, ref instanceIdParents);
				if (ic != null)
				{
					if (startFillChildComponents && !instanceIdParents.Contains(component.InstanceID))
					{
						instanceIdParents.Add(component.InstanceID);
						_logger.Log("InstanceIdParents " + component.InstanceID, LogType.Debug);

					}

					return ic;
				}
				// If a child inside a subtree that is already being collected carries the target
				// ID again, collection is switched off for the siblings that follow it in this
				// loop.
				if (startFillChildComponents && instanceId == child.InstanceID)
				{
					startFillChildComponents = false;
				}
			}

			return null;
		}



		/// <summary>
		/// Clears and refills the caller's list and returns that same list. With null options every
		/// non-null entry is kept.
		/// </summary>
		public IList<ILogbookEntry> GetFilteredLogbook(IEnumerable<ILogbookEntry> lemLogbookEntries, IList<ILogbookEntry> lemFilteredLogbookEntries, ILogbookFilterOptions logbookFilterOptions)
		{

			_logger.Log("LogbookService GetFilteredLogbook before ", LogType.Debug);
			lemFilteredLogbookEntries.Clear();

			_logger.Log("LogbookService GetFilteredLogbook ReadComponentInformation before ", LogType.Debug);
			// This lookup only feeds the log line below; the loop reassigns lmhComponent for each
			// entry.
			ILMHComponent lmhComponent = _lmhServiceProvider?.ReadComponentInformation(logbookFilterOptions?.instanceId);
			_logger.Log("LogbookService GetFilteredLogbook ReadComponentInformation after " + lmhComponent?.InstanceID, LogType.Debug);

			// Rebuilds the subtree list from the function view root using the InstanceId property,
			// not the filter's instanceId.
			_instanceIdParents.Clear();
			if (_lmhServiceProvider.LMHFunctionView != null)
			{
				LMHApplicationViewComponent child = _lmhServiceProvider.LMHFunctionView.ApplicationView.Component;

				_logger.Log("InstanceIdParents before", LogType.Debug);
				GetNode(child, InstanceId, false, ref _instanceIdParents);
				_logger.Log("InstanceIdParents after", LogType.Debug);



			}
			foreach (var logbookEntry in lemLogbookEntries)
			{
				if (logbookEntry == null)
					continue;
				try
				{
					// Component information is looked up by the entry's own ID and drives the
					// component type and name checks.
					lmhComponent = _lmhServiceProvider?.ReadComponentInformation(logbookEntry?.ID);
					if (logbookFilterOptions != null)
					{
						// This test looks at the entry only for an ID: if the filter's instanceId
						// is not among the collected IDs, every entry with an ID is dropped,
						// otherwise all of them pass.
						if (!string.IsNullOrEmpty(logbookFilterOptions.instanceId) && logbookFilterOptions.instanceId != "0x0")
						{
							if (string.IsNullOrEmpty(logbookEntry.ID))
							{
								continue;
							}
							else if (!_instanceIdParents.Any(x => string.Equals(x, logbookFilterOptions.instanceId, StringComparison.OrdinalIgnoreCase)))
							{
								continue;
							}

						}

						// Keeps only entries whose ID lies in the InstanceId subtree, compared
						// ignoring case.
						if (!string.IsNullOrEmpty(InstanceId) && InstanceId != "0x0")
						{
							if (string.IsNullOrEmpty(logbookEntry.ID))
							{
								continue;
							}
							else if (!_instanceIdParents.Any(x => string.Equals(x, logbookEntry.ID, StringComparison.OrdinalIgnoreCase)))
							{
								continue;
							}


						}

						UInt16 layerEnum = logbookEntry.L;
						// For layers, severities, target groups, component types and names alike,
						// a null or empty array means no restriction; otherwise the entry's value
						// must appear in the array.
						if (logbookFilterOptions.layers != null && logbookFilterOptions.layers.Length != 0)
						{
							if (logbookFilterOptions.layers.All(x => x != layerEnum))
							{
								continue;
							}


						}


						byte severityEnum = logbookEntry.S;
						if (logbookFilterOptions.severities != null && logbookFilterOptions.severities.Length != 0)
						{
							if (logbookFilterOptions.severities.All(x => x != severityEnum))
							{
								continue;
							}
						}

						Byte targetGroup = logbookEntry.TG;
						if (logbookFilterOptions.targetGroups != null && logbookFilterOptions.targetGroups.Length != 0)
						{
							// The second value of the mapping, in its enumeration order, is
							// treated as one group together with 12, and an entry in either passes
							// when the filter lists either. Example: with mapped value 5 and
							// filter [5], an entry with TG 12 passes; with filter [3] it is
							// dropped.
							Int32 mappedTargetGroup = _lemServiceProvider.LanrovelTargetGroupMapping.Values.ToArray()[1];
							//target group 12 = old Lanrovel target group General as this must be shown in all LemUIs
							if (targetGroup == 12 || targetGroup == mappedTargetGroup)
							{
								if (logbookFilterOptions.targetGroups.All(x => x != mappedTargetGroup && x != 12))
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

						// Without component information, a type or name filter drops the entry
						// only when no filter instanceId is set; when one is set, the entry is
						// kept.
						if (lmhComponent != null)
						{
							Decimal componentType = lmhComponent.ComponentType;
							if (logbookFilterOptions.componentTypes != null && logbookFilterOptions.componentTypes.Length != 0)
							{
								if (logbookFilterOptions.componentTypes.All(x => x != componentType))
								{
									continue;
								}
							}

							String componentName = lmhComponent.Name;
							if (logbookFilterOptions.componentNames != null && logbookFilterOptions.componentNames.Length != 0)
							{
								if (logbookFilterOptions.componentNames.All(x => x != componentName))
								{
									continue;
								}
							}
						}
						else
						{

							if ((logbookFilterOptions.componentNames != null && logbookFilterOptions.componentNames.Length != 0)
								|| (logbookFilterOptions.componentTypes != null && logbookFilterOptions.componentTypes.Length != 0))
							{
								if (string.IsNullOrEmpty(logbookFilterOptions.instanceId) || logbookFilterOptions.instanceId == "0x0")
								{
									continue;
								}
							}


						}
					}
				}
				catch (Exception e)
				{
					// An exception in any check is only logged, and because the Add follows the
					// try/catch, the entry is still kept.
					_logger.Log("LogbookService GetFilteredLogbook foreach exception " + e.Message + " " + e.StackTrace, LogType.Warning);

				}

				lemFilteredLogbookEntries.Add(logbookEntry);
			}
			_logger.Log("LogbookService GetFilteredLogbook after ", LogType.Debug);
			return lemFilteredLogbookEntries;
		}

		/// <summary>
		/// Sorts the filtered list by each orderBy element, cuts one page from it and returns that
		/// page in reverse order.
		/// </summary>
		public IEnumerable<ILogbookEntry> GetSelectionOfFilteredLogbook(IList<ILogbookEntry> lemLogbookEntries, IList<ILogbookEntry> lemFilteredLogbookEntries, ILogbookFilterOptions logbookFilterOptions)
		{


			_logger.Log("LogbookService GetSelectionOfFilteredLogbook before ", LogType.Debug);
			_lemSelectionFilteredLogbookEntries.Clear();
			_lemSortedLogbookEntries = lemFilteredLogbookEntries;
			if (logbookFilterOptions.orderBy != null)
			{
				if (logbookFilterOptions.orderBy.Length >= 1)
				{
					// Each element re-sorts the whole list with OrderBy, which is stable, so the
					// last element becomes the primary key and earlier ones break ties. A
					// direction value of 0 sorts descending, any other value ascending.
					foreach (OrderBy orderByElem in logbookFilterOptions.orderBy)
					{
						string elem = orderByElem.field;

						switch (elem)
						{
							case "NR":
								if (orderByElem.direction == 0)
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderByDescending(number => number.NR).ToList();
								}
								else
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderBy(number => number.NR).ToList();
								}
								break;
							case "ID":
								if (orderByElem.direction == 0)
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderByDescending(instanceid => instanceid.ID).ToList();
								}
								else
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderBy(instanceid => instanceid.ID).ToList();
								}
								break;
							case "ET":
								if (orderByElem.direction == 0)
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderByDescending(errortext => errortext.ET).ToList();
								}
								else
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderBy(errortext => errortext.ET).ToList();
								}
								break;
							case "TG":
								if (orderByElem.direction == 0)
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderByDescending(targetgroup => targetgroup.TG).ToList();
								}
								else
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderBy(targetgroup => targetgroup.TG).ToList();
								}
								break;
							case "T":
								if (orderByElem.direction == 0)
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderByDescending(time => time.T).ToList();
								}
								else
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderBy(time => time.T).ToList();
								}
								break;
							case "C":
								if (orderByElem.direction == 0)
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderByDescending(counter => counter.C).ToList();
								}
								else
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderBy(counter => counter.C).ToList();
								}
								break;
							case "S":
								if (orderByElem.direction == 0)
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderByDescending(severity => severity.S).ToList();
								}
								else
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderBy(severity => severity.S).ToList();
								}
								break;
							case "E":
								if (orderByElem.direction == 0)
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderByDescending(eventid => eventid.E).ToList();

								}
								else
								{
									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderBy(eventid => eventid.E).ToList();

								}
								break;

							case "L":
								if (orderByElem.direction == 0)
								{

									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderByDescending(layer => layer.L).ToList();
								}
								else
								{

									_lemSortedLogbookEntries = _lemSortedLogbookEntries.OrderBy(layer => layer.L).ToList();
								}
								break;
							default:
								// An unknown field moves on to the next orderBy element and leaves
								// the order unchanged.
								continue;
						}
					}
				}
			}

			// A page size and page number that are both zero return the whole sorted list, neither
			// paged nor reversed.
			if (logbookFilterOptions.pageSize == 0 && logbookFilterOptions.pageNumber == 0)

			{
				return _lemSortedLogbookEntries;
			}

			for (int i = 0; i < _lemSortedLogbookEntries.Count; i++)
			{

				var logbookEntry = _lemSortedLogbookEntries[i];

				// These values depend only on the list count and the options, so they are the same
				// in every iteration. Here pageSize holds the count left over after full pages,
				// and elementsToDisplay holds the start index, clamped at 0.
				Int64 elementsToDisplay = 0;
				int resultPages = 0;
				int pageSize = 0;

				if (logbookFilterOptions.pageSize > 0)
				{
					resultPages = _lemSortedLogbookEntries.Count / logbookFilterOptions.pageSize;
					pageSize = _lemSortedLogbookEntries.Count % logbookFilterOptions.pageSize;
					if ((_lemSortedLogbookEntries.Count - (logbookFilterOptions.pageSize * logbookFilterOptions.pageNumber)) > 0)
					{
						elementsToDisplay = _lemSortedLogbookEntries.Count - (logbookFilterOptions.pageSize * logbookFilterOptions.pageNumber);
					}

				}
				else
				{
					// A page size of 0 or less, unless it and the page number are both 0, selects
					// every entry, and that result is still reversed.
					pageSize = _lemSortedLogbookEntries.Count;
					elementsToDisplay = 0;
				}

				// Pages are counted from the end of the sorted list. Example: with 120 entries and
				// page size 50, page 1 takes indices 70 to 119 and page 2 takes 20 to 69. Page 3
				// lies past the two full pages and takes the remainder, 0 to 19. With 100 entries,
				// page 3 is empty.
				if (logbookFilterOptions.pageNumber > resultPages)
				{

					if (i < pageSize)
					{
						if (i >= elementsToDisplay)
						{
							_lemSelectionFilteredLogbookEntries.Add(logbookEntry);
							if (_lemSelectionFilteredLogbookEntries.Count == logbookFilterOptions.pageSize)
								break;
						}
					}
				}
				else
				{
					if (i >= elementsToDisplay)
					{
						_lemSelectionFilteredLogbookEntries.Add(logbookEntry);
						if (_lemSelectionFilteredLogbookEntries.Count == logbookFilterOptions.pageSize)
							break;
					}

				}

			}
			_logger.Log("LogbookService GetSelectionOfFilteredLogbook after ", LogType.Debug);
			_logger.Log("LogbookService Reverse SelectionOfFilteredLogbook before ", LogType.Debug);
			// Reverse List now
			IEnumerable<ILogbookEntry> r = _lemSelectionFilteredLogbookEntries.Reverse();
			_logger.Log("LogbookService Reverse SelectionOfFilteredLogbook after ", LogType.Debug);
			return r;
		}
	}
}
