namespace RaldeRen.RemoteService
{
   using System;
   using System.Linq;

   /// <summary>
   /// Contains configurable (e.g. read-only) additional project data base properties.
   /// </summary>
   public static class AdditionalProjectDataBaseProperties
   {
      /// <summary>
      /// Fixed key names of additional project data base properties.
      /// </summary>
      public const string LicenseKeyName           = "License";
      public const string RecipeSystemConfigKeyName = "Systems[RecipeSystem].Config";

      /// <summary>
      /// Creates an additional remote project data base property with a given value.
      /// </summary>
      /// <typeparam name="T">Specifies the value type.</typeparam>
      /// <param name="property">The additional project data base property to create.</param>
      /// <param name="value">The value of the remote property.</param>
      /// <returns>The created remote property.</returns>
      public static RemProjectDataBaseProperty Create<T>(this AdditionalProjectDataBaseProperty property, T value)
      {
         // Enums are stored under their underlying integral type so a client can read the value
         // without the enum type.
         var valueType = typeof(T);
         if (valueType.IsEnum)
         {
            valueType = valueType.GetEnumUnderlyingType();
            // Properties created here are always read-only.
            return new RemProjectDataBaseProperty
            {
               Name = property.ToString(),
               ReadOnly = true,
               TypeName = valueType.Name,
               Value = Convert.ChangeType(value, valueType)
            };
         }

         return new RemProjectDataBaseProperty
         {
            Name = property.ToString(),
            ReadOnly = true,
            TypeName = valueType.Name,
            Value = value
         };
      }

      /// <summary>
      /// Gets the additional project data base property related to the given additional project data base property.
      /// </summary>
      /// <typeparam name="T">Specifies the property value type.</typeparam>
      /// <param name="projectDataBaseProperties">The collection in which an additional project data base property is to be identified.</param>
      /// <param name="property">The additional project data base property to get.</param>
      /// <param name="value">A given value which is returned, if the given additional project data base property is not part of the given collection.</param>
      /// <returns>The additional project data base property if it's part of the given collection and the given value if not.</returns>
      public static T GetValueOrDefault<T>(this RemProjectDataBasePropertyBase[] projectDataBaseProperties, AdditionalProjectDataBaseProperty property, T value) where T : struct
      {
         if (projectDataBaseProperties == null)
         {
            return value;
         }

         // identify a specific additional data base property
         var propertyName = property.ToString();
         var valueType = typeof(T);
         // The type name is resolved the same way as in Create, so a property created for an enum
         // is found again by that enum type.
         var typeName = valueType.IsEnum ? valueType.GetEnumUnderlyingType().Name : valueType.Name;

         // A match needs both name and type name; SingleOrDefault throws if the collection holds
         // duplicates.
         var dataBaseProperty = projectDataBaseProperties.SingleOrDefault(
            p => p.Name == propertyName && p.TypeName == typeName) as RemProjectDataBaseProperty;

         // if exists return an already defined data base property
         if (dataBaseProperty != null)
         {
            // The unboxing cast needs a stored value of exactly T's runtime type; for an enum T an
            // underlying-type value also unboxes.
            return (T)dataBaseProperty.Value;
         }

         // otherwise the initially given value
         return value;
      }
   }
}
