using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// Exceptions travel as a single element: type name in "t", source in "src", message in "msg".
    /// Stack and inner exceptions are not carried.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Konvertiert ein XML-Formatierten <see cref="Exception"/>-String in eine <see cref="Exception"/>-Instanz.
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns>Gibt eine entsprechende <see cref="Exception"/>-Instanz zurücksofern das XML-Format gültig ist, ansonsten eine neu Instanz von <see cref="ApplicationException"/> mit dem ursprünglichen String im Konstruktor.</returns>
        public static Exception XmlToException(this string xmlString)
        {
            using var sr = new StringReader(xmlString);
            using var xmlReader = XmlReader.Create(sr);
            // Input that is empty or has no element still yields an exception that keeps the raw
            // text.
            if (!xmlReader.Read())
            {
                return new ApplicationException(xmlString);
            }
            string exceptionType = xmlReader.GetAttribute("t");
            if (string.IsNullOrEmpty(exceptionType))
            {
                return new ApplicationException(xmlString);
            }
            // Only the full name is written, so Type.GetType resolves types from the calling
            // assembly or the core library; other types fall back to ApplicationException.
            var exType = Type.GetType(exceptionType);
            if (exType != null && exType.IsExceptionType())
            {
                // Requires a constructor taking one string. The message is passed as the first
                // argument, which for some types, such as ArgumentException subclasses, is the
                // parameter name instead.
                return Activator.CreateInstance(exType, xmlReader.GetAttribute("msg")) as Exception;
            }
            return new ApplicationException(xmlString);
        }

        /// <summary>
        /// Konvertiert alle notwendigen Informationen in einen XML-formatierten String um eine <see cref="Exception"/>-Instanz zu rekonstruieren.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string ExceptionToXml(this Exception ex)
        {            
            // Source may be null, in which case the "src" attribute is left out.
            XElement element = new XElement("ex");
            element.SetAttributeValue("t", ex.GetType().FullName);
            element.SetAttributeValue("src", ex.Source);
            element.SetAttributeValue("msg", ex.Message);
            return element.ToString();
        }


        /// <summary>
        /// Prüft ob ein Typ von Exception Ableitet
        /// </summary>
        /// <param name="type"></param>
        /// <returns><c>true</c> für eine Instanz von Exception oder für eine davon abgeleiteten Klasse</returns>
        public static bool IsExceptionType(this Type type)
        {
            // Walks the base types recursively. A null type or a chain reaching object without
            // Exception yields false.
            return type != null && (type == typeof(Exception) || IsExceptionType(type.BaseType));
        }
    }
}
