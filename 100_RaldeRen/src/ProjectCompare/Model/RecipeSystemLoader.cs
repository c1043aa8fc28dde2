/*
 * Builds the comparison tree for the recipe systems of two projects. CompareProject takes each
 * project's IRecipeSystem, and LoadProjects creates a root container holding the recipe
 * configuration and a recipe-classes container. Each class container in turn gets its sub-recipes
 * and variables, queried by the class container's Name. Every level is built only when its type is
 * supported by both sides according to the parent's DbInfo.
 */
namespace RaldeRen.ProjectCompare.Model
{
    using System.Collections.Generic;
    using RaldeRen.Provider;
    using RaldeRen.ProjectCompare.Extensions;
    using static RaldeRen.ProjectCompare.Model.Lambda;

    class RecipeSystemLoader
    {
        private const string ComparingRecipeClasses = nameof(ComparingRecipeClasses);
        private readonly IRecipeSystem systemLeft;
        private readonly IRecipeSystem systemRight;

        /// <summary>
        /// Returns the root container; the only progress report in this class marks the start of
        /// class comparison.
        /// </summary>
        public static CompareContainer CompareProject(IProject projectLeft, IProject projectRight, CompareBase parent, NestableProgress nestableProgress)
        {
            var systemLeft = projectLeft.GetSystem<IRecipeSystem>();
            var systemRight = projectRight.GetSystem<IRecipeSystem>();
            return new RecipeSystemLoader(systemLeft, systemRight).LoadProjects(parent, nestableProgress);
        }

        private RecipeSystemLoader(IRecipeSystem systemLeft, IRecipeSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        private CompareContainer LoadProjects(CompareBase parent, NestableProgress nestableProgress)
        {
            // The root and the list containers hold Dummy.Default on both sides instead of a
            // compared object; only their children carry data.
            var projectCon = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.RecipeSystem);
            projectCon.AddObject(CompareConfiguration(projectCon));

            nestableProgress.Report(0d, ComparingRecipeClasses);
            projectCon.AddContainer(CompareRecipeClasses(projectCon));

            return projectCon;
        }

        private CompareContainer CompareRecipeClasses(CompareContainer parent)
        {
            // When the recipe type is not supported by both, null is returned and passed to
            // AddContainer, and no recipe is read.
            if (!typeof(Recipe).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }
            var recipesLeft = systemLeft.GetRecipes().ThisOrEmpty();
            var recipesRight = systemRight.GetRecipes().ThisOrEmpty();

            var recipesCon = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.RecipeClasses);
            // Recipes are matched by Name into class containers; each is filled with sub-recipes
            // before variables and then added to recipesCon.
            foreach (CompareContainer classCon in recipesLeft.CreateChildContainer(recipesRight, rc => rc.Name, recipesCon, CompareObjectType.Recipe))
            {
                classCon.AddContainer(CompareSubRecipes(classCon));
                classCon.AddContainer(CompareVariables(classCon));
                recipesCon.AddContainer(classCon);
            }
            return recipesCon;
        }

        private CompareContainer CompareVariables(CompareContainer parent)
        {
            if (!typeof(RecipeVariable).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }
            // Variables are fetched per class using the class container's Name on both systems and
            // matched by variable Name.
            var variablesLeft = systemLeft.GetRecipeVariables(parent.Name).ThisOrEmpty();
            var variablesRight = systemRight.GetRecipeVariables(parent.Name).ThisOrEmpty();

            var variablesCon = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.RecipeVariables);
            IEnumerable<CompareObject> variables = variablesLeft.CreateChildObjects(variablesRight, v => v.Name, variablesCon, CompareObjectType.RecipeVariable);
            variablesCon.AddObjects(variables);

            return variablesCon;
        }

        private CompareContainer CompareSubRecipes(CompareContainer parent)
        {
            if (!typeof(SubRecipe).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }
            var subRecipesLeft = systemLeft.GetSubRecipes(parent.Name).ThisOrEmpty();
            var subRecipesRight = systemRight.GetSubRecipes(parent.Name).ThisOrEmpty();

            var subRecipesCon = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.SubRecipes);
            // Sub-recipes are keyed by RecipeName rather than by a Name of their own.
            IEnumerable<CompareObject> subRecipes = subRecipesLeft.CreateChildObjects(subRecipesRight, sr => sr.RecipeName, subRecipesCon, CompareObjectType.SubRecipe);
            subRecipesCon.AddObjects(subRecipes);

            return subRecipesCon;
        }

        private CompareObject CompareConfiguration(CompareContainer parent)
        {
            if (!typeof(RecipeConfiguration).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }
            RecipeConfiguration configLeft = systemLeft.GetRecipeConfiguration();
            RecipeConfiguration configRight = systemRight.GetRecipeConfiguration();
            // The configuration is a single CompareObject, not a container, built directly from
            // each side's getter.
            return new CompareObject(systemLeft, systemRight, configLeft, configRight, null, parent, CompareObjectType.RecipeSystemConfiguration);
        }
    }
}
