/*
 * Contracts for a certificates view and its tree of components.
 */
namespace FAST.UI.NORLEVIK.Contracts {
    public interface ILCHCertificatesView {
        NORLEVIK.NORLEVIKCertificatesViewComponent[] Components { get; set; }
    }

    public interface ILCHCertificatesViewComponent
    {
        /// <summary>
        /// Children share the component type, so nesting can go to any depth.
        /// </summary>
        NORLEVIK.NORLEVIKCertificatesViewComponent[] Component { get; set; }
        string InstanceID { get; set; }
        string Name { get; set; }
    }
}
