using FAST.UI.Communication.OPCUA;
using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.NORLEVIK.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Service.Provider.Contracts;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using UnifiedAutomation.UaBase;
using System.IO;
using System.Linq;
using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider
{
    /// <summary>
    /// Interface for the NORLEVIK service
    /// </summary>
    public class NORLEVIKServiceProvider : ILCHServiceProvider
    {
        /// <summary>
        /// Stores the reference to the logger instance.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Stores the reference to the instance of the OPCUA service for NORLEVIK.
        /// </summary>
        private readonly IOPCUAService _norlevikOPCUAService;

        /// <summary>
        /// Gets and sets the instance id.
        /// </summary>
        public IntPtr _instanceId;

        /// <summary>
        /// Gets and sets the NORLEVIK asset for the asset editor.
        /// </summary>
        public ILCH NORLEVIKCertificatesView { get; set; }

        /// <summary>
        /// Gets and sets the rejected certification collection.
        /// </summary>
        public X509Certificate2Collection RejectedCertificationCollection { get; set; }

        /// <summary>
        /// Gets and sets the trust certification collection.
        /// </summary>
        public X509Certificate2Collection TrustCertificationCollection { get; set; }

        /// <summary>
        /// Gets and sets the event raised if a new asset is changed.
        /// </summary>
        public event EventHandler<NORLEVIKChangedEventArgs> NORLEVIKChanged;

        /// <summary>
        /// Gets and sets a complete lam asset list of all assets  available for the opc ua service.
        /// </summary>
        public ILCHCertificatesList NORLEVIKCertificatesList { get; set; }

        /// <summary>
        /// Gets or sets the boolean flag if service is active.
        /// </summary>
        public bool NORLEVIKServiceActive { get; set; } = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">Reference to the logger instance.</param>
        /// <param name="norlevikOPCUAService">Reference to the opc ua NORLEVIKServiceProvider service for the lamOPCUAService.</param>
        public NORLEVIKServiceProvider(ILogger logger, IOPCUAService norlevikOPCUAService)
        {
            // Stores the reference to the logger instance.
            _logger = logger;

            // Initialize collection instances
            TrustCertificationCollection = new X509Certificate2Collection();
            // Both collections are created here so they are never null before the first update;
            // each conversion replaces them again.
            RejectedCertificationCollection = new X509Certificate2Collection();

            // Stores the reference to the instance of the LAMOPCUAService service instance.
            _norlevikOPCUAService = norlevikOPCUAService;
        }

        /// <summary>
        /// Inits all lam asset service methods.
        /// </summary>
        /// <returns>True if callback from opc ua for lam service was receiveds successfully - otherwise false.</returns>
        public async Task<bool> Init()
        {
            // The log lines around the client call mark where it starts and where it finishes.
            _logger.Log($" InitOPCUAClient Init --> ");

            // Call OPCUA service to get a lam asset in fasr ui
            IOPCUAData data = _norlevikOPCUAService.InitOPCUAClientCertificateHandler();
            _logger.Log($" InitOPCUAClient Init <-- ");

            // Process request asset list
            bool success = NORLEVIKChangedFunction(data);
            _logger.Log($" InitOPCUAClient Init Success: {success} ");
            // This returns the result of processing the data.
            return success;
        }

        /// <summary>
        /// Adds a new certificate to the list.
        /// </summary>
        /// <param name="certifcate">The certificate as opc ua byte string.</param>
        /// <returns>True if adding was successful - otherwise false.</returns>
        public async Task<bool> AddCertificate(ByteString certifcate)
        {
            // The new certificate is passed to the OPC UA service, and the data it returns is
            // processed like a full refresh.
            _logger.Log($" InitOPCUAClient Init --> ");

            // Call OPCUA service to get a lam asset in fasr ui
            IOPCUAData data = _norlevikOPCUAService.InitOPCUAClientCertificateHandlerAddCertificate(certifcate);
            _logger.Log($" InitOPCUAClient Init <-- ");

            // Process request asset list
            bool success = NORLEVIKChangedFunction(data);
            _logger.Log($" InitOPCUAClient Init Success: {success} ");
            // This returns the result of processing the data.
            return success;
        }

        /// <summary>
        /// Reloads the certificates from the certificate file.
        /// </summary>
        /// <returns>True if reload was successful - otherwise false.</returns>
        public async Task<bool> ReloadCertificates()
        {
            // The certificate lists are rebuilt from whatever data the reload returns.
            _logger.Log($" InitOPCUAClient Init --> ");

            // Call OPCUA service to get a lam asset in fasr ui
            IOPCUAData data = _norlevikOPCUAService.InitOPCUAClientCertificateHandlerReloadCertificates();
            _logger.Log($" InitOPCUAClient Init <-- ");

            // Process request asset list
            bool success = NORLEVIKChangedFunction(data);
            _logger.Log($" InitOPCUAClient Init Success: {success} ");
            // This returns the result of processing the data.
            return success;
        }

        /// <summary>
        /// Deletes a certificate
        /// </summary>
        /// <param name="thumbprint">The thumbprint of the certificate which should be removed.</param>
        /// <returns>True if deleting was successful - otherwise false.</returns>
        public async Task<bool> DeleteCertificate(string thumbprint)
        {
            // The thumbprint goes unchanged to the OPC UA service; the resulting lists replace the
            // shown ones.
            _logger.Log($" InitOPCUAClient Init --> ");

            // Call OPCUA service to get a lam asset in fasr ui
            IOPCUAData data = _norlevikOPCUAService.InitOPCUAClientCertificateHandlerDeleteCertificate(thumbprint);
            _logger.Log($" InitOPCUAClient Init <-- ");

            // Process request asset list
            bool success = NORLEVIKChangedFunction(data);
            _logger.Log($" InitOPCUAClient Init Success: {success} ");
            // This returns the result of processing the data.
            return success;
        }

        /// <summary>
        /// Processes an update for a lam asset.
        /// </summary>
        /// <param name="data">The changed opcua data.</param>
        /// <returns>True if process result was successful - otherwise false.</returns>
        public bool NORLEVIKChangedFunction(IOPCUAData data)
        {
            // Parses the changed data content
            OPCUAData parsed = (OPCUAData)data;

            // Leave if parsed data is null
            _logger.Log($" LAMServiceInterface: NORLEVIKChangedFunction ");
            // The cast above throws for any type other than OPCUAData, so only null input reaches
            // this return.
            if (parsed == null)
                return false;

            // Converts to trusted certifcates
            List<ICertificate> rejectedCertificatesList = ConvertRawToRejectedCertifcates(parsed.CertificateList?.RejectedList);
            // The trust list arrives as one raw byte blob, while the rejected list comes as
            // Variant arrays.
            List<ICertificate> trustCertificatesList = ConvertRawToTrustCertifcates(parsed.CertificateList?.TrustList);
            // The converted lists are written back into the data object, so it is changed as well
            // as forwarded.
            parsed.RejectedCertificates = rejectedCertificatesList;
            parsed.TrustCertificates = trustCertificatesList;

            // New ILAM LAList Content found
            NORLEVIKChangedEventArgs lamContentData = new NORLEVIKChangedEventArgs
            {
                RejectedCertificates = parsed.RejectedCertificates,
                TrustCertificates = parsed.TrustCertificates,
            };

            // Now raise the LAM changed for the data
            _logger.Log($"LMHServiceInterface: NORLEVIKChangedFunction OnNORLEVIKChanged ");
            // The event carries the same list instances that were stored on the data object.
            OnNORLEVIKChanged(lamContentData);
            return true;
        }

        /// <summary>
        /// Gets the norlevik asset view.
        /// </summary>
        /// <param name="path">The html path to the norlevik view instance.</param>
        /// <returns>The html string view with the norlevik certificates.</returns>
        private ILCH GetNORLEVIKCertificatesView(string path)
        {
            // This always returns null.
            return null;
        }

        /// <summary>
        /// Converts an array of bytes to rejected certificates.
        /// </summary>
        /// <param name="rawRejectedCertificates">Raw byte array containing a rejected certifcate.</param>
        /// <returns>A list along ICertificate interface instances.</returns>
        private List<ICertificate> ConvertRawToRejectedCertifcates(List<Variant> rawRejectedCertificates)
        {
            // Initialize collection instances
            RejectedCertificationCollection = new X509Certificate2Collection();

            // Initialize a new certificate list
            List<ICertificate> rejectedCertifcates = new List<ICertificate>();

            // Leave if empty
            if(rawRejectedCertificates != null)
            {
                // Look up all bytes to import
                foreach (Variant variant in rawRejectedCertificates)
                {
                    // Look up all rejected certificates
                    foreach(Variant subvariant in variant.ToVariantArray())
                    {
                        // Each certificate is imported into the collection, and its original
                        // Variant is kept in the returned list.
                        RejectedCertificationCollection.Import(subvariant.ToByteArray());
                        rejectedCertifcates.Add(new Certificate()
                        {
                            ByteString = subvariant,
                        });
                    }
                }
            }

            // Return collection
            return rejectedCertifcates;
        }

        /// <summary>
        /// Converts an array of bytes to trust certificates.
        /// </summary>
        /// <param name="rawTrustCertificates">Raw byte array containing a trust certifcate.</param>
        /// <returns>A list along ICertificate interface instances.</returns>
        private List<ICertificate> ConvertRawToTrustCertifcates(byte[] rawTrustCertificates)
        {
            // Initialize collection instances
            TrustCertificationCollection = new X509Certificate2Collection();

            // Initialize a new certificate list
            List<ICertificate> trustCertifcates = new List<ICertificate>();

            // Begin of a new certificate
            byte[] beginCertificate = ByteArrayHelper.StringToByteArray("3082");
            // partOfArray and first, second below keep the values of the last loop pass until the
            // method ends.
            byte[] partOfArray = null;

            // This is a lazy LINQ view, so each ToArray below copies it again.
            IEnumerable<byte> firstSequence = null;

            // The positions stored here point just past each 0x30 0x82 marker, at the two length
            // bytes.
            List<int> firstIndexList = new List<int>();
            // This maps the length position to its 16-bit length; a repeated key would make Add
            // throw.
            Dictionary<int, int> certificateLengthAndFirstIndexList = new Dictionary<int, int>();

            int found = 0;
            // Zero until the length loop has read a certificate.
            byte first = 0x0;
            byte second = 0x0;
            try
            {
                // Cut unwanted sequences
                firstSequence = rawTrustCertificates
                    .Skip(12)
                    .Take(rawTrustCertificates.Length - 24);

                // Iterate through all rest of the sequence to find the begin of a certificate
                for (int i = ByteArrayHelper.IndexOf2(firstSequence.ToArray(), beginCertificate);
                    i < firstSequence.ToArray().Length;
                    i++)
                {
                    // A fresh search result for each step of the outer loop.
                    int first2 = 0;
                    try
                    {
                        // This searches again from i, so each loop step jumps to the next
                        // occurrence of the marker.
                        first2 = ByteArrayHelper.IndexOf2(firstSequence.ToArray(), beginCertificate, i);
                    }
                    catch (Exception ex)
                    {
                        // Not found leave
                        first2 = -1;
                    }

                    // A -1 result means there are no more markers and the scan stops.
                    if (first2 != -1)
                    {
                        // Stores the offset of the length bytes after the marker, e.g. a marker at
                        // 100 gives 102.
                        firstIndexList.Add(first2 + beginCertificate.Length);
                        // The i++ of the loop then resumes the search one byte after this marker.
                        i = first2;
                        found++;
                    }
                    else
                    {
                        // Leave from for loop
                        break;
                    }
                }

                // A position is kept only when the next marker begins 4 bytes later, that is right
                // after its two length bytes.
                List<int> certificateFilteredFirstIndexList = new List<int>();

                // Iterate through all beginCertificate bytes over the whole list firstIndexList
                for (int i = 0; i < firstIndexList.Count - 1; i++)
                {
                    // Only find the certitificate length bytes without owner information
                    if (firstIndexList[i + 1] - firstIndexList[i] == 4)
                    {
                        // The last marker found is never kept because it has no successor to
                        // compare with.
                        certificateFilteredFirstIndexList.Add(firstIndexList[i]);
                    }
                }

                // Iterate through all filtered begin certificate bytes over the whole list firstIndexFilteredList
                foreach (int firstIndex in certificateFilteredFirstIndexList)
                {
                    // Get the certificate length in relation to the beginning of the certificate bytes
                    first = firstSequence.ToArray()[firstIndex];
                    // The two bytes form a big-endian 16-bit length, e.g. 0x03 0x1A is 794.
                    second = firstSequence.ToArray()[firstIndex + 1];

                    // Is second byte representation a part from the beginning of the certificate in little-endian / big-endian notation?
                    byte[] certificateDataLength = new byte[] { first, second };

                    // Transform certificate length depending on system byte convert little-endian / big-endian
                    if (BitConverter.IsLittleEndian)
                        Array.Reverse(certificateDataLength);

                    // ToInt16 turns lengths of 0x8000 and above into negative values, which gives
                    // a negative Take count and so an empty slice.
                    certificateLengthAndFirstIndexList.Add(firstIndex, BitConverter.ToInt16(certificateDataLength, 0));
                }

                // Create X509Certificate2 array which is a equivilant to ICertificate
                foreach (KeyValuePair<int, int> kvp in certificateLengthAndFirstIndexList)
                {
                    try
                    {
                        // The slice starts at the 0x30 0x82 marker, two bytes before the length,
                        // and the Take adds 8 bytes on top of the stated length.
                        var certificateBytes = firstSequence.ToArray()
                            .Skip(kvp.Key - 2) // Start behind certificate information and start positions
                            .Take(kvp.Value + 8) // Begin tag count tag + two x 'begin tags' for certificate information and start positions
                            .ToArray();
                        // A slice that is not a valid certificate throws here; that entry is
                        // skipped and the loop moves on.
                        TrustCertificationCollection.Import(certificateBytes);
                    }
                    catch (Exception ex)
                    {
                        continue;
                    }
                }
            }
            catch (DirectoryNotFoundException e)
            {
                // This only writes to the console; the method still returns whatever certificates
                // were collected before the failure.
                Console.WriteLine("Error: The directory specified could not be found.");
            }
            catch (IOException e)
            {
                Console.WriteLine("Error: A file in the directory could not be accessed.");
            }
            catch (NullReferenceException e)
            {
                // A null trust blob leads to a NullReferenceException in Skip, which ends here, so
                // the method returns an empty list.
                Console.WriteLine("File must be a .cer file. Program does not have access to that type of file.");
            }

            // Transpose the trust certificates into the local structure
            foreach (var certificate in TrustCertificationCollection)
            {
                // Convert opc ua certificates by location
                trustCertifcates.Add(new Certificate()
                {
                    ByteString = (Variant)certificate.GetRawCertData(),
                });
            }

            // Return collection
            return trustCertifcates;
        }

        /// <summary>
        /// Taking care of content changed for lam asset.
        /// </summary>
        /// <param name="e">The event argument which raises as time event fires.</param>
        public virtual void OnNORLEVIKChanged(NORLEVIKChangedEventArgs e)
        {
            // Try to call lam changed method
            _logger.Log("OnContentChanged ");
            // Without any subscriber the update is dropped and only an error is logged.
            if (NORLEVIKChanged != null)
            {
                // Invoke method
                NORLEVIKChanged(this, e);
                // This is logged after every handler has returned; an exception from a handler
                // reaches the caller.
                _logger.Log("NORLEVIKServiceProvider: NORLEVIKChanged was successfully! ");
            }
            else
            {
                // Logs information about that the method for on lam changed not was set.
                _logger.Log(LogType.Error, "NORLEVIKServiceProvider: NORLEVIKChanged is null! ");
            }
        }
    }

}
