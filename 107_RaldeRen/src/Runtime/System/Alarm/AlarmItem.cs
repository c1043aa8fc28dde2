/*
 * AlarmItem wraps one of three kinds of remote alarm and can only be created through async
 * factories, which build the base object and then run LanguageChangedAsync so the item has
 * localized text before any caller sees it. LanguageChangedAsync builds the formattable parameter
 * collection once, moves it to the client's current language, and then sets Text from a TEXT
 * parameter or from a server text skeleton. Clear asks the client's alarm manager to clear the
 * alarm by its ID.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Parameter;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System.Language;
using RaldeRen.Runtime.System.SymbolTable;


namespace RaldeRen.Runtime.System.Alarm
{
    public class AlarmItem : AlarmItemBase
    {
        #region "    Constructors - Destructors"
        /// <summary>
        /// Constructors are private so every instance goes through CreateAsync and gets its Text
        /// set.
        /// </summary>
        private AlarmItem(RemNewAlarm remAlarm, IServerRuntimeClient client)
        : base(remAlarm, client)
        { }
        private AlarmItem(RemCustomAlarm remCustomAlarm, IServerRuntimeClient client)
        : base(remCustomAlarm, client)
        { }
        private AlarmItem(RemActiveCustomAlarm remActiveCustomAlarm, IServerRuntimeClient client)
        : base(remActiveCustomAlarm, client)
        { }

        #endregion
        #region "    Public Methods"

        public void Detach()
        { }

        #endregion

        #region "    CreateInstance"

        public static async Task<AlarmItem> CreateAsync(RemNewAlarm remAlarm, IServerRuntimeClient client)
        {
            var instance = new AlarmItem(remAlarm, client);
            // Awaiting here means the returned item already holds text for the current language.
            await instance.LanguageChangedAsync(client).ConfigureAwait(false);
            return instance;
        }

        public static async Task<AlarmItem> CreateAsync(RemCustomAlarm remAlarm, IServerRuntimeClient client)
        {
            var instance = new AlarmItem(remAlarm, client);
            await instance.LanguageChangedAsync(client).ConfigureAwait(false);
            return instance; 
        }
        public static async Task<AlarmItem> CreateAsync(RemActiveCustomAlarm remAlarm, IServerRuntimeClient client)
        {
            var instance = new AlarmItem(remAlarm, client);
            await instance.LanguageChangedAsync(client).ConfigureAwait(false);
            return instance; 
        }
        #endregion

        #region "    Methods"

        public void Clear()
        {
            // Wait blocks the calling thread until the server call ends, and any failure comes out
            // wrapped in an AggregateException.
            client.AlarmManager.ClearAlarmAsync(ID).Wait();
        }

        public uint ID
        {
            get { return id; }
        }

        #endregion


        #region "    Methods"

        internal async Task LanguageChangedAsync(IServerRuntimeClient client)
        {
            // The collection is built only on the first call, and later language changes reuse it.
            if (ParameterValues == null)
            {
                var localizationValuesService = new LocalizationValuesService();
                localizationValuesService.Initialize(client.LanguageManager, client.VariableManager);
                var colParameterValues = await FormattableParameterValueCollection.CreateAsync(RemParameterValues, localizationValuesService, this.client.LanguageManager.CurrentLcid).ConfigureAwait(false);
                ParameterValues = colParameterValues;
            }
            await ParameterValues.LanguageChangedAsync(this.client.LanguageManager.CurrentLcid, null).ConfigureAwait(false);

            // A TEXT parameter wins over LocalizableText. If neither exists, Text keeps its
            // earlier value.
            if (ParameterValues.TryGetParameter(ParameterConstants.TEXT, out var textParam))
            {
                // The service above exists only inside the first branch, so a new one is made here
                // to give the format provider for the current language.
                var localizationValuesService = new LocalizationValuesService();
                localizationValuesService.Initialize(client.LanguageManager, client.VariableManager);
                Text = textParam.ToString(null, localizationValuesService.GetFormatProvider(client.LanguageManager.CurrentLcid));
            }
            else
            {
                if (LocalizableText != null)
                {
                    // The server-system skeleton gives the text segments, and the parameter values
                    // fill them in.
                    var skeleton = await this.client.LanguageManager.GetTextSkeletonAsync(TextType.ServerSystem, LocalizableText).ConfigureAwait(false);
                    Text = ParameterValues.FormatToText(skeleton.SegmentCollection);
                }
            }
        }

        #endregion
    }
}
