/*
 * Connects a web client's attach, detach, get-value and set-value commands to the runtime client's
 * variable manager, and pushes value and unit changes back to the client as commands. Attached
 * variables live in a concurrent dictionary keyed by variable name, and each entry keeps its
 * latest change item so values can be resent when communication resumes. The client's protocol
 * version picks the push path: clients that support the change-items command get batches built
 * from the manager's ValuesChanged event, and other clients get one change item per variable
 * Changed event, hooked by RegisterChangeEvents. UnitChanged subscriptions on display and process
 * unit classes are counted per unit class id, so each class is subscribed when its first variable
 * registers and unsubscribed when its last one detaches. Dispose detaches every remaining item and
 * unhooks ValuesChanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.System;
using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.Runtime.System.Helper;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Items;
using RaldeRen.WebGateway.Commands.Subclasses;
using RaldeRen.WebGateway.Commands.Texts;
using RaldeRen.WebGateway.Diagnostics;
using Unit = RaldeRen.Runtime.System.DataAccess.Unit;

namespace RaldeRen.WebGateway.Handler
{
    /// <summary>
    /// Handles variable commands for one command handler; the ValuesChanged subscription made in
    /// the constructor lasts until Dispose.
    /// </summary>
    internal class VariableHandler : HandlerBase, IDisposable
    {
        /// <summary>
        /// Attached items keyed by variable name; TryAdd keeps whichever entry was stored first,
        /// and DetachItemsAsync is the only place entries are removed.
        /// </summary>
        private readonly ConcurrentDictionary<string, AttachedItem> attachedItems = new ConcurrentDictionary<string, AttachedItem>();
        /// <summary>
        /// Names of variables that AttachItemsAsync2 is still fetching and attaching, so
        /// HandleValuesChanged can forward their changes before they reach attachedItems.
        /// </summary>
        private readonly TemporaryStringCollection attachingVariableNames = new TemporaryStringCollection();
        /// <summary>
        /// Number of registered variables per display unit class id; DisplayUnitClass_UnitChanged
        /// is hooked on the 0 to 1 step and unhooked on the 1 to 0 step.
        /// </summary>
        private readonly SubscriberCounter<int> displayUnitClassSubscriberCounter = new SubscriberCounter<int>();
        /// <summary>
        /// Same counting as the display counter, for process unit classes and
        /// ProcessUnitClass_UnitChanged.
        /// </summary>
        private readonly SubscriberCounter<int> processUnitClassSubscriberCounter = new SubscriberCounter<int>();

        public VariableHandler(ICommandHandler commandHandler, ServerRuntimeClient vwClient)
            : base(commandHandler, vwClient)
        {
            // Kept until Dispose; the handler itself ignores events for clients that lack the
            // change-items command.
            raldeRenClient.VariableManager.ValuesChanged += HandleValuesChanged;
        }

        /// <summary>
        /// When communication resumes (suspended is false), resends the last known change of every
        /// attached variable so the client catches up; nothing is done on suspend.
        /// </summary>
        public override Task OnCommunicationStatusChangedAsync(bool suspended)
        {
            if (!suspended)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Info, "WebGateway", WebGatewayTraceGroups.E_Controls,
                    "distribute latest values to attached variables");

                // Items that have never changed have a null LatestChangeItem and are skipped; the
                // query is lazy and is only enumerated when sent below.
                var changeItems = attachedItems.Values.Select(x => x.LatestChangeItem).Where(x => x != null);
                if (commandHandler.WebClientProtocolVersion.SupportsChangeItemsCommand())
                {
                    // Newer clients get a single ChangeItems command, which is not sent at all if
                    // the list is empty.
                    SendChangeItemsBatch(changeItems);
                }
                else
                {
                    foreach (var changeItem in changeItems)
                    {
                        // Older clients get one command per item, in dictionary order.
                        commandHandler.SendCommand(changeItem);
                    }
                }
            }

            // All work is synchronous, so a completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Attaches via the batched AttachItemsAsync2 and then subscribes the localized text of
        /// each returned item. GetItemProperties always adds a LocalizableText key, so every found
        /// variable gets one subscription request, using its LocalizableText value cast to string.
        /// </summary>
        public async Task<Tuple<RAttachItems, List<AttachedItem>>> AttachItemsExtendedAsync(QAttachItemsExtended q)
        {
            using (DebugTrace.GetDurationTracker("WebGateway", WebGatewayTraceGroups.DEBUG, "Handler.AttachItemsExtendedAsync"))
            {
                var res = await AttachItemsAsync2(q).ConfigureAwait(false);
                // Only ItemInfos whose Properties contain LocalizableText are used; the query is
                // evaluated later, inside the background task.
                var textKeys = res.Item1.ItemInfos
                         .Where(ii => ii.Properties.ContainsKey("LocalizableText"))
                         .Select(ii => (string)ii.Properties["LocalizableText"]);

                // The task is discarded and HandleCommandAsync is not awaited, so the attach
                // result returns without waiting for any subscription.
                _ = Task.Run(() =>
                 {
                     foreach (var textKey in textKeys)
                     {
                         // Each subscription request carries a new GUID as its RequestID.
                         var sl = new SubscribeLocalizedText { LocalizableText = textKey, RequestID = Guid.NewGuid().ToString() };
                         commandHandler.HandleCommandAsync("SubscribeLocalizedText", commandHandler.Serializer.Serialize(sl));
                     }
                 });

                return res;
            }
        }

        /// <summary>
        /// Batched attach: gets all variables and all variable infos in two calls, attaches the
        /// found ones in one AttachAsync call, then builds one ItemInfo per requested name. The
        /// loop relies on variables[i] and variableInfos[i] lining up with qai.Varlist[i]. The
        /// returned list holds the AttachedItem objects created here, for use with
        /// RegisterChangeEvents.
        /// </summary>
        public async Task<Tuple<RAttachItems, List<AttachedItem>>> AttachItemsAsync2(QAttachItems qai)
        {
            using (DebugTrace.GetDurationTracker("WebGateway", WebGatewayTraceGroups.DEBUG, "Handler.AttachItemsAsync2"))
            {
                var newlyAttachedItems = new List<AttachedItem>();
                var rav = new RAttachItems();

                // One slot per requested name, filled in request order.
                var attachResults = new Tuple<AttachedItem, string>[qai.Varlist.Count];
                var variableNames = qai.Varlist.Select(ai => ai.ItemName).ToArray();

                // While this block runs, the names count as attaching, so value changes raised
                // during the fetch and attach calls are forwarded by HandleValuesChanged before
                // the entries exist in attachedItems. AddTemporarily returns null for an empty
                // list, and a using block accepts null.
                using (attachingVariableNames.AddTemporarily(variableNames))
                {
                    var variables = await raldeRenClient.VariableManager.GetVariablesAsync(variableNames).ConfigureAwait(false);
                    var variableInfos = await raldeRenClient.VariableManager.GetVariableInfosAsync(variableNames).ConfigureAwait(false);

                    // Only found variables that implement IVariableValueChangeObserver are passed
                    // to AttachAsync, but every found variable is still added and reported below.
                    var variablesToAttach = variables.Where(v => v != null).OfType<IVariableValueChangeObserver>();
                    DebugTrace.WriteLine(DebugTraceLevel.Info, "WebGateway", WebGatewayTraceGroups.E_Controls,
                        "Handler.AttachItemsAsync2: attaching variables..");
                    // A failed attach is only traced; the items are still reported with result Ok.
                    if (!await raldeRenClient.VariableManager.AttachAsync(variablesToAttach).ConfigureAwait(false))
                    {
                        DebugTrace.WriteLine(DebugTraceLevel.Error, "WebGateway", WebGatewayTraceGroups.E_Controls,
                            "failed to attach&read variable(s)");
                    }

                    for (int i = 0; i < attachResults.Length; i++)
                    {
                        // A name the manager does not know gets an ItemInfo with result "Item
                        // unknown" and no AttachedItem.
                        if (variables[i] == null)
                        {
                            attachResults[i] = Tuple.Create<AttachedItem, string>(null, "Item unknown");
                            rav.ItemInfos.Add(new ItemInfo(qai.Varlist[i].ItemName, "Item unknown"));
                            continue;
                        }

                        var ai = new AttachedItem { Variable = variables[i] };
                        attachedItems.TryAdd(variables[i].Name, ai);
                        attachResults[i] = Tuple.Create(ai, "Ok");
                        newlyAttachedItems.Add(ai);
                        // The timestamp here is converted with a zero UTC difference, whereas
                        // AttachItemsAsync uses commandHandler.UtcDifference.
                        var utcDifference = TimeSpan.Zero;
                        var ii = new ItemInfo
                        {
                            Name = ai.Variable.Name,
                            Result = attachResults[i].Item2,
                            DisplayUnitClass = ai.Variable.DisplayUnitClass.ToCustomModel(),
                            ProcessUnitClass = ai.Variable.ProcessUnitClass.ToCustomModel(),
                            Properties = GetItemProperties(ai.Variable, variableInfos[i]),
                            TimeStamp = ai.Variable.TimeStamp.ToJavaScriptMilliseconds(utcDifference).ToString(),
                            Quality = ai.Variable.Quality.ToCustomModel()
                        };

                        // Any TimeStamp property is replaced by the JavaScript-millisecond string,
                        // so the property and ii.TimeStamp carry the same value.
                        if (ii.Properties.ContainsKey("TimeStamp"))
                        {
                            ii.Properties.Remove("TimeStamp");
                            ii.Properties.Add("TimeStamp", ii.TimeStamp);
                        }

                        rav.ItemInfos.Add(ii);
                    }
                }
                return Tuple.Create(rav, newlyAttachedItems);
            }
        }

        /// <summary>
        /// Attaches items one at a time through AttachItemAsync, fetching each variable info
        /// separately. A null Varlist gives an empty response. Items that were already attached are
        /// reported with that result but are left out of the returned list, so only newly created
        /// entries come back.
        /// </summary>
        public async Task<Tuple<RAttachItems, List<AttachedItem>>> AttachItemsAsync(QAttachItems qav)
        {
            using (DebugTrace.GetDurationTracker("WebGateway", WebGatewayTraceGroups.DEBUG, "Handler.AttachItemsAsync"))
            {
                var newlyAttachedItems = new List<AttachedItem>();
                var rav = new RAttachItems();

                if (qav.Varlist == null)
                {
                    return Tuple.Create(rav, newlyAttachedItems);
                }

                foreach (var attachInfo in qav.Varlist)
                {
                    var (attachedItem, result) = await AttachItemAsync(attachInfo).ConfigureAwait(false);

                    if (attachedItem != null)
                    {
                        // Compares against the exact text returned by AttachItemAsync for existing
                        // entries.
                        if (result != "Item already attached")
                        {
                            newlyAttachedItems.Add(attachedItem);
                        }

                        // The client's UTC difference is applied to the JavaScript-millisecond
                        // timestamp.
                        var utcDifference = commandHandler.UtcDifference;
                        // One manager round trip per item, on top of the one made in
                        // AttachItemAsync.
                        var variableInfo = await raldeRenClient.VariableManager.GetVariableInfoAsync(attachInfo.ItemName).ConfigureAwait(false);
                        var ii = new ItemInfo
                        {
                            Name = attachInfo.ItemName,
                            Result = result,
                            DisplayUnitClass = attachedItem.Variable.DisplayUnitClass.ToCustomModel(),
                            ProcessUnitClass = attachedItem.Variable.ProcessUnitClass.ToCustomModel(),
                            Properties = GetItemProperties(attachedItem.Variable, variableInfo),
                            TimeStamp = attachedItem.Variable.TimeStamp.ToJavaScriptMilliseconds(utcDifference).ToString(),
                            Quality = attachedItem.Variable.Quality.ToCustomModel()
                        };

                        if (ii.Properties.ContainsKey("TimeStamp"))
                        {
                            ii.Properties.Remove("TimeStamp");
                            ii.Properties.Add("TimeStamp", ii.TimeStamp);
                        }

                        rav.ItemInfos.Add(ii);
                    }
                    else
                    {
                        // Unknown items carry only their name and the result text.
                        rav.ItemInfos.Add(new ItemInfo(attachInfo.ItemName, result));
                    }
                }
                return Tuple.Create(rav, newlyAttachedItems);
            }
        }

        /// <summary>
        /// Hooks change notifications for items returned by an attach call. Per-variable Changed is
        /// used only for clients without the change-items command; unit class hooks are counted for
        /// all clients. Each call increments the counters, so registering the same item twice needs
        /// two detaches before the unit handler is unhooked.
        /// </summary>
        public void RegisterChangeEvents(List<AttachedItem> itemsToAttach)
        {
            foreach (var attachedItem in itemsToAttach)
            {
                var variable = attachedItem.Variable;

                if (!commandHandler.WebClientProtocolVersion.SupportsChangeItemsCommand())
                {
                    // Removing before adding keeps at most one subscription of this handler per
                    // variable, even if an item is registered again.
                    variable.Changed -= HandleVariableChanged;
                    variable.Changed += HandleVariableChanged;
                }

                if (variable.DisplayUnitClass != null)
                {
                    // Example: two variables sharing display unit class id 5 step the count 0 to
                    // 1, which hooks UnitChanged, then 1 to 2, which does nothing.
                    displayUnitClassSubscriberCounter.Increment(
                        variable.DisplayUnitClass.Id,
                        () => variable.DisplayUnitClass.UnitChanged += DisplayUnitClass_UnitChanged);
                }

                if (variable.ProcessUnitClass != null)
                {
                    processUnitClassSubscriberCounter.Increment(
                        variable.ProcessUnitClass.Id,
                        () => variable.ProcessUnitClass.UnitChanged += ProcessUnitClass_UnitChanged);
                }
            }
        }

        /// <summary>
        /// Detaches the listed names that are currently attached, unhooking their handlers and
        /// counters before asking the manager to detach them all in one call. Returns at once if
        /// the list or the variable manager is missing.
        /// </summary>
        public async Task DetachItemsAsync(QDetachItems qdi)
        {
            if (qdi?.ItemList == null || raldeRenClient?.VariableManager == null)
            {
                return;
            }

            // Intersect drops unknown names and duplicates, so each attached variable is processed
            // once.
            var slc = qdi.ItemList.Intersect(attachedItems.Keys);

            var toDetachVariables = new List<IVariable>();
            foreach (var item in slc)
            {
                if (attachedItems.TryGetValue(item, out AttachedItem ai))
                {
                    toDetachVariables.Add(ai.Variable);
                }
            }

            foreach (var variable in toDetachVariables)
            {
                if (variable != null)
                {
                    // Unhooked for every protocol; removing a handler that was never added has no
                    // effect on a standard event.
                    variable.Changed -= HandleVariableChanged;

                    if (variable.DisplayUnitClass != null)
                    {
                        // Mirrors RegisterChangeEvents: the handler is removed only when the count
                        // for this id drops from 1 to 0.
                        displayUnitClassSubscriberCounter.Decrement(
                            variable.DisplayUnitClass.Id,
                            () => variable.DisplayUnitClass.UnitChanged -= DisplayUnitClass_UnitChanged);
                    }

                    if (variable.ProcessUnitClass != null)
                    {
                        processUnitClassSubscriberCounter.Decrement(
                            variable.ProcessUnitClass.Id,
                            () => variable.ProcessUnitClass.UnitChanged -= ProcessUnitClass_UnitChanged);
                    }

                    // The entry is removed by the variable's own name, which is the key used when
                    // it was added.
                    attachedItems.TryRemove(variable.Name, out AttachedItem removedItem);
                }
            }

            // The manager is checked again before the await, as it was at entry.
            if (raldeRenClient?.VariableManager != null)
            {
                await raldeRenClient.VariableManager.DetachAsync(toDetachVariables).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Detaches every attached item; the keys are copied into a list first, so later removals
        /// do not affect the request.
        /// </summary>
        private async Task DetachAllItemsAsync()
        {
            var q = new QDetachItems { ItemList = attachedItems.Keys.ToList() };
            await DetachItemsAsync(q).ConfigureAwait(false);
        }

        /// <summary>
        /// Single-request form: wraps the request in an array and returns the only result.
        /// </summary>
        public async Task<RSetValues> SetValuesAsync(QSetValues q, bool raw)
        {
            var results = await SetValuesAsync(new[] { q }, raw).ConfigureAwait(false);
            return results.First();
        }

        // Gets all variable infos in one call instead of one call per variable, which keeps big set-value commands fast.
        public async Task<RSetValues[]> SetValuesAsync(QSetValues[] qs, bool raw)
        {
            // Flattens all requests into (RequestID, item) pairs in request order; every later
            // list is keyed by these pairs so results can be grouped back per request.
            var flatWriteInfos = qs.SelectMany(q => q.ItemValues.Select(iv => (RequestID: q.RequestID, VariableNameValue: iv))).ToArray();
            // Only whole-value writes (BitNumber below 0) need variable infos; bit writes skip the
            // lookup. Names are deduplicated so the batch call sees each once.
            var varsToSet = flatWriteInfos.Where(x => x.VariableNameValue.BitNumber < 0);
            var varInfos = await raldeRenClient.VariableManager.GetVariableInfosAsync(varsToSet.Select(x => x.VariableNameValue.Name).Distinct()).ConfigureAwait(false);
            // Null infos for unknown names are dropped, so a later lookup of such a name throws
            // KeyNotFoundException and becomes an error entry.
            var varInfosDict = varInfos.Where(x => x != null).ToDictionary(x => x.VariableFullName);

            var valuesToWrite = new List<(string ReqestID, string VariableName, object NewValue)>() { };
            var bitsToWrite = new List<(string ReqestID, string VariableName, int Bit, bool Value)>() { };
            // Collects conversion failures, with a null error code, here and the manager's results
            // after the writes, so each written item ends up with exactly one entry.
            var allErrorCodes = new List<(string RequestId, string VariableName, RemVariableErrorCode ErrorCode)>();

            foreach (var (requestId, varNameValue) in flatWriteInfos)
            {
                var newValue = commandHandler.Serializer.ToObjectArray(varNameValue.Value);
                // Bit writes turn the value into a bool through Int16: 1 or "1" gives true and 0
                // gives false, while text such as "on" raises FormatException and is recorded as a
                // failure. Only FormatException is caught here.
                if (varNameValue.BitNumber >= 0)
                {
                    try
                    {
                        var convertedIntValue = Convert.ToInt16(newValue); // Convert explicitly from int because it will throw other Exceptions for strings...
                        var convertedValue = Convert.ToBoolean(convertedIntValue);
                        bitsToWrite.Add((requestId, varNameValue.Name, varNameValue.BitNumber, convertedValue));
                    }
                    catch (FormatException)
                    {
                        allErrorCodes.Add((requestId, varNameValue.Name, null));
                        DebugTrace.WriteLine(DebugTraceLevel.Fatal, "WebGateway", WebGatewayTraceGroups.E_Controls,
                            $"Value with wrong format/type could not be set (value: {newValue}, type: {newValue?.GetType().Name})");
                    }
                }
                else
                {
                    try
                    {
                        // Array values are converted element by element to the variable's CLR
                        // element type; the dictionary lookup is what raises KeyNotFoundException
                        // for unknown names.
                        if (newValue is Array)
                        {
                            var variableClrType = varInfosDict[varNameValue.Name].DataType.ToClrType();
                            newValue = DataTypesConvert.ChangeType(newValue, variableClrType?.MakeArrayType());
                        }

                        // Unless raw is set, the value is converted back using the variable info
                        // and the variable's display and process unit classes before writing. This
                        // path also needs the variable info, so unknown names fail here even for
                        // scalar values.
                        if (!raw)
                        {
                            var proc = await raldeRenClient.VariableManager.GetProcessUnitClassAsync(varNameValue.Name).ConfigureAwait(false);
                            var disp = await raldeRenClient.VariableManager.GetDisplayUnitClassAsync(varNameValue.Name).ConfigureAwait(false);
                            newValue = VariableValueCalculations.ReverseCalculateValue(varInfosDict[varNameValue.Name], disp, proc, newValue);
                        }

                        valuesToWrite.Add((requestId, varNameValue.Name, newValue));
                    }
                    catch (FormatException)
                    {
                        allErrorCodes.Add((requestId, varNameValue.Name, null));
                        DebugTrace.WriteLine(DebugTraceLevel.Fatal, "WebGateway", WebGatewayTraceGroups.E_Controls,
                            $"At least one array element value has wrong type and could not be converted to variable element type!");
                    }
                    catch (KeyNotFoundException)
                    {
                        allErrorCodes.Add((requestId, varNameValue.Name, null));
                        DebugTrace.WriteLine(DebugTraceLevel.Fatal, "WebGateway", WebGatewayTraceGroups.E_Controls,
                            $"Variable '{varNameValue.Name}' is unknown and could not be set!");
                    }
                }
            }

            // Both batch calls are always made, even when one list is empty.
            var setRawValuesResult = await raldeRenClient.VariableManager.SetRawVariableValuesAsync(valuesToWrite.Select(x => (x.VariableName, x.NewValue)).ToArray()).ConfigureAwait(false);
            var setBitsResult = await raldeRenClient.VariableManager.SetVariableBitsAsync(bitsToWrite.Select(x => (x.VariableName, x.Bit, x.Value)).ToArray()).ConfigureAwait(false);

            // If the value write returns no result, one null code per value stands in, so the bit
            // codes that follow keep their positions.
            var errorCodes = (setRawValuesResult?.ErrorCodes ?? Enumerable.Repeat<RemVariableErrorCode>(null, valuesToWrite.Count))
                             .Concat(setBitsResult.ErrorCodes);

            // Pairs names with codes by position: value writes first, then bit writes, matching
            // the order of errorCodes. The pairing relies on the manager returning codes in input
            // order, and Zip stops at the shorter sequence.
            allErrorCodes.AddRange(valuesToWrite.Select(x => (x.ReqestID, x.VariableName))
                                  .Concat(bitsToWrite.Select(x => (x.ReqestID, x.VariableName)))
                                  .Zip(errorCodes, (tuple, errorCode) => (tuple.ReqestID, tuple.VariableName, errorCode)));

            // Groups the entries back onto their requests by RequestID; a request with no entries
            // gets an empty Results list, and requests that share an id each receive all entries
            // for that id.
            return qs.Select(q => new RSetValues() { RequestID = q.RequestID })
                     .GroupJoin(allErrorCodes,
                                r => r.RequestID,
                                e => e.RequestId,
                                (r, es) => {
                                    foreach (var (_, varName, errorCode) in es)
                                    {
                                        var ir = new ItemResult
                                        {
                                            Name = varName,
                                            Quality = new DataQuality(
                                                      errorCode != null ? errorCode.ErrorCode.ToWriteQuality() : Runtime.Quality.Good,
                                                      LimitQuality.Ok).ToCustomModel(),
                                        };

                                        if (commandHandler.WebClientProtocolVersion.SupportsNewGetSetValuesReturnValues())
                                        {
                                            // Newer clients get the enum member name of the code:
                                            // a code with numeric value -10 becomes
                                            // "NoWriteAccess", a value with no member is printed
                                            // as its number, and a missing code becomes "Error".
                                            ir.Result = errorCode == null ? VariableValueResult.Error.ToString() : ((VariableValueResult)errorCode.ErrorCode).ToString();
                                        }
                                        else
                                        {
                                            // Older clients get "Ok" only for a code equal to
                                            // Succeeded; anything else, including no code, gives
                                            // "Error".
                                            ir.Result = errorCode != null
                                                        && errorCode.ErrorCode == RemVariableValueErrorCode.Succeeded
                                                        ? "Ok"
                                                        : "Error";
                                        }

                                        r.Results.Add(ir);
                                    }

                                    return r;
                                }).ToArray();
        }

        /// <summary>
        /// Defaults to calculated (non-raw) values.
        /// </summary>
        public Task<RGetValues> GetValuesAsync(QGetValues qgv) => GetValuesAsync(qgv, false);

        /// <summary>
        /// Reads values for the listed names with batch calls for raw values, type infos and, when
        /// not raw, variable infos, all indexed like q.ItemList. Non-raw values are passed through
        /// the display unit class when there is one, with one extra call per item.
        /// </summary>
        public async Task<RGetValues> GetValuesAsync(QGetValues q, bool raw)
        {
            var rgv = raw ? new RGetRawValues() : new RGetValues();
            var variableNames = q.ItemList.ToArray();
            var readRawValues = await raldeRenClient.VariableManager.GetRawVariableValuesAsync(variableNames, true).ConfigureAwait(false);
            var typeInfos = await raldeRenClient.VariableManager.GetVariableTypeInfosAsync(variableNames).ConfigureAwait(false);
            var varInfos = raw ? null : await raldeRenClient.VariableManager.GetVariableInfosAsync(variableNames).ConfigureAwait(false);

            for (int i = 0; i < q.ItemList.Count; i++)
            {
                var name = q.ItemList[i];
                var ir = commandHandler.WebClientProtocolVersion.SupportsNewGetSetValuesReturnValues()
                       ? new ItemResultValue2()
                       : new ItemResultValue();

                ir.Name = name;
                // A null result array leaves every item without value, type or quality, and each
                // is reported as failed.
                var varValue = readRawValues?[i];

                if (varValue != null && varValue.ErrorCode == RemVariableValueErrorCode.Succeeded)
                {
                    var typeInfo = typeInfos[i];
                    // Raw mode reports Object for arrays and the raw type otherwise. Non-raw mode
                    // reports Double for a scalar with a display unit class, because the value is
                    // converted below; for example an Int16 variable with a unit class is reported
                    // as Double.
                    ir.TypeCode = raw
                                  ? (typeInfo?.IsArray == true
                                                ? TypeCode.Object.ToString()
                                                : typeInfo?.Type.ToString())
                                  : (varInfos[i]?.DisplayUnitClass != null && typeInfo?.IsArray != true
                                                ? TypeCode.Double.ToString()
                                                : (typeInfo?.IsArray == true
                                                                ? TypeCode.Object.ToString()
                                                                : typeInfo?.Type.ToString()));

                    if (commandHandler.WebClientProtocolVersion.SupportsNewGetSetValuesReturnValues())
                    {
                        ((ItemResultValue2)ir).Quality = new DataQuality(varValue.Quality).ToCustomModel();
                    }
                    else
                    {
                        ir.Quality = new DataQuality(varValue.Quality).Main.ToString();
                    }

                    // The timestamp is shifted by the client's UTC difference, as in change items.
                    ir.TimeStamp = varValue.Timestamp.ToJavaScriptMilliseconds(commandHandler.UtcDifference);

                    var val = varValue.Value;

                    if (!raw)
                    {
                        // Looked up by name for each item, after the batch reads.
                        var displayUnitClass = await raldeRenClient.VariableManager.GetDisplayUnitClassAsync(name).ConfigureAwait(false);
                        if (displayUnitClass != null)
                        {
                            val = displayUnitClass.CalculateValue(val, varInfos[i].DataType);
                        }
                    }

                    ir.Value = val;
                }

                // Newer clients get the code's enum name, or null when nothing was read; older
                // clients get "Ok" or "Error".
                if (commandHandler.WebClientProtocolVersion.SupportsNewGetSetValuesReturnValues())
                {
                    ir.Result = varValue != null ? ((VariableValueResult)varValue.ErrorCode).ToString() : null;
                }
                else
                {
                    ir.Result = (varValue != null && varValue.ErrorCode == RemVariableValueErrorCode.Succeeded) ? "Ok" : "Error";
                }

                rgv.Values.Add(ir);
            }

            return rgv;
        }

        /// <summary>
        /// Looks up a display unit class by name and returns it in the client model together with
        /// the requested name.
        /// </summary>
        public async Task<RGetUnitClass> GetUnitClassAsync(QGetUnitClass qguc)
        {
            var unitClass = await raldeRenClient.VariableManager.GetDisplayUnitClassByNameAsync(qguc.UnitClassName).ConfigureAwait(false);
            var rguc = new RGetUnitClass { UnitClassName = qguc.UnitClassName, UnitClass = unitClass.ToCustomModel() };
            return rguc;
        }

        /// <summary>
        /// One lookup per name, in sequence; the results keep the order of q.UnitClassNames.
        /// </summary>
        public async Task<RGetUnitClasses> GetUnitClassesAsync(QGetUnitClasses q)
        {
            var rguc = new RGetUnitClasses();
            foreach (var unitClassName in q.UnitClassNames)
            {
                var unitClass = await raldeRenClient.VariableManager.GetDisplayUnitClassByNameAsync(unitClassName).ConfigureAwait(false);
                rguc.UnitClassesWithNames.Add(new UnitClassWithName { UnitClassName = unitClassName, UnitClass = unitClass.ToCustomModel() });
            }

            return rguc;
        }

        /// <summary>
        /// Attaches one item. An existing entry is returned with "Item already attached", and an
        /// unknown name gives a null item with "Item unknown". A new entry is stored before the
        /// variable's own AttachAsync runs, so change handlers can already find it. An attach
        /// failure is only traced, and the result is still Ok.
        /// </summary>
        private async Task<Tuple<AttachedItem, string>> AttachItemAsync(AttachInfo attachInfo)
        {
            if (attachedItems.TryGetValue(attachInfo.ItemName, out AttachedItem ai))
            {
                return Tuple.Create(ai, "Item already attached");
            }

            var item = await raldeRenClient.VariableManager.GetVariableAsync(attachInfo.ItemName).ConfigureAwait(false);
            if (item == null)
            {
                return Tuple.Create<AttachedItem, string>(null, "Item unknown");
            }

            var aitem = new AttachedItem { Variable = item };
            // If another call added the same name first, the stored entry stays and this new item
            // is still returned.
            attachedItems.TryAdd(item.Name, aitem);

            bool success = await item.AttachAsync(true).ConfigureAwait(false);
            if (!success)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Info, "WebGateway", WebGatewayTraceGroups.E_Controls,
                    "could not attach variable '{0}'", item.Name);
            }

            return Tuple.Create(aitem, "Ok");
        }

        /// <summary>
        /// Builds the property bag sent with each attached item; every key is always present, and a
        /// missing variable info leaves the field and access-right values null.
        /// </summary>
        private Dictionary<string, object> GetItemProperties(IVariable item, RemVariableInfo variableInfo)
        {
            // For arrays both type codes are reported as Object; FieldSize and FieldOffset are the
            // first elements of the field lists.
            var properties = new Dictionary<string, object>
            {
                { "Name", item.Name },
                { "RawMinValue", item.RawMinValue },
                { "RawMaxValue", item.RawMaxValue },
                { "MinValue", item.MinValue },
                { "MaxValue", item.MaxValue },
                { "Quality", item.Quality?.ToString() },
                { "LocalizableText", item.LocalizableText },
                { "Text", item.Text },
                { "IsQualityGood", item.IsQualityGood.ToString() },
                { "IsNumeric", item.IsNumeric.ToString() },
                { "UseUnitConversion", item.UseUnitConversion.ToString() },
                { "UnitText", item.UnitText },
                { "CalculatedDecPoint", item.CalculatedDecPoint.ToString() },
                { "DecPoint", item.DecPoint.ToString() },
                { "Comment", item.Comment },
                { "RawTypeCode", item.IsArray ? TypeCode.Object.ToString() : item.RawTypeCode.ToString() },
                { "TypeCode",    item.IsArray ? TypeCode.Object.ToString() : item.TypeCode.ToString() },
                { "Value", item.Value },
                { "RawValue", item.RawValue },
                { "IsAttached", item.IsAttached.ToString() },
                { "MinValueVariableName", item.MinValueVariableName },
                { "MaxValueVariableName", item.MaxValueVariableName },
                { "IsClientInternal", item.IsClientInternal },
                { "FieldSize", variableInfo?.FieldSizes?.FirstOrDefault()},
                { "FieldOffset", variableInfo?.FieldOffsets?.FirstOrDefault()},
                { "FieldSizes", variableInfo?.FieldSizes},
                { "FieldOffsets", variableInfo?.FieldOffsets},
                { "AccessRight", variableInfo?.AccessRight.ToString()}
            };

            return properties;
        }

        /// <summary>
        /// Sends all given change items as one ChangeItems command, and sends nothing when there
        /// are none.
        /// </summary>
        private void SendChangeItemsBatch(IEnumerable<ChangeItem> changeItems)
        {
            var batchChangeItems = new ChangeItems();
            batchChangeItems.AddRange(changeItems);
            if (batchChangeItems.Count > 0)
            {
                commandHandler.SendCommand(batchChangeItems);
            }
        }

        /// <summary>
        /// Change path for clients with the change-items command: every change for an attached or
        /// attaching variable becomes a ChangeItem, and all of them are sent as one batch per
        /// event.
        /// </summary>
        private void HandleValuesChanged(object sender, ValuesChangedEventArgs e)
        {
            if (!commandHandler.WebClientProtocolVersion.SupportsChangeItemsCommand())
            {
                return;
            }

            var changeItems = new List<ChangeItem>();

            foreach (var variableChange in e.ValueChanges)
            {
                // An attaching variable has no entry yet, so its change is forwarded but not
                // remembered as its latest change.
                bool isAttachedVariable = attachedItems.TryGetValue(variableChange.VariableFullName, out AttachedItem attachedItem);
                bool isAttachingVariable = attachingVariableNames.Contains(variableChange.VariableFullName);

                if (isAttachedVariable || isAttachingVariable)
                {
                    // Values are the event's objects as they are, unlike BuildAndSendChangeItem,
                    // which sends strings.
                    ChangeItem changeItem = new ChangeItem
                    {
                        ChangeSource = variableChange.ChangeSource.ToString(),
                        Quality = new DataQuality(variableChange.Quality).ToCustomModel(),
                        Properties =
                        {
                            ["Name"] = variableChange.VariableFullName,
                            ["Value"] = variableChange.CalculatedValue,
                            ["Source"] = variableChange.ChangeSource.ToString(),
                            ["RawValue"] = variableChange.Value,
                            ["TimeStamp"] = variableChange.Timestamp.ToJavaScriptMilliseconds(commandHandler.UtcDifference),
                            ["PreviousRawValue"] = variableChange.PreviousValue,
                            ["PreviousValue"] = variableChange.PreviousCalculatedValue,
                        }
                    };

                    if (attachedItem != null)
                    {
                        attachedItem.LatestChangeItem = changeItem;
                    }

                    changeItems.Add(changeItem);
                }
            }

            SendChangeItemsBatch(changeItems);
        }

        /// <summary>
        /// Change path for older clients, hooked per variable in RegisterChangeEvents.
        /// </summary>
        private void HandleVariableChanged(object sender, VariableChangedEventArgs e)
        {
            if (e.Source == RemChangeSources.ClientVariableRefresh)
            {
                // do not distribute pure refresh events here because we do not know if value has
                // changed or only quality or timestamp...
                return;
            }

            BuildAndSendChangeItem((IVariable)sender, e);
        }

        /// <summary>
        /// Sends a change item for a variable only if it is still attached, with values, previous
        /// values and timestamp converted to strings, and records it as the latest change for
        /// resending after a suspend.
        /// </summary>
        private void BuildAndSendChangeItem(IVariable variable, VariableChangedEventArgs eventArgs)
        {
            if (!attachedItems.TryGetValue(variable.Name, out AttachedItem attachedItem))
            {
                return;
            }

            var changeItem = new ChangeItem
            {
                ChangeSource = eventArgs.Source.ToString(),
                Quality = eventArgs.Quality.ToCustomModel(),
                Properties =
                {
                    ["Name"] = variable.Name,
                    ["Value"] = variable.Value?.ToString(),
                    ["Source"] = eventArgs.Source.ToString(),
                    ["RawValue"] = variable.RawValue?.ToString(),
                    ["TimeStamp"] = variable.TimeStamp.ToJavaScriptMilliseconds(commandHandler.UtcDifference).ToString(),
                    ["PreviousRawValue"] = eventArgs.PreviousRawValue?.ToString(),
                    ["PreviousValue"] = eventArgs.PreviousValue?.ToString(),
                }
            };

            attachedItem.LatestChangeItem = changeItem;
            commandHandler.SendCommand(changeItem);
        }

        /// <summary>
        /// Both UnitChanged handlers share SendUnitChange and differ only in the unit class type
        /// label.
        /// </summary>
        private void DisplayUnitClass_UnitChanged(object sender, Unit currentUnit)
        {
            SendUnitChange(sender as IUnitClass, "Display");
        }

        private void ProcessUnitClass_UnitChanged(object sender, Unit currentUnit)
        {
            SendUnitChange(sender as IUnitClass, "Process");
        }

        /// <summary>
        /// Sends the unit class in the client model with its type label; a sender that is not an
        /// IUnitClass is ignored.
        /// </summary>
        private void SendUnitChange(IUnitClass unitClass, string unitClassType)
        {
            if (unitClass == null)
            {
                return;
            }

            var unitChange = new ChangeUnit
            {
                UnitClass = unitClass.ToCustomModel(),
                UnitClassType = unitClassType
            };

            commandHandler.SendCommand(unitChange);
        }

        /// <summary>
        /// Detaches all items synchronously by blocking on a thread-pool task; failures are traced,
        /// and the ValuesChanged handler is removed in every case.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Running the detach inside Task.Run means its continuations do not need the
                // calling thread while it blocks.
                Task.Run(() => DetachAllItemsAsync()).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Error, "WebGateway", WebGatewayTraceGroups.E_Controls,
                    "could not detach variables: {0}", ex.Message);
            }
            finally
            {
                if (raldeRenClient?.VariableManager != null)
                {
                    raldeRenClient.VariableManager.ValuesChanged -= HandleValuesChanged;
                }
            }
        }

        /// <summary>
        /// Per-key reference count that runs an action when a key goes from 0 to 1 and another when
        /// it goes from 1 to 0. The actions run inside the lock, so they are serialized with the
        /// counting.
        /// </summary>
        private class SubscriberCounter<TTargetKey>
        {
            private readonly Dictionary<TTargetKey, int> counts = new Dictionary<TTargetKey, int>();
            private readonly object lockObj = new object();

            public void Increment(TTargetKey key, Action onFirstAction)
            {
                lock (lockObj)
                {
                    // itemCount holds the count before this call, so the first-subscriber action
                    // runs for a new key and also for a key whose count had dropped back to 0.
                    int itemCount = 0;

                    if (counts.TryGetValue(key, out itemCount))
                    {
                        counts[key] = itemCount + 1;
                    }
                    else
                    {
                        counts.Add(key, 1);
                    }

                    if (itemCount == 0)
                    {
                        onFirstAction?.Invoke();
                    }
                }
            }

            /// <summary>
            /// An unknown key is ignored, the count never goes below 0, and entries that reach 0
            /// stay in the dictionary.
            /// </summary>
            public void Decrement(TTargetKey key, Action onLastAction)
            {
                lock (lockObj)
                {
                    if (counts.TryGetValue(key, out int itemCount))
                    {
                        if (itemCount > 0)
                        {
                            counts[key] = itemCount - 1;
                        }

                        // Example: counts 2 to 1 does nothing, 1 to 0 runs the last-subscriber
                        // action, and a further call at 0 changes nothing.
                        if (itemCount == 1)
                        {
                            onLastAction?.Invoke();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Thread-safe multiset of names whose membership lasts until the returned handle is
        /// disposed. Collection keeps duplicates and Remove takes out one occurrence, so a name
        /// added by two overlapping attach calls stays until both handles are disposed.
        /// </summary>
        private class TemporaryStringCollection
        {
            private readonly object lockObj = new object();
            private readonly Collection<string> strs = new Collection<string>();

            public IDisposable AddTemporarily(string[] items)
            {
                // Nothing is added for null or empty input, and no handle is returned.
                if (items == null || items.Length == 0)
                {
                    return null;
                }

                lock (lockObj)
                {
                    foreach (var item in items)
                    {
                        strs.Add(item);
                    }
                }

                // The handle removes exactly the items this call added.
                return new DisposableAction(() =>
                {
                    lock (lockObj)
                    {
                        foreach (var item in items)
                        {
                            strs.Remove(item);
                        }
                    }
                });
            }

            public bool Contains(string item)
            {
                lock (lockObj)
                {
                    return strs.Contains(item);
                }
            }

            /// <summary>
            /// Runs the given action on Dispose; a null action does nothing.
            /// </summary>
            private class DisposableAction : IDisposable
            {
                private readonly Action action;

                public DisposableAction(Action action)
                {
                    this.action = action;
                }

                public void Dispose()
                {
                    action?.Invoke();
                }
            }
        }

        /// <summary>
        /// Result names sent to newer clients; manager error codes are cast to this enum by numeric
        /// value, so a code with no member here is sent as its number.
        /// </summary>
        public enum VariableValueResult
        {
            /// <summary>
            /// Is succeeded
            /// </summary>
            Succeeded = 0,
            
            /// <summary>
            /// Is error
            /// </summary>
            Error = -1,
            
            /// <summary>
            /// Variable does not exist
            /// </summary>
            VariableDoesNotExist = -2,
            
            /// <summary>
            /// [Obsolete] Invalid handle
            /// </summary>
            [Obsolete]
            InvalidHandle = -3,
            
            /// <summary>
            /// [Obsolete] Not connected
            /// </summary>
            [Obsolete]
            NotConnected = -4,
            
            /// <summary>
            /// Communication failure
            /// </summary>
            CommFailure = -6,
            
            /// <summary>
            /// [Obsolete] General exception was thrown
            /// </summary>
            [Obsolete]
            Exception = -7,
            
            /// <summary>
            /// [Obsolete] Operation timeout
            /// </summary>
            [Obsolete]
            Timeout = -8,

            /// <summary>
            /// [Obsolete] Request error
            /// </summary>
            [Obsolete]
            RequestError = -9,

            /// <summary>
            /// Has not write access
            /// </summary>
            NoWriteAccess = -10,

            /// <summary>
            /// Has not read access
            /// </summary>
            NoReadAccess = -11,

            /// <summary>
            /// Type mismatch
            /// </summary>
            TypeMismatch = -12,

            /// <summary>
            /// Type overflow
            /// </summary>
            TypeOverflow = -13,
        }
    }
}
