using System.Collections.Generic;
using RaldeRen.Runtime;
using RaldeRen.Driver;

namespace RaldeRen.Driver
{
    /// <summary>
    /// Contains methods to write simple string logs.
    /// </summary>
    public class UserLogging
    {
		// buffer all values 
		// Thread safe not necessary because the internal log file writing works only in the main thread GetAllTexts() and ClearList() work as well in the main thread
		readonly Queue<string> listEntries = new Queue<string>();

        /// <summary>
        /// Buffers user log lines until the diagnostic dialog exists, then streams them to it.
        /// </summary>
        private System.DateTime actTime;
		private int countLines = 0;

		/// <summary>
		/// Creates a LoggingClass object.
		/// </summary>
		/// <param name="driver">handle to the driver for access to internal values and functions</param>
		public UserLogging(DriverBase driver)
        {
            Driver = driver;

            LogDateAndTime = false;

			MaxLines = 10000;

            StopLogging = false;

			countLines = 0;
        }

        #region Properties

        /// <summary>
        /// Denotes if a time stamp is added for new log entries.
        /// </summary>
        public bool LogDateAndTime { get; set; }

        /// <summary>
        /// Denotes the maximal amount of entries that are to be displayed in the log.
        /// </summary>
        public int MaxLines { get; set; }

        /// <summary>
        /// Denotes if the log is to be stopped (no more entries are to be displayed in the log).
        /// </summary>
        public bool StopLogging { get; set; }

		/// <summary>
		/// Gets/Sets Driver
		/// </summary>
		internal DriverBase Driver { get; set; }

        #endregion

        /// <summary>
        /// Adds a new string entry to the log
        /// </summary>
        /// <param name="newText">Text to be logged</param>
        public void AddText(string newText)
        {
            // Checked outside the lock, so a concurrent change to StopLogging may let one line
            // through.
            if (StopLogging)
            {
                return;
            }

            lock (this)
            {
                string text;

                if (LogDateAndTime)
                {
					actTime = FastDateTime.Now;
                    text = actTime.ToString() + ":" + actTime.Millisecond.ToString() + " > " + newText;
                }
                else
                {
                    text = newText;
                }

                // With the dialog open the buffer is flushed first, so older lines appear before
                // the new one.
                if (this.Driver.dialogDiag != null)
				{
					// The first time the window is created or reactivated collectedstrings will be written
					if (countLines > this.MaxLines)
					{
						countLines = 0;
						this.Driver.dialogDiag.ClearUserLogText();
					}
					string collectedStrings = listEntries.Count > 0 ? listEntries.Dequeue() : null;
					// Counts the dequeued line plus those still buffered, e.g. 5 buffered lines add 5.
					// A null first entry ends the flush at once and adds nothing.
					countLines += collectedStrings != null ? listEntries.Count + 1 : 0;
					while (collectedStrings != null)
					{
						this.Driver.dialogDiag.AddUserLogText(collectedStrings);
						collectedStrings = listEntries.Count > 0 ? listEntries.Dequeue() : null;
					}
					
					// ading the new String
					this.Driver.dialogDiag.AddUserLogText(text);
					countLines++;
				}
				else
				{
					// scopewindow doesn't opened, wait about writing
					listEntries.Enqueue(text);

					// Keeps at most 10000 buffered lines by dropping the oldest, independent of
					// MaxLines.
					if(listEntries.Count > 10000)
						listEntries.Dequeue();
				}	
            }
        }

        /// <summary>
        /// Gets all driver-internal string, that should be stored (logged).
        /// </summary>
        /// <returns>Return all string entries</returns>
        public string[] GetAllTexts()
        {
            // Returns the buffered lines oldest first and empties the buffer; an empty buffer
            // gives an empty array.
            lock (this)
            {
                var returnStrings = new string[listEntries.Count];

                if (listEntries.Count == 0)
                {
					return returnStrings;
                }

                int i = 0;

				foreach (var text in listEntries)
				{
					returnStrings[i++] = text;
				}

                ClearList();

                return returnStrings;
            }
        }

        /// <summary>
        /// Clears the list with the log entries.
        /// </summary>
        private void ClearList()
        {
            // Monitor locks are reentrant, so locking again inside GetAllTexts does not deadlock.
            lock (this)
            {
                listEntries.Clear();
            }
        }
    }
}
