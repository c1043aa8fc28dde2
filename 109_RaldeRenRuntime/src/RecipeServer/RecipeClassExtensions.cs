/*
 * Collects the class names that belong to a recipe, and splits filter clauses into a class-name
 * part that is evaluated locally and a remainder for the remote service. GetClassNames walks a
 * recipe and its sub-recipes through the parent's Recipes lookup, and GetSubClassNames and
 * GetFilteredClassNames build on that walk. SplitClassNames produces the executable clauses that
 * GetFilteredClassNames then applies to each candidate name.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.ClauseBuilder.Extensions;
using RaldeRen.Runtime.SqlFileStorage;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.RecipeServer
{
    internal static class RecipeClassExtensions
    {
        /// <summary>
        /// Yields only the names contributed by sub-recipes, never the recipe's own name, and
        /// ignores the recipe's own Enabled and IncludeSubRecipesInFile flags; each sub-recipe that
        /// is found is expanded with includeSubRecipesInFile set to true.
        /// </summary>
        public static IEnumerable<string> GetSubClassNames(this Recipe recipe)
        {
            foreach (var part in recipe.SubRecipes)
            {
                if (recipe.Parent.Recipes.TryGetValue(part.RecipeName, out var otherRecipe))
                {
                    foreach (var subRecipePart in otherRecipe.GetClassNames(includeSubRecipesInFile: true))
                    {
                        yield return subRecipePart;
                    }
                }
            }
        }

        public static IEnumerable<string> GetFilteredClassNames(this Recipe recipe, Runtime.SqlFileStorage.ExeClause<Filter.RecipeColumns>[] classFilter)
        {
            // The project-level flag chooses between the full walk, which still honours the
            // recipe's own IncludeSubRecipesInFile, and the recipe's name alone.
            IEnumerable<string> names = recipe.Parent.Config.IncludeSubRecipesInFileForChangesAndNotes
                ? recipe.GetClassNames()
                : new[] { recipe.Name };

            if (classFilter.IsNullOrEmpty())
            {
                return names;
            }

            // The selector supplies the candidate name only for clauses on the ClassName field,
            // and null for any other field.
            return names.Where(r => classFilter.ExecuteClauses<Filter.RecipeColumns>(c => c.Field == Runtime.Filter.RecipeColumns.ClassName ? r : null));
        }

        /// <summary>
        /// Sorts clauses recursively: where clauses on ClassName become executable, compositions
        /// are split between both sides, and everything else is converted for the remote side. A
        /// null input returns (null, null) rather than empty arrays.
        /// </summary>
        public static (SqlFileStorage.ExeClause<Filter.RecipeColumns>[] execClauses, RemoteService.RemClause[] remClauses) SplitClassNames(this IEnumerable<IClause> filterClauses)
        {
            if (filterClauses is null)
            {
                return (null, null);
            }

            var compareString = Filter.RecipeColumns.ClassName.ToString();
            var remClauses = new List<RemoteService.RemClause>();
            var execClauses = new List<SqlFileStorage.ExeClause<Filter.RecipeColumns>>();

            foreach(var clause in filterClauses)
            {
                switch (clause)
                {
                    case IWhereClause whereClause when compareString == whereClause.FieldName:
                        execClauses.Add(whereClause.ToExecutable<Filter.RecipeColumns>());
                        break;
                    case ICompositionClause compositionClause:
                        // A composition is added to a side only when that side received nested
                        // clauses. For example, AND(ClassName, Other) yields an executable AND
                        // holding the ClassName clause and a remote AND holding Other.
                        var clauses = SplitClassNames(compositionClause.Clauses);
                        if (clauses.execClauses.IsNotNullOrEmpty())
                        {
                            execClauses.Add(new SqlFileStorage.ExeCompositionClause<Filter.RecipeColumns>
                            {
                                Clauses = clauses.execClauses,
                                LogicOperator = clause.LogicOperator,
                                Not = clause.Not
                            });
                        }
                        if (clauses.remClauses.IsNotNullOrEmpty())
                        {
                            // The remote composition copies the nested clauses together with
                            // its LogicOperator and Not.
                            remClauses.Add(new RemoteService.RemCompositionClause
                            {
                                Clauses = clauses.remClauses,
                                LogicOperator = clause.LogicOperator,
                                Not = clause.Not
                            });
                        }
                        break;
                    default:
                        remClauses.Add(clause.ToRemClause());
                        break;
                }
            }

            return (execClauses.ToArray(), remClauses.ToArray());

        }

        public static IEnumerable<string> GetClassNames(this Recipe recipe, bool? includeSubRecipesInFile = null)
        {
            // A disabled recipe contributes neither its own name nor any sub-recipe names.
            if (recipe.Enabled == false)
            {
                yield break;
            }

            yield return recipe.Name;

            // A null argument falls back to the recipe's own IncludeSubRecipesInFile. Nested calls
            // pass true, so every level below the first is expanded whatever its own flag says.
            if (!includeSubRecipesInFile ?? !recipe.IncludeSubRecipesInFile)
            {
                yield break;
            }

            foreach (var part in recipe.SubRecipes)
            {
                // Sub-recipe entries whose name is not in the parent's Recipes are skipped.
                if (recipe.Parent.Recipes.TryGetValue(part.RecipeName, out var otherRecipe))
                {
                    foreach (var subRecipePart in otherRecipe.GetClassNames(includeSubRecipesInFile: true))
                    {
                        yield return subRecipePart;
                    }
                }
            }
        }
    }
}
