/*
 * Turns trees of RemParameterValue into flat sequences of database entries and rebuilds such trees
 * from flat rows. ToDbParameterDefinitions walks a tree and yields one definition per node,
 * recording its depth and its parent's checksum. ToDbParameterValues walks the same tree again and
 * pairs each value with the definition at the same depth, parent checksum, name and index. Object
 * values and texts go through AddOnce into shared lists, so equal values are stored once. In both
 * walks, a list of cast actions is tried in order and the first type that matches fills the entry.
 */
using RaldeRen.RemoteService;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.SqlFileStorage.Extensions
{
    public static class ParameterEntryExtensions
    {
        /// <summary>
        /// Groups values by historical id: the list for an id is created and registered on first
        /// use, and later calls append to it.
        /// </summary>
        public static void Add(this Dictionary<int, List<RemLocalizedTextParameterValue>> dict, int historicalId, RemLocalizedTextParameterValue storedParameterVal)
        {
            List<RemLocalizedTextParameterValue> paramList = null;
            if (dict.ContainsKey(historicalId))
            {
                paramList = dict[historicalId];
            }
            else
            {
                paramList = new List<RemLocalizedTextParameterValue>();
                dict.Add(historicalId, paramList);
            }
            paramList.Add(storedParameterVal);
        }

        /// <summary>
        /// Same grouping as the overload above, for (value, id, parent) tuples that
        /// BuildHierarchicalParameterValues consumes.
        /// </summary>
        public static void Add(this Dictionary<int, List<(RemParameterValue, int, int)>> dict, int historicalId, (RemParameterValue, int, int) storedParameterVal)
        {
            List<(RemParameterValue, int, int)> paramList = null;
            if (dict.ContainsKey(historicalId))
            {
                paramList = dict[historicalId];
            }
            else
            {
                paramList = new List<(RemParameterValue, int, int)>();
                dict.Add(historicalId, paramList);
            }
            paramList.Add(storedParameterVal);
        }

        /// <summary>
        /// Rebuilds the tree from flat tuples: it takes the rows whose parent equals parentId, and
        /// for each localizable text value it recursively attaches the rows whose parent is that
        /// row's id. For example, (A,1,-1), (B,2,1) and (C,3,1) return [A] with A.ParameterValues =
        /// [B, C]. Children of any other value type are not attached, and a cycle in the parent
        /// links would recurse without end.
        /// </summary>
        public static RemParameterValue[] BuildHierarchicalParameterValues(this List<(RemParameterValue paramValue, int id, int parent)> paramGroupList, int parentId = -1)
        {
            return paramGroupList.Where(p => p.parent == parentId).Select(pv =>
            {
                var localizableText = pv.paramValue as RemLocalizableTextParameterValue;
                if (localizableText != null)
                {
                    localizableText.ParameterValues = BuildHierarchicalParameterValues(paramGroupList, pv.id).ToArray();
                }
                return pv.paramValue;
            }).ToArray();
        }

        /// <summary>
        /// Lets cast actions for different interface types sit in one array and be tried in turn.
        /// </summary>
        internal interface IParameterCopy
        {
            bool CanCopyData(IParameter parameter, ParameterDefinitionEntry parameterEntry);
        }

        /// <summary>
        /// Wraps one typed callback, either a predicate or an action, and runs it only when the
        /// parameter casts to TParam.
        /// </summary>
        internal class GenericCastManager<TParam, TParamBase, TEntry> where TParam : class, TParamBase
        {
            private Action<TParam> invokeCopyData;
            private Func<TParam, bool> invokeCanCopyData;

            public GenericCastManager(Func<TParam, bool> canCopyWithCast)
            {
                invokeCanCopyData = canCopyWithCast;
            }

            public GenericCastManager(Action<TParam> callCopyWithCast)
            {
                invokeCopyData = callCopyWithCast;
            }

            public bool CanCopyData(TParamBase parameter, TEntry parameterEntry)
            {
                var f = parameter as TParam;
                // A failed cast, a missing callback or a null entry all report false without
                // touching the entry.
                if (f == null || (invokeCanCopyData == null && invokeCopyData == null) || parameterEntry == null)
                    return false;
                // The hook runs before the callback and also when a predicate later returns false,
                // so changes made by the hook stay on the entry.
                OnCopyData(f, parameterEntry);
                // With a predicate its result decides; with an action the action runs and the
                // match always counts as successful.
                if (invokeCanCopyData != null)
                {
                    return invokeCanCopyData(f);
                }
                else
                {
                    invokeCopyData(f);
                    return true;
                }
            }

            /// <summary>
            /// No-op by default; subclasses override it to stamp data common to every cast.
            /// </summary>
            public virtual void OnCopyData(TParam parameter, TEntry parameterEntry)
            { }
        }

        internal class ParameterCastAction<T> : GenericCastManager<T, IParameter, ParameterDefinitionEntry>, IParameterCopy
            where T : class, IParameter
        {
            public ParameterCastAction(Action<T> callCopyWithCast)
                : base(callCopyWithCast)
            { }

            /// <summary>
            /// Records which interface matched, for example "IVariableParameter", in the definition
            /// entry.
            /// </summary>
            public override void OnCopyData(T parameter, ParameterDefinitionEntry parameterEntry)
            {
                parameterEntry.ParameterTypeName = typeof(T).Name;
            }
        }

        /// <summary>
        /// Converts a RemParameterValue to a list of parameter definitions - fixed, unit, or variable
        /// </summary>
        public static IEnumerable<ParameterDefinitionEntry> ToDbParameterDefinitions(this RemParameterValue parameterValue, IList<ObjectValueEntry> objectValueEntries, ParameterDefinitionEntry parent = null, int deeps = 1)
        {
            // A null value yields an empty sequence.
            if (parameterValue == null)
            {
                yield break;
            }

            IParameter parameter = parameterValue.Parameter;
            var storedParameterValue = parameterValue as RemLocalizedTextParameterValue;
            // Top-level definitions get ParentChecksum 0, which ToDbParameterValues expects for
            // values without a parent.
            var paramDefinition = new ParameterDefinitionEntry
            {
                Name = parameter.Name,
                PIndex = parameter.Index,
                SystemLocalizedName = storedParameterValue?.LocalizedName,
                LocalizableName = parameter.LocalizableName,
                Deeps = deeps,
                ParentChecksum = parent?.Checksum ?? 0
            };

            // Only the first action whose cast succeeds runs. A parameter that implements both
            // ILocalizableValueParameter and IFixedValueParameter therefore gets only
            // ValueSourceKey, never a fixed value.
            IParameterCopy[] paramCopies = new IParameterCopy[]
            {
                new ParameterCastAction<ILocalizableValueParameter>(castedParam => // Special handling for this candidate
                {
                    paramDefinition.ValueSourceKey = castedParam.ValueKey;
                }),
                new ParameterCastAction<IFixedValueParameter>(castedParam =>
                {
                    paramDefinition.TypeName = castedParam.TypeName;
                    // A null fixed value converts to null, and AddOnce returns default for it, so
                    // SystemLocalizedValue stays null. A value equal to one already in the list
                    // reuses that stored entry.
                    paramDefinition.SystemLocalizedValue = objectValueEntries.AddOnce(castedParam.Value.ToObjectValue());
                }),
                new ParameterCastAction<IVariableParameter>(castedParam =>
                {
                    paramDefinition.AvoidCache = castedParam.AvoidCache;
                    paramDefinition.ValueSourceKey = castedParam.VariableName;
                    paramDefinition.UseUnitConversion = castedParam.UseUnitConversion;
                }),
                new ParameterCastAction<ILocalizableEnumerationParameter>(castedParam =>
                {
                    paramDefinition.AvoidCache = castedParam.AvoidCache;
                    paramDefinition.ValueSourceKey = castedParam.VariableName;
                    paramDefinition.TextGroupFullName = castedParam.TextGroupFullName;
                    paramDefinition.UseUnitConversion = castedParam.UseUnitConversion;
                }),
                new ParameterCastAction<ISystemTimeParameter>(castedParam =>
                {
                    paramDefinition.UTC = castedParam.UTC;
                }),
                new ParameterCastAction<IVariableTextParameter>(castedParam =>
                {
                    paramDefinition.ValueSourceKey = castedParam.VariableName;
                }),
                new ParameterCastAction<ILocalizableTextParameter>(castedParam =>
                {
                    paramDefinition.ValueSourceKey = castedParam.LocalizableText;
                })
            };
            bool castSuccessful = false;
            foreach (var paramCopy in paramCopies)
            {
                castSuccessful = paramCopy.CanCopyData(parameter, paramDefinition);
                if (castSuccessful)
                {
                    break;
                }
            }
            // A parameter whose type matches no action yields nothing, and its children are never
            // visited.
            if (!castSuccessful)
            {
                yield break;
            }

            // The checksum is computed after all fields are set and before any child reads it as
            // ParentChecksum.
            paramDefinition.UpdateChecksum();
            yield return paramDefinition;

            // For a localized text wrapper, the children come from the wrapped value and not from
            // the wrapper.
            if (storedParameterValue != null)
            {
                parameterValue = storedParameterValue.ParameterValue;
            }
            if (parameterValue is RemLocalizableTextParameterValue localizableAndValueProvider
                    && localizableAndValueProvider.ParameterValues != null)
            {
                // Each child is converted with this definition as parent; the depth argument comes
                // from incrementing the shared deeps counter, the same pattern ToDbParameterValues
                // uses, so stored depths line up between the two walks.
                foreach (var paramDef in localizableAndValueProvider.ParameterValues.SelectMany(pv => ToDbParameterDefinitions(pv, objectValueEntries, paramDefinition, ++deeps)))
                { yield return paramDef; }
            }
        }

        /// <summary>
        /// Has no OnCopyData override, so a match only casts and runs the action.
        /// </summary>
        internal class ParameterValueCastAction<T> : GenericCastManager<T, RemParameterValue, ParameterValueEntry>, IParameterValueCopy
            where T : RemParameterValue
        {
            public ParameterValueCastAction(Action<T> callCopyWithCast)
                : base(callCopyWithCast)
            { }
        }

        internal interface IParameterValueCopy
        {
            bool CanCopyData(RemParameterValue parameter, ParameterValueEntry parameterEntry);
        }

        /// <summary>
        /// Converts a RemParameterValue to a list of parameter values - fixed, unit, or variable
        /// </summary>
        public static IEnumerable<ParameterValueEntry> ToDbParameterValues(this RemParameterValue parameterValue, IList<ObjectValueEntry> objectValueEntries, IList<TextTableEntry> textTableEntries, ParameterDefinitionEntry[] parameterDefinitionEntries, ParameterValueEntry parent = null, int deeps = 1)
        {
            // A null value yields an empty sequence.
            if (parameterValue == null)
            {
                yield break;
            }

            var parameter = parameterValue.Parameter;
            var storedParameterValue = parameterValue as RemLocalizedTextParameterValue;
            // Finds the definition made for this node: same depth, same parent definition checksum
            // (0 at top level), the same non-null name, and equal indices where both sides have
            // one. For example, a top-level "Speed" with no index matches the depth 1, checksum 0
            // "Speed" definition whatever its PIndex. No match leaves ParameterDefinition null,
            // and more than one match makes SingleOrDefault throw.
            var paramDefinitionEntry = parameterDefinitionEntries.Where(paramEntry => deeps == paramEntry.Deeps
                    && paramEntry.ParentChecksum == (parent?.ParameterDefinition.Checksum ?? 0)
                    && parameter.Name != null && paramEntry.Name == parameter.Name
                    // index must match where both are given
                    && (!parameter.Index.HasValue || !paramEntry.PIndex.HasValue || paramEntry.PIndex.Value == parameter.Index.Value)).SingleOrDefault();
            var paramValueEntry = new ParameterValueEntry
            {
                ParameterDefinition = paramDefinitionEntry,
                Parent = parent
            };
            // The wrapper's localized name and text are added once to the shared text list; the
            // wrapped value is what the cast actions below then see.
            if (storedParameterValue != null)
            {
                parameterValue = storedParameterValue.ParameterValue;
                if (!string.IsNullOrEmpty(storedParameterValue.LocalizedName))
                {
                    paramValueEntry.LocalizedName = textTableEntries.AddOnce(storedParameterValue.LocalizedName);
                }
                if (!string.IsNullOrEmpty(storedParameterValue.LocalizedText))
                {
                    paramValueEntry.LocalizedText = textTableEntries.AddOnce(storedParameterValue.LocalizedText);
                }
            }
            // The first matching action wins, so a value of several listed types gets only the
            // first one's fields.
            IParameterValueCopy[] paramValueCopies = new IParameterValueCopy[]
            {
                // Localized value parameter must be the first because it inherits from a fixed value parameter
                new ParameterValueCastAction<RemLocalizedValueParameterValue>(castedParam =>
                {
                    paramValueEntry.Value = objectValueEntries.AddOnce(castedParam.Value.ToObjectValue());
                    paramValueEntry.TypeName = castedParam.TypeName;
                    paramValueEntry.Language = castedParam.Language;
                }),
                new ParameterValueCastAction<RemFixedValueParameterValue>(castedParam =>
                {
                    paramValueEntry.Value = objectValueEntries.AddOnce(castedParam.Value.ToObjectValue());
                    paramValueEntry.TypeName = castedParam.TypeName;
                    paramValueEntry.Quality = (short)castedParam.Quality;
                    // Quality is narrowed to short and the timestamp is stored as ticks.
                    paramValueEntry.Timestamp = castedParam.Timestamp.Ticks;
                }),
                new ParameterValueCastAction<RemUnitVariableParameterValue>(castedParam =>
                {
                    paramValueEntry.Value = objectValueEntries.AddOnce(castedParam.Value.ToObjectValue());
                    paramValueEntry.LocalizableTextKey = castedParam.UnitText;
                    paramValueEntry.Quality = (short)castedParam.Quality;
                    paramValueEntry.Timestamp = castedParam.Timestamp.Ticks;
                }),
                new ParameterValueCastAction<RemValueParameterValue>(castedParam =>
                {
                    paramValueEntry.Value = objectValueEntries.AddOnce(castedParam.Value.ToObjectValue());
                    paramValueEntry.Quality = (short)castedParam.Quality;
                    paramValueEntry.Timestamp = castedParam.Timestamp.Ticks;
                }),
                new ParameterValueCastAction<RemLocalizableTextParameterValue>(castedParam =>
                {
                    // The key is expanded into a full text key in the UserExpression text group.
                    paramValueEntry.LocalizableTextKey = TextGroupConverter.GetFullTextKey(castedParam.LocalizableText, TextGroupTypes.UserExpression);
                })
            };

            bool castSuccessful = false;
            foreach (var paramValueCopy in paramValueCopies)
            {
                castSuccessful = paramValueCopy.CanCopyData(parameterValue, paramValueEntry);
                if (castSuccessful)
                {
                    break;
                }
            }
            // A value whose type matches no action yields nothing, and its children are skipped.
            if (!castSuccessful)
            {
                yield break;
            }

            // The parent is yielded before its children and passed to them as Parent, so every
            // child's parent entry precedes it in the sequence.
            yield return paramValueEntry;
            if (parameterValue is RemLocalizableTextParameterValue localizableAndValueProvider
                    && localizableAndValueProvider.ParameterValues != null)
            {
                // Children use the same deeps increment pattern as ToDbParameterDefinitions, which
                // keeps the depth lookup above matching.
                foreach (var paramValue in localizableAndValueProvider.ParameterValues.SelectMany(pv => ToDbParameterValues(pv, objectValueEntries, textTableEntries, parameterDefinitionEntries, paramValueEntry, ++deeps)))
                { yield return paramValue; }
            }
        }
    }
}
