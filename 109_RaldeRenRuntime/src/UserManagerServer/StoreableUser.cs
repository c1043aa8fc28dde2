/*
 * Holds the login state that is saved for each user in the database: failed-logon budget, lockout
 * time, logon times and password age. One constructor builds a new record from the user's group
 * settings, and the other loads a stored row.
 */
using System;
using System.Data.Common;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.Runtime.UserManagerServer
{
   /// <summary>
   /// Represents a user in form of its settings, when reading/saving via database
   /// </summary>
   public class StoreableUser
   {
      internal int Id { get; set; }

      public string UserName { get; }

      public DateTime? PasswordUsedSince { get; set; }

      public int? RemainingLogOns { get; set; }

      public DateTime? InvalidatedUntil { get; set; }

      public DateTime? FirstLogOn { get; set; }

      public DateTime? LastLogOn { get; set; }

      internal StoreableUser(User userDefinition)
      {
         // Id is -1 here, while the reader constructor takes the Id from the stored row. UserName
         // is not assigned in this constructor, so it stays null.
         Id = -1;
         var grp = userDefinition.GetGroup();
         // With a group limit of 0 or less, RemainingLogOns stays null instead of holding a count.
         if (grp.InvalidateAfterFailedLogOns > 0)
         {
            RemainingLogOns = grp.InvalidateAfterFailedLogOns;
         }
      }

      internal StoreableUser(DbDataReader reader)
      {
         Id = reader.GetValue<int>("Id");
         UserName = reader.GetValue<string>("UserName");
         FirstLogOn = reader.GetValue<DateTime>("FirstLogOn");
         InvalidatedUntil = reader.GetValue<DateTime>("InvalidatedUntil");
         // LastLogOn is read from the "LastValidation" column.
         LastLogOn = reader.GetValue<DateTime>("LastValidation");
         // Only this column is read as a nullable type. The date columns are read as plain
         // DateTime and then stored in nullable properties.
         RemainingLogOns = reader.GetValue<int?>("RemainingLogOns");
         PasswordUsedSince = reader.GetValue<DateTime>("PasswordUsedSince");
      }
   }
}
