namespace RaldeRen.RemoteService
{
   using NetCommands;
   using Runtime;

   /// <summary>
   /// Contains remote data for a localized text parameter value.
   /// </summary>
   public class RemLocalizedTextParameterValue : RemParameterValue
   {
      /// <summary>
      /// Gets or sets the identifier of the localized parameter name.
      /// </summary>
      [Order(0)]
      public string LocalizedName { get; set; }

      /// <summary>
      /// Gets or sets the identifier of the localized parameter text.
      /// </summary>
      [Order(1)]
      public string LocalizedText { get; set; }

      /// <summary>
      /// Gets or sets the client language identifier of the localized parameter value.
      /// </summary>
      [Order(2)]
      public int Lcid { get; set; }

      /// <summary>
      /// Gets or sets the structured value of the given remote localized text parameter value.
      /// </summary>
      [Order(3)]
      public RemParameterValue ParameterValue { get; set; }
   
      /// <summary>
      /// Gets an optionally defined parameter referenced by the current remote parameter value.
      /// </summary>
      /// <returns>The parameter referenced by the current remote parameter value or null if the given parameter value has no relation to an optional parameter value.</returns>
      protected override IParameter OnGetParameter() => this.ParameterValue.Parameter;

      /// <summary>
      /// Sets the given referenced parameter.
      /// </summary>
      /// <param name="parameter">The referenced parameter to set.</param>
      protected override void OnSetParameter(IParameter parameter)
      {
        // ParameterValue must be set before the parameter is read or set, because both delegate to
        // it without a null check.
        this.ParameterValue.Parameter = parameter;
      }
   }
}
