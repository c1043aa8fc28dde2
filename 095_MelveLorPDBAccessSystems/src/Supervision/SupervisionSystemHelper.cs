/*
 * Ties the supervision system and its resource texts to one group helper and one item helper, both
 * built in the constructor and both handed this object.
 */
using RaldeRen.DataAccessLayerMdb;
using MelveLor.PDB.Access.Systems.Supervision.Helper.Group;
using MelveLor.PDB.Access.Systems.Supervision.Helper.Supervision;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access.Systems.Supervision
{
    internal partial class SupervisionSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        private SupervisionSystem supervisionSystem;
        private ResourceHelper resTexts;
        private readonly SupervisionGroupHelper supervisionGroupHelper;
        private readonly SupervisionHelper supervisionHelper;

        internal SupervisionSystemHelper(SupervisionSystem supervisionSystem, ResourceHelper resTexts)
        {
            this.supervisionSystem = supervisionSystem;
            this.resTexts = resTexts;

            // supervisionSystem must be set before these lines, because each helper's nested
            // definition helper reads SupervisionSystem.ProjectEngine from this object during
            // construction to fetch its table.
            supervisionGroupHelper = new SupervisionGroupHelper(this);
            supervisionHelper = new SupervisionHelper(this);
        }

        internal SupervisionSystem SupervisionSystem
        {
            get { return supervisionSystem; }
        }

        internal ResourceHelper ResTexts
        {
            get { return resTexts; }
        }
    }
}
