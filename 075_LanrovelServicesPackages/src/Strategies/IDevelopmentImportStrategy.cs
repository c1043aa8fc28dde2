namespace Lanrovel.Services.Packages.Strategies
{
  /// <summary>
  /// Development import strategy interface
  /// </summary>
  public interface IDevelopmentImportStrategy : IImportModuleStrategy
  {
    /// <summary>
    /// Gets the name of the strategie.
    /// </summary>
    string StrategyName
    {
      // Used to tell development strategies apart; DisplayName from the base interface is what
      // users see.
      get;
    }

    /// <summary>
    /// Gets a value indicating whether running under proper environment (e.g. Environment.MachineName).
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is permitted; otherwise, <c>false</c>.
    /// </value>
    bool IsPermitted
    {
      // When false the strategy should not be offered or run, whatever UseGui holds.
      get;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use gui to collect import data.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [use gui] is checked; otherwise, <c>false</c>.
    /// </value>
    bool UseGui
    {
      get;
      set;
    }
  }
}
