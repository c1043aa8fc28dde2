/*
 * Contract for a named component with an instance ID and child components.
 */
namespace FAST.UI.LAM.Contracts {
    public interface ILAMAssetViewComponent {
        
        /// <summary>
        /// Typed as the concrete class, so each child can hold its own children.
        /// </summary>
        LAM.LAMAssetViewComponent[] Component {
            get;
            set;
        }

        string InstanceID {
            get;
            set;
        }

        string Name {
            get;
            set;
        }
    }
}
