namespace RaldeRen.DataAccessLayerMdb
{
    using System.Data.Common;
    using RaldeRen.DataAccessLayerMdb.Data;

    /// <summary>
    /// Holds the composition of the 'Channels'. Each channel consists of multiple message outputs. When
    /// a message is sent to a particular channel it is send to the sender of each message output in the
    /// channel with the text and parameters in that message output.
    /// </summary>
    public class TalaMessageChannels : BaseTable<TalaMessageChannelsColumns>
    {
        #region Fields
        private RelationshipTalaMessageChannelsTalaMessagesOutput foreignTalaMessagesOutput;
        #endregion Fields
        #region Constructors
        public TalaMessageChannels(TableContainer tableContainer) : 
                base(tableContainer)
        {
            // Registered in the constructor so the relationship exists before
            // InitializeChildRelationShips assigns its table lookup.
            this.ForeignCollection.Add(ForeignTalaMessagesOutput);
        }
        #endregion Constructors
        #region Public Properties

        /// <summary>
        /// Child relationships to Table  [TalaMessageOutput]
        /// Foreign key is TalaMessageOutput.ChannelID
        /// </summary>
        public RelationshipTalaMessageChannelsTalaMessagesOutput ForeignTalaMessagesOutput
        {
            get
            {
                return this.foreignTalaMessagesOutput ?? (this.foreignTalaMessagesOutput = new RelationshipTalaMessageChannelsTalaMessagesOutput());
            }
        }
        #endregion Public Properties
        ///<summary>
        ///for internal use only! Assigns GettableFuncs for child relationships
        ///</summary>
        internal override void InitializeChildRelationShips()
        {
            // Resolved on demand through the container rather than at construction, so
            // TalaMessageOutput need not exist yet.
            this.ForeignTalaMessagesOutput.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessageOutput>();
        }
        #region Child Relationship Class

        /// <summary>
        /// One channel to many outputs: every TalaMessageOutput row whose ChannelID equals this
        /// channel's ID belongs to it.
        /// </summary>
        public class RelationshipTalaMessageChannelsTalaMessagesOutput : BaseRowRelationShip<TalaMessageChannelsColumns, TalaMessageOutputColumns>
        {
            #region Public Properties

            public override TalaMessageOutputColumns ForeignColumn
            {
                get
                {
                    return TalaMessageOutputColumns.ChannelID;
                }
            }

            public override TalaMessageChannelsColumns PrimaryColumn
            {
                get
                {
                    return TalaMessageChannelsColumns.ID;
                }
            }
            #endregion Public Properties
        }
        #endregion Child Relationship Class
    }
}
