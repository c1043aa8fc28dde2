/*
 * Declares the contracts for an LXD document as trees of settable properties. The root ties
 * together a string table, application, description information, device, language and schema
 * version. The other interfaces describe application, description, device, sub-object record and
 * string table nodes. ILXDErrorIDList stands apart, carrying the culture and file locations that
 * the error ID list classes share. Every member is a get/set property, with no behaviour declared.
 */
using static FAST.UI.LXD.Contracts.LXD;
using System;

namespace FAST.UI.LXD.Contracts
{
  public interface ILXD
  {
    LXDStringTable StringTable { get; set; }

    LXDApplication Application { get; set; }

    LXDDescriptionInformation DescriptionInformation { get; set; }

    LXDDevice Device { get; set; }

    string Lang { get; set; }

    /// <summary>
    /// Decimal keeps a version such as 1.1 exact, where a double would hold a binary approximation.
    /// </summary>
    decimal SchemaVersion { get; set; }
  }

  public interface ILXDApplication
  {
    LXDApplicationApplicationIdentity ApplicationIdentity { get; set; }

    /// <summary>
    /// Typed as object, so any value fits and readers must cast it; the same holds for Menu.
    /// </summary>
    object CodeList { get; set; }

    System.Collections.Generic.List<LXDApplicationError> ErrorList { get; set; }

    object Menu { get; set; }

    LXDApplicationObjectList ObjectList { get; set; }
  }

  public interface ILXDDescriptionInformation
  {
    DateTime Creation { get; set; }

    string DocumentVersion { get; set; }

    LXDDescriptionInformationModification Modification { get; set; }

    string PDBID { get; set; }
  }

  public interface ILXDDevice
  {
    System.Collections.Generic.List<LXDDeviceError> ErrorList { get; set; }

    LXDDeviceIdentity Identity { get; set; }
  }

  public interface ILXDDeviceObjectSubObjectRecordSubObject
  {
    LXDDeviceObjectSubObjectRecordSubObjectAttributes Attributes { get; set; }

    System.Collections.Generic.List<LXDDeviceObjectSubObjectRecordSubObjectBitText> BitTextList { get; set; }

    LXDDeviceObjectSubObjectRecordSubObjectDataType DataType { get; set; }

    LXDDeviceObjectSubObjectRecordSubObjectDefault Default { get; set; }

    LXDDeviceObjectSubObjectRecordSubObjectDisplayFactor DisplayFactor { get; set; }

    LXDDeviceObjectSubObjectRecordSubObjectIPC IPC { get; set; }

    LXDDeviceObjectSubObjectRecordSubObjectLimits Limits { get; set; }

    LXDDeviceObjectSubObjectRecordSubObjectName Name { get; set; }

    LXDDeviceObjectSubObjectRecordSubObjectParameterType ParameterType { get; set; }

    LXDDeviceObjectSubObjectRecordSubObjectSelectList SelectList { get; set; }

    /// <summary>
    /// A byte, so sub-indices are limited to 0 through 255.
    /// </summary>
    byte SubIndex { get; set; }

    LXDDeviceObjectSubObjectRecordSubObjectUnit Unit { get; set; }
  }

  public interface ILXDDeviceObjectSubObjectRecordSubObjectSelectList
  {
    byte Number { get; set; }

    /// <summary>
    /// Under XmlSerializer's naming convention, a bool named NumberSpecified on a serialized class
    /// decides whether Number is written, so a Number of 0 can be told apart from an absent one.
    /// </summary>
    bool NumberSpecified { get; set; }

    System.Collections.Generic.List<LXDDeviceObjectSubObjectRecordSubObjectSelectListSelectText> SelectText { get; set; }
  }

  public interface ILXDDeviceObjectSubObjectRecordSubObjectSelectListSelectText
  {
    string RID { get; set; }

    string Value { get; set; }

    string Value1 { get; set; }
  }

  public interface ILXDDeviceObjectSubObjectRecord
  {
    byte Number { get; set; }
    bool NumberSpecified { get; set; }
    System.Collections.Generic.List<LXDDeviceObjectSubObjectRecordSubObject> SubObject { get; set; }
    LXDDeviceObjectSubObjectRecordSubObjectZeroName SubObjectZeroName { get; set; }
  }

  /// <summary>
  /// Implemented by all three error ID list classes in this document, each adding its own list
  /// properties to these shared members.
  /// </summary>
  public interface ILXDErrorIDList
  {
    System.Globalization.CultureInfo CultureInfo { get; set; }

    string CommunicationPath { get; set; }

    string LdpFile { get; set; }

    string LxdFile { get; set; }
  }

  public interface ILXDStringTable
  {
    LXDStringTablePreviewStrings PreviewStrings { get; set; }

    System.Collections.Generic.List<LXDStringTableEntry> Entry { get; set; }
  }
}
