using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace FAST.UI.LEM
{
    /// <summary>
    /// Implement a parameter value builder and create a LocalizableText
    /// </summary>
    public interface IParameterValueBuilder : IEnumerable<RemParameterValue>
    {
        /// <summary>
        /// Returns the number of parameters in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Adds a parameter value with the specified text key and value to the builder.
        /// </summary>
        void AddOrUpdate(RemParameterValue parameterValue);

        /// <summary>
        /// Builds the parameter set for a message text; adding an existing name replaces its value
        /// instead of adding a duplicate.
        /// </summary>
        Task AddOrUpdateLocalizableTextAsync(string name, LocalizableText value);

        Task AddOrUpdateLocalizableTextAsync(string name, RemLocalizableTextParameter value);

        void AddOrUpdateRange(IEnumerable<RemParameterValue> parameterValueList);

        Task AddOrUpdateValueAsync(string name, object value);

        Task AddOrUpdateValuesAsync(params (string name, object value)[] parameters);

        bool Contains(string key);

        /// <summary>
        /// Returns false when no parameter has this key, in the usual Try pattern.
        /// </summary>
        bool TryGetParameter(string key, out RemParameterValue value);

        Task<bool> TrySetLocalizableTextAsync(string name, LocalizableText localizableText);

        Task<bool> TrySetValueAsync(string name, object value);

        /// <summary>
        /// Refreshes the values of parameters that are already in the collection.
        /// </summary>
        Task UpdateValuesAsync();

        void Remove(string name);
    }
}
