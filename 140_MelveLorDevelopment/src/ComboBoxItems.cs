using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using MelveLor.PDB.Collections;

namespace MelveLor.Development
{
    // The studio's combo box items: a shown text with the value it stands for. The static helpers
    // fill a combo box from a column's enumeration values (ConfigurationEntry.EnumerationValues),
    // find the index of a value and read the value of the selected item.

    /// <summary>
    /// A combo box entry: the text it shows.
    /// </summary>
    public class ComboBoxItem
    {
        public ComboBoxItem(string displayText)
        {
            DisplayText = displayText;
        }

        public string DisplayText { get; set; }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public class ComboBoxItemInt32 : ComboBoxItem
    {
        public ComboBoxItemInt32(string text, int value)
            : base(text)
        {
            DisplayValue = value;
        }

        /// <summary>
        /// The value the item stands for.
        /// </summary>
        public int DisplayValue { get; set; }

        public int Value
        {
            get { return DisplayValue; }
            set { DisplayValue = value; }
        }

        public static void FillComboBoxEnums(ComboBox comboBox, EnumerationValue[] values)
        {
            comboBox.Items.Clear();
            if (values == null)
            {
                return;
            }
            foreach (EnumerationValue value in values)
            {
                comboBox.Items.Add(new ComboBoxItemInt32(value.DisplayValue?.ToString(), Convert.ToInt32(value.Value, CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// The index of the item that stands for value, -1 when none does.
        /// </summary>
        public static int GetComboBoxValue(ComboBox comboBox, object value)
        {
            if (value == null || value is DBNull)
            {
                return -1;
            }
            int number = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return ComboBoxItems.IndexOf(comboBox.Items, item => item is ComboBoxItemInt32 entry && entry.Value == number);
        }

        /// <summary>
        /// The value of the selected item, -1 when none is selected.
        /// </summary>
        public static int GetComboBoxValue(ComboBox comboBox)
        {
            return comboBox.SelectedItem is ComboBoxItemInt32 entry ? entry.Value : -1;
        }
    }

    public class ComboBoxItemString : ComboBoxItem
    {
        public ComboBoxItemString(string text, string value)
            : base(text)
        {
            DisplayValue = value;
        }

        /// <summary>
        /// The value the item stands for.
        /// </summary>
        public string DisplayValue { get; set; }

        public string Value
        {
            get { return DisplayValue; }
            set { DisplayValue = value; }
        }

        public static void FillComboBoxEnums(ComboBox comboBox, EnumerationValue[] values)
        {
            comboBox.Items.Clear();
            if (values == null)
            {
                return;
            }
            foreach (EnumerationValue value in values)
            {
                comboBox.Items.Add(new ComboBoxItemString(value.DisplayValue?.ToString(), Convert.ToString(value.Value, CultureInfo.InvariantCulture)));
            }
        }

        public static int GetComboBoxValue(ComboBox comboBox, object value)
        {
            string text = value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            return ComboBoxItems.IndexOf(comboBox.Items, item => item is ComboBoxItemString entry && entry.Value == text);
        }

        /// <summary>
        /// The value of the selected item, null when none is selected.
        /// </summary>
        public static string GetComboBoxValue(ComboBox comboBox)
        {
            return comboBox.SelectedItem is ComboBoxItemString entry ? entry.Value : null;
        }
    }

    public class ComboBoxItemObject : ComboBoxItem
    {
        public ComboBoxItemObject(string text, object value)
            : base(text)
        {
            DisplayValue = value;
        }

        /// <summary>
        /// The value the item stands for.
        /// </summary>
        public object DisplayValue { get; set; }

        public object Value
        {
            get { return DisplayValue; }
            set { DisplayValue = value; }
        }

        public static void FillComboBoxEnums(ComboBox comboBox, EnumerationValue[] values)
        {
            comboBox.Items.Clear();
            if (values == null)
            {
                return;
            }
            foreach (EnumerationValue value in values)
            {
                comboBox.Items.Add(new ComboBoxItemObject(value.DisplayValue?.ToString(), value.Value));
            }
        }

        public static int GetComboBoxValue(ComboBox comboBox, object value)
        {
            return ComboBoxItems.IndexOf(comboBox.Items, item => item is ComboBoxItemObject entry && Equals(entry.Value, value));
        }

        public static object GetComboBoxValue(ComboBox comboBox)
        {
            return comboBox.SelectedItem is ComboBoxItemObject entry ? entry.Value : null;
        }
    }

    internal static class ComboBoxItems
    {
        internal static int IndexOf(IList items, Func<object, bool> match)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (match(items[i]))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
