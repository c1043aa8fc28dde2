/*
 * Converts a stored earlier password into its hash value and change time, read from a database
 * row, and measures how many whole days have passed since that change.
 */
using System;
using System.Data.Common;
using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.Runtime.UserManagerServer
{
   internal static class FormerPasswordExtensions
   {
      internal static ulong LastChangeInDays(this FormerPassword formerPassword)
      {
         return formerPassword.LastChangeInDays(FastDateTime.Now);
      }

      internal static ulong LastChangeInDays(this FormerPassword formerPassword, DateTime givenTime)
      {
         // TimeSpan.Days counts whole days and drops the rest, so a change 2 days and 23 hours
         // before givenTime gives 2.
         return (ulong)givenTime.Subtract(formerPassword.TimeChanged).Days;
      }
   }

   public class FormerPassword
   {
      public int CryptedPassword { get; set; }

      public DateTime TimeChanged { get; set; }

      public FormerPassword()
      {
      }

      internal FormerPassword(DbDataReader reader)
      {
         CryptedPassword = reader.GetValue<int>("CryptedPassword");
         // TimeChanged is filled from the "LastUsed" column.
         TimeChanged = reader.GetValue<DateTime>("LastUsed");
      }
   }
}
