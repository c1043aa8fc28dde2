/*
 * Turns a control's Tag into a ConfigValue made of a section and an entry. GetConfigValue accepts
 * only a non-empty string Tag. A Tag without a slash becomes an entry with an empty section, and
 * any other Tag is split at its last slash by the ConfigValue constructor.
 */
using System;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs
{
	internal class DialogsHelper
	{
		public static ConfigValue GetConfigValue(Control control)
		{
			ConfigValue ret = null;
			if (control != null)
				if (control.Tag != null)
					if (control.Tag.GetType()==typeof(string))
						if (control.Tag.ToString().Length > 0)
						{
							if (control.Tag.ToString().IndexOf("/") == -1)
							{
								ret = new ConfigValue();
								ret.Entry=control.Tag.ToString();
							}
							else
								ret = new ConfigValue((string)control.Tag);

							// A Tag such as "/Name" or "Trend/" leaves Entry empty, so the caller
							// gets null instead.
							if (ret.Entry == null||ret.Entry.Length==0)
								ret=null;
						}
			return ret;
		}
	}

	internal class ConfigValue
	{
		public string Section="";
		public string Entry="";



		public ConfigValue()
		{
		}

		public ConfigValue(string fullPath)
		{
			// A slash at index 0 fails the > 0 test, which leaves Section and Entry at "".
			if (fullPath != null && fullPath.Length > 0 && fullPath.IndexOf("/")>0)
			{
				int lastIndex = fullPath.LastIndexOf("/");
				Section = fullPath.Substring(0, lastIndex);
				Entry = fullPath.Substring(lastIndex+1, fullPath.Length-lastIndex-1);
			}
		}
	}
}
