namespace RaldeRen.RemoteService
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Threading.Tasks;
   using RaldeRen.NetCommands;
   using RaldeRen.Runtime;
   using RaldeRen.Runtime.Language;
   using RaldeRen.Runtime.Internals;

   /// <summary>
   /// Contains remote data for a localizable text parameter value.
   /// </summary>
   public class RemLocalizableTextParameterValue : RemParameterValue, IRemParameterValue, IRemLocalizableTextParameterValue
   {
      /// <summary>
      /// Holds the referenced parameter; GetLocalizableTextFromDefinition reads its text when no
      /// explicit text has been assigned.
      /// </summary>
      private IParameter remParamter;
      private string     localizableText;

      /// <summary>
      /// Gets or sets the localizable text related to the current remote runtime parameter.
      /// Please note:
      /// - if no localizable text has been set explicitly, the localizable text of the referenced parameter definition is used (see 'GetLocalizableTextFromDefinition').
      /// </summary>
      /// <value>
      /// The related localizable text of the given remote parameter value.
      /// </value>
      [Order(0)]
      public string LocalizableText
      {
         // An explicitly assigned text takes precedence; setting null falls back to the
         // definition's text again rather than yielding null.
         get => this.localizableText ?? this.GetLocalizableTextFromDefinition();
         set => this.localizableText = value;
      }

      /// <summary>
      /// Gets the localizable text related to the initially defined structured value of the given runtime parameter.
      /// </summary>
      /// <returns>
      /// The localizable text related to the structured value of the given parameter or null if initially no hierarchical parameter value is given. 
      /// </returns>
      public string GetLocalizableTextFromDefinition()
      {
         // Only parameters of type ILocalizableTextParameter supply a definition text; every other
         // type, or no parameter, gives null.
         if (this.remParamter?.Type == ParameterType.ILocalizableTextParameter)
         {
            return ((ILocalizableTextParameter) this.remParamter).LocalizableText;
         }

         return null;
      }

      /// <summary>
      /// Gets or sets the hierarchical value of the given remote runtime parameter.
      /// </summary>
      /// <value>
      /// The related parameter values of the given remote runtime parameter.
      /// </value>
      [Order(1)]
      public RemParameterValue[] ParameterValues { get; set; }

      /// <summary>
      /// Gets an optionally defined parameter referenced by the current remote parameter value.
      /// </summary>
      /// <returns>
      /// The parameter referenced by the current remote parameter value or null if no object related to the parameter value was specified or no parameter exists for the given remote parameter value.
      /// </returns>
      protected override IParameter OnGetParameter() => this.remParamter;

      /// <summary>
      /// Sets the given referenced parameter.
      /// </summary>
      /// <param name="parameter">The parameter to set.</param>
      protected override void OnSetParameter(IParameter parameter)
      {
         this.remParamter = parameter;
      }

      /// <summary>
      /// Initializes the given remote parameter value asynchronously which mainly includes fetching values from object service.
      /// </summary>
      /// <param name="objectService">The <see cref="object"/> service to use.</param>
      /// <param name="language">The client language id.</param>
      /// <param name="value">A given context-related value previously read for the given remote parameter value.</param>
      /// <returns>A task that initializes the given remote parameter value.</returns>
      Task IRemParameterValue.InitializeAsync(ILocalizationValuesService objectService, int language, object value)
      {
         return this.OnInitializeAsync(objectService, language, value);
      }

      /// <summary>
      /// Re-calculates the given remote parameter value asynchronously using the given value provided by the specified object service.
      /// </summary>
      /// <param name="objectService">The data source to use.</param>
      /// <param name="language">The client language id.</param>
      /// <returns>A task that re-calculate the given remote parameter value.</returns>
      Task IRemParameterValue.RecalculateValueAsync(ILocalizationValuesService objectService, int language)
      {
         return this.OnRecalculateValueAsync(objectService, language);
      }

      /// <summary>
      /// Updates the given remote parameter value asynchronously using the value provided by the specified object service.
      /// </summary>
      /// <param name="objectService">The <see cref="object"/> service to use.</param>
      /// <returns>A task that updates the given remote parameter value.</returns>
      Task IRemParameterValue.UpdateValueAsync(ILocalizationValuesService objectService)
      {
         // Updating without an object service is a no-op rather than an error.
         if (objectService == null)
         {
            return Task.CompletedTask;
         }

         return this.OnUpdateValueAsync(objectService);
      }

      /// <summary>
      /// Merges the defined parameter values with the given parameter values and initializes the defined ones not given.
      /// </summary>
      /// <param name="definedParameterValues">The parameter values of the definition.</param>
      /// <param name="givenParameterValues">The given parameter values.</param>
      /// <param name="objectService">The <see cref="object"/> service to use.</param>
      /// <param name="language">The client language id.</param>
      /// <returns>A task that provides the merged parameter values.</returns>
      private static async Task<RemParameterValue[]> MergeParameterValuesAsync(RemParameterValue[] definedParameterValues, RemParameterValue[] givenParameterValues, ILocalizationValuesService objectService, int language)
      {
         // With no definition there is nothing to merge, so the given values are returned as they
         // are, even if null.
         if (ListExtensions.IsNullOrEmpty(definedParameterValues))
         {
            return givenParameterValues;
         }

         if (ListExtensions.IsNullOrEmpty(givenParameterValues))
         {
            // With no given values, the defined values are initialized and used in full.
            await definedParameterValues.InitializeAsync(objectService, language).ConfigureAwait(false);
            return definedParameterValues;
         }

         var uninitialisedParameterValues = new List<RemParameterValue>();
         // ToArray forces the lazy merge to run, which fills the uninitialised list before it is
         // checked.
         var result = MergeParameterValues(definedParameterValues, givenParameterValues, uninitialisedParameterValues).ToArray();
         if (ListExtensions.IsNotNullOrEmpty(uninitialisedParameterValues))
         {
            // Only the defined values that were not supplied need initializing; supplied values
            // are kept as received.
            await uninitialisedParameterValues.ToArray().InitializeAsync(objectService, language).ConfigureAwait(false);
         }

         return result;
      }

      /// <summary>
      /// Merges the defined parameter values with the given parameter values.
      /// </summary>
      /// <param name="definedParameterValues">The parameter values of the definition.</param>
      /// <param name="givenParameterValues">The given parameter values.</param>
      /// <param name="uninitialisedParameterValues">Receives the defined parameter values not contained in the given ones.</param>
      /// <returns>The merged parameter values.</returns>
      private static IEnumerable<RemParameterValue> MergeParameterValues(RemParameterValue[] definedParameterValues, RemParameterValue[] givenParameterValues, IList<RemParameterValue> uninitialisedParameterValues)
      {
         // Given values come first in the result, in their own order, followed by any defined
         // values that were not supplied.
         foreach (var givenParameterValue in givenParameterValues)
         {
            // SingleOrDefault throws if the definition holds two values with the same name, so
            // definition names must be unique.
            var matchingParameterValue = definedParameterValues.SingleOrDefault(pv => pv.Name == givenParameterValue.Name);
            if (matchingParameterValue != null)
            {
               // Index, storability and comment are taken from the definition, while the given
               // value itself is kept.
               givenParameterValue.Parameter.Index = matchingParameterValue.Parameter.Index;
               givenParameterValue.Parameter.Storable = matchingParameterValue.Storable;
               givenParameterValue.Parameter.Comment = matchingParameterValue.Parameter.Comment;
            }

            yield return givenParameterValue;
         }

         foreach (var definedParameterValue in definedParameterValues)
         {
            // A defined value is added only if no given value has the same name, so names never
            // appear twice in the result.
            if (givenParameterValues.All(pv => pv.Name != definedParameterValue.Name))
            {
               uninitialisedParameterValues.Add(definedParameterValue);
               yield return definedParameterValue;
            }
         }
      }

      /// <summary>
      /// Initializes the given remote parameter value asynchronously which mainly includes fetching values from object service.
      /// </summary>
      /// <param name="objectService">The <see cref="object"/> service to use.</param>
      /// <param name="language">The client language id.</param>
      /// <param name="value">A given context-related value previously read for the given remote parameter value.</param>
      /// <returns>A task that initializes the given remote parameter value.</returns>
      protected virtual async Task OnInitializeAsync(ILocalizationValuesService objectService, int language, object value = null)
      {
         if (objectService != null)
         {
            // Generate a hierarchical parameters related to the given remote parameter
            // - cast value, e.g. if it's a structured value
            var localizableText = value as LocalizableText;
            // The value may arrive either as a ready parameter value array or as a LocalizableText
            // whose parameter values are copied.
            var remParamterValues = (value as RemParameterValue[]) ?? localizableText?.ParameterValues.ToArray();

            // - check if an explicit localizable text is already assigned
            if (this.localizableText == null)
            {
               var parameter = this.Parameter;

               var localizableParameter = parameter as ILocalizableEnumerationParameter;
               if (localizableParameter != null)
               {
                  // enumeration texts are always localized, and may be stored with a key path
                  if (value != null && localizableText == null)
                  {
                     var text = value as string;
                     // A text starting with "@" is kept as a key path as is; otherwise the value
                     // is used as the enumeration number appended to the text group name.
                     if (text != null && text.StartsWith("@"))
                     {
                        // assume a key path in the text
                        this.LocalizableText = text;
                     }
                     else
                     {
                        // assume a parameter text identified by the enumeration value number
                        this.LocalizableText = localizableParameter.TextGroupFullName + "." + value;
                     }
                  }
                  else
                  {
                     // assume default behaviour (read the current value of the enumeration variable)
                     await this.OnUpdateValueAsync(objectService).ConfigureAwait(false);
                     // The enumeration path reads and sets the variable's current value itself, so
                     // the merge below is skipped.
                     return;
                  }
               }
               else
               {
                  // find the relevant parameter values to restructure the localizable text
                  var localizableTextParameter = parameter as ILocalizableTextParameter;
                  if (localizableTextParameter != null)
                  {
                     // Precedence: the key of a given LocalizableText, then a given string, then
                     // the text of the parameter definition.
                     this.LocalizableText = localizableText?.FullTextKey ?? (value as string ?? localizableTextParameter.LocalizableText);
                  }
                  else
                  {
                     var objectTextParameter = parameter as IObjectTextParameter;
                     if (objectTextParameter != null)
                     {
                        this.LocalizableText = localizableText?.FullTextKey
                                            ?? (value as string) 
                                            ?? await objectService.GetLocalizableKeyFromHierarchicalKeyAsync(objectTextParameter.HierarchicalKey);
                     }
                     else
                     {
                        var variableTextParameter = parameter as IVariableTextParameter;
                        if (variableTextParameter != null)
                        {
                           // A given value names the variable and overrides the variable
                           // configured on the parameter.
                           this.LocalizableText = await objectService.GetLocalizableVariableNameAsync(value?.ToString() ?? variableTextParameter.VariableName).ConfigureAwait(false);
                        }
                        else
                        {
                           // none of the supported object parameters
                           throw new ArgumentOutOfRangeException();
                        }
                     }
                  }
               }
            }

            // combine and localize the updated localizable text with the structured object value
            if (!string.IsNullOrEmpty(this.LocalizableText) && this.ParameterValues == null)
            {
               var parameterValues = await objectService.GetTextParameterValuesAsync(this.LocalizableText).ConfigureAwait(false);
               this.ParameterValues = await MergeParameterValuesAsync(parameterValues?.ToArray(), remParamterValues, objectService, language).ConfigureAwait(false);
            }
            else
            {
               this.ParameterValues = await MergeParameterValuesAsync(this.ParameterValues, remParamterValues, objectService, language).ConfigureAwait(false);
            }
         }

         return;
      }

      /// <summary>
      /// Updates asynchronously initially given remote parameter value using the value provided by the specified object service.
      /// Please note: 
      /// - for enumeration parameters it reads the current value of the referenced enumeration variable.
      /// - otherwise it updates the contained parameter values.
      /// </summary>
      /// <param name="objectService">The object service to use.</param>
      /// <returns>A task that updates the values of the given remote parameter value.</returns>
      protected virtual async Task OnUpdateValueAsync(ILocalizationValuesService objectService)
      {
         if (objectService == null)
         {
            return;
         }

         var localizableParameter = this.Parameter as ILocalizableEnumerationParameter;
         if (localizableParameter != null)
         {
            // implicitly localize text provided by enumeration variable
            var value = await objectService.GetVariableValueAsync(localizableParameter.VariableName, localizableParameter.AvoidCache).ConfigureAwait(false);
            // A missing variable value clears the text so the getter falls back to the definition
            // text.
            if (value != null)
            {
               // Language 0 is passed here; per-client language is applied later by recalculation.
               await this.SetValueAsync(objectService, 0, value.Value, value.Quality, value.Timestamp).ConfigureAwait(false);
            }
            else
            {
               this.LocalizableText = null;
            }
         }
         else
         {
            // otherwise simply update the parameter values
            if (this.ParameterValues != null && this.ParameterValues.Length > 0)
            {
               await this.ParameterValues.UpdateValuesAsync(objectService).ConfigureAwait(false);
            }
         }
      }

      /// <summary>
      /// Re-calculates asynchronously the initially given remote document item parameter usings parameters provided by
      /// the localizable text of the given document item.
      /// </summary>
      /// <param name="objectService">The object service to use.</param>
      /// <param name="lcid">The client language identifier.</param>
      /// <returns>A task that recalculates the related document item parameter.</returns>
      protected virtual async Task OnRecalculateValueAsync(ILocalizationValuesService objectService, int lcid)
      {
         // The definition is looked up before the null check on objectService, so a null service
         // throws here.
         var definedParameterValues = await objectService.GetTextParameterValuesAsync(this.LocalizableText).ConfigureAwait(false);

         if (objectService != null
          && this.ParameterValues != null
          && this.ParameterValues.Length > 0)
         {
            // Values are merged again only when fewer were received than the definition holds, so
            // missing defined values get added and initialized.
            if (this.ParameterValues.Length < (definedParameterValues?.Length ?? 0))
            {
               // resolve a parameter value conflict, i.e. the definition and the received parameter value differ
               this.ParameterValues = await MergeParameterValuesAsync(
                  definedParameterValues,
                  this.ParameterValues,
                  objectService,
                  lcid).ConfigureAwait(false);
            }

            await this.ParameterValues.RecalculateValuesAsync(objectService, lcid).ConfigureAwait(false);
         }
         else if (definedParameterValues != null)
         {
            // With no received values, the defined values are used and initialized for the client
            // language.
            this.ParameterValues = definedParameterValues;            
            await this.ParameterValues.InitializeAsync(objectService, lcid).ConfigureAwait(false);
         }
      }

      /// <summary>
      /// Sets a externally stored localizable text and structured values.
      /// </summary>
      /// <param name="value">The value to set.</param>
      /// <param name="quality">The quality of the value to set.</param>
      /// <param name="timestamp">The timestamp of the value to set.</param>
      public void SetStoredParameterValue(object value, ushort quality, DateTime timestamp)
      {
         var localizableParameter = this.Parameter as ILocalizableEnumerationParameter;

         try
         {
            // stored localizable texts have the format:
            //   <TextGroupFullName>.<parameterValue.ToString()>
            this.LocalizableText = (localizableParameter?.TextGroupFullName) + "." + value;
         }
         catch
         {
            this.LocalizableText = null;
         }
      }

      /// <summary>
      /// Sets asynchronously a given value of localizable text and structured value of the given remote localizable text parameter value.
      /// </summary>
      /// <param name="objectService">The <see cref="object"/> service to use.</param>
      /// <param name="lcid">The client language identifier.</param>
      /// <param name="value">The value to set.</param>
      /// <param name="quality">The quality of the value to set.</param>
      /// <param name="timestamp">The timestamp of the value to set.</param>
      /// <returns>A task that sets the given localizable text and structured value of this remote localizable text parameter value.</returns>
      public async Task SetValueAsync(ILocalizationValuesService objectService, int lcid, object value, int quality, DateTime timestamp)
      {
         var localizableParameter = this.Parameter as ILocalizableEnumerationParameter;

         try
         {
            // localizable texts of enumeration values have the format:
            //   <TextGroupFullName>.<parameterValue.ToString()>
            this.LocalizableText = (localizableParameter == null)
                                    ? value.ToString()
                                    : localizableParameter.TextGroupFullName + "." + value;

            if (objectService == null)
            {
               return;
            }

            var remParameterValues = await objectService.GetTextParameterValuesAsync(this.LocalizableText).ConfigureAwait(false);
            // Parameter values are replaced even with null, so values of a previous text do not
            // persist.
            this.ParameterValues = remParameterValues;
            if (this.ParameterValues == null)
            {
               return;
            }

            await this.ParameterValues.UpdateValuesAsync(objectService).ConfigureAwait(false);
         }
         catch
         {
            // Any failure, including a null value, clears both text and parameter values instead
            // of propagating.
            this.LocalizableText = null;
            this.ParameterValues = null;
         }
      }
   }
}
