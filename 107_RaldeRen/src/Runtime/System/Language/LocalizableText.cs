/*
 * Describes one localizable text by type, server, group and name, and builds the lookup keys for
 * it. GetLocalizableFullName gives the group-qualified name, and GetTextFullName adds the type
 * prefix and, for server texts, the server part. Both factory methods pass the group through
 * TextGroupConverter for Application and ServerApplication types, so instances from either factory
 * carry the same group form.
 */
using RaldeRen.Runtime.System.Helper;

namespace RaldeRen.Runtime.System.Language
{
  public class LocalizableText
  {
    public TextType TextType { get; private set; }

    public string Server { get; private set; }

    public string Name { get; private set; }

    public string TextGroup { get; private set; }

    public string GetLocalizableFullName()
    {
      // A group "Menu" and name "Save" give "Menu.Save"; a null or empty group gives just "Save".
      return string.IsNullOrEmpty(TextGroup) ? Name : string.Concat(TextGroup, ".", Name);
    }

    public string GetTextFullName()
    {
      // The enum value is formatted by name, so an Application text "Menu.Save" becomes
      // "[Application].Menu.Save" before any server wrapping.
      string textKey = string.Format("[{0}].{1}", TextType, GetLocalizableFullName());
      if (TextType.IsServerText())
      {
        textKey = ServerTools.BuildTextKey(Server, textKey);
      }
      return textKey;
    }

    public static LocalizableText Create(string serverName, TextType textType, string textGroup, string textName)
    {
      if (textType == TextType.Application || textType == TextType.ServerApplication)
            textGroup = TextGroupConverter.GetFullTextKey(textGroup, TextGroupTypes.Application);

      return new LocalizableText { TextGroup = textGroup, TextType = textType, Server = serverName, Name = textName };
    }

    /// <summary>
    /// Creates a new LocalizableText instance out of a fully qualified text name.
    /// </summary>
    /// <param name="textType">Defines the default text type if there is no text type provided as text reference.</param>
    public static LocalizableText FromTextFullName(string textFullName, TextType textType = TextType.ServerApplication)
    {
      // The split can overwrite textType through ref, so the default applies only when the full
      // name carries no type of its own; a name that cannot be split yields null.
      if (!LanguageManager.SplitLocalizableText(textFullName, out string serverName, ref textType, out string group, out string name))
        return null;

      if (textType == TextType.Application || textType == TextType.ServerApplication)
        group = TextGroupConverter.GetFullTextKey(group, TextGroupTypes.Application);

      return new LocalizableText { TextGroup = group, TextType = textType, Server = serverName, Name = name };
    }
  }
}
