/*
 * Overrides three SystemBase members in this part of LMHSystem, and each one simply returns or
 * runs the base implementation.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;



namespace EASY.UI.Configuration

{
    public partial class LMHSystem : SystemBase
    {

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string GetName()
        {
            return base.GetName();
        }

        /// <summary>
        /// The parent and property name pass through unchanged, so SystemBase handles attaching to
        /// the parent.
        /// </summary>
        protected override void OnSetParent(ProjectFile parent, string propertyName)
        {
            base.OnSetParent(parent, propertyName);
        }
    }


}
