/*
 * Contract for a settable array of concrete asset view components.
 */
namespace FAST.UI.LAM.Contracts {
    public interface ILAMAssetView {
        
        LAM.LAMAssetViewComponent[] Components {
            get;
            set;
        }
    }
}
