/*
 * Holds one configuration entry: its value as a string, how it is edited, which actions it allows,
 * and whether it is new, edited or deleted. Value changes mark the entry EditedValue only from the
 * None state, so Added and Deleted survive later edits. Elements sort by DisplayText, which is how
 * DisplayData orders them under each category.
 */
using System;
using System.Collections.Generic;

namespace MelveLor.Runtime.Configurator
{
    class Element : IComparable
    {
        #region members

        Category _parent;
        string _name;
        string _displayText;
        string _value;
        object _tag;
        Dictionary<string, string> _comboData = new Dictionary<string, string>();
        DataEditableTypes _dataEditableType;
        DataActionTypes _dataActionType;
        DataChangeStates _dataChangeState;

        #endregion

        #region ctors

        /// <summary>
        /// Constructors without a change-state argument leave it None, and those without an action
        /// type leave it None. Those without comboData keep the empty dictionary, so ComboData is
        /// non-null unless null is passed in.
        /// </summary>
        public Element(Category parent, string name, string displayText, DataEditableTypes dataEditableType, string value)
        {
            _parent = parent;
            _value = value;
            _name = name;
            _displayText = displayText;
            _dataEditableType = dataEditableType;

        }
        public Element(Category parent, string name, string displayText, DataEditableTypes dataEditableType, string value, DataActionTypes dataActionType)
        {
            _parent = parent;
            _value = value;
            _name = name;
            _displayText = displayText;
            _dataEditableType = dataEditableType;
            _dataActionType = dataActionType;
        }
        public Element(Category parent, string name, string displayText, DataEditableTypes dataEditableType, string value, DataActionTypes dataActionType, DataChangeStates dataChangeState)
        {
            _parent = parent;
            _value = value;
            _name = name;
            _displayText = displayText;
            _dataEditableType = dataEditableType;
            _dataChangeState = dataChangeState;
            _dataActionType = dataActionType;
        }

        public Element(Category parent, string name, string displayText, DataEditableTypes dataEditableType, string value, Dictionary<string, string> comboData, DataActionTypes dataActionType)
        {
            _parent = parent;
            _value = value;
            _name = name;
            _displayText = displayText;
            _dataEditableType = dataEditableType;
            // The caller's dictionary is kept by reference, so later changes to it show up in the
            // combo list that DisplayData builds.
            _comboData = comboData;
            _dataActionType = dataActionType;

        }
        public Element(Category parent, string name, string displayText, DataEditableTypes dataEditableType, string value, Dictionary<string, string> comboData)
        {
            _parent = parent;
            _value = value;
            _name = name;
            _displayText = displayText;
            _dataEditableType = dataEditableType;
            _comboData = comboData;

        }
        #endregion


        #region methods

        /// <summary>
        /// Overrides any earlier state, including Added. Because the Value setter changes state
        /// only from None, later edits keep it Deleted.
        /// </summary>
        public void SetDeleted()
        {
            _dataChangeState = DataChangeStates.Deleted;
        }
        #endregion

        #region properties

        public Category Parent
        {
            get { return _parent; }
        }
        public string Name
        {
            get { return _name; }
        }
        public string DisplayText
        {
            get { return _displayText; }
        }
        public string Value
        {
            get { return _value; }
            set
            {
                // Example: with state None, changing "10" to "12" sets EditedValue, and setting
                // "12" again changes nothing. An Added element stays Added however often its value
                // is set.
                if (_dataChangeState == DataChangeStates.None && _value != value)
                {
                    _dataChangeState = DataChangeStates.EditedValue;
                }

                _value = value;
            }
        }
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        public Dictionary<string, string> ComboData
        {
            get { return _comboData; }
        }
        public DataEditableTypes DataEditableType
        {
            get { return _dataEditableType; }
        }
        public DataActionTypes DataActionType
        {
            get { return _dataActionType; }
        }
        public DataChangeStates DataChangeState
        {
            get { return _dataChangeState; }
        }


        #endregion

        #region IComparable Members

        /// <summary>
        /// Uses String.CompareTo, which is culture-sensitive; for example, "Alpha" against "Beta"
        /// gives a negative result. A non-Element argument, including null, compares as equal (0).
        /// </summary>
        public int CompareTo(object obj)
        {
            int result = 0;
            Element element = obj as Element;
            if (element != null)
            {
                result = this._displayText.CompareTo(element.DisplayText);
            }
            return result;
        }

        #endregion
    }
}
