/*
 * Contract for a settable asset view, a decimal schema version and a language string.
 */
namespace FAST.UI.LAM.Contracts {
    public interface ILAM {
        
        LAM.LAMAssetView AssetView {
            get;
            set;
        }

        decimal SchemaVersion {
            get;
            set;
        }

        string Lang {
            get;
            set;
        }
    }
}
