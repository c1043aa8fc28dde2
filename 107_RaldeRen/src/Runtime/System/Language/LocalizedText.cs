/*
 * Keeps a display string in step with a configured text key, the current language and live
 * parameter values. Changing the server, group, name or type rebuilds the key, loads the text
 * skeleton from the language manager, attaches updaters for variable, enumeration and system-time
 * parameters, formats the segments and raises Changed. A language switch reloads the text while
 * LcidChanging is deferred, and the change is reported on LcidChanged. Variable updaters, and a
 * one-second timer for time parameters, then reformat the text and raise Changed again. The shared
 * isInTextChange flag makes timer ticks and parameter events return early while a reload runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.Runtime.System.Diagnostics;
using RaldeRen.Runtime.System.Helper;
using RemService = RaldeRen.RemoteService;
using Timer = System.Threading.Timer;

namespace RaldeRen.Runtime.System.Language
{
    /// <summary>
    /// Represents a localizable text which can be localized and changes value on a Language- or TextChange.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LocalizedText : ILocalizedText
    {
        #region Initialization

        /// <summary>
        /// Supplies the current LCID, the text skeletons and the two language events that the
        /// constructor subscribes to.
        /// </summary>
        private readonly ILanguageManager languageManager;
        private readonly IVariableManager variableManager;
        /// <summary>
        /// Updaters currently tracked for this text, including ones for values nested in
        /// localizable-text parameters; the timer polls them, and ChangeParameterActivationAsync
        /// adds and removes them.
        /// </summary>
        private readonly Collection<IUpdateParameterValue> updateVariableParameterValues = new Collection<IUpdateParameterValue>();
        protected string serverName = string.Empty;
        protected string textGroup = string.Empty;
        protected string textName = string.Empty;
        protected string displayText = string.Empty;
        /// <summary>
        /// Created on the first StartUpdateTimer and afterwards only paused and resumed, never
        /// replaced.
        /// </summary>
        private Timer dateTimeUpdateTimer;
        /// <summary>
        /// Set while the key or language is being reloaded; timer ticks and parameter events read
        /// it from other threads and do nothing while it is true, so volatile keeps each read
        /// current.
        /// </summary>
        private volatile bool isInTextChange;
        protected TextType textType;
        /// <summary>
        /// Segments of the last loaded text; they stay as they are when the language manager
        /// returns no skeleton.
        /// </summary>
        private TextSegment[] textSegmentCollection;
        /// <summary>
        /// Starts as InvalidKey, so IsInvalidKey is true until a skeleton is loaded; keys that
        /// cannot be built leave it unchanged.
        /// </summary>
        private TextKeyValidation textKeyValidation = TextKeyValidation.InvalidKey;
        /// <summary>
        /// Formattable values built from the skeleton's parameters; null when the text has none, in
        /// which case ReformatTextAsync formats the segments without values.
        /// </summary>
        private FormattableParameterValueCollection parameterValues;

        internal LocalizedText(ILanguageManager languageManager, IVariableManager variableManager)
        {
            this.languageManager = languageManager;
            this.variableManager = variableManager;

            // LcidChanging reloads the text for the new LCID and LcidChanged then raises Changed,
            // so listeners are notified after the reload.
            this.languageManager.LcidChanging += this.OnInternalLanguageChange;
            this.languageManager.LcidChanged += this.OnLanguageChange;
        }

        /// <summary>
        /// Exposes the live collection, so callers see and can alter the same updaters the timer
        /// polls.
        /// </summary>
        internal Collection<IUpdateParameterValue> UpdateVariableParameterValues
        {
            get { return this.updateVariableParameterValues; }
        }

        /// <summary>
        /// Compares all four settings and, if any differs, applies them together inside one
        /// ChangingTextConfigByPropertyAsync call, so the text is reloaded and Changed raised once
        /// rather than per setting; equal values cause no reload and no event.
        /// </summary>
        public async Task ConfigLocalizedTextAsync(TextType textTypeProperty, string textGroupProperty, string textNameProperty, string servername)
        {
            if (this.textType != textTypeProperty || this.textGroup != textGroupProperty || this.textName != textNameProperty ||this.serverName != servername)
            {
                await this.ChangingTextConfigByPropertyAsync(() =>
                {
                    this.textGroup = textGroupProperty;
                    this.textName = textNameProperty;
                    this.textType = textTypeProperty;
                    this.serverName = servername;
                }).ConfigureAwait(false);
            }
        }

        public async Task ConfigLocalizedTextAsync(TextType textTypeProperty, string textGroupProperty, string textNameProperty)
        {
            if (this.textType != textTypeProperty || this.textGroup != textGroupProperty || this.textName != textNameProperty)
            {
                await this.ChangingTextConfigByPropertyAsync(() =>
                {
                    this.textGroup = textGroupProperty;
                    this.textName = textNameProperty;
                    this.textType = textTypeProperty;
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Leaves the text type and server name as they are.
        /// </summary>
        public async Task ConfigLocalizedTextAsync(string textGroupProperty, string textNameProperty)
        {
            if (this.textGroup != textGroupProperty || this.textName != textNameProperty)
            {
                await this.ChangingTextConfigByPropertyAsync(() =>
                {
                    this.textGroup = textGroupProperty;
                    this.textName = textNameProperty;
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Leaves the group and server name as they are.
        /// </summary>
        public async Task ConfigLocalizedTextAsync(TextType textTypeProperty, string textNameProperty)
        {
            if (this.textType != textTypeProperty || this.textName != textNameProperty)
            {
                await this.ChangingTextConfigByPropertyAsync(() =>
                {
                    this.textName = textNameProperty;
                    this.textType = textTypeProperty;
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Each single setter reloads only when its value really changes; calling several in a row
        /// reloads once per call, which the ConfigLocalizedTextAsync overloads avoid.
        /// </summary>
        public async Task SetTextTypeAsync(TextType textTypeProperty)
        {
            if (this.textType != textTypeProperty)
            {
                await this.ChangingTextConfigByPropertyAsync(() => this.textType = textTypeProperty).ConfigureAwait(false);
            }
        }

        public async Task SetTextNameAsync(string textNameProperty)
        {
            if (this.textName != textNameProperty)
            {
                await this.ChangingTextConfigByPropertyAsync(() => this.textName = textNameProperty).ConfigureAwait(false);
            }
        }

        public async Task SetTextGroupAsync(string textGroupProperty)
        {
            if (this.textGroup != textGroupProperty)
            {
                await this.ChangingTextConfigByPropertyAsync(() => this.textGroup = textGroupProperty).ConfigureAwait(false);
            }
        }

        public async Task SetServerNameAsync(string serverNameProperty)
        {
            if (this.serverName != serverNameProperty)
            {
                await this.ChangingTextConfigByPropertyAsync(() => this.serverName = serverNameProperty).ConfigureAwait(false);
            }
        }

        [DefaultValue("")]
        public string ServerName => this.serverName;

        [DefaultValue("")]
        public string TextName => this.textName;

        [DefaultValue("")]
        public string TextGroup => this.textGroup;

        [DefaultValue(TextType.ClientApplication)]
        public TextType TextType => this.textType;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayText => this.displayText;

        /// <summary>
        /// IsInvalidKey and HasNoText report the validation of the last loaded skeleton.
        /// </summary>
        [Browsable(false)]
        public bool IsInvalidKey => this.textKeyValidation == TextKeyValidation.InvalidKey;

        [Browsable(false)]
        public bool HasNoText => this.textKeyValidation == TextKeyValidation.NoText;

        /// <summary>
        /// Handler for LcidChanging: it holds the event's deferral until the text has been reloaded
        /// for e.NewLCID, which is passed explicitly instead of being read from CurrentLcid. The
        /// flag keeps ticks and parameter events from formatting while segments and parameters are
        /// being replaced. Changed is not raised here; OnLanguageChange does that. As an async void
        /// method, it catches and drops every exception so none escapes to the event's caller.
        /// </summary>
        private async void OnInternalLanguageChange(object sender, LanguageChangedEventArgs e)
        {
            try
            {
                using (e.GetDeferral())
                {
                    var changingLcid = e.NewLCID;
                    try
                    {
                        this.isInTextChange = true;
                        await this.UpdateLocalizableTextAsync(changingLcid).ConfigureAwait(false);
                    }
                    finally
                    {
                        this.isInTextChange = false;
                    }
                }
            }
            catch (Exception)
            {
                // To avoid unhandled exception
            }
        }

        internal void OnLanguageChange(object sender, LanguageChangedEventArgs e)
        {
            this.OnTextChange(TextChangedBy.Language);
        }

        /// <summary>
        /// Runs on a thread-pool thread once a second while date-time updaters exist. Every tracked
        /// updater gets the same timestamp; the text is reformatted and Changed raised with Param
        /// only if at least one of them reports a change.
        /// </summary>
        private async void OnTimerTickAsync(object sender)
        {
            try
            {
                if (this.isInTextChange)
                {
                    return;
                }

                var timestamp = FastDateTime.Now;
                var containsChangedTextPart = false;

                if (this.updateVariableParameterValues != null)
                {
                    foreach (IUpdateParameterValue itm in this.updateVariableParameterValues)
                    {
                        // Uses |= rather than || so every updater is still updated on a tick after
                        // an earlier one has already reported a change.
                        containsChangedTextPart |= itm.UpdateByTimer(timestamp);
                    }
                }

                if (containsChangedTextPart)
                {
                    await this.ReformatTextAsync(this.languageManager.CurrentLcid).ConfigureAwait(false);
                    this.OnTextChange(TextChangedBy.Param);
                }
            }
            catch (Exception)
            {
                // To avoid unhandled exception
            }
        }

        /// <summary>
        /// Raised by an attached updater. The event's previous and current sub-parameter arrays are
        /// diffed first so nested updaters are swapped, then the text is reformatted with the
        /// current LCID and Changed raised with Param.
        /// </summary>
        private async void OnParameterChangedAsync(object sender, ParameterChangedEventArgs parameterChangedEventArgs)
        {
            try
            {
                // If the language or the parameters are changing, they will test their variables
                //    so do not change the display text at this point -> wait for internal finishing the configuration, or the parameter changes

                if (this.isInTextChange)
                {
                    return;
                }

                if (parameterChangedEventArgs != null)
                {
                    await this.ExecuteParameterChangesAsync(parameterChangedEventArgs.PreviousSubParameterValues, parameterChangedEventArgs.CurrentSubParameterValues).ConfigureAwait(false);
                }

                // update text, after all other text parts like variables or other text are updated
                await this.ReformatTextAsync(this.languageManager.CurrentLcid).ConfigureAwait(false);

                this.OnTextChange(TextChangedBy.Param);
            }
            catch (Exception)
            {
                // To avoid unhandled exception
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the name of the text.
        /// </summary>
        /// <returns>The name of the text</returns>
        protected virtual string GetTextName()
        {
            return this.textName;
        }

        /// <summary>
        /// Returns the default name of the text.
        /// </summary>
        /// <returns>The name of the text</returns>
        protected virtual string GetDefaultName()
        {
            return this.textName;
        }

        /// <summary>
        /// Gets the full qualified name of the text
        /// </summary>
        protected string GetFullTextKey()
        {
            string textKey;
            // Without a group, the name must start with a single '@': "@Greeting" stays
            // "@Greeting", while "Greeting" or "@@Greeting" give null. With group "Menu", the name
            // must not start with '@', so "Open" becomes "Menu.Open". A null result makes
            // UpdateLocalizableTextAsync show the name literally.
            if (string.IsNullOrEmpty(this.textGroup))
            {
                textKey = this.GetTextName();

                if (textKey == null)
                {
                    return null;
                }

                if (textKey.StartsWith("@@"))
                {
                    return null;
                }

                if (!textKey.StartsWith("@"))
                {
                    return null;
                }
            }
            else
            {
                var textName = this.GetTextName();

                if (textName == null)
                {
                    return null;
                }

                if (textName.StartsWith("@"))
                {
                    return null;
                }

                textKey = this.textGroup + "." + this.GetTextName();
            }

            // Application text types have the key converted through TextGroupConverter before
            // BuildTextKey combines it with the server name.
            if (this.textType == TextType.ClientApplication || this.textType == TextType.ServerApplication)
            {
                textKey = TextGroupConverter.GetFullTextKey(textKey, TextGroupTypes.Application);
            }

            return ServerTools.BuildTextKey(this.serverName, textKey);
        }

        /// <summary>
        /// Formats textSegmentCollection into displayText. With parameters, it first lets them
        /// switch to the locale, and a null or empty result becomes an empty string; without
        /// parameters, the segments are formatted with no values.
        /// </summary>
        private async Task ReformatTextAsync(int locale)
        {
            if (this.parameterValues != null)
            {
                await this.parameterValues.LanguageChangedAsync(locale, null).ConfigureAwait(false);

                var surfaceString = this.parameterValues.FormatToText(this.textSegmentCollection);
                this.displayText = string.IsNullOrEmpty(surfaceString) ? string.Empty : surfaceString;
            }
            else
            {
                this.displayText = TextFormatter.GetText(this.textSegmentCollection, null, null);
            }
        }

        /// <summary>
        /// Loads the skeleton for the key and takes over its segments and validation. Only a valid
        /// skeleton touches parameters: with none, all updaters are detached and parameterValues is
        /// cleared; otherwise a new value collection is built at the current LCID and diffed
        /// against the old one, so only updaters for added or dropped values change.
        /// </summary>
        private async Task LoadTextSkeletonAsync(string fullTextKey)
        {
            var textSkeleton = await this.languageManager.GetTextSkeletonAsync(this.textType, fullTextKey).ConfigureAwait(false);

            // A missing skeleton keeps the previous segments, validation and parameters.
            if (textSkeleton == null)
            {
                return;
            }

            this.textSegmentCollection = textSkeleton.SegmentCollection;
            this.textKeyValidation = textSkeleton.Validation;

            // An invalid key or missing text keeps the previous parameterValues and updaters.
            if (textSkeleton.Validation != TextKeyValidation.Valid)
            {
                return;
            }

            if (textSkeleton.Parameters == null)
            {
                await this.DetachTextParamsAsync().ConfigureAwait(false);
                this.parameterValues = null;
                return;
            }

            var textService = new LocalizationValuesService();
            textService.Initialize(this.languageManager, this.variableManager);

            var oldParameters = this.parameterValues;
            this.parameterValues = await FormattableParameterValueCollection.CreateAsync(textSkeleton.Parameters, textService, this.languageManager.CurrentLcid).ConfigureAwait(false);
            // On the first load oldParameters is null, so every new value counts as added.
            await this.ExecuteParameterChangesAsync(oldParameters?.Select(fpv => fpv.ParameterValue).ToArray(), this.parameterValues.Select(fpv => fpv.ParameterValue).ToArray()).ConfigureAwait(false);
        }

        protected async Task UpdateLocalizableTextAsync(int locale)
        {
            var textName = this.GetTextName();

            if (string.IsNullOrEmpty(textName))
            {
                this.displayText = string.Empty;
                return;
            }

            var fullName = this.GetFullTextKey();

            if (string.IsNullOrEmpty(fullName))
            {
                if (!string.IsNullOrEmpty(this.textGroup))
                {
                    // In case of group configuration enable @ prefix in text name as variable
                    // @ used as constant fall back in configuration dialog
                    if (this.textGroup[0] != '@')
                    {
                        textName = textName.Insert(0, "@" + this.textGroup + ".");
                    }
                    else
                    {
                        textName = textName.Insert(0, this.textGroup + ".");
                    }
                }

                this.displayText = textName;
            }
            else
            {
                await this.LoadTextSkeletonAsync(fullName).ConfigureAwait(false);
                await this.ReformatTextAsync(locale).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Stops the timer before detaching so no tick polls updaters that are going away, then
        /// detaches every tracked updater and empties the collection; ParameterChanged is
        /// unsubscribed only when DoDetachAsync returns true.
        /// </summary>
        protected async Task DetachTextParamsAsync()
        {
            this.StopUpdateTimer();
            foreach (var variableParameter in this.updateVariableParameterValues)
            {
                if (await variableParameter.DoDetachAsync().ConfigureAwait(false))
                {
                    variableParameter.ParameterChanged -= this.OnParameterChangedAsync;
                }
            }

            this.updateVariableParameterValues.Clear();
        }

        /// <summary>
        /// Performed on change of the text property.
        /// </summary>
        /// <param name="action">lamdba which change the property</param>
        protected async Task ChangingTextConfigByPropertyAsync(Action action)
        {
            try
            {
                // The flag is set before the action so a tick or parameter event cannot format the
                // text while fields are half updated; finally clears it even if loading throws,
                // and in that case Changed is not raised.
                this.isInTextChange = true;
                action();
                await this.UpdateLocalizableTextAsync(this.languageManager.CurrentLcid).ConfigureAwait(false);
                // Raised only after the reload, so the event args carry the new DisplayText.
                this.OnTextChange(TextChangedBy.Property);
            }
            finally
            {
                this.isInTextChange = false;
            }
        }

        /// <summary>
        /// Runs a synchronous action with timer ticks and parameter events suppressed, without
        /// reloading or raising Changed.
        /// </summary>
        protected void TextIsInChange(Action action)
        {
            try
            {
                this.isInTextChange = true;
                action();
            }
            finally
            {
                this.isInTextChange = false;
            }
        }

        #endregion

        #region Parameter Handling

        /// <summary>
        /// Diffs two parameter-value arrays whose elements are compared with ==. Updaters for
        /// values present before but gone now are removed from tracking and passed on to be
        /// detached; values new in current are passed on to be collected. Example: previous [A, B]
        /// and current [B, C] drop A's updater, add one for C and leave B's alone.
        /// currentParameterValues must not be null; a null previous array makes every current value
        /// new.
        /// </summary>
        private async Task ExecuteParameterChangesAsync(RemService.RemParameterValue[] previousParameterValues, RemService.RemParameterValue[] currentParameterValues)
        {
            IList<IUpdateParameterValue> currentAttachedParameters = null;
            if (previousParameterValues != null)
            {
                currentAttachedParameters = (from uvpv in this.updateVariableParameterValues
                                             where previousParameterValues.Any(ppv => ppv == uvpv.ParameterValue) && currentParameterValues.All(ppv => ppv != uvpv.ParameterValue)
                                             select uvpv).ToList();

                foreach (var attachedParameterValue in currentAttachedParameters)
                {
                    this.updateVariableParameterValues.Remove(attachedParameterValue);
                }
            }

            var parameterValues = currentParameterValues.Where(p => previousParameterValues?.Contains(p) != true).ToArray();
            await this.ChangeParameterActivationAsync(currentAttachedParameters, parameterValues).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns early when nothing is added, nothing is tracked and nothing is to be detached.
        /// Otherwise it collects, tracks and attaches new updaters, subscribing to ParameterChanged
        /// only when attaching succeeds. The timer then runs only while some tracked updater is an
        /// UpdateDateTimeParameterValue, and last, the updaters still left in the detach list are
        /// detached.
        /// </summary>
        private async Task ChangeParameterActivationAsync(IList<IUpdateParameterValue> currentAttachedParameters, RemService.RemParameterValue[] remParameterValues)
        {
            if ((remParameterValues == null || remParameterValues.Length == 0) && this.updateVariableParameterValues?.Any() != true && (currentAttachedParameters == null || currentAttachedParameters.Count == 0))
            {
                return;
            }

            var textService = new LocalizationValuesService();
            textService.Initialize(this.languageManager, this.variableManager);

            if (remParameterValues != null)
            {
                var newUpdateableParameters = new Collection<IUpdateParameterValue>();
                // The detach list is passed in so an updater whose value reappears is reused and
                // taken off that list.
                await this.CollectUpdatableParameterValuesAsync(newUpdateableParameters, remParameterValues, textService, currentAttachedParameters).ConfigureAwait(false);

                foreach (var newUpdater in newUpdateableParameters)
                {
                    var updateVariableParameterValue = newUpdater;
                    this.updateVariableParameterValues.Add(updateVariableParameterValue);
                    if (await updateVariableParameterValue.DoAttachAsync().ConfigureAwait(false))
                    {
                        updateVariableParameterValue.ParameterChanged += this.OnParameterChangedAsync;
                    }
                }
            }

            if (this.updateVariableParameterValues.Any(itm => itm is UpdateDateTimeParameterValue))
            {
                this.StartUpdateTimer();
            }
            else
            {
                this.StopUpdateTimer();
            }

            if (currentAttachedParameters != null)
            {
                foreach (var attachedParameterValue in currentAttachedParameters)
                {
                    var updateVariableParameterValue = attachedParameterValue;
                    if (await updateVariableParameterValue.DoDetachAsync().ConfigureAwait(false))
                    {
                        updateVariableParameterValue.ParameterChanged -= this.OnParameterChangedAsync;
                    }
                }
            }
        }

        /// <summary>
        /// Walks parameter values, and the values nested in localizable-text values, depth first.
        /// It adds an updater for each enumeration, variable or system-time parameter and none for
        /// other types. A value that already has an updater in the target collection is skipped,
        /// and one found in currentAttachedParameters is moved over instead of being recreated.
        /// Recursion stops at depth 100, so circular nesting ends without an error.
        /// </summary>
        internal async Task CollectUpdatableParameterValuesAsync(ICollection<IUpdateParameterValue> updateVariableParameterValues, IEnumerable<RemService.RemParameterValue> parameterValues, LocalizationValuesService localizationValuesService, IList<IUpdateParameterValue> currentAttachedParameters, int deepth = 0)
        {
            if (deepth >= 100)
            {
                // Should not occure, but in case of malicious parametrization (i.e. circular references)
                return;
            }

            foreach (var parameterValue in parameterValues)
            {
                var parameter = parameterValue;
                if (updateVariableParameterValues.Any(itm => itm.ParameterValue == parameter))
                {
                    continue;
                }

                // SingleOrDefault throws if two entries in the detach list share this value, so
                // that list must hold at most one updater per value.
                var attachedParameterValue = currentAttachedParameters?.SingleOrDefault(itm => itm.ParameterValue == parameter);
                if (attachedParameterValue != null)
                {
                    currentAttachedParameters.Remove(attachedParameterValue);
                    updateVariableParameterValues.Add(attachedParameterValue);
                    continue;
                }

                // A localizable-text value can both get an enumeration updater and have its nested
                // values collected.
                if (parameterValue is RemService.RemLocalizableTextParameterValue localizableTextParameterValue)
                {
                    if (localizableTextParameterValue.Parameter.Type == RaldeRen.Runtime.ParameterType.ILocalizableEnumerationParameter)
                    {
                        updateVariableParameterValues.Add(await EnumerableVariableParameterValue.CreateWithValueAsync(localizationValuesService, localizableTextParameterValue, this.variableManager, this.languageManager).ConfigureAwait(false));
                    }

                    if (localizableTextParameterValue.ParameterValues != null)
                    {
                        await this.CollectUpdatableParameterValuesAsync(updateVariableParameterValues, localizableTextParameterValue.ParameterValues, localizationValuesService, currentAttachedParameters, deepth + 1).ConfigureAwait(false);
                    }
                }
                else if (parameterValue is RemService.RemValueParameterValue valueParameterValue)
                {
                    if (valueParameterValue.Parameter.Type == RaldeRen.Runtime.ParameterType.IVariableParameter)
                    {
                        updateVariableParameterValues.Add(new UpdateVariableParameterValue(localizationValuesService, valueParameterValue, this.variableManager, this.languageManager));
                    }

                    if (valueParameterValue.Parameter.Type == RaldeRen.Runtime.ParameterType.ISystemTimeParameter)
                    {
                        updateVariableParameterValues.Add(new UpdateDateTimeParameterValue(valueParameterValue));
                    }
                }
            }
        }

        /// <summary>
        /// A due time of zero fires the first tick at once and then every second; calling this
        /// again while running restarts that schedule.
        /// </summary>
        private void StartUpdateTimer()
        {
            if (this.dateTimeUpdateTimer == null)
            {
                this.dateTimeUpdateTimer = new Timer(this.OnTimerTickAsync);
            }

            this.dateTimeUpdateTimer.Change(TimeSpan.Zero, TimeSpan.FromSeconds(1));
        }

        private void StopUpdateTimer()
        {
            // Passing -1 for both times disables the timer without disposing it, so
            // StartUpdateTimer can resume it.
            this.dateTimeUpdateTimer?.Change(-1, -1);
        }

        #endregion

        public event EventHandler<LocalizedTextChangedEventArgs> Changed;

        /// <summary>
        /// Reads the event into a local once, then raises it with the current text, type, group,
        /// name and the cause.
        /// </summary>
        protected void OnTextChange(TextChangedBy eCause)
        {
            var onChange = this.Changed;
            onChange?.Invoke(
                this,
                new LocalizedTextChangedEventArgs(this.DisplayText, this.TextType, this.TextGroup, this.TextName, eCause));
        }
    }
}
