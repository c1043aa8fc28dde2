/*
 * Root contract pairing a certificates view with a schema version and language.
 */
namespace FAST.UI.NORLEVIK.Contracts {
    public interface ILCH {
        NORLEVIK.NORLEVIKCertificatesView CertificatesView { get; set; }
        decimal SchemaVersion { get; set; }
        string Lang { get; set; }
    }
}
