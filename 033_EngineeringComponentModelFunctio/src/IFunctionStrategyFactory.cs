namespace Engineering.ComponentModel.FunctionStrategies
{
    /// <summary> A factory type for getting instances of <see cref="IFunctionStrategy"/> objects. </summary>
    public interface IFunctionStrategyFactory
    {
        /// <summary> Gets an instance of the specified <see cref="IFunctionStrategy"/> type. </summary>
        /// <typeparam name="TStrategyType"> The type of strategy to retrieve. </typeparam>
        /// <param name="context"> If the strategy type supports a context object, pass that assignment here. </param>
        TStrategyType GetFunctionStrategy<TStrategyType>(object context) where TStrategyType : class, IFunctionStrategy;
    }
}
