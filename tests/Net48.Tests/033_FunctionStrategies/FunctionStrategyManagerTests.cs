/*
 * Checks FunctionStrategyManager's lookup. With no factory registered it returns null. With
 * several factories registered, it returns the strategy from the first one, in registration order,
 * that gives a non-null result, and the caller's context is passed through unchanged.
 */
using Engineering.ComponentModel.FunctionStrategies;
using Xunit;

namespace Net48.Tests.FunctionStrategies
{
    public class FunctionStrategyManagerTests
    {
        private class Strategy : IFunctionStrategy
        {
            public string Source;
            public object Context { get; set; }
        }

        private class Factory : IFunctionStrategyFactory
        {
            private readonly string name;
            private readonly bool answers;
            public Factory(string name, bool answers) { this.name = name; this.answers = answers; }

            public T GetFunctionStrategy<T>(object context) where T : class, IFunctionStrategy
            {
                // A factory built with answers set to false returns null, which the manager has to
                // pass over to reach the next factory.
                return answers ? new Strategy { Source = name, Context = context } as T : null;
            }
        }

        [Fact]
        public void FirstRegisteredFactoryThatAnswersWins_NoneGivesNull()
        {
            var manager = new FunctionStrategyManager();
            Assert.Null(manager.GetFunctionStrategy<Strategy>("ctx"));

            manager.RegisterFunctionStrategyFactory(new Factory("silent", false));
            manager.RegisterFunctionStrategyFactory(new Factory("first", true));
            manager.RegisterFunctionStrategyFactory(new Factory("second", true));

            var strategy = manager.GetFunctionStrategy<Strategy>("ctx");
            Assert.Equal("first", strategy.Source);
            Assert.Equal("ctx", strategy.Context);
        }
    }
}
