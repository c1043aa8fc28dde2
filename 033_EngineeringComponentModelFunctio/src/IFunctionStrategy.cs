namespace Engineering.ComponentModel.FunctionStrategies
{
    /// <summary> Indicates a type which is a strategy for a function. May have one implementation for each supported type. </summary>
    public interface IFunctionStrategy
    {
        /// <summary> An object passed to the consuming strategy method which provides additional information to be processed by the strategy method. </summary>
        object Context { get; set; }
    }
}
