using System;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class RecipeServerTests
    {
        // A recipe member declared as "Int32[1..3]" gets a default array indexed from 1; scaling it for display keeps its bounds.
        [Fact]
        public void A_recipe_array_indexed_from_one_is_normalized_and_scaled_back()
        {
            var value = (Array)"Int32[1..3]".InitializeValue();
            value.SetValue(10, 1);
            value.SetValue(20, 2);
            value.SetValue(30, 3);

            var normalized = (Array)value.Normalize(2, 10);

            Assert.Equal(1, normalized.GetLowerBound(0));
            Assert.Equal(new object[] { 2.0, 4.0, 6.0 }, new[] { normalized.GetValue(1), normalized.GetValue(2), normalized.GetValue(3) });

            var scaled = (Array)normalized.Scale(value.GetType(), 2, 10);

            Assert.Equal(1, scaled.GetLowerBound(0));
            Assert.Equal(new object[] { 10, 20, 30 }, new[] { scaled.GetValue(1), scaled.GetValue(2), scaled.GetValue(3) });
        }

        // A client sets the Int32 recipe member "Speed", which is in the recipe's buffer, to the text "fast": the
        // member's result is the conversion error, and the member is not reported as missing from the buffer.
        [Fact]
        public async Task A_value_that_cannot_be_converted_reports_the_conversion_error()
        {
            var (objects, variableServer) = await VariableServerTests.StartWithInternalInt32VariableAsync("Speed");
            try
            {
                var recipe = new Recipe { Name = "Mixer" };
                recipe.Items.Add(new RecipeItem { Name = "Speed" });
                var manager = new RecipeDataManager(new RecipeServer());
                manager.InitializeServices(objects);
                var user = ExecutingUserInfo.Create(new RemClientInformation { ClientId = Guid.NewGuid(), CurrentUser = "Operator", MachineName = "HMI1" });

                var (_, results, notInBuffer) = await manager.SetValuesAsync(user, recipe, new[] { ("Speed", (object)"fast") });

                Assert.Equal(RemRecipeMemberErrorCode.DatatypeConversionError, Assert.Single(results).ErrorCode);
                Assert.Null(notInBuffer);
            }
            finally
            {
                await variableServer.ExitAsync();
            }
        }

        // The note filter "ClassName = Mixer AND NOT (User = a OR User = b)": the class part stays in the server, the
        // negated composition goes on to the recipe files with its AND and NOT.
        [Fact]
        public void A_negated_filter_on_note_fields_keeps_its_logic_when_sent_to_the_files()
        {
            var filter = new IClause[]
            {
                new RemWhereClause { FieldName = "ClassName", ComparisonOperator = RemComparison.Equals, Value = "Mixer" },
                new RemCompositionClause
                {
                    LogicOperator = RemLogicOperator.And,
                    Not = true,
                    Clauses = new RemClause[]
                    {
                        new RemWhereClause { FieldName = "User", ComparisonOperator = RemComparison.Equals, Value = "a" },
                        new RemWhereClause { FieldName = "User", ComparisonOperator = RemComparison.Equals, Value = "b", LogicOperator = RemLogicOperator.Or },
                    },
                },
            };

            var (classClauses, fileClauses) = filter.SplitClassNames();

            Assert.Single(classClauses);
            var composition = Assert.IsType<RemCompositionClause>(Assert.Single(fileClauses));
            Assert.Equal(RemLogicOperator.And, composition.LogicOperator);
            Assert.True(composition.Not);
            Assert.Equal(2, composition.Clauses.Length);
        }
    }
}
