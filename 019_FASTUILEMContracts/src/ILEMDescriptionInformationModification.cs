/*
 * Contract pairing a modification timestamp with its free-text value.
 */
namespace FAST.UI.LEM.Contracts
{
    using System.Xml.Serialization;
    using System;

    public interface ILEMDescriptionInformationModification
    {
        System.DateTime DateTime { get; set; }

        string Value { get; set; }
    }
}
