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
    /// A configuration source supplies the category tree and writes back the changes tracked in it.
    /// </summary>
    interface IData
    {
        List<Category> GetCategories();
        void ApplyChanges();
    }
}
