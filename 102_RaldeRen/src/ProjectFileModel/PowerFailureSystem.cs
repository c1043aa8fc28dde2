/*
 * A power-failure system that starts with a FastPowerFailureConfig and reparents any config
 * assigned to it. It resolves no localizable keys: the lookup always fails with a null item.
 */
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.ProjectFileModel.PowerFailure;

namespace RaldeRen.ProjectFileModel
{
    public class PowerFailureSystem : SystemBase
    {
        private PowerFailureConfig config;

        public PowerFailureSystem()
        {
            this.Config = new FastPowerFailureConfig();
        }

        public PowerFailureConfig Config
        {
            get { return this.config; }
            set
            { 
                // Null is stored as-is; only a non-null config gets this system as its parent.
                this.config = value;
                this.config?.SetParent(this, nameof(Config));
            }
        }

        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            return false;
        }
    }
}
