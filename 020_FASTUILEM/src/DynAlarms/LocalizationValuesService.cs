/*
 * Adapts the RaldeRen language server, variable server and variable connection manager to
 * ILocalizationValuesService, so callers can fetch localized texts, variable names, live variable
 * values and unit-converted values. TryCreate or TryInitialize must succeed before most members
 * are used, because they dereference the service references fetched there. The defaultLcid
 * captured during initialization backs lcid 0 in GetFormatProvider and the parameter lookup in
 * GetTextParameterValuesAsync. Most members wrap synchronous server calls in completed tasks,
 * while GetLocalizedValueAsync runs its lookup on the thread pool.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.VariableServer;

namespace FAST.UI.LEM.DynAlarms
{
    /// <summary>
    /// Provides access to texts, variable names and values with unit for display
    /// </summary>
    public class LocalizationValuesService : ILocalizationValuesService
    {
        private ILanguageServer languageServer;

        private IVariableServer variableServer;

        private IVariableConnectionManager variableConnectionManager;

        // saves der default Value from "HostLCID"-Property of RaldeRen
        private int defaultLcid;

        /// <summary>
        /// For use from interface IRaldeRenLibraryService
        /// </summary>
        public LocalizationValuesService()
        {
        }

        /// <summary>
        /// Fetches all three services and returns false as soon as one is missing, which can leave
        /// some fields assigned and others null, so a failed instance must not be used. Each call
        /// overwrites the fields.
        /// </summary>
        public bool TryInitialize(IObjectService objectService)
        {
            languageServer = objectService.GetObject<ILanguageServer>();
            variableServer = objectService.GetObject<IVariableServer>();
            variableConnectionManager = objectService.GetObject<IVariableConnectionManager>();

            if (languageServer == null || variableServer == null)
                return false;

            if (variableConnectionManager == null)
                return false;

            defaultLcid = languageServer?.SystemLcid ?? 0;

            return true;
        }

        public Task<string> GetLocalizedFormatAsync(int lcid, string textKey)
        {
            return languageServer.GetLocalizedFormatAsync(lcid, textKey);
        }

        public Task<object> GetLocalizedValueAsync(int lcid, string valueKey)
        {
            // Returns the first localized value, or null when the array is empty; the cast to
            // object[] happens inside the task, so a mismatch faults the task instead of throwing
            // here.
            return Task.Run(() => ((object[])languageServer.GetLocalizedValues(lcid, valueKey)).FirstOrDefault());
        }

        public Task<TextSegment[]> GetLocalizedTextFragmentsAsync(int lcid, string textKey)
        {
            return languageServer.GetLocalizedTextFragmentsAsync(lcid, textKey);
        }

        public async Task<RemVariableValue> GetVariableValueAsync(string variableName, bool avoidCache)
        {
            try
            {
                // Any exception from the connection manager is caught below and turned into a
                // value carrying only the error code, so callers get a result and never a faulted
                // task. Quality is narrowed to ushort.
                var result = await variableConnectionManager.GetVariableValueAsync(variableName, avoidCache).ConfigureAwait(false);

                return new RemVariableValue()
                {
                    Value = result.Value,
                    ErrorCode = RemVariableValueErrorCode.NotInitialized,
                    Quality = (ushort)result.Quality,
                    Timestamp = result.Timestamp,
                };
            }
            catch
            {
                return new RemVariableValue()
                {
                    ErrorCode = RemVariableValueErrorCode.NotInitialized
                };
            }
        }

        public Task<string> GetLocalizableVariableNameAsync(string variableName)
        {
            // Only the first handle matching the name is used, and a default handle counts as not
            // found.
            var variableHandle = variableServer.GetVariableHandles(variableName).FirstOrDefault();

            if (variableHandle != default)
            {
                return Task.FromResult(variableServer.GetLocalizableVariableName(variableHandle));
            }

            // Returns a task holding null when the name was not found.
            return Task.FromResult<string>(null);
        }

        public Task<UnitValue> CalculateUnitValueAsync(int lcid, string variableName, object value)
        {
            var unitClass = variableServer.GetDisplayUnitClass(variableName);

            // The unit depends on the requested lcid, so the same variable can give a different
            // unit text and scale per language.
            var unit = variableServer.GetUnit(unitClass.ID, lcid);

            // A null value is treated as zero, so ConvertedValue becomes the offset alone and
            // RawValue reports 0.0f.
            if (value == null)
                value = 0.0f;

            // The points (X1,Y1) and (X2,Y2) define a straight line: slope = (Y2-Y1)/(X2-X1) and
            // offset = Y1 - slope*X1. For example, X1=0, X2=100, Y1=32 and Y2=232 give slope 2 and
            // offset 32, so a raw 10 becomes 52. When X1 equals X2, the slope falls back to 1.
            var unitDiffVariableValue = (unit.X2 - unit.X1);

            var steigung = (unitDiffVariableValue == 0) ? 1.0d : (unit.Y2 - unit.Y1) / unitDiffVariableValue;

            var summand = unit.Y1 - steigung * unit.X1;

            var dblValue = Convert.ToDouble(value);

            var convertedValue = new UnitValue()
            {
                ConvertedValue = (dblValue * steigung) + summand,
                RawValue = value,
                UnitText = unit.UnitText
            };

            return Task.FromResult(convertedValue);
        }

        public async Task<RemParameterValue[]> GetTextParameterValuesAsync(string textKey)
        {
            // Ask Text server for all parameters used in the given text
            var parameters = languageServer.GetParameters(textKey);

            // create a ParameterValueCollection from all text parameters
            var values = await parameters.ToParameterValueCollectionAsync(null, this, defaultLcid).ConfigureAwait(false);

            return values.ToArray();
        }


        #region Not Implemented Members

        public bool ForceUseUnitOnVariableParameter => false;

        public int ValidateLcid(int lcid)
        {
            return lcid;
        }

        public IFormatProvider GetFormatProvider(int lcid)
        {
            // An lcid of 0 falls back to the system LCID captured at initialization.
            int cultureId = lcid == 0 ? defaultLcid : lcid;

            return RaldeRenCultureInfo.GetCultureInfo(cultureId);
        }

        public Task<string> GetLocalizableKeyFromHierarchicalKeyAsync(string hierarchicalKey)
        {
            // Yields null when the key maps to no localizable key.
            return Task.FromResult(languageServer.GetLocalizableFromKeysObjectKeys(hierarchicalKey).FirstOrDefault());
        }
        #endregion
        /// <summary>
        /// Hands out the instance only when initialization succeeded; otherwise the out value is
        /// null.
        /// </summary>
        public static bool TryCreate(IObjectService objectService, out ILocalizationValuesService localizationValuesService)
        {
            var test = new LocalizationValuesService();

            if (!test.TryInitialize(objectService))
            {
                localizationValuesService = null;
                return false;
            }

            localizationValuesService = test;
            return true;
        }
    }
}
