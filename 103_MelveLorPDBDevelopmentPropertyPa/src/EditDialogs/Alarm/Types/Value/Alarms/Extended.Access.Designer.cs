using System.Windows.Forms;
using System.ComponentModel;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value.Alarms
{
    partial class Extended
    {
        private System.ComponentModel.IContainer components = null;
        private MelveLor.Development.EditControl.EditControl txtStateItem;
        private MelveLor.Development.EditControl.EditControl txtAcknowledgeItem;
        private MelveLor.Development.EditControl.EditControl txtParameter1;
        private MelveLor.Development.EditControl.EditControl txtStateItemBitNr;
        private MelveLor.Development.EditControl.EditControl txtParameter2;
        private MelveLor.Development.EditControl.EditControl txtAcknowledgeItemBitNr;
        private System.Windows.Forms.Label lblAcknowledgeItem;
        private System.Windows.Forms.Label lblParameter2;
        private System.Windows.Forms.Button btnAcknowledgeItem;
        private System.Windows.Forms.Button btnStateItem;
        private System.Windows.Forms.Button btnParameter1;
        private System.Windows.Forms.Label lblStateBitNr;
        private System.Windows.Forms.Label lblAcknowledgeBitNr;
        private System.Windows.Forms.Label lblParameter1;
        private System.Windows.Forms.Label lblStateItem;
    }
}
