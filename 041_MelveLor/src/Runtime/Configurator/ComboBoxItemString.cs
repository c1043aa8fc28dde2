using System;
using System.Collections.Generic;

namespace MelveLor.Runtime.Configurator
{
    /// <summary>
    /// A combo box item that shows one text but carries a separate stored value.
    /// </summary>
    public class ComboBoxItemString
    {
        private const String mcsResourceName = "Services.Resources";

        private String m_displaytext = "";
        private String m_displayvalue = "";

        public ComboBoxItemString(String displaytext, String displayvalue)
        {
            m_displaytext = displaytext;
            m_displayvalue = displayvalue;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the word to be displayed in the combobox.
        /// </returns>
        public override string ToString()
        {
            return m_displaytext;
        }

        #region properties

        public String DisplayText
        {
            get { return m_displaytext; }
            set { m_displaytext = value; }
        }

        public String DisplayValue
        {
            get { return m_displayvalue; }
            set { m_displayvalue = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns the index to select in the combo box with 
        /// respect to the string to find.
        /// </summary>
        /// <param name="cbo">the combo box to search in</param>
        /// <param name="value">value of string to find</param>
        /// <returns>the index to select (-1 if none selected)</returns>
        public static int GetComboBoxValue(System.Windows.Forms.ComboBox cbo, String value)
        {
            // Returns the first match only, so if two choices share a stored value the later one
            // can never be selected this way.
            int iIndex = -1;

            // Loop through all combo box items
            for (int i = 0; i < cbo.Items.Count; i++)
            {
                // The cast throws if the combo box holds items of any other type.
                if (((ComboBoxItemString)cbo.Items[i]).DisplayValue == value)
                {
                    iIndex = i;
                    break;
                }
            }

            // Return index to select
            return iIndex;
        }


        /// <summary>
        /// Returns an empty string when nothing is selected.
        /// </summary>
        public static String GetComboBoxValue(System.Windows.Forms.ComboBox cbo)
        {
            String sReturn = "";
            if (cbo.SelectedIndex > -1)
            {
                sReturn = ((ComboBoxItemString)cbo.Items[cbo.SelectedIndex]).DisplayValue;
            }

            // Return value 
            return sReturn;
        }

        /// <summary>
        /// Fills a dropdown with the given type elements.
        /// </summary>
        /// <param name="cbo"></param>
        /// <param name="values"></param>
        public static void FillComboBoxEnums(System.Windows.Forms.ComboBox cbo, Dictionary<String, String> values)
        {
            // The choice dictionary's keys become the display texts and its values the stored
            // values; items appear in the dictionary's enumeration order.
            cbo.Items.Clear();

            foreach (String value in values.Keys)
            {
                ComboBoxItemString comboItemString = new ComboBoxItemString(value, values[value]);
                if (comboItemString != null)
                {
                    cbo.Items.Add(comboItemString);
                }
            }
        }
        #endregion
    }
}
