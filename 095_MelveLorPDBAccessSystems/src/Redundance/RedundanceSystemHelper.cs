using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access.Systems.Redundance
{
    /// <summary>
    /// Connects the redundancy system to the node, parameter, subgroup and item access interfaces;
    /// only the configuration and variable helpers are wired up here.
    /// </summary>
    internal class RedundanceSystemHelper : IDataConnectNode, // for creating and removing a node in the hierarchy
                                            IDataConnectParameter, // for reading / writing system's parameters
                                            IDataConnectSubGroup, // for reading / writing node's subgroup
                                            IDataConnectItem // for reading / writing node's items
    {
        #region Private members
        private RedundanceSystem redundanceSystem;
        private ResourceHelper resTexts;

        // Depending on the scenario use the different helpers, for instance ProjectVariableHelper for projects etc.
        private readonly Helper.Configuration.RedundanceConfigurationHelper redundanceConfigurationHelper;
        private readonly Helper.Variable.RedundanceVariableHelper redundanceVariableHelper;
        #endregion

        #region Constructor / Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RedundanceSystemHelper"/> class.
        /// </summary>
        /// <param name="redundanceSystem">The redundancy system that is connected to an access plug in.</param>
        /// <param name="resTexts">Resource containing redundancy access.</param>
        internal RedundanceSystemHelper(RedundanceSystem redundanceSystem, ResourceHelper resTexts)
        {
            // The system and resource texts are set before the helpers are built, since each
            // helper gets this object in its constructor.
            this.redundanceSystem = redundanceSystem;
            this.resTexts = resTexts;

            //Create the configuration helper (handling the configuration columns).
            redundanceConfigurationHelper = new Helper.Configuration.RedundanceConfigurationHelper(this);
            redundanceVariableHelper = new Helper.Variable.RedundanceVariableHelper(this);
        }
        #endregion

        #region 'Internal' finctionality
        /// <summary>
        /// Gets the redundance system.
        /// </summary>
        /// <value>The redundance system.</value>
        internal RedundanceSystem RedundanceSystem
        {
            get { return redundanceSystem; }
        }

        /// <summary>
        /// Gets the resource helper.
        /// </summary>
        /// <value>The resource helper.</value>
        internal MelveLor.PDB.Helper.ResourceHelper ResTexts
        {
            get { return resTexts; }
        }
        #endregion
    }
}
