/*
 * Keeps a single template relationship from font ID to font class rows in DynamicForeignCollection
 * rather than in ForeignCollection. For each language added, TcfgLanguages.AddRow calls Create on
 * it and stamps the copy with that language's column name.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
    public class TidxFonts : BaseTable<TidxFontsColumns>
    {
        private BaseRelationshipTidxFontsTidxFontClasses foreignTidxFontClasses;

        public TidxFonts(TableContainer tableContainer)
            : base(tableContainer)
        {
            this.DynamicForeignCollection.Add(this.ForeignTidxFontClasses);
        }

        public BaseRelationshipTidxFontsTidxFontClasses ForeignTidxFontClasses
        {
            get
            {
                if (this.foreignTidxFontClasses == null)
                {
                    this.foreignTidxFontClasses = new BaseRelationshipTidxFontsTidxFontClasses();
                }

                return this.foreignTidxFontClasses;
            }
        }

        internal override void InitializeChildRelationShips()
        {
            this.ForeignTidxFontClasses.GetTableFunc = () => this.TableContainer.Tables.GetTable<TidxFontClasses>();
        }

        public class BaseRelationshipTidxFontsTidxFontClasses : DynamicLanguagesBaseRowRelationShip<TidxFontsColumns, TidxFontClassesColumns>
        {
            public override TidxFontsColumns PrimaryColumn => TidxFontsColumns.ID;

            /// <summary>
            /// The copy takes the GetTableFunc the template holds at that moment, so a later
            /// assignment to the template does not reach copies already made.
            /// InitializeChildRelationShips therefore has to run before languages are added if the
            /// copies are to find their table.
            /// </summary>
            public override IRowDynamicRelationship Create()
            {
                return new BaseRelationshipTidxFontsTidxFontClasses() { GetTableFunc = this.GetTableFunc };
            }
        }
    }
}
