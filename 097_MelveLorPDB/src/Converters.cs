using System;
using System.Collections.Generic;
using System.Reflection;

namespace MelveLor.PDB
{
   /// <summary>
   /// Text to enum and back for the enums whose values have several names: a text gives the value of
   /// the name it matches (case ignored), and a value gives its first declared name.
   /// </summary>
   internal static class EnumText<T> where T : struct
   {
      private static readonly Dictionary<T, string> _names = new Dictionary<T, string>();

      static EnumText()
      {
         // Fields come in declaration order, so the canonical name of a value is met first.
         foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
         {
            T value = (T)field.GetValue(null);
            if (!_names.ContainsKey(value)) _names.Add(value, field.Name);
         }
      }

      public static string ToText(T value)
      {
         string name;
         return _names.TryGetValue(value, out name) ? name : value.ToString();
      }

      public static T Parse(string text, T fallback)
      {
         T value;
         if (!string.IsNullOrEmpty(text) && Enum.TryParse(text.Trim(), true, out value) && Enum.IsDefined(typeof(T), value)) return value;
         return fallback;
      }
   }

   public static class SystemTypesConverter
   {
      public static string ChangeType(SystemTypes value) { return EnumText<SystemTypes>.ToText(value); }
      public static SystemTypes ChangeType(string value) { return EnumText<SystemTypes>.Parse(value, SystemTypes.None); }
   }

   public static class NodeTypesConverter
   {
      public static string ChangeType(NodeTypes value) { return EnumText<NodeTypes>.ToText(value); }
      public static NodeTypes ChangeType(string value) { return EnumText<NodeTypes>.Parse(value, NodeTypes.None); }
   }

   public static class ProjectTypesConverter
   {
      /// <summary>
      /// An empty or unknown text gives None.
      /// </summary>
      public static ProjectTypes ChangeType(string value) { return EnumText<ProjectTypes>.Parse(value, ProjectTypes.None); }
      public static string ChangeType(ProjectTypes value) { return EnumText<ProjectTypes>.ToText(value); }
   }

   public static class ProductTypesConverter
   {
      public static ProductTypes ChangeType(string value) { return EnumText<ProductTypes>.Parse(value, ProductTypes.None); }
      public static string ChangeType(ProductTypes value) { return EnumText<ProductTypes>.ToText(value); }
   }

   public static class UITypesConverter
   {
      public static UITypes ChangeType(string value) { return EnumText<UITypes>.Parse(value, UITypes.None); }
      public static string ChangeType(UITypes value) { return EnumText<UITypes>.ToText(value); }
   }

   public static class DesignerTypesConverter
   {
      /// <summary>
      /// "C#" and "VB" are the stored texts; the enum names are taken too.
      /// </summary>
      public static DesignerTypes ChangeType(string value)
      {
         if (value == null) return DesignerTypes.None;
         switch (value.Trim().ToUpperInvariant())
         {
            case "C#": return DesignerTypes.CSharp;
            case "VB": case "VB.NET": return DesignerTypes.VisualBasic;
            default: return EnumText<DesignerTypes>.Parse(value, DesignerTypes.None);
         }
      }

      public static string ChangeType(DesignerTypes value)
      {
         return value == DesignerTypes.CSharp ? "C#" : value == DesignerTypes.VisualBasic ? "VB" : string.Empty;
      }
   }
}
