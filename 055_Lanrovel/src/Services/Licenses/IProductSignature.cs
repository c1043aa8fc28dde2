using System.IO;
using Lanrovel.Model.Licenses;

namespace Lanrovel.Services.Licenses
{
    /// <summary>
    /// Signature des Produktes erstellen, speichern/laden und validiren
    /// </summary>
    [Lanrovel.Engineering.Service]
    public interface IProductSignature
    {
        /// <summary>
        /// Erstellt ein Signatur-Daten Objekt und registriert die Basis-Informationen.
        /// </summary>
        ISignature CreateSignature(string name, int buildNumber, ProductState productState, string privateSignaturKey, string publicSignaturKey);

        /// <summary>
        /// Erstellt die Signatur-Datei an einem Speicherort.
        /// </summary>
        void SaveSignature(ISignature signature, FileInfo signatureFile);

        /// <summary>
        /// Versucht Signature Datei zu laden -> wird geprüft
        /// </summary>
        ISignature LoadSignature(FileInfo signatureFile);

        /// <summary>
        /// Returns the state recorded for the given product name and build number.
        /// </summary>
        ProductState GetProductState(string name, int buildNumber);
    }
}
