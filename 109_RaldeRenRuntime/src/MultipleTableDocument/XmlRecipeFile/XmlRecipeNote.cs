using System;
using System.Collections.Generic;
using System.Globalization;

using RaldeRen.Runtime.RecipeServer;

namespace RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile;

internal class XmlRecipeNote : XmlPropertyTableBase<XmlRecipeNote>, IRecipeNote
{
    /// <summary>
    /// Maps header names from the file to setters; shared by all notes and filled once by the
    /// static constructor.
    /// </summary>
    private static Dictionary<string, Action<XmlRecipeNote, object>> setPropertyActions;

    public XmlRecipeNote()
    {
    }

    /// <summary>
    /// Copies Id as well, although OnGetValues never writes it, so Id does not survive a save and
    /// reload.
    /// </summary>
    internal XmlRecipeNote(IRecipeNote note)
    {
        Id = note.Id;
        Machine = note.Machine;
        Text = note.Text;
        Timestamp=note.Timestamp;
        User=note.User;
    }

    public int? Id
    {
        get;
        set;
    }

    public DateTimeOffset Timestamp
    {
        get;
        set;
    }

    public string Text
    {
        get;
        set;
    }

    public string User
    {
        get;
        set;
    }

    public string Machine
    {
        get;
        set;
    }
    static XmlRecipeNote()
    {
        setPropertyActions = new Dictionary<string, Action<XmlRecipeNote, object>>();
        // The key is "TimeStamp", matching the header written to the file, not the property name.
        // RoundtripKind keeps the stored offset when parsing.
        setPropertyActions.Add("TimeStamp", (XmlRecipeNote rn, object value) => rn.Timestamp = DateTimeOffset.Parse(value as string, null, DateTimeStyles.RoundtripKind));
        setPropertyActions.Add(nameof(XmlRecipeNote.Text), (XmlRecipeNote rn, object value) => rn.Text = (string)value);
        setPropertyActions.Add(nameof(XmlRecipeNote.User), (XmlRecipeNote rn, object value) => rn.User = (string)value);
        setPropertyActions.Add(nameof(XmlRecipeNote.Machine), (XmlRecipeNote rn, object value) => rn.Machine = (string)value);
    }

    protected override Dictionary<string, Action<XmlRecipeNote, object>> SetPropertyActions
    {
        get
        {
            return setPropertyActions;
        }
    }


    /// <summary>
    /// Value order must match the order of the property names used for the header row, because
    /// StoreTable writes names from the first item and values per item.
    /// </summary>
    /// <summary>
    /// A note holds no value array, so no cell past its properties can be set.
    /// </summary>
    protected override bool OnSetPropertyByIndex(int originalIdx, int idx, object value)
    {
        return false;
    }

    protected override void OnGetValues(IList<object> values)
    {
        values.Add(Timestamp);
        values.Add(Text);
        values.Add(User);
        values.Add(Machine);
    }
}
