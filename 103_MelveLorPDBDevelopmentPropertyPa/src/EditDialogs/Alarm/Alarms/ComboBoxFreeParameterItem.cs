/*
 * Wraps a FreeParameter as a combo box entry so that the list shows the parameter's Name through
 * ToString.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms
{
	internal class ComboBoxFreeParameterItem
	{
		private FreeParameter _freeParameter;

		public FreeParameter FreeParameter => _freeParameter;

		public ComboBoxFreeParameterItem(FreeParameter freeParameter)
		{
			_freeParameter = freeParameter;
		}

		public override string ToString()
		{
			return _freeParameter.Name;
		}
	}
}
