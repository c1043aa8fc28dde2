using System.Collections.Generic;
using System.Windows.Forms;
using MelveLor.PDB;

namespace MelveLor.Development.Selection.Dialogs.Alarm
{
    /// <summary>
    /// The studio's dialog that picks the assignment of an alarm type: a plain list of the type's
    /// assignments, and with AS_Variable the project's variables too.
    /// </summary>
    public class FSelectAssignment : Form
    {
        public string SelectedAssignmentName { get; private set; }

        /// <summary>
        /// true when the user chose an assignment (SelectedAssignmentName); false when cancelled.
        /// </summary>
        public bool ShowDialog(ICommunicator communicator, string alarmTypeName, string assignmentName, AssignmentTypes assignmentType)
        {
            AlarmService alarmService = AlarmService.GetAlarmService(communicator);
            List<string> names = alarmService == null ? new List<string>() : alarmService.GetAssignmentNames(alarmTypeName);
            if (assignmentType == AssignmentTypes.AS_Variable)
            {
                names.AddRange(CommonDialogs.ItemNames(communicator, SystemTypes.DataAccess));
            }
            string name = ListSelectionDialog.Select("Assignment", names, assignmentName, null);
            if (name == null)
            {
                return false;
            }
            SelectedAssignmentName = name;
            return true;
        }
    }
}
