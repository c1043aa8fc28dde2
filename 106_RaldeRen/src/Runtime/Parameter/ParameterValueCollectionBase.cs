/*
 * Keeps parameter values in a concurrent dictionary keyed by parameter name, with a generic value
 * type T and a localizable text type TL. The enumerable base only reads entries and sets values on
 * entries that already exist. The collection base can also create entries: it picks a fixed-value
 * or a localizable-text parameter and carries comment, index and storable flag over when one kind
 * replaces the other. Subclasses supply construction, type tests and the actual value setting
 * through abstract hooks. Extension methods map the ParameterConstants names PARAM1, PARAM2 and
 * TEXT onto these operations.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Language;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Parameter
{
    public abstract class ParameterValueEnumerableBase<T, TL> : System.Collections.Generic.IEnumerable<T>
    {
        /// <summary>
        /// Keys are parameter names, and the parallel tasks started by AddOrUpdateAsync all write
        /// into this one dictionary.
        /// </summary>
        protected readonly ConcurrentDictionary<string, T> ParameterValues = new ConcurrentDictionary<string, T>();

        public int Count => ParameterValues.Count;

        public bool Contains(string name)
        {
            return ParameterValues.ContainsKey(name);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates the dictionary's values in no guaranteed order, and the concurrent
            // dictionary's enumerator tolerates changes made during iteration.
            return ParameterValues.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool TryGetParameter(string name, out T value)
        {
            return ParameterValues.TryGetValue(name, out value);
        }

        public bool TryRemoveParameter(string name, out T value)
        {
            return ParameterValues.TryRemove(name, out value);
        }

        public async Task<bool> TrySetLocalizableTextAsync(string name, TL localizableText)
        {
            if (!VerifyData(localizableText))
            {
                return false;
            }

            // Only an existing entry is changed. A missing name gives false without calling the
            // hook; otherwise the hook's own result decides.
            return TryGetParameter(name, out var parameterValue) && await OnTrySetTextParameterAsync(parameterValue, localizableText).ConfigureAwait(false);
        }

        public async Task<bool> TrySetValueAsync(string name, object value)
        {
            return TryGetParameter(name, out var parameterValue) && await OnTrySetParameterValueAsync(parameterValue, value).ConfigureAwait(false);
        }

        protected abstract Task<bool> OnTrySetParameterValueAsync(T parameterValue, object value);

        protected abstract Task<bool> OnTrySetTextParameterAsync(T parameterValue, TL value);

        /// <summary>
        /// Hook that lets subclasses reject a text before any change is made; returning false makes
        /// the text setters do nothing.
        /// </summary>
        protected virtual bool VerifyData(TL localizableText)
        {
            return true;
        }
    }

    public abstract class ParameterValueCollectionBase<T, TL> : ParameterValueEnumerableBase<T, TL>
    {
        public void AddOrUpdate(T parameterValue)
        {
            if (!VerifyParameter(parameterValue))
            {
                return;
            }

            // The dictionary key is the name of the wrapped value, so adding a value whose name
            // already exists replaces that entry.
            var remParameterValue = GetRemParameterValue(parameterValue);
            // On replacement the new value's parameter inherits metadata from the old one. A
            // non-null old comment and a set old index override the new ones. Storable is copied
            // only when the old one is true, so an old true is kept but an old false never clears
            // a new true. Example: old true and new false gives true; old false and new true stays
            // true. The new object is the one changed, not the old.
            ParameterValues.AddOrUpdate(remParameterValue.Name, (string name) => parameterValue, (string name, T existingParameter) =>
            {
                var remParameter = remParameterValue.Parameter;
                var existingRemParameter = GetRemParameterValue(existingParameter).Parameter;

                if (remParameter != null && existingRemParameter != null)
                {
                    if (existingRemParameter.Comment != null)
                    {
                        remParameter.Comment = existingRemParameter.Comment;
                    }
                    if (existingRemParameter.Index.HasValue)
                    {
                        remParameter.Index = existingRemParameter.Index;
                    }
                    if (existingRemParameter.Storable)
                    {
                        remParameter.Storable = existingRemParameter.Storable;
                    }
                }

                return parameterValue;
            });
        }

        public Task AddOrUpdateAsync(params (string name, object value)[] parameters)
        {
            // Each tuple whose value is a TL goes to AddOrUpdateLocalizableTextAsync and any other
            // value goes to AddOrUpdateValueAsync. The query is deferred and Task.WhenAll
            // enumerates it, which starts all updates before any is awaited.
            var createValueTasks = from p in parameters
                                   let value = p.value is TL localizableText ? AddOrUpdateLocalizableTextAsync(p.name, localizableText) : AddOrUpdateValueAsync(p.name, p.value)
                                   select value;

            return Task.WhenAll(createValueTasks);
        }

        public async Task AddOrUpdateLocalizableTextAsync(string name, TL localizableText)
        {
            if (!VerifyData(localizableText))
            {
                return;
            }

            // The add factory creates a new storable text parameter. The update factory keeps an
            // entry that is already localizable text, so its metadata stays. Otherwise it swaps
            // the entry for a text parameter that copies Storable (true when there is no
            // parameter), Comment and Index. Under contention the dictionary may run a factory
            // more than once, and these factories only build objects.
            var ptv = ParameterValues.AddOrUpdate(name, (string pn) =>
            {
                var parameterValue = new RemLocalizableTextParameterValue()
                {
                    Parameter = new RemLocalizableTextParameter()
                    {
                        Name = pn,
                        Storable = true
                    }
                };
                return CreateLocalizableTextParameterValue(parameterValue);
            }, (string pn, T existingPv) =>
            {
                if (IsLocalizableTextParameterValue(existingPv))
                {
                    return existingPv;
                }

                var existingParameter = this.GetRemParameterValue(existingPv).Parameter;
                var parameterValue = new RemLocalizableTextParameterValue()
                {
                    Parameter = new RemLocalizableTextParameter()
                    {
                        Name = pn,
                        Storable = existingParameter?.Storable ?? true,
                        Comment = existingParameter?.Comment,
                        Index = existingParameter?.Index
                    }
                };
                return CreateLocalizableTextParameterValue(parameterValue);
            });

            // The text is then written into whichever entry ended up stored; whether that write
            // succeeds is not reported.
            if (ptv != null)
            {
                await OnTrySetTextParameterAsync(ptv, localizableText);
            }
        }

        public void AddOrUpdateRange(IEnumerable<T> parameterValueList)
        {
            // A null list is a no-op. Each item goes through AddOrUpdate, so a later item with a
            // repeated name replaces the earlier one while keeping its metadata.
            if (parameterValueList == null)
            {
                return;
            }
            foreach (var parameterValue in parameterValueList)
            {
                AddOrUpdate(parameterValue);
            }
        }

        public async Task AddOrUpdateTextAsync(string name, string text, params (string name, object value)[] parameters)
        {
            if (text == null)
            {
                return;
            }

            // The subclass decides whether the string is a localizable text; if it is not, the raw
            // string is stored as a plain value under the same name.
            var localizableText = await OnCreateText(text, parameters).ConfigureAwait(false);
            if (localizableText.success)
            {
                await AddOrUpdateLocalizableTextAsync(name, localizableText.value).ConfigureAwait(false);
            }
            else
            {
                await AddOrUpdateValueAsync(name, text).ConfigureAwait(false);
            }
        }

        public async Task AddOrUpdateValueAsync(string name, object value)
        {
            // Mirrors the text case: a missing name becomes a new storable fixed-value parameter,
            // and a writable existing entry is kept as is. A non-writable entry is replaced by a
            // fixed-value parameter that carries over Storable, Comment and Index.
            var ptv = ParameterValues.AddOrUpdate(name, (pn) =>
            {
                var parameterValue = new RemFixedValueParameterValue()
                {
                    Parameter = new RemFixedValueParameter()
                    {
                        Name = pn,
                        Storable = true
                    }
                };
                return CreateFixedValueParameterValue(parameterValue);
            }, (pn, existingPv) =>
            {
                if (IsWritableValueParameterValue(existingPv))
                {
                    return existingPv;
                }

                var existingParameter = this.GetRemParameterValue(existingPv).Parameter;
                var parameterValue = new RemFixedValueParameterValue()
                {
                    Parameter = new RemFixedValueParameter()
                    {
                        Name = pn,
                        Storable = existingParameter?.Storable ?? true,
                        Comment = existingParameter?.Comment,
                        Index = existingParameter?.Index
                    }
                };
                return CreateFixedValueParameterValue(parameterValue);
            });

            if (ptv != null)
            {
                // The value is written into the settled entry, and the hook's boolean result is
                // dropped.
                await OnTrySetParameterValueAsync(ptv, value).ConfigureAwait(false);
            }            
        }

        public async Task<bool> TrySetTextAsync(string name, string text, params (string name, object value)[] parameters)
        {
            // Unlike AddOrUpdateTextAsync, this never creates an entry: both branches only set an
            // existing one and return false when the name is missing.
            var localizableText = await OnCreateText(text, parameters).ConfigureAwait(false);
            return localizableText.success ? await TrySetLocalizableTextAsync(name, localizableText.value).ConfigureAwait(false) : await TrySetValueAsync(name, text).ConfigureAwait(false);
        }


        protected abstract T CreateFixedValueParameterValue(RemFixedValueParameterValue parameterValue);

        protected abstract T CreateLocalizableTextParameterValue(RemLocalizableTextParameterValue parameterValue);

        /// <summary>
        /// Returns success false when the string cannot become a TL, and the caller then treats the
        /// string as a plain value.
        /// </summary>
        protected abstract Task<(bool success, TL value)> OnCreateText(string localizableText, (string name, object value)[] parameters);

        /// <summary>
        /// Gives the RemParameterValue view of T, whose name and parameter metadata the base class
        /// reads and merges.
        /// </summary>
        protected abstract RemParameterValue GetRemParameterValue(T parameterValue);

        protected abstract bool IsLocalizableTextParameterValue(T parameterValue);

        protected abstract bool IsWritableValueParameterValue(T parameterValue);

        /// <summary>
        /// Hook that rejects a value before AddOrUpdate stores it; a false result skips the value
        /// silently.
        /// </summary>
        protected virtual bool VerifyParameter(T parameterValue)
        {
            return true;
        }
    }



    public static class RemParameterValueCollectionExtensions
    {
        public static RemParameterValue GetParam1(this RemParameterValueCollection parameterValueCollection)
        {
            // Null when the collection has no PARAM1 entry.
            return parameterValueCollection.TryGetParameter(ParameterConstants.PARAM1, out var parameterValue) ? parameterValue : null;
        }

        public static string GetParam1Value(this RemParameterValueCollection parameterValueCollection)
        {
            var param1ParameterValue = parameterValueCollection.GetParam1();
            // Any value type is turned into text with ToString; a missing entry or a null value
            // gives null.
            return param1ParameterValue?.GetValue()?.ToString();
        }

        public static RemFixedValueParameterValue GetParam2(this RemParameterValueCollection parameterValueCollection)
        {
            // An existing PARAM2 entry of any other value type is treated as absent.
            return parameterValueCollection.TryGetParameter(ParameterConstants.PARAM2, out var parameterValue) ? parameterValue as RemFixedValueParameterValue : null;
        }

        public static int GetParam2Value(this RemParameterValueCollection parameterValueCollection)
        {
            // Only a boxed int yields a number. A null collection, a missing entry or any other
            // value type gives 0, which SetParam2ValueAsync treats as removal.
            return (parameterValueCollection?.GetParam2()?.Value as int?) ?? 0; 
        }

        public static RemParameterValue GetTextParameter(this RemParameterValueCollection parameterValueCollection)
        {
            return parameterValueCollection.TryGetParameter(ParameterConstants.TEXT, out var parameterValue) ? parameterValue : null;
        }

        public static string GetTextParameterValue(this RemParameterValueCollection parameterValueCollection)
        {
            var textParameterValue = parameterValueCollection.GetTextParameter();
            return textParameterValue?.GetValue()?.ToString();
        }

        public static Task SetParam1ValueAsync(this RemParameterValueCollection parameterValueCollection, LocalizableText text)
        {
            return parameterValueCollection.AddOrUpdateLocalizableTextAsync(ParameterConstants.PARAM1, text);
        }

        public static Task SetParam1ValueAsync(this RemParameterValueCollection parameterValueCollection, string parameter1, params (string name, object value)[] parameters)
        {
            // A null or empty string removes PARAM1 rather than storing an empty value.
            if (string.IsNullOrEmpty(parameter1))
            {
                parameterValueCollection.TryRemoveParameter(ParameterConstants.PARAM1, out _);
                return Task.CompletedTask;
            }

            // The string becomes a localizable text when the subclass accepts it, and a plain
            // value otherwise.
            return parameterValueCollection.AddOrUpdateTextAsync(ParameterConstants.PARAM1, parameter1, parameters);
        }

        public static async Task SetParam2ValueAsync(this RemParameterValueCollection parameterValueCollection, int parameter2)
        {
            // Zero removes PARAM2, matching the way GetParam2Value reads a missing entry as 0.
            if (parameter2 == 0)
            {
                parameterValueCollection.TryRemoveParameter(ParameterConstants.PARAM2, out _);
                return;
            }

            await parameterValueCollection.AddOrUpdateValueAsync(ParameterConstants.PARAM2, parameter2).ConfigureAwait(false);
        }

        public static Task SetTextParameterValueAsync(this RemParameterValueCollection parameterValueCollection, LocalizableText text)
        {
            return parameterValueCollection.AddOrUpdateLocalizableTextAsync(ParameterConstants.TEXT, text);
        }

        public static Task SetTextParameterValueAsync(this RemParameterValueCollection parameterValueCollection, string text, params (string name, object value)[] values)
        {
            return parameterValueCollection.AddOrUpdateTextAsync(ParameterConstants.TEXT, text, values);
        }

        public static Task SetSystemTimeParameterValues(this RemParameterValueCollection parameterValueCollection, DateTime timestamp)
        {
            // Fills only system time parameters that still have no value, so a timestamp set
            // earlier is kept. The work is synchronous and the returned task is already complete.
            foreach (var parameterValue in parameterValueCollection)
            {
                if (parameterValue.Parameter is RemSystemTimeParameter && parameterValue.GetValue() == null)
                {
                    parameterValue.SetValue(timestamp);
                }
            }
            return Task.CompletedTask;
        }
    }
}
