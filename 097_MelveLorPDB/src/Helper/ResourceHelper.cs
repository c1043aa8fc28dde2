using System;
using System.Globalization;
using System.Resources;

namespace MelveLor.PDB.Helper
{
   /// <summary>
   /// The texts of one resource set of this assembly (e.g. "Resources.Language") in the project's
   /// language. A key without a text gives the key itself, so a missing text shows as its key.
   /// </summary>
   [Serializable]
   public class ResourceHelper
   {
      private readonly string _baseName;
      private readonly CultureInfo _culture;
      [NonSerialized]
      private ResourceManager _resourceManager;

      public ResourceHelper(string baseName, int lcid)
      {
         _baseName = baseName;
         try
         {
            _culture = lcid > 0 ? CultureInfo.GetCultureInfo(lcid) : CultureInfo.InvariantCulture;
         }
         catch (CultureNotFoundException)
         {
            _culture = CultureInfo.InvariantCulture;
         }
      }

      public ResourceHelper(string baseName)
         : this(baseName, CultureInfo.CurrentUICulture.LCID)
      {
      }

      public CultureInfo Culture
      {
         get { return _culture; }
      }

      public string GetText(string key)
      {
         if (key == null) return null;
         string text = null;
         try
         {
            if (_resourceManager == null)
            {
               _resourceManager = new ResourceManager("MelveLor.PDB.Shared." + _baseName, typeof(ResourceHelper).Assembly);
            }
            text = _resourceManager.GetString(key, _culture);
         }
         catch (MissingManifestResourceException)
         {
            // The set is not shipped: the keys stand for their texts.
         }
         return text ?? key;
      }

      /// <summary>
      /// The column name used when rows are copied through the clipboard: the text of
      /// "key.Clipboard" when there is one, else the last part of the key.
      /// </summary>
      public string GetClipboardName(string key)
      {
         if (key == null) return null;
         string clipboardKey = key + ".Clipboard";
         string text = GetText(clipboardKey);
         if (text != clipboardKey) return text;
         int dot = key.LastIndexOf('.');
         return dot < 0 ? key : key.Substring(dot + 1);
      }
   }
}
