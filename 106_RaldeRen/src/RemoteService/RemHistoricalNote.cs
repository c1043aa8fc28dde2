namespace RaldeRen.RemoteService
{
   using NetCommands;
   using System;

   /// <summary>
   /// Represents a remote historical note, i.e. the historical related note of a particular alarm historical ID.
   /// </summary>
   public class RemHistoricalNote
   {
      /// <summary>
      /// Gets or sets the timestamp the given historical note has been entered.
      /// </summary>
      [Order(269)]
      public DateTimeOffset Timestamp { get; set; }

      /// <summary>
      /// Gets or sets the username which has entered the given historical note.
      /// </summary>
      [Order(272)]
      public string UserName { get; set; }

      /// <summary>
      /// Gets or sets the machine name of the client computer which has entered the given note.
      /// </summary>
      [Order(275)]
      public string MachineName { get; set; }

      /// <summary>
      /// Gets or sets the initially entered note text.
      /// </summary>
      [Order(278)]
      public string Text { get; set; }

      /// <summary>
      /// Gets or sets the unique historical alarm id of the given alarm.
      /// </summary>
      [Order(281)]
      public int HistoricalID { get; set; }

      /// <summary>
      /// Gets or sets the unique historic note id of the given note.
      /// </summary>
      [Order(284)]
      public int NoteID { get; set; }
   }
}
