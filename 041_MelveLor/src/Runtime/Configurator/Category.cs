using System;
using System.Collections.Generic;

namespace MelveLor.Runtime.Configurator
{
    delegate void DataActionTypeChangedHandler(object sender, DataActionTypes dataActionType);

    /// <summary>
    /// Flags combine, so a node can allow several actions; for example 5 means NewCategory and
    /// NewElement.
    /// </summary>
    [Flags]
    enum DataActionTypes
    {
        None = 0,
        NewCategory = 1,
        DeleteCatagory = 2,
        NewElement = 4,
        DeleteElement = 8,
    }

    enum DataChangeStates
    {
        None,
        Added,
        Deleted,
        EditedValue
    }

    enum DataEditableTypes
    {
        None,
        Text,
        Numeric,
        Bool,
        Combo
    }

    /// <summary>
    /// A node of the configuration tree: a section or channel with its entries (Elements) and
    /// subcategories. Tag holds what the source needs to write changes back (an XML node or
    /// document); ChannelInfo is set on the root category of a channel.
    /// </summary>
    class Category
    {
        #region members

        Category _parent;
        string _name;
        string _displayText;
        List<Category> _categories = new List<Category>();
        List<Element> _elements = new List<Element>();
        List<string> _allowedCategories = new List<string>();
        ChannelInfo _channelInfo;
        object _tag;
        DataActionTypes _dataActionType;
        DataChangeStates _dataChangeState;

        #endregion

        #region ctors

        public Category(Category parent, string name, string displayText, DataActionTypes dataActionType)
            : this(parent, name, displayText, dataActionType, DataChangeStates.None)
        {
        }

        /// <summary>
        /// Categories added by the user start as Added, so that the source creates them on save.
        /// </summary>
        public Category(Category parent, string name, string displayText, DataActionTypes dataActionType, DataChangeStates dataChangeState)
        {
            _parent = parent;
            _name = name;
            _displayText = displayText;
            _dataActionType = dataActionType;
            _dataChangeState = dataChangeState;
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
            set { _name = value; }
        }
        public string DisplayText
        {
            get { return _displayText; }
        }
        public List<Category> Categories
        {
            get { return _categories; }
        }
        public List<Element> Elements
        {
            get { return _elements; }
        }
        /// <summary>
        /// Names of the subcategories the user may add beneath this category.
        /// </summary>
        public List<string> AllowedCategories
        {
            get { return _allowedCategories; }
            set { _allowedCategories = value; }
        }
        public ChannelInfo ChannelInfo
        {
            get { return _channelInfo; }
            set { _channelInfo = value; }
        }
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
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
    }

    /// <summary>
    /// A configuration source supplies the category tree and writes back the changes tracked in it.
    /// </summary>
    interface IData
    {
        List<Category> GetCategories();
        void ApplyChanges();
    }
}
