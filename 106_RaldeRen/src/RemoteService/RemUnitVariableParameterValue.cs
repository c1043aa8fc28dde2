namespace RaldeRen.RemoteService
{
   using System;
   using System.Threading.Tasks;
   using RaldeRen.NetCommands;
   using RaldeRen.Runtime;

   /// <summary>
   /// Contains remote data for a unit variable runtime parameter.
   /// </summary>
   public class RemUnitVariableParameterValue : RemValueParameterValue
   {
      /// <summary>
      /// Gets or sets the raw value of the given parameter.
      /// </summary>
      /// <value>
      /// The raw value of the given parameter.
      /// </value>
      [Order(0)]
      public object RawValue { get; set; }

      /// <summary>
      /// Gets or sets the unit text of the given parameter.
      /// </summary>
      /// <value>
      /// The unit text of the given parameter.
      /// </value>
      [Order(1)]
      public string UnitText { get; set; }

      /// <summary>
      /// Sets the given remote unit variable parameter value.
      /// </summary>
      /// <param name="value">The current converted value of the given remote unit variable parameter value.</param>
      /// <param name="rawValue">The raw value of the given remote unit variable parameter value.</param>
      /// <param name="quality">The quality of the given remote unit variable parameter value.</param>
      /// <param name="timestamp">The timestamp of the given remote unit variable parameter value.</param>
      /// <param name="unit">The unit text of the re-calculated value of the given remote unit variable parameter value.</param>
      public void SetUnitValue(object value, object rawValue, int quality, DateTime timestamp, string unit = null)
      {
         // hint:
         // - the given parameter represents a unit variable parameter
         // - hence, values are assumed to be provided by a unit variable

         this.Value = value;
         // The raw value is kept beside the converted one so a later recalculation for another
         // client language can start again from the unconverted source.
         this.RawValue = rawValue;
         this.Quality = quality;
         this.Timestamp = timestamp;

         // the unit text is only replaced if a unit text is given
         // (please see also 'RemUnitVariableParameterValue.OnRecalculateValueAsync')
         if (unit != null)
         {
            // A null unit keeps the previous unit text, so callers that only refresh the value do
            // not wipe the unit shown to the client.
            this.UnitText = unit;
         }
      }

      /// <summary>
      /// Re-calculates the converted value and associated unit text of the given remote unit variable parameter value.
      /// </summary>
      /// <param name="objectService">The <see cref="object"/> service to use.</param>
      /// <param name="language">The client language identifier of the given remote parameter value.</param>
      /// <returns>A task that re-calculates the fields of the given remote unit variable parameter value.</returns>
      protected override async Task OnRecalculateValueAsync(ILocalizationValuesService objectService, int language)
      {
         if (this.RawValue == null)
         {
            // Without a raw value there is nothing to convert, so Value and UnitText keep whatever
            // they held before.
            return;
         }

         // Only parameters that reference a variable can be converted; any other parameter type
         // gives a null name here.
         var variableName = (this.Parameter as IVariableParameter)?.VariableName;

         if (string.IsNullOrEmpty(variableName))
         {
            // Without a variable the value is passed through unconverted and no unit is shown.
            this.UnitText = null;
            this.Value = this.RawValue;
         }
         else
         {
            // The conversion depends on the client language, so the same raw value can yield
            // different numbers and unit texts per client.
            var unitValue = await objectService.CalculateUnitValueAsync(language, variableName, this.RawValue).ConfigureAwait(false);
            if (unitValue != null)
            {
               this.UnitText = unitValue.UnitText;
               this.Value = unitValue.ConvertedValue;
            }
            else
            {
               // When the service returns no conversion, the raw value is shown without a unit
               // rather than keeping a stale converted value.
               this.UnitText = null;
               this.Value = this.RawValue;
            }
         }
      }

      /// <summary>
      /// Sets the given remote value parameter value.
      /// </summary>
      /// <param name="objectService">The <see cref="object"/> service to use.</param>
      /// <param name="value">The value of the given remote value parameter value.</param>
      /// <param name="quality">The quality of the given remote value parameter value.</param>
      /// <param name="timestamp">The timestamp of the given remote value parameter value.</param>
      /// <returns>A task that sets parameter value of the given remote parameter value.</returns>
      public override async Task OnSetParameterValueAsync(ILocalizationValuesService objectService, object value, int quality, DateTime timestamp)
      {
         this.RawValue = value;
         await base.OnSetParameterValueAsync(objectService, value, quality, timestamp).ConfigureAwait(false);
         // The value is recalculated with language 0 right after being set, so Value matches the
         // new raw value before any client-specific recalculation.
         await this.OnRecalculateValueAsync(objectService, 0).ConfigureAwait(false);
      }

      /// <summary>
      /// Provides the string representation of a specific value parameter.
      /// </summary>
      /// <param name="format">The format of the resulting string.</param>
      /// <param name="formatProvider">The format of the resulting string.</param>
      /// <returns>The string representation of a given unit variable parameter value.</returns>
      protected override string OnParameterToString(string format, IFormatProvider formatProvider)
      {
         // The unit is appended after a single space and only when present; for example a value of
         // 12.5 with unit "bar" gives "12.5 bar".
         return base.OnParameterToString(format, formatProvider)
              + (string.IsNullOrEmpty(this.UnitText) ? string.Empty : (" " + this.UnitText));
      }
   }
}
