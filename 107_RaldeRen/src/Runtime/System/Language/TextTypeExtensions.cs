/*
 * Classifies a text type on two axes, server versus client and application versus system;
 * ServerApplication counts as both server and application text.
 */
namespace RaldeRen.Runtime.System.Language
{
    public static class TextTypeExtensions
    {
        public static bool IsServerText(this TextType textType)
        {
            return textType == TextType.ServerApplication || textType == TextType.ServerSystem;
        }

        public static bool IsApplicationText(this TextType textType)
        {
            return textType == TextType.ClientApplication || textType == TextType.ServerApplication;
        }
    }
}
