/*
 * Resolves a strategy by asking each registered factory, in registration order, for the requested
 * type with the given context, and returns the first non-null result.
 */
using System.Collections.Generic;

namespace Engineering.ComponentModel.FunctionStrategies
{
    public class FunctionStrategyManager
    {
        private readonly List<IFunctionStrategyFactory> factories = new List<IFunctionStrategyFactory>();

        public void RegisterFunctionStrategyFactory(IFunctionStrategyFactory factory)
        {
            factories.Add(factory);
        }

        public TFunctionStrategyType GetFunctionStrategy<TFunctionStrategyType>(object context) where TFunctionStrategyType : class, IFunctionStrategy
        {
            foreach (var factory in factories)
            {
                var strategy = factory.GetFunctionStrategy<TFunctionStrategyType>(context);
                if (strategy != null)
                {
                    return strategy;
                }
            }

            // Reached when no factory supplies the type, including when none are registered.
            return null;
        }
    }
}
