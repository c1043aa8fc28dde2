/*
 * Collects a recipe action's member results and converts recipe info details to and from the value
 * written to a PLC variable. The value's form depends on the recipe system's
 * NameInPlcVariableConfiguration: a minimized XML string, a six-field array, or just the name.
 * FromValue reads values back in any of these forms.
 */
using System;
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.StorageHandler;

namespace RaldeRen.Runtime.RecipeServer
{
    internal static class RecipeResultDataExtensions
    {
        /// <summary>
        /// Lazy iterator: nothing is read until the sequence is enumerated.
        /// </summary>
        public static IEnumerable<RemRecipeMemberResult> GetAllMemeberResults(this RemRecipeActionAsyncResult actionAsyncResult)
        {
            foreach (var result in actionAsyncResult.Data.MemberResults)
            {
                yield return result;
            }

            // Parent results come first, then each sub-recipe's results in array order.
            foreach (var subData in actionAsyncResult.SubRecipesData)
            {
                foreach (var result in subData.MemberResults)
                {
                    yield return result;
                }
            }
        }
    }

    internal static class RemRecipeInfoDetailsExtensions
    {
        private static readonly MinimizedXmlString<RemRecipeInfoDetails> xmlFactory = new MinimizedXmlString<RemRecipeInfoDetails>("r", null);

        /// <summary>
        /// The recipe is cast to reach its owning recipe system's configuration.
        /// </summary>
        public static object ToValue(this RemRecipeInfoDetails details, Recipe recipe)
        {
            switch (((ItemDefinitionBase<RecipeSystem>) recipe).Parent.Config.NameInPlcVariableConfiguration)
            {
                case RecipeNameInPlcVariableConfiguration.XmlString:
                    return xmlFactory.ToXml(details);
                case RecipeNameInPlcVariableConfiguration.Structure:
                    // The field order here must match the indexes FromValue reads.
                    return new object[]
                    {
                        details.Name,
                        details.Description,
                        details.Directory,
                        details.User,
                        details.Machine,
                        details.Timestamp
                    };

                // Only the name is written, so the other details are lost and FromValue rebuilds a
                // details object holding just the name.
                default:
                    return details.Name;
            }
        }

        public static RemRecipeInfoDetails FromValue(this object detailsValue)
        {
            if (detailsValue is string s)
            {
                // A string that does not parse as the XML form is treated as a plain name, so
                // plain names read back cleanly.
                return xmlFactory.TryParseXml(s, out var details)
                    ? details
                    : new RemRecipeInfoDetails {Name = s};
            }

            // Only an array of exactly six elements is accepted. Element 5 must be a boxed
            // DateTimeOffset for the cast to succeed.
            if (detailsValue is object[] fields && fields.Length == 6)
            {
                return new RemRecipeInfoDetails()
                {
                    Name = fields[0].ToString(),
                    Description = fields[1].ToString(),
                    Directory = fields[2].ToString(),
                    User = fields[3].ToString(),
                    Machine = fields[4].ToString(),
                    Timestamp = (DateTimeOffset) fields[5]
                };
            }

            // Any other value, including null, gives null.
            return null;
        }
    }
}
