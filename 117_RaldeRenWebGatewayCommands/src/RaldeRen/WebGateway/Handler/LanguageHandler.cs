/*
 * Serves a web client's language requests against the runtime's language manager: subscribing to
 * localized texts, listing and switching languages, reading texts and changing text formats.
 * Subscriptions live in four dictionaries that map localized text objects to request IDs and
 * localizable text strings and back. Each subscribed object's Changed event runs through
 * HandleLocalizedTextChanged into SendLocalizedTextChange. That method sends one command per
 * change to older client protocols, or hands the change to a lazily built buffer that batches
 * changes into one LocalizedTextsChange command. ChangeLanguageAsync flushes that buffer after a
 * switch, and Dispose detaches the event handlers and clears all maps.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.CFInteroperability;
using RaldeRen.Diagnostics;
using RaldeRen.WebGateway.Commands.Language;
using RaldeRen.WebGateway.Commands.Subclasses;
using RaldeRen.Runtime;
using RaldeRen.Runtime.System;
using RaldeRen.Runtime.System.Language;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Texts;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Shared;
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Handler
{
    /// <summary>
    /// The handler owns its subscriptions and the batch buffer, so callers must call Dispose to
    /// detach it from the runtime client's events; otherwise those events keep the handler
    /// referenced.
    /// </summary>
    internal class LanguageHandler : HandlerBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// Maps each subscribed localized text to the request ID it was subscribed under;
        /// HandleLocalizedTextChanged ignores any sender that is missing here.
        /// </summary>
        private readonly Dictionary<ILocalizedText, string> localizedTextToId = new Dictionary<ILocalizedText, string>();

        /// <summary>
        /// Maps each subscribed localized text to the localizable text string it was requested
        /// with; that string goes back as FullQualifiedText in every change.
        /// </summary>
        private readonly Dictionary<ILocalizedText, string> localizedTextToLocalizableText = new Dictionary<ILocalizedText, string>();

        /// <summary>
        /// Maps a request ID to its localized text; SubscribeLocalizedTextAsync fills it and
        /// UnsubscribeLocalizedTextAsync uses it to find what to detach.
        /// </summary>
        private readonly Dictionary<string, ILocalizedText> idToLocalizedText = new Dictionary<string, ILocalizedText>();

        /// <summary>
        /// Maps a localizable text to its localized text; SubscribeLocalizedTextsAsync fills it so
        /// that a repeated text reuses the existing object instead of subscribing again.
        /// </summary>
        private readonly Dictionary<string, ILocalizedText> localizableTextToLocalizedText = new Dictionary<string, ILocalizedText>();

        /// <summary>
        /// The buffer is built on first use, so a client that never receives a change allocates
        /// none. It is keyed by the localizable text string that SendLocalizedTextChange passes to
        /// AddOrUpdateAsync.
        /// </summary>
        readonly Lazy<DelayedKeyValueBatchBuffer<string, LocalizedTextChange>> localizedTextChangeBuffer;

        /// <summary>
        /// Records whether HandleTextFormatsChanged is attached, so repeated attach requests
        /// subscribe only once and Dispose knows whether to detach.
        /// </summary>
        bool isTextFormatsChangedAttached;

        #endregion

        // Constructor
        public LanguageHandler(ICommandHandler commandHandler, ServerRuntimeClient vwClient)
            : base(commandHandler, vwClient)
        {
            // Only the command handler is checked here; a null runtime client fails with a
            // NullReferenceException at the event subscription below.
            Guard.ThrowIfArgumentNull("messageHandler", commandHandler);

            // The buffer calls SendLocalizedTextChangesBatch with the changes it has collected,
            // using the 100 ms delay it is created with.
            localizedTextChangeBuffer = new Lazy<DelayedKeyValueBatchBuffer<string, LocalizedTextChange>>(() => new DelayedKeyValueBatchBuffer<string, LocalizedTextChange>(
                SendLocalizedTextChangesBatch, TimeSpan.FromMilliseconds(100)));

            // Every language switch the runtime client announces is forwarded to the web client as
            // a LanguageChanged command.
            raldeRenClient.LanguageChanging += HandleLanguageChanging;
        }

        #region Localized Text Handling (Subscribing)

        /// <summary>
        /// Subscribes one localizable text under the request's ID and sends its current text at
        /// once, so the client gets an initial value without waiting for a change.
        /// </summary>
        public async Task SubscribeLocalizedTextAsync(SubscribeLocalizedText q)
        {
            // A request ID already in use ends the call with only a warning; ContainsValue scans
            // every entry, so this check is linear in the number of subscriptions.
            if (localizedTextToId.ContainsValue(q.RequestID))
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.WebGateway, "LocalizedText with same requestid already exists");
                return;
            }

            var localizedText = await raldeRenClient.LanguageManager.GetLocalizedTextAsync(q.LocalizableText).ConfigureAwait(false);
            localizedText.Changed += HandleLocalizedTextChanged;

            // Add throws ArgumentException if this localized text object is already a key from an
            // earlier subscription.
            idToLocalizedText.Add(q.RequestID, localizedText);
            localizedTextToLocalizableText.Add(localizedText, q.LocalizableText);
            localizedTextToId.Add(localizedText, q.RequestID);
           
            // The initial value takes the same path as later changes, so with newer protocols it
            // is batched too.
            SendLocalizedTextChange(q.RequestID, localizedText.DisplayText, localizedText.TextName, q.LocalizableText, localizedText.TextType, localizedText.TextGroup);
        }

        /// <summary>
        /// Subscribes several localizable texts under one request ID and returns their current
        /// values in the reply instead of sending separate change commands.
        /// </summary>
        public async Task<RSubscribeLocalizedTexts> SubscribeLocalizedTextsAsync(QSubscribeLocalizedTexts q)
        {
            var response = new RSubscribeLocalizedTexts();
            // The texts are fetched in one call; the loop below pairs the result with
            // q.LocalizableTexts index by index.
            var localizedTexts = await raldeRenClient.LanguageManager.GetLocalizedTextsAsync(q.LocalizableTexts.ToArray()).ConfigureAwait(false);

            for (int i = 0; i < q.LocalizableTexts.Count; i++)
            {
                ILocalizedText localizedText;
                // A text that is already subscribed reuses the stored object and adds no second
                // handler or map entry, but it still appears in the reply.
                if (localizableTextToLocalizedText.ContainsKey(q.LocalizableTexts[i]))
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.WebGateway, "LocalizedText with same localizable text already subscribed");
                    localizedText = localizableTextToLocalizedText[q.LocalizableTexts[i]];
                }
                else
                {
                    localizedText = localizedTexts[i];
                    localizedText.Changed += HandleLocalizedTextChanged;

                    // Every text in this request is mapped to the same request ID, so a later
                    // change to any of them carries that ID.
                    localizedTextToId.Add(localizedText, q.RequestID);
                    localizableTextToLocalizedText.Add(q.LocalizableTexts[i], localizedText);
                    localizedTextToLocalizableText.Add(localizedText, q.LocalizableTexts[i]);
                }

                // For example, two texts requested under ID "r1" give two entries, both with
                // RequestID "r1" and each with its own FullQualifiedText.
                response.InitialTextChanges.Add(new LocalizedTextChange()
                {
                    RequestID = q.RequestID,
                    FullQualifiedText = q.LocalizableTexts[i],
                    DisplayText = localizedText.DisplayText,
                    TextName = localizedText.TextName,
                    TextGroup = localizedText.TextGroup,
                    TextType = localizedText.TextType.ToString()
                });
            }

            return response;
        }

        /// <summary>
        /// A subscribed text raises this whenever it changes; the handler looks up the request ID
        /// and localizable text stored at subscription and forwards the new values.
        /// </summary>
        void HandleLocalizedTextChanged(object sender, LocalizedTextChangedEventArgs e)
        {
            // The cast requires the sender to be the concrete LocalizedText type; any other
            // ILocalizedText implementation throws InvalidCastException here.
            LocalizedText localizedText = (LocalizedText)sender;

            // Events from objects that are already unsubscribed, or not yet recorded, are ignored.
            if (!localizedTextToId.ContainsKey(localizedText)) return;

            string id = localizedTextToId[localizedText];
            SendLocalizedTextChange(id, localizedText.DisplayText, localizedText.TextName, localizedTextToLocalizableText[localizedText], localizedText.TextType, localizedText.TextGroup);
        }

        /// <summary>
        /// Declared async void so that subscription and event code can call it without awaiting;
        /// callers cannot observe when the buffered add completes.
        /// </summary>
        async void SendLocalizedTextChange(string requestId, string displayText, string textName, string fullQualifiedText, TextType txtType, string group)
        {
            var localizedTextChange = new LocalizedTextChange()
            {
                RequestID = requestId,
                DisplayText = displayText,
                TextName = textName,
                FullQualifiedText = fullQualifiedText,
                TextType = txtType.ToString(),
                TextGroup = group
            };

            // Clients whose protocol version supports the plural command get batched changes;
            // older clients get one LocalizedTextChange command per change.
            if (commandHandler.WebClientProtocolVersion.SupportsLocalizedTextsChangeCommand())
            {
                // The buffer entry is keyed by the localizable text string rather than by the
                // request ID.
                await localizedTextChangeBuffer.Value.AddOrUpdateAsync(fullQualifiedText, localizedTextChange).ConfigureAwait(false);
            }
            else
            {
                commandHandler.SendCommand(localizedTextChange);
            }
        }

        /// <summary>
        /// The batch buffer calls this back and it wraps whatever changes were collected into one
        /// LocalizedTextsChange command.
        /// </summary>
        void SendLocalizedTextChangesBatch(LocalizedTextChange[] localizedTextChanges)
        {
            LocalizedTextsChange localizedTextsChange = new LocalizedTextsChange();
            localizedTextsChange.AddRange(localizedTextChanges);
            commandHandler.SendCommand(localizedTextsChange);
        }

        #endregion

        #region Localized Text Handling (Unsubscribing)

        /// <summary>
        /// Removes the subscription that SubscribeLocalizedTextAsync made for this request ID; an
        /// unknown ID does nothing.
        /// </summary>
        public Task UnsubscribeLocalizedTextAsync(UnsubscribeLocalizedText q)
        {
            if (idToLocalizedText.ContainsKey(q.RequestID))
            {
                ILocalizedText localizedText = idToLocalizedText[q.RequestID];
                // The handler is detached first, so no further change for this text reaches the
                // client once the map entries are gone.
                localizedText.Changed -= HandleLocalizedTextChanged;

                idToLocalizedText.Remove(q.RequestID);
                localizedTextToLocalizableText.Remove(localizedText);
                localizedTextToId.Remove(localizedText);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes subscriptions by localizable text string, the form that
        /// SubscribeLocalizedTextsAsync records; texts that are not found are skipped.
        /// </summary>
        public Task UnsubscribeLocalizedTextsAsync(UnsubscribeLocalizedTexts q)
        {
            foreach (var lt in q.LocalizableTexts)
            {
                if (localizedTextToLocalizableText.ContainsValue(lt))
                {
                    // Finds the localized text object by a linear search over the values, matching
                    // the string with the ordinal equality of ==.
                    var ilText = localizedTextToLocalizableText.First(x => x.Value == lt).Key;
                    ilText.Changed -= HandleLocalizedTextChanged;
                    localizedTextToLocalizableText.Remove(ilText);
                    localizedTextToId.Remove(ilText);
                    localizableTextToLocalizedText.Remove(lt);
                }
            }

            return Task.CompletedTask;
        }

        #endregion

        #region Language Handling

        /// <summary>
        /// Fetches the project's language IDs, then their definitions, and maps each definition's
        /// name and LCID into the reply.
        /// </summary>
        public async Task<RGetProjectLanguages> GetProjectLanguagesAsync(QGetProjectLanguages qgpl)
        {
            var response = new RGetProjectLanguages();

            var lcids = await raldeRenClient.LanguageManager.GetLanguagesAsync().ConfigureAwait(false);
            var remDefinitions = await raldeRenClient.LanguageManager.GetLanguageDefinitionsAsync(lcids).ConfigureAwait(false);
            // The lambda awaits nothing, so each task is already complete and WhenAll only gathers
            // the results into an array in definition order.
            var langs = await Task.WhenAll(remDefinitions.Select(async (def) => new Commands.Subclasses.Language() { CultureDisplayName = def.Name, LCID = def.Lcid  }));

            response.ProjectLanguages.AddRange(langs);
            return response;
        }

        /// <summary>
        /// Builds the reply synchronously from the current LCID; culture names are added only when
        /// the LCID resolves to a culture.
        /// </summary>
        public Task<RGetCurrentLanguage> GetCurrentLanguageAsync(QGetCurrentLanguage qgcl)
        {
            var currentLcid = raldeRenClient.LanguageManager.CurrentLcid;
            var currentCultureInfo = new RGetCurrentLanguage()
            {
                LCID = currentLcid,
            };

            // Any lookup failure is traced, and the reply still goes out with the LCID alone and
            // its name fields unset.
            try
            {
                CultureInfo cInfo = RaldeRenCultureInfo.GetCultureInfo(currentLcid);
                currentCultureInfo.CultureDisplayName = cInfo.DisplayName;
                currentCultureInfo.Text = cInfo.NativeName;
            }
            catch (Exception)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Error, "WebGateway", WebGatewayTraceGroups.WebGateway, "failed to get culture information (lcid={0})", currentLcid);
            }

            return Task.FromResult(currentCultureInfo);
        }

        #endregion

        #region Text Handling

        /// <summary>
        /// Looks up each text ID in turn, awaiting each before the next, and returns the texts in
        /// request order.
        /// </summary>
        public async Task<RGetTexts> GetTextsAsync(QGetTexts qgt)
        {
            RGetTexts rgt = new RGetTexts();

            foreach (string textId in qgt.TextIDs)
            {
                string text = await raldeRenClient.LanguageManager.GetTextAsync(textId).ConfigureAwait(false);
                rgt.Add(new FullQualifiedTextDisplayText(textId, text));
            }

            return rgt;
        }

        /// <summary>
        /// Works like GetTextsAsync but also returns each text's name, group and type, which the
        /// language manager splits out of the text ID.
        /// </summary>
        public async Task<RGetLocalizedTexts> GetLocalizedTextsAsync(QGetLocalizedTexts qgt)
        {
            RGetLocalizedTexts rgt = new RGetLocalizedTexts();

            TextType type;
            // An unknown or missing text type falls back to Application.
            if (!ParseHelper.EnumTryParse(qgt.TextType, out type))
            {
                type = TextType.Application;
            }

            foreach (string TextID in qgt.TextIDs)
            {
                string originalTextKey = TextID;
                string fullTextKey = TextID;
                string textName = "";
                string textGroup;
                string splitTextKey;

                // The type is passed by ref, so the type parsed from the request is the starting
                // value and the split may change it; any changed value carries over to the next
                // text ID.
                raldeRenClient.LanguageManager.SplitLocalizableText(TextID, out splitTextKey, ref type, out textGroup, out textName);

                // retrieve text from RTE
                string text = await raldeRenClient.LanguageManager.GetTextAsync(TextID).ConfigureAwait(false);

                // TextID and FullQualifiedText both carry the ID exactly as the client sent it,
                // not the split key.
                rgt.Add(new FullQualifiedLocalizedText()
                {
                    TextID = originalTextKey,
                    FullQualifiedText = fullTextKey,
                    DisplayText = text,
                    TextGroup = textGroup,
                    TextType = type.ToString(),
                    TextName = textName
                });
                textGroup = null;
            }

            return rgt;
        }

        #endregion

        #region Change Language

        /// <summary>
        /// The culture is resolved before the switch, so if that lookup throws, the language
        /// manager is never asked to change.
        /// </summary>
        public async Task<RChangeLanguage> ChangeLanguageAsync(QChangeLanguage qcl)
        {
            // Result starts as "Ok", and Success stays false unless every step below completes.
            var result = new RChangeLanguage() { Result = "Ok" };
            try
            {
                CultureInfo cInfo = RaldeRenCultureInfo.GetCultureInfo(qcl.LCID);
                result.CultureDisplayName = cInfo.DisplayName;
                result.Text = cInfo.NativeName;

                await raldeRenClient.LanguageManager.ChangeLanguageAsync(qcl.LCID).ConfigureAwait(false);

                // The LCID is read back from the manager after the switch rather than copied from
                // the request.
                result.LCID = raldeRenClient.LanguageManager.CurrentLcid;

                // Pending text changes are flushed after the switch and before the reply is
                // returned; reading Value creates the buffer if it does not exist yet.
                await localizedTextChangeBuffer.Value.FlushAsync().ConfigureAwait(false);

                result.Success = true;
            }
            catch (CultureNotFoundException)
            {
                // Both catch paths leave Success false; if the failure came from the switch
                // itself, the culture name fields may already be set.
                result.Result = "local Identifier not defined";
            }
            catch (Exception)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Error, "WebGateway", WebGatewayTraceGroups.WebGateway, "failed to get culture information (lcid={0})", qcl.LCID);
                result.Result = "Error";
            }

            return result;
        }

        /// <summary>
        /// Converts the request's formats to the runtime's type and returns the manager's success
        /// flag unchanged.
        /// </summary>
        public async Task<RChangeTextFormats> ChangeTextFormatsAsync(QChangeTextFormats q)
        {
            var success = await raldeRenClient.LanguageManager.ChangeTextFormatsAsync(q.TextFormats.ToRemChangedTextFormatsArray()).ConfigureAwait(false);
            return new RChangeTextFormats() { Success = success };
        }

        public async Task<RResetTextFormats> ResetTextFormats(QResetTextFormats q)
        {
            // Null key or LCID lists are passed on as null rather than as empty arrays.
            var success = await raldeRenClient.LanguageManager.ResetTextFormatsAsync(q.TextKeys?.ToArray(), q.Lcids?.ToArray());
            return new RResetTextFormats() { Success = success };
        }


        /// <summary>
        /// The flag makes repeated attach requests subscribe only once.
        /// </summary>
        public Task<RAttachTextFormatsChanged> AttachTextFormatsChangedAsync(QAttachTextFormatsChanged a)
        {
            if (!isTextFormatsChangedAttached)
            {
                isTextFormatsChangedAttached = true;
                raldeRenClient.LanguageManager.TextFormatsChanged += HandleTextFormatsChanged;
            }
            return Task.FromResult(new RAttachTextFormatsChanged());
        }

        /// <summary>
        /// Clears the flag and removes the handler whether or not it was attached.
        /// </summary>
        public Task<RDetachTextFormatsChanged> DetachTextFormatsChangedAsync(QDetachTextFormatsChanged a)
        {
            isTextFormatsChangedAttached = false;
            raldeRenClient.LanguageManager.TextFormatsChanged -= HandleTextFormatsChanged;
            return Task.FromResult(new RDetachTextFormatsChanged());
        }

        /// <summary>
        /// The command carries no details of which formats changed.
        /// </summary>
        void HandleTextFormatsChanged(object sender, EventArgs e)
        {
            commandHandler.SendCommand(new TextFormatsChanged());
        }

        #endregion

        /// <summary>
        /// Passes the new LCID from the runtime's event straight to the client.
        /// </summary>
        void HandleLanguageChanging(object sender, int newLCID)
        {
            commandHandler.SendCommand(new LanguageChanged() { LCID = newLCID });
        }

        /// <summary>
        /// Detaches the language event, the handlers on localized texts and text formats, and
        /// releases the batch buffer if it was created.
        /// </summary>
        public void Dispose()
        {
            if (raldeRenClient != null)
            {
                raldeRenClient.LanguageChanging -= HandleLanguageChanging;
                // The command handler disposes the runtime client first, which clears its
                // LanguageManager.
                if (isTextFormatsChangedAttached && raldeRenClient.LanguageManager != null)
                {
                    isTextFormatsChangedAttached = false;
                    raldeRenClient.LanguageManager.TextFormatsChanged -= HandleTextFormatsChanged;
                }
            }

            // Handlers are only detached inside the loop and the dictionary is cleared after it,
            // so enumerating the keys stays valid.
            foreach (var localizedText in localizedTextToId.Keys)
            {
                localizedText.Changed -= HandleLocalizedTextChanged;
            }
            localizedTextToId.Clear();
            localizedTextToLocalizableText.Clear();
            idToLocalizedText.Clear();
            localizableTextToLocalizedText.Clear();

            // Checking IsValueCreated avoids building a buffer only to dispose it.
            if (localizedTextChangeBuffer.IsValueCreated)
            {
                localizedTextChangeBuffer.Value.Dispose();
            }
        }
    }

    /// <summary>
    /// Maps the web command's text format type onto the runtime's RemChangedTextFormats for
    /// ChangeTextFormatsAsync.
    /// </summary>
    static class ConversionExtensions
    {
        /// <summary>
        /// A null sequence gives null, and a null element gives a null entry, so array positions
        /// match the input.
        /// </summary>
        public static RemChangedTextFormats[] ToRemChangedTextFormatsArray(this IEnumerable<RaldeRen.WebGateway.Commands.Subclasses.ChangedTextFormats> changedTextFormatss)
        {
            if (changedTextFormatss == null)
                return null;
            return changedTextFormatss.Select((change) =>
            {
                if (change == null)
                    return null;
                return change.ToRemChangedTextFormats();
            }).ToArray();
        }
        /// <summary>
        /// Copies the text key and converts each format together with its LCID; a null format list
        /// stays null.
        /// </summary>
        public static RemChangedTextFormats ToRemChangedTextFormats(this RaldeRen.WebGateway.Commands.Subclasses.ChangedTextFormats changedTextFormats)
        {
            return new RemChangedTextFormats
            {
                TextKey = changedTextFormats.TextKey,
                LocalizedFormats = changedTextFormats.LocalizedFormats?.Select((format) => new RemLocalizedFormat
                {
                    Format = format.Format,
                    Lcid = format.Lcid
                }).ToArray()
            };
        }
    }
}
