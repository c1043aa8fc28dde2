using System.IO;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Service to create and calculate hash values.
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IHashValues
  {
    /// <summary>
    /// Creates a hash value instance.
    /// </summary>
    /// <returns>new hash value</returns>
    IHashValue CreateHashValue();

    /// <summary>
    /// Reads a hash value from a stream.
    /// </summary>
    /// <param name="stream">Readable file source.</param>
    /// <returns>The read hash value.</returns>
    IHashValue ReadHash(Stream stream);

    /// <summary>
    /// Reads a hash value from a file.
    /// </summary>
    /// <param name="hashFile">File which contains the hash string.</param>
    /// <returns>Hash value or null</returns>
    IHashValue ReadHash(FileInfo hashFile);

    /// <summary>
    /// Calculates the file hash.
    /// </summary>
    /// <param name="file">File to calculate the hash for.</param>
    /// <returns>The hash string.</returns>
    IHashValue CalculateHash(FileInfo file);

    /// <summary>
    /// Adds two hash values
    /// </summary>
    /// <param name="hashValue1">The hash value1.</param>
    /// <param name="hashValue2">The hash value2.</param>
    /// <returns>Sum of the hash values.</returns>
    IHashValue AddHash(IHashValue hashValue1, IHashValue hashValue2);

    /// <summary>
    /// Creates the hash value list.
    /// </summary>
    /// <param name="hashListFile">the file to read the hash values from</param>
    /// <param name="ignoreCase">if true, case is ignored for server addresses</param>
    /// <returns>The hash value list.</returns>
    IHashValueList CreateHashValueList(FileInfo hashListFile, bool ignoreCase);

    /// <summary>
    /// Adds the hash to passed hash value list.
    /// </summary>
    /// <param name="hashValueList">The hash value list.</param>
    /// <param name="serverAddress">The server address.</param>
    /// <param name="hashValue">The hash value.</param>
    void AddHashToList(IHashValueList hashValueList, string serverAddress, IHashValue hashValue);

    /// <summary>
    /// Saves the hash values to file.
    /// </summary>
    /// <param name="hashValueList">The hash value list.</param>
    void SaveHashValueList(IHashValueList hashValueList);

    /// <summary>
    /// Determines whether given file contains a hash value list.
    /// </summary>
    /// <param name="hashListFile">the file to check</param>
    /// <returns>true or false</returns>
    bool IsHashList(FileInfo hashListFile);

    /// <summary>
    /// Reads the hash value list.
    /// </summary>
    /// <param name="hashValueList">The hash value list.</param>
    void ReadHashValueList(IHashValueList hashValueList);
  }
}
