using System;


namespace MelveLor.PDB.Access.Systems.Logging.Helper.Event
{
    /// <summary>
    /// Column names shared by the event editor table and the event storage. Renaming one of them
    /// changes the table layout that both sides rely on.
    /// </summary>
    internal class EventConsts
    {
        #region Nested Types

        /// <summary>
        /// Names used as DataRow column keys; they are matched as strings at run time, not checked
        /// when compiling.
        /// </summary>
        internal class Columns
        {
            #region Fields (5)

            ///<summary>
            /// the column name name
            ///</summary>
            internal const String Name = "Name";

            ///<summary>
            /// the column name Enabled
            ///</summary>
            internal const String Enabled = "Enabled";

            ///<summary>
            /// the column name Comment
            ///</summary>
            internal const String Comment = "Comment";

            ///<summary>
            /// the column name CatID
            ///</summary>
            internal const String CatID = "CatID";

            /// <summary>
            /// the column name Event
            /// </summary>
            internal const string Event = "Event";

            #endregion Fields
        }

        #endregion Nested Types
    }
}
