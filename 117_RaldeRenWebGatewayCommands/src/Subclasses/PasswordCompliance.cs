using System.Xml;
using System.Xml.Serialization;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// Note: Attributes are important for (de-)serialization!
    /// </summary>
    [XmlRoot()]
    public class PasswordCompliance
    {
        /// <summary>
        /// The password is too short
        /// </summary>
        [XmlElement()]
        public bool? MinimumLengthExeeded {get; set;}

        /// <summary>
        /// The password is too long
        /// </summary>
        [XmlElement]
        public bool? MaximumLengthExeeded {get; set;}

        /// <summary>
        /// The new password must contain alphabetic characters
        /// </summary>
        [XmlElement]
        public bool? MustContainLetters {get; set;}

        /// <summary>
        /// The new password must contain numbers
        /// </summary>
        [XmlElement()]
        public bool? MustContainDigits {get; set;}

        /// <summary>
        /// The new password must contain special characters
        /// </summary>
        [XmlElement()]
        public bool? MustContainSpecialCharacters {get; set;}

        /// <summary>
        /// The new password must contain upper and lower case characters
        /// </summary>
        [XmlElement()]
        public bool? MustContainUpperandLowerCase {get; set;}

        /// <summary>
        /// The password contains more subsequent equal characters than allowed.
        /// </summary>
        [XmlElement()]
        public bool? MaximumSubsequentEqualChars {get; set;}

        /// <summary>
        /// The password contains not enough different characters than requested.
        /// </summary>
        [XmlElement()]
        public bool? MinimumDifferentChars {get; set;}

        /// <summary>
        /// The new password doesn't differ enough from the last old one.
        /// </summary>
        [XmlElement()]
        public bool? MinimumDiffCharsToPriorPW {get; set;}

        /// <summary>
        /// The password count is outside its allowance. Resetted automatically each changePassword.
        /// </summary>
        [XmlElement()]
        public bool? PasswordAgingCount {get; set;}

        /// <summary>
        /// The password has expired.
        /// </summary>
        [XmlElement()]
        public bool? PasswordAgingTime {get; set;}

        /// <summary>
        /// The password is forbidden, e.g. "1234"
        /// </summary>
        [XmlElement()]
        public bool? ForbiddenPassword {get; set;}

        /// <summary>
        /// Password contains user name
        /// </summary>
        [XmlElement()]
        public bool? UserNameUnequalPassword {get; set;}
    }
}
