namespace RaldeRen.Licensing;

/// <summary>
/// A license file that can't be read as one.
/// </summary>
public class LicenseException(string message) : Exception(message);
