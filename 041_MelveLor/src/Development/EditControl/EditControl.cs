/*
 * A Windows Forms text box that edits one typed value (string, signed or unsigned integers of
 * several widths, Single, Double or Boolean) and shows it formatted when not being edited. Each
 * keystroke, deletion or paste first builds the text the box would hold afterwards and hands it to
 * OnInputVal, which parses it into the target type and may check limits. Only if that succeeds
 * does StartEdit begin an edit session and the parsed result go into m_EditableValue. Value
 * changes when StopEdit commits on Return, focus loss or validation; Escape ends the session
 * without committing. ArrangeInputFormat turns DataType, Format and DecPoint into the parse style
 * and sign rule, and limit results pass between CheckLimits, OnInputVal and StopEdit through
 * m_nMinMax and m_bRecheckLimits.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;


namespace MelveLor.Development.EditControl
{
    /// <summary>
    /// Summary description for EditControl.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    public class EditControl : TextBox, ISupportInitialize
    {
        #region FIELDS

        /// <summary>
        /// Display and input format, read directly by the key handlers and by OnInputVal; the
        /// Format setter also rebuilds the parse style.
        /// </summary>
        private Format m_eFormat = Format.Number;
        /// <summary>
        /// NumberStyles passed to every numeric Parse in OnInputVal; only ArrangeInputFormat
        /// assigns it, and it always strips AllowThousands at the end.
        /// </summary>
        private System.Globalization.NumberStyles m_NumberStyle;
        /// <summary>
        /// Whether a minus sign may be typed; set by ArrangeInputFormat and used by InsertNum and
        /// by OnInputVal, which accepts a lone "-" as unfinished input only when this is true.
        /// </summary>
        private bool m_bSigned = false;
        /// <summary>
        /// Decimal places. For integer types in Number format OnInputVal scales typed text by
        /// 10^DecPoint, so with DecPoint 2 the text "1.5" is stored as 150; zero or less removes
        /// the decimal point from the parse style.
        /// </summary>
        private int m_DecPoint = 0;

        private System.Globalization.NumberFormatInfo m_FormatInfo =
                                    new System.Globalization.NumberFormatInfo();

        /// <summary>
        /// Selects the stored type of Value; changing it through the property converts the current
        /// values and rebuilds the input format.
        /// </summary>
        private DataTypes m_DataType = DataTypes.String;
        /// <summary>
        /// Unchanged until the first edit. StartEdit sets Editing and StopEdit sets Changed;
        /// nothing in this class sets it back to Unchanged.
        /// </summary>
        private EditStates m_EditState = EditStates.Unchanged;
        /// <summary>
        /// Starts as a boxed int whatever DataType is; InitValueProps converts it later, and
        /// because the Value setter compares types, that first conversion to another type raises
        /// ValueChanged.
        /// </summary>
        private object m_Value = (object)0;
        /// <summary>
        /// Pending value of an edit session; StartEdit copies Value into it, key handlers overwrite
        /// it and StopEdit may commit it to Value.
        /// </summary>
        private object m_EditableValue = (object)0;
        /// <summary>
        /// Set by ArrangeInputFormat when Format does not fit DataType, such as AutoFloat on an
        /// integer type or Hex on Double; while true every key handler swallows the key, so the box
        /// takes no input.
        /// </summary>
        private bool m_bFormatError = false;
        /// <summary>
        /// When true, Return commits the edit through StopEdit(true); when false, Return leaves the
        /// edit session open.
        /// </summary>
        private bool m_bWriteOnReturn = true;

        /// <summary>
        /// Used both as field initial values and in the DefaultValue attributes, so the designer
        /// treats an unchanged limit as default and does not serialize it.
        /// </summary>
        private const double LimitMinStart = 0D;
        private const double LimitMaxStart = 100D;
        
        private double m_LimitMin = LimitMinStart;
        private double m_LimitMax = LimitMaxStart;        
        /// <summary>
        /// Mirrors LimitCheck != None and is kept in sync only by the LimitCheck setter;
        /// CheckLimits returns at once when it is false, and CurrentMin/MaxLimit switch to type
        /// bounds.
        /// </summary>
        private bool m_bLimitCheck = false;
        /// <summary>
        /// OnInput checks limits in OnInputVal on every keystroke; OnEnter checks them in StopEdit
        /// when the edit is committed.
        /// </summary>
        private LimitCheckMode m_eLimitCheckMode = LimitCheckMode.None;

        /// <summary>
        /// Characters refused when DataType is String, checked per keystroke, per paste and in the
        /// Value setter; an empty or null set turns the check off.
        /// </summary>
        private string _invalidCharacters = string.Empty;
        
        #endregion FIELDS

        #region Constructor
        public EditControl()
            : base()
        {
            // An empty ContextMenu replaces the text box's built-in edit menu, so a right-click
            // offers no paste command that would go around the ProcessCmdKey checks.
            this.ContextMenu = new ContextMenu();
        }
        #endregion Constructor

        #region Dispose
		protected override void Dispose( bool disposing )
		{
			base.Dispose (disposing);
		}
        #endregion Dispose

        #region Component Designer generated code
		virtual protected void OnEndInit()
		{
			
		}
        #endregion Component Designer generated code

        #region ISupportInitialize Members

        //
        //Called before 'InitializeComponents'
        //
        public void BeginInit()
        {
        }

        //
        //Called after 'InitializeComponents'
        //
        public void EndInit()
        {            
            // The DataType setter converts values too, but this runs once more after the designer
            // has set every property, so Value and EditableValue end up in the final DataType
            // whatever order the properties were assigned in.
            InitValueProps();
        }

        #endregion

        #region PUBLIC

        #region PROPERTIES

        #region ValueProps
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get 
            {
                return m_Value;
            }

            // Converts the incoming value to the type that matches DataType; a string that cannot
            // be converted to a numeric type makes ChangeType throw to the caller. A null
            // converted to string gives null, and the setter then ignores it.
            set 
            {       
                if (Convert.ChangeType(value, this.SystemTypeFromDataType(this.DataType)) != null)
                {                    
                    object val = Convert.ChangeType(value, this.SystemTypeFromDataType(this.DataType));
                    
                    object oldValue = m_Value;
                    m_Value = val;
                    // Comparing types first matters: when the types differ the || short-circuits,
                    // so Compare is never handed two unlike types. Example: an old boxed int 0
                    // replaced by the string "0" raises ValueChanged on the type test alone.
                    if ((m_Value.GetType() != oldValue.GetType()) || (Comparer.DefaultInvariant.Compare(m_Value, oldValue) != 0))
                    {
                        this.OnValueChanged(this, new ValueChangedEventArgs(m_Value,oldValue));
                    }
                    // For String data the value is stored and ValueChanged has already fired
                    // before the character check; an invalid character only raises InvalidValue
                    // and does not undo the assignment.
                    if (this.DataType == DataTypes.String)
                    {
                        if (!string.IsNullOrEmpty(_invalidCharacters))
                        {
                            char invalidChar = ' ';
                            // CorrectText reports the last invalid character in the text, which
                            // becomes part of the event arguments together with the whole text and
                            // the refused set.
                            if (!CorrectText(val.ToString(), out invalidChar))
                            {
                                InvalidValueEventArgs e = new InvalidValueEventArgs(val.ToString(), _invalidCharacters, invalidChar);
                                OnInvalidValue(e);
                            }
                        }
                    }
                    // Calls this class's Invalidate, which rewrites Text from Value only when no
                    // edit is in progress, so a commit from StopEdit shows up once the state has
                    // left Editing.
                    this.Invalidate();                     
                }
            }
        }
        #endregion ValueProps

        #region EditableValueProps
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditableValue
        {
            get 
            {
                // Outside an edit session the pending value and the committed value are the same
                // thing, so the getter returns Value and m_EditableValue is ignored.
                if(this.EditState != EditStates.Editing)
                {
                    return Value;
                }
                else
                {
                    return m_EditableValue;
                }
            }

            set 
            {
                // The conversion to the current Value type acts as a guard: input that cannot take
                // that type throws here before anything is stored.
                if(Convert.ChangeType(value, this.Value.GetType()) != null)
                {
                    // During editing only the pending value changes and no events fire; otherwise
                    // the assignment goes through Value with its conversion, ValueChanged and
                    // character checks.
                    if(this.EditState == EditStates.Editing)
                    {
                        m_EditableValue = value;
                    }
                    else
                    {                           
                        Value = value;
                    }
                    Invalidate();
                }
            }
        }
        #endregion EditableValueProps
        
        #region DecPointProp
        [Category("EditControl")]
        [DefaultValue(0)]
        public int DecPoint
        {
            get 
            {
                return m_DecPoint;
            }

            set 
            {
                // ArrangeInputFormat returns early while editing, so a DecPoint change made
                // mid-edit leaves the parse style as it was until a later property change runs
                // outside an edit.
                m_DecPoint = value;
                this.ArrangeInputFormat();
                this.Invalidate();
            }
        }
        #endregion DecPointProp
        
        #region DataTypeProps
        [Category("EditControl")]
        [DefaultValue(DataTypes.String)]
        public DataTypes DataType
        {
            get 
            {
                return m_DataType;
            }

            set 
            {
                // Order matters: values are converted to the new type first, then the parse style
                // is rebuilt for that type, then Text is regenerated. A conversion that fails is
                // swallowed in InitValueProps and leaves the old typed values.
                m_DataType = value;
                InitValueProps();
                ArrangeInputFormat();
                Invalidate();
            }
        }
        #endregion DataTypeProps

        #region EditState
        [Browsable(false)]
        public EditStates EditState
        {
            get 
            {
                // Read-only; only StartEdit and StopEdit change it, and each change raises
                // EditStateChanged.
                return m_EditState;
            }
        }
        #endregion EditState

        #region WriteOnReturn
        [Category("EditControl")]
        [DefaultValue(true)]
        public bool WriteOnReturn
        {
            get 
            {
                return m_bWriteOnReturn;
            }

            set 
            {
                m_bWriteOnReturn = value;
            }
        }
        #endregion WriteOnReturn

        #region FocusNext
        /// <summary>
        /// When true, Return sends a Tab keystroke after any commit, moving focus to the next
        /// control in tab order.
        /// </summary>
        private bool m_bFocusNext = false;
        [Category("EditControl")]
        [DefaultValue(false)]
        public bool FocusNext
        {
            get 
            {
                return m_bFocusNext;
            }

            set 
            {
                m_bFocusNext = value;
            }
        }
        #endregion FocusNext



        #endregion LimitCheck

        #region LimitMin
        [Category("EditControl")]
        [DefaultValue(LimitMinStart)]
        public double LimitMin
        {
            get 
            {
                return m_LimitMin;
            }

            // Stored without comparison to LimitMax; if LimitMin ends up above LimitMax,
            // CheckLimits throws for every value outside the range and reports direction -1.
            set 
            {
                this.m_LimitMin = value;
            }
        }
        #endregion LimitMin
        #region LimitMax
        [Category("EditControl")]
        [DefaultValue(LimitMaxStart)]
        public double LimitMax
        {
            get 
            {
                return m_LimitMax;
            }

            set 
            {
                this.m_LimitMax = value;
            }
        }
        #endregion LimitMax;
        #region CurrentMin/MaxLimit
        #region CurrentMinLimit
        [Browsable(false)]
        public double CurrentMinLimit
        {
            get 
            {
                // With limit checking on, the configured minimum applies; with it off, the data
                // type's own minimum does, which is 0 for String and Boolean.
                if(this.m_bLimitCheck)
                {
                    return m_LimitMin;
                }
                else
                {
                    return this.DataTypeMinValue;
                }
            }           
        }
        #endregion CurrentMinLimit
        #region CurrentMaxLimit
        [Browsable(false)]
        public double CurrentMaxLimit
        {
            get 
            {
                // Same choice as CurrentMinLimit: the configured LimitMax when checking is on,
                // otherwise the data type's maximum.
                if(this.m_bLimitCheck)
                {
                    return m_LimitMax;
                }
                else
                {
                    return this.DataTypeMaxValue;
                }
            }           
        }
        #endregion CurrentMaxLimit
        #endregion CurrentMin/MaxLimit
        #region CheckLimits
        [Category("EditControl")]
        [DefaultValue(LimitCheckMode.None)]
        public LimitCheckMode LimitCheck
        {
            get 
            {
                return m_eLimitCheckMode;
            }

            set 
            {
                // The mode and the m_bLimitCheck flag are set together here; anything that assigns
                // m_eLimitCheckMode directly would leave the flag out of step.
                this.m_eLimitCheckMode = value;
                m_bLimitCheck = (m_eLimitCheckMode != LimitCheckMode.None);
            }
        }

        #endregion LimitCheck

        #region Format
        [Category("EditControl")]
        [DefaultValue(Format.Number)]
        [Description("Sets the numeric display format")]
        public Format Format
        {
            get 
            {
                return m_eFormat;
            }

            set 
            {
                // Rebuilds the parse style and may set or clear m_bFormatError, then redraws Text
                // in the new format.
                m_eFormat = value;                
                this.ArrangeInputFormat();
                this.Invalidate();
            }
        }
        #endregion Format

        #region use for parawin
        private String msParamNames = "";
        [DefaultValue("")]
        public String ParamNames
        {
            get
            {
                return msParamNames;
            }
            set
            {
                // ParamNamesChanged fires only when the new string differs from the old one;
                // assigning the same text again raises nothing.
                bool lbChanged = msParamNames != value;
                msParamNames = value;
                if (ParamNamesChanged != null)
                {
                    if (lbChanged)
                        ParamNamesChanged(this, EventArgs.Empty);
                }
            }
        }

        public event System.EventHandler ParamNamesChanged;

        #endregion use from parawin


        #region AllowSelectAll
        /// <summary>
        /// When true, focusing or clicking the box selects its whole text, so typing replaces it.
        /// </summary>
        private bool m_bAllowSelectAll = false;
        [Category("EditControl")]
        [DefaultValue(false)]
        [Description("Enables SelectAll")]
        public bool AllowSelectAll
        {
            set
            {
                m_bAllowSelectAll = value;
            }
            get
            {
                return m_bAllowSelectAll;
            }
        }
        #endregion AllowSelectAll

        #region Lost Focus Update
        /// <summary>
        /// When true, losing focus commits the pending edit; when false, an edit session can stay
        /// open after focus moves away.
        /// </summary>
        private bool m_bLostFocusUpdate = true;
        [Category("EditControl")]
        [DefaultValue(true)]
        [Description("Update on lost focus")]
        public bool LostFocusUpdate
        {
            set
            {
                m_bLostFocusUpdate = value;
            }
            get
            {
                return m_bLostFocusUpdate;
            }
        }
        #endregion Lost Focus Update

        protected override void OnLostFocus(EventArgs e)
        {
            // The commit runs before base.OnLostFocus raises LostFocus, so LostFocus handlers
            // already see the committed Value.
            if (m_bLostFocusUpdate)
            {
                this.StopEdit(true);
            }
            base.OnLostFocus(e);
        }

        #endregion PROPERTIES

        #region EVENTS

        #region ValueChangedEvent

        /// <summary>
        /// Raised by the Value setter only when the stored type or the compared value differs from
        /// the previous one.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;
        #endregion ValueChangedEvent

        #region EditStateChangedEvent
        /// <summary>
        /// Raised when StartEdit opens an edit session and when StopEdit closes one.
        /// </summary>
        public event EditStateChangedEventHandler EditStateChanged;
        #endregion EditStateChangedEvent

        #region VerifyEditValueEvent
        /// <summary>
        /// Raised by StopEdit before any commit, on Escape as well; a handler may replace EditValue
        /// or set Cancel so that Value is not written.
        /// </summary>
        public event VerifyEditValueEventHandler VerifyEditValue;
        #endregion VerifyEditValueEvent

        #region InvalidInputEvent

        /// <summary>
        /// Raised when a typed or pasted character is refused or the resulting text does not parse.
        /// </summary>
        public event InvalidInputEventHandler InvalidInput;
        #endregion InvalidInputEvent

        #region InvalidValueEvent
        //Invalid values are generated on 'Value' Property 
        public event InvalidValueEventHandler InvalidValue;
        #endregion InvalidValueEvent

        #region EditControlLimitEvent
        /// <summary>
        /// Raised with the offending value, the bounds and a direction (-1 below, +1 above) when
        /// input, a commit, or Increment/Decrement leaves the allowed range.
        /// </summary>
        public event EditControlLimitEventHandler Limit;
        #endregion EditControlLimitEvent

        #region ValidInputEvent
        /// <summary>
        /// Raised by OnInputVal after each successful parse, including the partial text of every
        /// accepted keystroke, but not for empty text or a lone "-".
        /// </summary>
        public event EventHandler ValidInput;
        #endregion ValidInputEvent

        #endregion EVENTS

        #region METHODS

        //
        public void Invalidate()
        {
            // While editing, Text keeps what the user typed; otherwise it is rebuilt from Value
            // with the current DataType, DecPoint and Format. Because it is called after every
            // property change, Text always reflects the committed value once an edit ends.
            if (!IsEditing())
            {
                if(this.DesignMode)
                {
                    // In the designer, the site name is shown in place of a formatted value.
                    Text = this.Site.Name;
                }
                else
                {
                    Text = NumToStringConverter.FormatValueString(Value, DataType, DecPoint, Format);
                }
            }
            base.Invalidate();
        }

        #region OnGotFocus
        protected override void OnGotFocus(EventArgs e)
        {
            // Runs before base.OnGotFocus, so GotFocus handlers see the text already selected.
            if (m_bAllowSelectAll)
                this.SelectAll();

            base.OnGotFocus (e);
        }
        #endregion OnGotFocus

       
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // Validating handlers run first; the commit then happens whether or not a handler set
            // e.Cancel.
            base.OnValidating(e);
            StopEdit(true);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown (e);
            // Selecting after base.OnMouseDown means MouseDown handlers run before the selection
            // is widened to the whole text.
            if (m_bAllowSelectAll)
            {
                this.SelectAll();
            }
        }

        /// <summary>
        /// Scans from the end, so the character reported is the last invalid one: with "#$"
        /// refused, "a#b$" reports '$'. An empty text passes, and for non-String data types every
        /// character passes.
        /// </summary>
        internal bool CorrectText(string text, out char invalidChar)
        {
            invalidChar = ' ';
            for(int @index = text.Length - 1; @index >= 0; @index--)
            {
                if (!IsValidCharakter(text[@index]))
                {
                    invalidChar = text[@index];
                    return false;
                }                    
            }
            return true;
        }

        #region OnKey
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks the command key as handled, so while the format is invalid no
            // shortcut reaches the text box.
            if (m_bFormatError)
                return true;

            bool insert = false;            
            string str = String.Empty;

            // Both paste shortcuts are caught here, before the text box performs the paste, so the
            // pasted text can be checked first.
            if (   (keyData == (Keys.Insert|Keys.Shift))
                || (keyData == (Keys.Control | Keys.V)) )
            {
                // GetData yields null when the clipboard holds no text; the fallback makes that an
                // empty paste, which passes CorrectText.
                string clipboardText = (string)Clipboard.GetDataObject().GetData(DataFormats.Text) ?? string.Empty;

                char invalidChar;
                if (!CorrectText(clipboardText, out invalidChar))
                {                    
                    InvalidInputEventArgs eCheckText = new InvalidInputEventArgs(this._invalidCharacters, invalidChar);
                    this.OnInvalidInput(eCheckText);
                    return true;
                }
                else
                {
                    // Builds the text as it would look after the paste replaces the selection.
                    // Example: Text "12345", SelectionStart 1, SelectionLength 2 and clipboard "9"
                    // give "1" + "9" + "45" = "1945".
                    str =   base.Text.Substring(0, base.SelectionStart) + clipboardText 
                          + base.Text.Substring(base.SelectionStart + base.SelectionLength);
                    insert = true;
                }
            }

            if(insert)
            {
                object checkedInputValue = (object) 0;

                // A parse that succeeds opens the edit and stores the parsed value, then
                // base.ProcessCmdKey lets the text box do the real paste; a failure returns true
                // and the paste never happens.
                if(OnInputVal(str, ref checkedInputValue))
                {
                    StartEdit();
                    EditableValue = checkedInputValue;
                }
                else
                {
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if(m_bFormatError)
            {
                e.Handled = true;
                base.OnKeyDown (e);
                return;
            }

            bool bInsert = false;
            object checkedValue = 0;
            string newVal = String.Empty;            

            switch(e.KeyData)
            {
                // Arrow keys change nothing but open an edit session, so Escape or a commit
                // afterwards goes through StopEdit's usual path.
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                {
                    this.StartEdit();
                    break;
                }
                case Keys.Back:
                case Keys.Delete:
                {
                    // OnDelChar fails when the deletion falls outside the text (Backspace at
                    // position 0, Delete at the end); the method then returns before
                    // base.OnKeyDown, so KeyDown subscribers do not see that key.
                    if(!OnDelChar(out newVal, (e.KeyData == Keys.Back)))
                    {
                        return;
                    }
                    bInsert = true;
                    break;
                }
                case Keys.Return:
                {
                    // The commit happens before the Tab is sent, so the value is written before
                    // focus moves and OnLostFocus finds no open edit.
                    if(this.WriteOnReturn)
                    {
                        this.StopEdit(true);                        
                    }
                    if(m_bFocusNext)
                    {
                        SendKeys.Send("{TAB}");
                    }
                    break;
                }
                case Keys.Escape:
                {
                    // Discards the pending value: StopEdit(false) never writes Value, and its
                    // final Invalidate restores Text from the unchanged Value.
                    this.StopEdit(false);
                    break;
                }
            }
            // Only Backspace and Delete get here with a candidate; if it does not parse, Handled
            // stops the text box from deleting the character.
            if(bInsert)
            {
                if(OnInputVal(newVal, ref checkedValue))
                {
                    this.StartEdit();
                    this.EditableValue = checkedValue;
                }
                else
                {
                    e.Handled = true;
                }
            }
            base.OnKeyDown (e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {           
            // Same rule as in OnKeyDown: with an invalid format every character is swallowed.
            if(m_bFormatError)
            {
                e.Handled = true;
                base.OnKeyPress(e);
                return;
            }
            char c = e.KeyChar;
            // Only String data with a non-empty refused set can fail here; the character is
            // blocked and reported after base.OnKeyPress has raised KeyPress.
            if (!IsValidCharakter(c))
            {               
                e.Handled = true;
                base.OnKeyPress(e);
                this.OnInvalidInput(new InvalidInputEventArgs(this._invalidCharacters, c));
                return;              
            }
              
            // Control characters such as Backspace and Return skip the insert check and reach the
            // text box unhandled; Backspace and Delete are already checked in OnKeyDown.
            if (!Char.IsControl(c))
            {
                bool bInsert = false;
                string newVal = String.Empty;
                // Strings take any character. Single and Double in AutoFloat or Scientific use the
                // exponent-aware path, and other floating formats use the sign- and decimal-aware
                // path. Integer types use the exponent path only for Scientific. Boolean falls to
                // the default and, in Number format, to InsertNum.
                switch (this.DataType)
                {
                    case DataTypes.String:
                        bInsert = InsertText(c, ref newVal);
                        break;
                    case DataTypes.Single:
                    case DataTypes.Double:
                        if ((this.Format == Format.AutoFloat) || (this.Format == Format.Scientific))
                        {
                            bInsert = InsertFloat(c, ref newVal);
                        }
                        else
                        {
                            bInsert = InsertNum(c, ref newVal);
                        }
                        break;
                    default:
                        if (this.Format == Format.Scientific)
                        {
                            bInsert = InsertFloat(c, ref newVal);
                        }
                        else
                        {
                            bInsert = InsertNum(c, ref newVal);
                        }
                        break;
                }
                if (bInsert)
                {
                    object checkedValue = (object)0;
                    // The parsed candidate becomes the pending value and base.OnKeyPress lets the
                    // text box insert the character; on failure Handled blocks the insertion and
                    // InvalidInput names the character.
                    if (OnInputVal(newVal, ref checkedValue))
                    {
                        StartEdit();
                        EditableValue = checkedValue;
                    }
                    else
                    {
                        e.Handled = true;
                        this.OnInvalidInput(new InvalidInputEventArgs(this._invalidCharacters, c));
                    }
                }
                else
                {
                    e.Handled = true;
                    this.OnInvalidInput(new InvalidInputEventArgs(this._invalidCharacters, c));
                }
            }

            base.OnKeyPress(e);
        }

        #endregion OnKey

        private bool IsValidCharakter(char c)
        {
            // Filtering by the refused set applies only to String data; numeric types rely on
            // parsing instead.
            if (this.DataType != DataTypes.String)
            {
                return true;
            }
            if (string.IsNullOrEmpty(_invalidCharacters))
            {
                return true;
            }
            // Casting the char to Keys compares its code with these key codes; a matching code
            // passes even when the refused set contains it.
            switch ((Keys)c)
            {
                case Keys.Back:
                case Keys.Return:
                case Keys.Escape:
                case Keys.Add: 
                    return true;
                default:
                    // A character with code 22 is refused whenever a refused set is configured,
                    // even if the set does not list it.
                    if (Convert.ToInt32(c) == 22)
                    {
                        return false;
                    }
                    if (this._invalidCharacters.Contains(c.ToString()))
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }
        #region insert
        #region InsertNum
        private bool InsertNum(char c, ref string newText)
        {
            // A space never enters a number in this path.
            if( c.ToString()== " ")
                return false;

            if(!m_bSigned && (c == '-'))
            {
                return false;
            }
            // A sign key sets the sign. When the text already has '-', a sign key removes it and
            // is accepted, so the key is put in front (setting Text leaves the caret at 0): '-'
            // keeps the number negative and '+' makes it positive. With a selection, the whole
            // text is cleared. This assumes the sign is the first character.
            if(m_bSigned)
            {
                // Only the sign keys reach the rearranging below; for every other character the
                // candidate is built from the caret position as it stands.
                if((c == '-') || (c == '+'))
                {
                    if(Text.IndexOf('-') >= 0)
                    {
                        if (c == '-')
                        {
                            if(SelectionLength > 0)
                                Text = "";
                            else
                            Text = Text.Substring(1);
                            newText = c.ToString() + Text;
                            return true;
                        }
                        if(SelectionLength > 0)
                            Text = "";
                        else
                        Text = Text.Substring(1);
                        newText = c.ToString() + Text;
                        return true;
                    }
                    // A leading '+' cannot be doubled; a '-' replaces it by dropping the first
                    // character, and the caret moves to 0 so the candidate below puts '-' in
                    // front.
                    if(Text.IndexOf('+') >= 0)
                    {
                        if(c == '+')
                        {
                            return false;
                        }
                        Text = Text.Substring(1);
                    }
                    SelectionStart = 0;
                }

            }
            // Replaces the selection with the typed character, giving the text as it would be
            // after the key press.
            newText =  base.Text.Substring(0, base.SelectionStart) + c.ToString() 
                     + base.Text.Substring(base.SelectionStart + base.SelectionLength);

            #region Task 8806
            // Counts digits after the current culture's decimal separator. Example: DecPoint 1 and
            // "12.3" with the caret at the end: typing '4' gives "12.34", whose "34" is two
            // digits, so the key is refused. A separator at position 0 is not checked.
            int index = newText.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            if (index > 0)
            {
                string str = newText.Substring(index + 1);
                if (str.Length > DecPoint)
                {
                    return false;
                }
            }
            #endregion Task 8806

            return true;             
        }
        #endregion InsertNum

        #region InsertFloat
        /// <summary>
        /// No sign rules here; the Float parse style in OnInputVal accepts a leading sign, and the
        /// exponent may carry its own.
        /// </summary>
        private bool InsertFloat(char c, ref string newText)
        {
            if (c.ToString() == " ")
                return false;

            newText =  base.Text.Substring(0, base.SelectionStart) + c.ToString() 
                     + base.Text.Substring(base.SelectionStart + base.SelectionLength);

            #region Task 8806
            // In Scientific format, only the mantissa digits between the separator and the
            // exponent count against DecPoint. Example with DecPoint 2: "1.23e5" passes, "1.234e5"
            // is refused; exponent digits are never counted.
            if (m_eFormat == Format.Scientific)
            {
                int index = newText.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                if (index > 0)
                {
                    string strAfter = newText;
                    int i = strAfter.IndexOfAny(new char[] { 'e', 'E' });
                    if (i > 0)
                    {
                        strAfter = strAfter.Substring(0, i);
                    }
                    strAfter = strAfter.Substring(index + 1);
                    if (strAfter.Length > DecPoint)
                    {
                        return false;
                    }
                }
            }
            #endregion Task 8806

            // Completes a dangling exponent in the candidate only, so partial text like "2.5e" can
            // still be parsed.
            CorrectExponentForInput(ref newText);

            return true;  
        }
        #endregion InsertFloat

        #region InsertText
        private bool InsertText(char c, ref string newText)
        {
            newText = base.Text.Substring(0, base.SelectionStart) + c.ToString()
                     + base.Text.Substring(base.SelectionStart + base.SelectionLength);

            return true;
        }
        #endregion InsertText
        #endregion insert

        private void CorrectExponentForInput(ref string strInput)
        {
            // Only the candidate string changes, never Text. "1.5E" becomes "1.5e0", "1.5e-"
            // becomes "1.5e-0", so each stage of typing an exponent parses. Replace affects every
            // occurrence of the pattern, not just the ending.
            if ((Format == Format.AutoFloat) || (Format == Format.Scientific))
            {
                strInput = strInput.Replace("E", "e");
                if (strInput.EndsWith("e"))
                {
                    strInput = strInput.Replace("e", "e0");
                }
                else if (strInput.EndsWith("e-"))
                {
                    strInput = strInput.Replace("e-", "e-0");
                }
                else if (strInput.EndsWith("e+"))
                {
                    strInput = strInput.Replace("e+", "e+0");
                }
            }
        }

        #region del

        /// <summary>
        /// With a selection, both keys remove the selection. Without one, Delete removes the
        /// character at the caret and Backspace the one before it. Example: Text "123", caret 1,
        /// Backspace gives start 0 and "23".
        /// </summary>
        private bool OnDelChar(out string newText, bool bBack)
        {            

            int start = SelectionStart;
            int length = base.SelectionLength;
            if(length <= 0)
            {
                if(bBack)
                {
                    start--;
                }
                length = 1;
            }
            try
            {
                // Remove throws when start is -1 (Backspace at the beginning) or equals the length
                // (Delete at the end); the catch turns that into a refusal with an empty text.
                newText = Text.Remove(start, length);
            }
            catch
            {
                newText = String.Empty;
                return false;
            }

            // After a deletion, a trailing exponent marker is completed the same way as when
            // typing: deleting '5' from "1e5" gives the candidate "1e0".
            if ((Format == Format.AutoFloat) || (Format == Format.Scientific))
            {
                CorrectExponentForInput(ref newText);
            }

            return true;
        }
        #endregion del

        #region InputValue
        /// <summary>
        /// Parses a candidate text into the boxed target type and, in OnInput mode, checks limits.
        /// It returns true when the text may stay in the box; the parsed value comes back through
        /// objVal. Overflow raises Limit, and any other parse error just returns false.
        /// </summary>
        private bool OnInputVal(string strVal, ref object objVal)
        {
            DataTypes type = this.DataType;
            bool bSucceeded = true;

            if (type != DataTypes.String)
            {
                // For non-string types, a lone "-" (when signed) and an empty text are accepted as
                // unfinished input without parsing; objVal keeps what the caller passed, a boxed
                // 0, and ValidInput is not raised.
                if (this.m_bSigned && strVal.Equals("-"))
                {
                    return bSucceeded;
                }
                if (strVal.Equals("") || strVal.Equals(String.Empty))
                {
                    return true;
                }
            }

            //dblValue for CheckLimits test !
            double dblValue = 0;
            // Stays true for every type except Boolean, whose "0"/"1" text has no meaningful
            // range.
            bool bNeedLimitTest = true;
            float fValue;
            sbyte sbValue;
            ushort ushortValue;
            short shortValue;
            uint uintValue;
            int intValue;
            byte bValue;

            // Copied once so each integer branch scales by the same power of ten.
            int iDecPoint = this.DecPoint;

            try
            {
                switch (type)
                {
                    // Each integer type has the same three format branches; SByte sets the pattern
                    // for the rest.
                    case DataTypes.SByte:
                        switch (m_eFormat)
                        {
                            case Format.Number:
                                // Number format parses as double and scales by 10^DecPoint; the
                                // conversion then rounds to the nearest integer and throws
                                // OverflowException outside the type's range. Example for SByte
                                // with DecPoint 1: "12.7" gives 127, "12.8" gives 128 and
                                // overflows. Limits are compared with the scaled number.
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                dblValue = dblValue * Math.Pow(10, (double)iDecPoint);

                                sbValue = Convert.ToSByte(dblValue);
                                objVal = sbValue;
                                break;
                            case Format.Hex:
                                // Hex text is parsed directly with the HexNumber style and is not
                                // scaled; an overflow in Parse leaves dblValue at its initial 0.
                                objVal = sbyte.Parse(strVal, m_NumberStyle);
                                dblValue = Convert.ToDouble(objVal);
                                break;
                            case Format.Scientific:
                                // Scientific input is parsed with the Float style and converted
                                // without DecPoint scaling.
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                sbValue = Convert.ToSByte(dblValue);
                                objVal = sbValue;
                                break;
                            // Binary and AutoFloat reach this default, so every non-empty
                            // candidate in those formats is refused for integer types.
                            default:
                                bSucceeded = false;
                                break;
                        }
                        break;
                    case DataTypes.Int16:
                        switch (m_eFormat)
                        {
                            case Format.Number:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                dblValue = dblValue * Math.Pow(10, (double)iDecPoint);

                                shortValue = Convert.ToInt16(dblValue);
                                objVal = shortValue;
                                break;
                            case Format.Hex:
                                objVal = short.Parse(strVal, m_NumberStyle);
                                dblValue = Convert.ToDouble(objVal);
                                break;
                            case Format.Scientific:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                shortValue = Convert.ToInt16(dblValue);
                                objVal = shortValue;
                                break;
                            default:
                                bSucceeded = false;
                                break;
                        }

                        break;
                    case DataTypes.Int32:
                        switch (m_eFormat)
                        {
                            case Format.Number:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                dblValue = dblValue * Math.Pow(10, (double)iDecPoint);

                                intValue = Convert.ToInt32(dblValue);
                                objVal = intValue;
                                break;
                            case Format.Hex:
                                objVal = int.Parse(strVal, m_NumberStyle);
                                dblValue = Convert.ToDouble(objVal);
                                break;
                            case Format.Scientific:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                intValue = Convert.ToInt32(dblValue);
                                objVal = intValue;
                                break;
                            default:
                                bSucceeded = false;
                                break;
                        }

                        break;
                    case DataTypes.Byte:
                        switch (m_eFormat)
                        {
                            case Format.Number:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                dblValue = dblValue * Math.Pow(10, (double)iDecPoint);

                                bValue = Convert.ToByte(dblValue);
                                objVal = bValue;
                                break;
                            case Format.Hex:
                                objVal = byte.Parse(strVal, m_NumberStyle);
                                dblValue = Convert.ToDouble(objVal);
                                break;
                            case Format.Scientific:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                bValue = Convert.ToByte(dblValue);
                                objVal = bValue;
                                break;
                            default:
                                bSucceeded = false;
                                break;
                        }

                        break;
                    case DataTypes.UInt16:
                        switch (m_eFormat)
                        {
                            case Format.Number:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                dblValue = dblValue * Math.Pow(10, (double)iDecPoint);

                                ushortValue = Convert.ToUInt16(dblValue);
                                objVal = ushortValue;
                                break;
                            case Format.Hex:
                                objVal = ushort.Parse(strVal, m_NumberStyle);
                                dblValue = Convert.ToDouble(objVal);
                                break;
                            case Format.Scientific:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                ushortValue = Convert.ToUInt16(dblValue);
                                objVal = ushortValue;
                                break;
                            default:
                                bSucceeded = false;
                                break;
                        }

                        break;
                    case DataTypes.UInt32:
                        switch (m_eFormat)
                        {
                            case Format.Number:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                dblValue = dblValue * Math.Pow(10, (double)iDecPoint);

                                uintValue = Convert.ToUInt32(dblValue);
                                objVal = uintValue;
                                break;
                            case Format.Hex:
                                objVal = uint.Parse(strVal, m_NumberStyle);
                                dblValue = Convert.ToDouble(objVal);
                                break;
                            case Format.Scientific:
                                dblValue = double.Parse(strVal, m_NumberStyle);
                                uintValue = Convert.ToUInt32(dblValue);
                                objVal = uintValue;
                                break;
                            default:
                                bSucceeded = false;
                                break;
                        }

                        break;
                    case DataTypes.Single:
                        // Single and Double parse with m_NumberStyle and are never scaled;
                        // DecPoint only limits the digits typed.
                        dblValue = Double.Parse(strVal, m_NumberStyle);

                        fValue = Convert.ToSingle(dblValue);
                        objVal = fValue;
                        break;
                    case DataTypes.Double:
                        dblValue = Double.Parse(strVal, m_NumberStyle);

                        objVal = dblValue;
                        break;
                    case DataTypes.String:
                        // For strings the length is what gets limit-checked, so LimitMin/LimitMax
                        // bound the character count. Example: with limits 0..10 and OnInput, the
                        // 11th character fails with direction +1.
                        dblValue = strVal.Length;
                        objVal = strVal;
                        break;
                    case DataTypes.Boolean:
                        bNeedLimitTest = false;
                        // Only the exact texts "0" and "1" are accepted, and they are stored as
                        // strings; the early return skips ValidInput.
                        if (!strVal.Equals("0") && !strVal.Equals("1"))
                        {
                            return false;
                        }
                        objVal = strVal;
                        break;
                    default:
                        // Any DataType without a branch throws here, and the general catch below
                        // turns that into a plain refusal.
                        throw new ApplicationException();
                }

                // Limits are checked here only in OnInput mode; OnEnter waits for StopEdit.
                if (bNeedLimitTest && (m_eLimitCheckMode == LimitCheckMode.OnInput))
                {                    
                    CheckLimits(dblValue);
                }                    
            }            
            catch (OverflowException)
            {
                // An OverflowException has two sources. When CheckLimits threw, m_nMinMax is
                // already set and the configured limits are reported. When the conversion itself
                // overflowed, m_nMinMax is 0, so the direction is derived and the type's range
                // reported. Example: Byte "300" gives +1 with 0..255.
                double overflowLimitMin = this.LimitMin;
                double overflowLimitMax = this.LimitMax;
                int overflowMinMax = this.m_nMinMax;
                if (m_nMinMax == 0)
                {
                    overflowMinMax = dblValue < DataTypeMinValue ? -1 : 1;
                    overflowLimitMin = DataTypeMinValue;
                    overflowLimitMax = DataTypeMaxValue;
                }
                OnLimit(new EditControlLimitEventArgs(dblValue, overflowLimitMin, overflowLimitMax, overflowMinMax));
                // The mark is cleared after it is reported, so a refused keystroke leaves no limit
                // state behind for StopEdit.
                m_nMinMax = 0;
                bSucceeded = false;
            }
            catch
            {
                // Format and other parse errors give a silent false; the key handlers raise
                // InvalidInput themselves.
                bSucceeded = false;
            }

            if (bSucceeded)
            {
                OnValidInput();
            }

            return bSucceeded;            
        }
        #endregion InputValue

        #region CheckLimits

        /// <summary>
        /// Limit direction shared by CheckLimits, OnInputVal's catch and StopEdit: -1 below, +1
        /// above, 0 within range. A nonzero value left after an accepted keystroke makes StopEdit
        /// raise Limit and skip the commit.
        /// </summary>
        private int m_nMinMax = 0;

        /// <summary>
        /// Set when a hard out-of-range result follows an earlier soft mark; it makes StopEdit run
        /// CheckLimits again even outside OnEnter mode.
        /// </summary>
        private bool m_bRecheckLimits = false;
        private void CheckLimits(double dblValue)
        {
            // The previous mark is read and then cleared, so each call starts fresh but can still
            // tell whether the last check left a soft mark.
            int intLimitCheckInternMinMax = m_nMinMax;
            m_nMinMax = 0;

            if(!this.m_bLimitCheck)
            {
                return;
            }

            double minLimit = this.CurrentMinLimit;
            double maxLimit = this.CurrentMaxLimit;

            if((dblValue  < minLimit) || (dblValue > maxLimit))
            {
                // Inverted limits make every value outside them fail, reported as below the
                // minimum.
                if(minLimit > maxLimit)
                {
                    this.m_nMinMax = -1;
                    throw new OverflowException("LimitMin > LimitMax");
                }
                // A soft result: with both limits negative, a value between LimitMin and 0 is let
                // through as unfinished input. Example: limits -100..-10 and typed "-5" on the way
                // to "-50": accepted, marked +1 for StopEdit.
                if(minLimit < 0 && maxLimit < 0 && dblValue > minLimit && dblValue <= 0)
                {
                    this.m_nMinMax = 1;
                    return;
                }
                // The mirror case: with limits 10..100, typing "5" on the way to "50" is accepted
                // without an exception and marked -1, so committing "5" raises Limit instead of
                // writing Value.
                if(minLimit > 0 && maxLimit > 0 && dblValue < maxLimit && dblValue >= 0)
                {
                    this.m_nMinMax = -1;
                    return;
                }

                // A hard failure straight after a soft mark requests a recheck at StopEdit.
                if (intLimitCheckInternMinMax != 0)
                {

                    m_bRecheckLimits = true;

                }

                // The direction is set before throwing so the catch in OnInputVal, or the empty
                // catch in StopEdit, can act on it.
                this.m_nMinMax = (dblValue < minLimit) ? -1 : 1;
                throw new OverflowException("InputValue out of range");
            }
            this.m_bRecheckLimits = false;
        }
        #endregion CheckLimits

        #region DecPoint
        /// <summary>
        /// For integer types with DecPoint above 0 it turns a display number into stored units:
        /// 1.25 with DecPoint 2 becomes 125. Other types and DecPoint 0 or less return the input
        /// unchanged.
        /// </summary>
        private double CalcDecPoint(double dblValue)
        {
            DataTypes type = this.DataType;

            if (   (type != DataTypes.SByte) 
                && (type != DataTypes.Int16) 
                && (type != DataTypes.Int32)
                && (type != DataTypes.Byte)
                && (type != DataTypes.UInt16)
                && (type != DataTypes.UInt32)
               )
            {
                return dblValue;
            }
            int decPoint = this.DecPoint;
            if (decPoint > 0)
            {
                return (dblValue * Math.Pow(10, (double)decPoint));
            }
            else
            {
                return dblValue;
            }
        }

        /// <summary>
        /// The inverse of CalcDecPoint: 125 with DecPoint 2 becomes 1.25 through multiplication by
        /// 10^-2, for integer types only.
        /// </summary>
        private double ReverseCalcDecPoint(double dblValue)
        {
            DataTypes type = this.DataType;

            if (   (type != DataTypes.SByte) 
                && (type != DataTypes.Int16) 
                && (type != DataTypes.Int32)
                && (type != DataTypes.Byte)
                && (type != DataTypes.UInt16)
                && (type != DataTypes.UInt32)
               )
            {
                return dblValue;
            }
            int decPoint = this.DecPoint;
            if(decPoint > 0)
            {
                return (dblValue * Math.Pow(10, (double)-decPoint));
            }
            else
            {
                return dblValue;
            }
        }
        #endregion DecPoint 		

        #region GetMin/MaxValue
        /// <summary>
        /// Lower bound of each data type as a double, used when no limit mode is set; String,
        /// Boolean and any unlisted type give 0.
        /// </summary>
        private double DataTypeMinValue
        {
            get
            {
                switch(this.DataType)
                {
                    #region INTEGER_8
                    case DataTypes.SByte: 
                    {
                        return SByte.MinValue;
                    }
                    #endregion INTEGER_8
            
                    #region INTEGER_16
                    case DataTypes.Int16: 
                    {
                        return Int16.MinValue;
                    }
                    #endregion INTEGER_16

                    #region INTEGER_32
                    case DataTypes.Int32: 
                    {
                        return Int32.MinValue;
                    }
                    #endregion INTEGER_32

                    #region SINGLE
                    case DataTypes.Single: 
                    {
                        // The single-precision range written as a double literal, so limits
                        // compare in double.
                        return -3.4028234663852886E+38;
                    }
                    #endregion SINGLE
                        
                    #region DOUBLE
                    case DataTypes.Double: 
                    {
                        return Double.MinValue;
                    }
                    #endregion DOUBLE

                    #region BYTE
                    case DataTypes.Byte: 
                    {
                        return Byte.MinValue;
                    }
                    #endregion BYTE
            
                    #region INTEGER_16
                    case DataTypes.UInt16: 
                    {
                        return UInt16.MinValue;
                    }
                    #endregion INTEGER_16

                    #region INTEGER_32
                    case DataTypes.UInt32: 
                    {
                        return uint.MinValue;
                    }
                    #endregion INTEGER_32

                    #region default
                    default:
                    {
                        return 0;
                    }
                    #endregion default
                }
            }
        }

        /// <summary>
        /// Upper bound of each data type as a double, matching DataTypeMinValue case by case;
        /// String and Boolean give 0.
        /// </summary>
        private double DataTypeMaxValue
        {
            get
            {
                switch(this.DataType)
                {
                    #region INTEGER_8
                    case DataTypes.SByte: 
                    {
                        return SByte.MaxValue;
                    }
                    #endregion INTEGER_8
            
                    #region INTEGER_16
                    case DataTypes.Int16: 
                    {
                        return Int16.MaxValue;
                    }
                    #endregion INTEGER_16

                    #region INTEGER_32
                    case DataTypes.Int32: 
                    {
                        return Int32.MaxValue;
                    }
                    #endregion INTEGER_32

                    #region SINGLE
                    case DataTypes.Single: 
                    {
                        return 3.4028234663852886E+38;
                    }
                    #endregion SINGLE
                        
                    #region DOUBLE
                    case DataTypes.Double: 
                    {
                        return Double.MaxValue;
                    }
                    #endregion DOUBLE

                    #region BYTE
                    case DataTypes.Byte: 
                    {
                        return Byte.MaxValue;
                    }
                    #endregion BYTE
            
                    #region INTEGER_16
                    case DataTypes.UInt16: 
                    {
                        return UInt16.MaxValue;
                    }
                    #endregion INTEGER_16

                    #region INTEGER_32
                    case DataTypes.UInt32: 
                    {
                        return UInt32.MaxValue;
                    }
                    #endregion INTEGER_32

                    #region default
                    default:
                    {
                        return 0;
                    }
                    #endregion default
                }
            }
        }
        #endregion GetMin/MaxValue

        #region types
        /// <summary>
        /// The switch reads this.DataType rather than the argument; the callers in this class pass
        /// this.DataType, so both give the same type. Boolean maps to String through the default.
        /// </summary>
        private System.Type SystemTypeFromDataType(DataTypes dataType)
        {
            switch(this.DataType)
            {
            
                #region INTEGER_8
                case DataTypes.SByte: 
                {
                    return typeof(sbyte);
                }
                #endregion INTEGER_8
    
                #region INTEGER_16
                case DataTypes.Int16: 
                {
                    return typeof(Int16);
                }
                #endregion INTEGER_16

                #region INTEGER_32
                case DataTypes.Int32: 
                {
                    return typeof(Int32);
                }
                #endregion INTEGER_32

                #region SINGLE
                case DataTypes.Single: 
                {
                    return typeof(float);
                }
                #endregion SINGLE
                
                #region DOUBLE
                case DataTypes.Double: 
                {
                    return typeof(Double);
                }
                #endregion DOUBLE

                #region BYTE
                case DataTypes.Byte: 
                {
                    return typeof(Byte);
                }
                #endregion BYTE
    
                #region INTEGER_16
                case DataTypes.UInt16: 
                {
                    return typeof(UInt16);
                }
                #endregion INTEGER_16

                #region INTEGER_32
                case DataTypes.UInt32: 
                {
                    return typeof(UInt32);
                }
                #endregion INTEGER_32

                #region STRING
                case DataTypes.String: 
                {
                    return typeof(String);
                }
                #endregion STRING
                
                #region default
                default:
                {
                    return typeof(String);
                }
                #endregion default

            }
        }
        #endregion types

        #region InitValue
        /// <summary>
        /// Converts Value and then EditableValue to the type of the current DataType, with the same
        /// mapping as SystemTypeFromDataType. Outside an edit, the EditableValue assignment goes
        /// through Value again.
        /// </summary>
        private void InitValueProps()
        {
            System.Type type;

            switch(this.DataType)
            {   
                #region INTEGER_8
                case DataTypes.SByte: 
                {
                    type = typeof(sbyte);                    
                    break;
                }
                #endregion INTEGER_8
        
                #region INTEGER_16
                case DataTypes.Int16: 
                {
                    type = typeof(Int16);                    
                    break;
                }
                #endregion INTEGER_16

                #region INTEGER_32
                case DataTypes.Int32: 
                {
                    type = typeof(Int32);                    
                    break;
                }
                #endregion INTEGER_32

                #region SINGLE
                case DataTypes.Single: 
                {
                    type = typeof(float);                    
                    break;
                }
                #endregion SINGLE
            
                #region DOUBLE
                case DataTypes.Double: 
                {
                    type = typeof(Double);                    
                    break;
                }
                #endregion DOUBLE

                #region BYTE
                case DataTypes.Byte: 
                {
                    type = typeof(Byte);                    
                    break;
                }
                #endregion BYTE
        
                #region INTEGER_16
                case DataTypes.UInt16: 
                {
                    type = typeof(UInt16);                    
                    break;
                }
                #endregion INTEGER_16

                #region INTEGER_32
                case DataTypes.UInt32: 
                {
                    type = typeof(UInt32);                    
                    break;
                }
                #endregion INTEGER_32
            
                #region STRING
                case DataTypes.String: 
                {
                    type = typeof(String);                    
                    break;
                }
                #endregion STRING
            
                #region default
                default:
                {	
                    type = typeof(String);                    
                    break;
                }
                #endregion default
            }
            // A failed conversion, such as "abc" to Int32, is swallowed and leaves the values in
            // their old type; if Value fails, EditableValue is not converted either.
            try
            {
                this.Value = Convert.ChangeType(this.Value, type);
                this.EditableValue = Convert.ChangeType(this.EditableValue, type);
            }
            catch
            {
            }
        }
        #endregion InitValue

        #region InputFormat
        /// <summary>
        /// Rebuilds the parse style, the sign rule and the format-error flag from DataType, Format
        /// and DecPoint. It does nothing during an edit, so the rules cannot change under text
        /// being typed.
        /// </summary>
        public void ArrangeInputFormat()
        {
            if(IsEditing())
            {
                return;
            }

            m_bSigned = false;
            m_NumberStyle = System.Globalization.NumberStyles.None;
            int iDecPoint = this.DecPoint;
            // Cleared first so that a valid combination lifts an earlier format error.
            m_bFormatError = false;
            
            switch(this.DataType)
            {
                case DataTypes.SByte:
                case DataTypes.Int16: 
                case DataTypes.Int32: 
                {
                    // Signed integers: Number allows a sign and, only with DecPoint above 0, a
                    // decimal point; Hex and Binary are unsigned; Scientific uses the Float style.
                    switch(m_eFormat)
                    {
                        case Format.AutoFloat:
                            m_bFormatError = true;
                            break;
                        case Format.Binary:
                            m_NumberStyle = System.Globalization.NumberStyles.Number;
                            m_NumberStyle &= ~(NumberStyles.AllowDecimalPoint);
                            m_bSigned = false;
                            break;
                        case Format.Number:
                            m_NumberStyle = NumberStyles.Number;
                            // Example: Int32, Number, DecPoint 0: "1.5" no longer parses, so
                            // typing the separator is refused.
                            if (iDecPoint <= 0)
                            {
                                m_NumberStyle &= ~(NumberStyles.AllowDecimalPoint);
                            }                            
                            m_bSigned = true;
                            break;
                        case Format.Hex:
                            m_NumberStyle = NumberStyles.HexNumber;
                            m_bSigned = false;
                            break;
                        case Format.Scientific:
                            m_NumberStyle = NumberStyles.Float;
                            m_bSigned = true;
                            break;
                    }
                    break;
                }
                case DataTypes.Byte:
                case DataTypes.UInt16: 
                case DataTypes.UInt32: 
                {
                    m_bSigned = false;
                    switch(m_eFormat)
                    {
                        case Format.AutoFloat:
                            m_bFormatError = true;
                            break;
                        case Format.Binary:
                            m_NumberStyle = NumberStyles.Number;
                            m_NumberStyle &= ~(NumberStyles.AllowDecimalPoint);
                            break;
                        case Format.Number:
                            m_NumberStyle = NumberStyles.Number;
                            if (iDecPoint <= 0)
                            {
                                m_NumberStyle &= ~(NumberStyles.AllowDecimalPoint);
                            }
                            break;
                        case Format.Hex:
                            m_NumberStyle = NumberStyles.HexNumber;
                            break;
                        case Format.Scientific:
                            m_NumberStyle = NumberStyles.Float;
                            break;                        
                    }
                    break;
                }
                // Floating types reject Hex and Binary outright; Number still drops the decimal
                // point when DecPoint is 0 or less, so Double with DecPoint 0 accepts only whole
                // numbers.
                case DataTypes.Single:
                case DataTypes.Double: 
                {
                    switch(m_eFormat)
                    {
                        case Format.Binary:
                        case Format.Hex:
                            m_bFormatError = true;
                            break;
                        case Format.Number:
                            m_NumberStyle = NumberStyles.Float;
                            m_bSigned = true;                            
                            if(iDecPoint <= 0)
                            {
                                m_NumberStyle &= ~(NumberStyles.AllowDecimalPoint);
                            }
                            break;
                        case Format.AutoFloat:
                        case Format.Scientific:
                            m_NumberStyle = NumberStyles.Float;
                            m_bSigned = true;
                            break;
                    }
                    break;
                }
                case DataTypes.Boolean: 
                {
                    m_NumberStyle = NumberStyles.Number;
                    m_bSigned = false;
                    m_NumberStyle &= ~(NumberStyles.AllowDecimalPoint);
                    break;
                }
                // The style for String is never used in parsing, since OnInputVal does not parse
                // strings; m_bSigned here only lets '-' pass InsertNum-style checks.
                case DataTypes.String: 
                {
                    m_NumberStyle = NumberStyles.Number;
                    m_bSigned = true;
                    break;
                }
            }
            // Grouping separators are always refused, so "1,000" never parses even where
            // NumberStyles.Number would accept it.
            m_NumberStyle &= ~(NumberStyles.AllowThousands);

        }
        #endregion InputFormat

        #region START/STOP EDIT
        public bool IsEditing()
        {
            return (EditState == EditStates.Editing);
        }

        #region StartEdit
        public void StartEdit()
        {
            // Only the first call of a session snapshots Value and raises EditStateChanged; the
            // key handlers call this before every assignment, and later calls do nothing. Callers
            // must call it before setting EditableValue, or the assignment goes straight to Value.
            if(!IsEditing())
            {
                m_EditState = EditStates.Editing;
                m_EditableValue = Value;
                OnEditStateChanged(this,new EditStateChangedEventArgs(m_EditState));
            }
		}
        #endregion StartEdit

        #region StopEdit
        public void StopEdit(bool transmitEditResult)
        {		
            // Closes the session: checks limits as the mode requires, lets VerifyEditValue
            // handlers adjust or cancel, writes Value if allowed, then marks the state Changed and
            // clears the limit state.
            if (IsEditing())
            {
                if (DataType != DataTypes.String)
                {
                    double dblEditableValue = Convert.ToDouble(EditableValue);


                    // Checks again when a recheck was requested or when committing in OnEnter
                    // mode; the exception is swallowed because m_nMinMax already carries the
                    // result.
                    if (m_bRecheckLimits || (transmitEditResult && (m_eLimitCheckMode == LimitCheckMode.OnEnter)))
                    {
                        try
                        {
                            CheckLimits(dblEditableValue);
                        }
                        catch (OverflowException) { }
                    }
                   
                    if (transmitEditResult && (m_nMinMax != 0))
                    {
                        // Numeric limit events report the configured LimitMin and LimitMax, even
                        // when limit checking is off.
                        OnLimit(new EditControlLimitEventArgs(Convert.ToDouble(EditableValue), LimitMin, LimitMax, m_nMinMax));
                    }
                }
                else
                {
                    //Evaluate the length of the entry
                    double strLength = EditableValue.ToString().Length;

                    // For strings the length is checked, matching what OnInputVal does in OnInput
                    // mode.
                    if (m_bRecheckLimits || (transmitEditResult && (m_eLimitCheckMode == LimitCheckMode.OnEnter)))
                    {
                        try
                        {
                            CheckLimits(strLength);
                        }
                        catch (OverflowException) { }
                    }

                    //Launch event that the maximum entry length is exceeded
                    if (transmitEditResult && (m_nMinMax != 0))
                    {
                        // String limit events report the current bounds; otherwise the pending
                        // value is taken from Text, which holds the text as the key handlers left
                        // it, while the state is still Editing.
                        OnLimit(new EditControlLimitEventArgs(strLength, CurrentMinLimit, CurrentMaxLimit, m_nMinMax));
                    }
                    else
                    {
                        EditableValue = Text;
                    }
                }

                // Raised even when discarding, so handlers see every end of an edit; Value is
                // written only when committing, with no open limit mark and no Cancel.
                VerifyEditValueEventArgs ve = new VerifyEditValueEventArgs(EditableValue,false);
                OnVerifyEditValue(this,ve);
                if(transmitEditResult && (m_nMinMax == 0) && !ve.Cancel)
                {
                    // The Value setter's own Invalidate sees the state still Editing and leaves
                    // Text alone; the Invalidate at the end of this method refreshes it.
                    Value = ve.EditValue;
                }
                // The state is Changed whether the edit was committed or discarded.
                m_EditState = EditStates.Changed;
                OnEditStateChanged(this,new EditStateChangedEventArgs(m_EditState));
                // Cleared so the next edit session starts with no leftover limit result or recheck
                // request.
                m_nMinMax = 0;
                m_bRecheckLimits = false;				
            }
            // Must come after the state leaves Editing: only then does Invalidate rebuild Text
            // from Value, which after Escape restores the original text.
            Invalidate();
            this.SelectAll();
            
        }

        #endregion StopEdit
        #endregion START/STOP EDIT

        #region Increment/Decrement
        /// <summary>
        /// Adds a step to Value in stored units; for integer types with DecPoint these are the
        /// scaled values that OnInputVal produces. It works whether or not an edit is open, and the
        /// new value goes through the Value setter's conversion and ValueChanged.
        /// </summary>
        public void Increment(double value)
        {
            if(IsNumericDataType(this.DataType))
            {
                double val = Convert.ToDouble(this.Value);

                double newVal = val + value;

                // With no limit mode the type's maximum applies, otherwise LimitMax; if the sum
                // passes it, the value is clamped to the maximum unless it already sits there.
                double max = (LimitCheck == LimitCheckMode.None)? DataTypeMaxValue : LimitMax;
                if(newVal > max)
                {   
                    // standard limits -> no exeption (possibility to check event after increment)                    
                    if ((val - max < value) && (val != max))
                    {
                        // Example: maximum 100, Value 98, step 5: 103 exceeds 100, so Value
                        // becomes 100. The next Increment(5) starts at 100 and raises Limit with
                        // 105 and direction +1 instead.
                        this.Value = max;
                    }
                    else
                    {
                        double min = (LimitCheck == LimitCheckMode.None)? DataTypeMinValue : LimitMin;
                        OnLimit(new EditControlLimitEventArgs(newVal, min, max, 1));
                    }
                }
                else
                {
                    this.Value = newVal;
                }
            }
        }

        public void Decrement(double value)
        {
            if(IsNumericDataType(this.DataType))
            {
                // Mirrors Increment with the lower bound and direction -1.
                double val = Convert.ToDouble(this.Value);

                double newVal = val - value;

                double min = (LimitCheck == LimitCheckMode.None)? DataTypeMinValue : LimitMin;
                if(newVal < min)
                {
                    // standard limits -> no exeption (possibility to check event after increment)
                    if ((val - min < value) && (val != min))
                    {
                        // Example: minimum 0, Value 3, step 5: -2 is below 0, so Value becomes 0;
                        // a further Decrement(5) raises Limit with -5 and direction -1.
                        this.Value = min;
                    }
                    else
                    {
                        double max = (LimitCheck == LimitCheckMode.None) ? DataTypeMaxValue : LimitMax;
                        OnLimit(new EditControlLimitEventArgs(newVal, min, max, -1));
                    }
                   
                }
                else
                {
                    this.Value = newVal;
                }
            }
        }

        #endregion Increment/Decrement
        /// <summary>
        /// Lists every type stored as a number; String and Boolean return false, so Increment and
        /// Decrement leave them untouched.
        /// </summary>
        public bool IsNumericDataType(DataTypes dataType)
        {
            switch (dataType)
            {
                case DataTypes.SByte:
                case DataTypes.Int16:
                case DataTypes.Int32:
                case DataTypes.Single:
                case DataTypes.Double:
                case DataTypes.Byte:
                case DataTypes.UInt16:
                case DataTypes.UInt32:
                    return true;
                default:
                    return false;
            }
        }
        #endregion METHODS

        #region EVENTCALLS

        #region OnValueChanged
        /// <summary>
        /// Each raiser checks for subscribers and passes this as sender, ignoring its own sender
        /// parameter.
        /// </summary>
        protected virtual void OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            if(ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }
        #endregion OnValueChanged

        #region OnEditStateChanged
        protected virtual void OnEditStateChanged(object sender, EditStateChangedEventArgs e)
        {
            if(EditStateChanged != null)
            {
                EditStateChanged(this, e);
            }
        }
        #endregion OnClusterChangedStateChanged;

        #region OnVerifyEditValue
        /// <summary>
        /// Handlers get the same args object that StopEdit reads afterwards, so changes to
        /// EditValue or Cancel decide the commit.
        /// </summary>
        protected virtual void OnVerifyEditValue(object sender, VerifyEditValueEventArgs e)
        {
            if(VerifyEditValue != null)
            {
                VerifyEditValue(this, e);
            }
        }
        #endregion OnVerifyEditValue

        #region OnInvalidInput
        protected virtual void OnInvalidInput(InvalidInputEventArgs e)
        {
            if (InvalidInput != null)
            {
                InvalidInput(this, e);
            }
        }
            #endregion OnInvalidInput

        #region OnInvalidValue
        protected virtual void OnInvalidValue(InvalidValueEventArgs e)
        {
            if (InvalidValue != null)
            {
                InvalidValue(this, e);
            }
        }
            #endregion OnInvalidValue

        #region OnLimit
        protected virtual void OnLimit(EditControlLimitEventArgs e)
        {
            if (Limit != null)
            {
                Limit(this, e);
            }
        }
            #endregion OnLimit

        #region OnValidInput
        protected virtual void OnValidInput()
        {
            if (ValidInput != null)
            {
                // A new EventArgs is built for every successful parse, so the event can fire on
                // each accepted keystroke.
                ValidInput(this, new EventArgs());
            }
        }
        #endregion OnValidInput

        #endregion EVENTCALLS
    }
}
