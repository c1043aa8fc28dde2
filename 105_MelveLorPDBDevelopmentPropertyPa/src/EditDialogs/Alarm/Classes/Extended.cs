/*
 * A WinForms page that edits the text, foreground color, background color and symbol image for
 * each of the four states of one alarm class row object. Setting DataSource first detaches the
 * change handlers, then copies the row's values into the controls, then attaches the handlers
 * again. From then on, each edit is written straight back into the row, and SaveData, which
 * OnLeave also calls, commits the row with ApplyChanges. The symbol buttons find their PictureBox
 * through their Tag, which the constructor sets after InitializeComponent has created the
 * controls.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;

#endregion

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Classes
{
    /// <summary>
    /// Extended settings (texts, colors and symbols) of an alarm class.
    /// </summary>
    public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
      #region Variables and Events

      /// <summary>
      /// Row being edited, or null until DataSource receives an AlarmClassesDataRowObject; the
      /// change handlers write directly into it.
      /// </summary>
      AlarmClassesDataRowObject _alarmClass = null;

      /// <summary>
      /// Container of designer components, disposed in Dispose when disposing is true.
      /// </summary>
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// One text editor per alarm state; TextBoxChanged uses reference equality with these fields
      /// to pick which row text to update.
      /// </summary>
      EditControl txtActiveText;
      EditControl txtAckInActiveText;
      EditControl txtActiveAckText;
      EditControl txtInActiveText;

      Seperator sepActive;
      Seperator sepInActive;
      Seperator sepActiveAck;
      Seperator sepAckInActive;

      /// <summary>
      /// Each state has a foreground and a background picker; ColorHasChanged matches the sender
      /// against these fields to choose the row field.
      /// </summary>
      ColorPicker colActiveForeColor;
      ColorPicker colActiveBackColor;

      /// <summary>
      /// Each state's select and delete buttons both carry that state's PictureBox in Tag, so one
      /// pair of handlers serves all four states.
      /// </summary>
      Button btnActiveSymbol;
      Button btnActiveDeleteSymbol;
      PictureBox picActiveSymbol;

      Label lblActiveSymbol;
      Label lblActiveText;
      Label lblActiveForeColor;
      Label lblActiveBackColor;

      ColorPicker colActiveAckForeColor;
      ColorPicker colActiveAckBackColor;

      Button btnActiveAckSymbol;
      Button btnActiveAckDeleteSymbol;
      PictureBox picActiveAckSymbol;

      Label lblActiveAckSymbol;
      Label lblActiveAckText;
      Label lblActiveAckForeColor;
      Label lblActiveAckBackColor;
      

      ColorPicker colInActiveForeColor;
      ColorPicker colInActiveBackColor;

      Button btnInActiveSymbol;
      Button btnInActiveDeleteSymbol;
      PictureBox picInActiveSymbol;

      Label lblInActiveSymbol;
      Label lblInActiveText;
      Label lblInActiveForeColor;
      Label lblInActiveBackColor;

      ColorPicker colAckInActiveForeColor;
      ColorPicker colAckInActiveBackColor;

      Button btnAckInActiveSymbol;
      Button btnAckInActiveDeleteSymbol;
      PictureBox picAckInActiveSymbol;

      Label lblAckInActiveSymbol;
      Label lblAckInActiveText;
      Label lblAckInActiveForeColor;
      Label lblAckInActiveBackColor;
      #endregion

      #region Constructor & Destructor

      /// <summary>
      /// The order matters: CreateEvents and InitTagProperties dereference controls that
      /// InitializeComponent creates, and InitTagProperties replaces the Tag values set there.
      /// </summary>
      public Extended()
      {
        //
        // Required for Designer support
        //
        InitializeComponent();

        // Only the symbol button clicks are wired here; the color and text handlers are attached
        // by DataSource once a row exists to write into.
        CreateEvents();

        InitTagProperties();
      }

      /// <summary>
      /// With disposing true it detaches every handler wired by this class; with false it does
      /// nothing.
      /// </summary>
      private void DisposeObjects(bool disposing)
      {
        if (disposing)
        {
          DeleteEvents();   
        }
      }

      // Create Events
      private void CreateEvents()
      {
        // All four select buttons share SelectSymbol, which tells them apart only by the
        // PictureBox in their Tag.
        btnActiveSymbol.Click += new EventHandler(SelectSymbol);
        btnActiveAckSymbol.Click += new EventHandler(SelectSymbol);
        btnInActiveSymbol.Click += new EventHandler(SelectSymbol);
        btnAckInActiveSymbol.Click += new EventHandler(SelectSymbol);
          
        btnActiveDeleteSymbol.Click += new EventHandler(DeleteSymbol);
        btnActiveAckDeleteSymbol.Click += new EventHandler(DeleteSymbol);
        btnInActiveDeleteSymbol.Click += new EventHandler(DeleteSymbol);
        btnAckInActiveDeleteSymbol.Click += new EventHandler(DeleteSymbol);
      }

      // Delete Events
      private void DeleteEvents()
      {
        // A new delegate instance can remove the earlier one because delegates compare equal when
        // target and method match.
        btnActiveSymbol.Click -= new EventHandler(SelectSymbol);
        btnActiveAckSymbol.Click -= new EventHandler(SelectSymbol);
        btnInActiveSymbol.Click -= new EventHandler(SelectSymbol);
        btnAckInActiveSymbol.Click -= new EventHandler(SelectSymbol);

        btnActiveDeleteSymbol.Click -= new EventHandler(DeleteSymbol);
        btnActiveAckDeleteSymbol.Click -= new EventHandler(DeleteSymbol);
        btnInActiveDeleteSymbol.Click -= new EventHandler(DeleteSymbol);
        btnAckInActiveDeleteSymbol.Click -= new EventHandler(DeleteSymbol);

        // The color and text handlers are detached here as well, so neither set stays attached to
        // the pickers or editors.
        DeleteGridRefreshEvents();
      }

      // Set MyControl are DIsabled
      internal void SetControlsDisabled(string[] disableControls)
      {
        // Each name is matched against a fixed set of keys; unknown names are ignored, duplicates
        // just repeat the assignment, and a null array throws NullReferenceException. Symbol keys
        // disable only the PictureBox, not its buttons.
        for (int i = 0; i < disableControls.Length; i++)
        {
          switch (disableControls[i])
          {
            case "ActiveForeColor":
              colActiveForeColor.Enabled = false;
              continue;
            case "ActiveAckForeColor":
              colActiveAckForeColor.Enabled = false;
              continue;
            case "InActiveForeColor":
              colInActiveForeColor.Enabled = false;
              continue;
            case "AckInActiveForeColor":
              colAckInActiveForeColor.Enabled = false;
              continue;

            case "ActiveBackColor":
              colActiveBackColor.Enabled = false;
              continue;
            case "ActiveAckBackColor":
              colActiveAckBackColor.Enabled = false;
              continue;
            case "InActiveBackColor":
              colInActiveBackColor.Enabled = false;
              continue;
            case "AckInActiveBackColor":
              colAckInActiveBackColor.Enabled = false;
              continue;

            case "ActiveSymbol":
              picActiveSymbol.Enabled = false;
              continue;
            case "ActiveAckSymbol":
              picActiveAckSymbol.Enabled = false;
              continue;
            case "InActiveSymbol":
              picInActiveSymbol.Enabled = false;
              continue;
            case "AckInActiveSymbol":
              picAckInActiveSymbol.Enabled = false;
              continue;
          }
        }
      }

      // Set MyControl are not Visible
      internal void SetControlsInvisible(string[] disableControls)
      {
        // Unlike SetControlsDisabled, a color key hides both the label and the picker, while a
        // symbol key hides only the PictureBox and leaves its label and buttons unchanged.
        for (int i = 0; i < disableControls.Length; i++)
        {
          switch (disableControls[i])
          {
            case "ActiveForeColor":
              lblActiveForeColor.Visible = false;
              colActiveForeColor.Visible = false;
              continue;
            case "ActiveAckForeColor":
              lblActiveAckForeColor.Visible = false;
              colActiveAckForeColor.Visible = false;
              continue;
            case "InActiveForeColor":
              lblInActiveForeColor.Visible = false;
              colInActiveForeColor.Visible = false;
              continue;
            case "AckInActiveForeColor":
              lblAckInActiveForeColor.Visible = false;
              colAckInActiveForeColor.Visible = false;
              continue;

            case "ActiveBackColor":
              lblActiveBackColor.Visible = false;
              colActiveBackColor.Visible = false;
              continue;
            case "ActiveAckBackColor":
              lblActiveAckBackColor.Visible = false;
              colActiveAckBackColor.Visible = false;
              continue;
            case "InActiveBackColor":
              lblInActiveBackColor.Visible = false;
              colInActiveBackColor.Visible = false;
              continue;
            case "AckInActiveBackColor":
              lblAckInActiveBackColor.Visible = false;
              colAckInActiveBackColor.Visible = false;
              continue;
            case "ActiveSymbol":
              picActiveSymbol.Visible = false;
              continue;
            case "ActiveAckSymbol":
              picActiveAckSymbol.Visible = false;
              continue;
            case "InActiveSymbol":
              picInActiveSymbol.Visible = false;
              continue;
            case "AckInActiveSymbol":
              picAckInActiveSymbol.Visible = false;
              continue;
          }
        }
      }

      #endregion Constructor & Destructor

      #region Public Properties for the group
      /// <summary>
      /// Propertie for the Group Caption
      /// </summary>
      public string Caption
      {
        get 
        {
          // The caption is looked up through GetText with the key "grpExtended".
          return this.GetMyText("grpExtended");
        }
      }

      #endregion Public Properties for the group

      #region Implementation of IPropertyDialog
    
      /// <summary>
      /// Write-only: the page keeps only the row reference, and reading the values back happens
      /// through the handlers and SaveData.
      /// </summary>
      public object DataSource
      {
        set
        {
          // The as cast turns any other type into null; in that case the handlers stay detached
          // and the controls keep their previous values.
          _alarmClass = value as AlarmClassesDataRowObject;
          // Detaching first keeps the assignments below from firing ColorHasChanged or
          // TextBoxChanged and writing the values back into the row. It also stops
          // CreateGridRefreshEvents from adding a second subscription when DataSource is set
          // again.
          DeleteGridRefreshEvents();
          if (_alarmClass != null)
          {
            InitMe();

            // Fill Data
            this.colActiveForeColor.Value = ColorTranslator.FromWin32(_alarmClass.FrClrActive);
            // The row holds colors as Win32 integers laid out as 0x00BBGGRR; for example,
            // 0x000000FF becomes red, and ColorHasChanged converts back with ToWin32.
            this.colActiveAckForeColor.Value = ColorTranslator.FromWin32(_alarmClass.FrClrActiveAck);
            this.colInActiveForeColor.Value = ColorTranslator.FromWin32(_alarmClass.FrClrInactive);
            this.colAckInActiveForeColor.Value = ColorTranslator.FromWin32(_alarmClass.FrClrInactiveAck);

            this.colActiveBackColor.Value = ColorTranslator.FromWin32(_alarmClass.BkClrActive);
            this.colActiveAckBackColor.Value = ColorTranslator.FromWin32(_alarmClass.BkClrActiveAck);            
            this.colInActiveBackColor.Value = ColorTranslator.FromWin32(_alarmClass.BkClrInactive);
            this.colAckInActiveBackColor.Value = ColorTranslator.FromWin32(_alarmClass.BkClrInactiveAck);

            // With a null default name, a row without an icon clears the picture box instead of
            // leaving the previous row's image.
            this.SetAcknowledgeImage(this.picActiveSymbol, _alarmClass.IconActive, null);
            this.SetAcknowledgeImage(this.picActiveAckSymbol, _alarmClass.IconActiveAck, null);            
            this.SetAcknowledgeImage(this.picInActiveSymbol, _alarmClass.IconInactive, null);
            this.SetAcknowledgeImage(this.picAckInActiveSymbol, _alarmClass.IconInactiveAck, null);

            this.txtActiveText.Value = CGlobal.GetStringValue(_alarmClass.TextActive);
            this.txtActiveAckText.Value = CGlobal.GetStringValue(_alarmClass.TextActiveAck);
            this.txtAckInActiveText.Value = CGlobal.GetStringValue(_alarmClass.TextInActiveAck);
            this.txtInActiveText.Value = CGlobal.GetStringValue(_alarmClass.TextInActive);

            // Aktivate the Events from the grid
            CreateGridRefreshEvents();
          }
        }
      }

      /// <summary>
      /// The handlers have already copied every edit into the row, so this only commits it; without
      /// a data source it does nothing.
      /// </summary>
      public void SaveData()
      {
        if (_alarmClass != null)
        {
          _alarmClass.ApplyChanges();
        }
      }

      #endregion Implementation of IPropertyDialog

      #region Properties
      /// <summary>
      /// Links each select and delete button to the PictureBox of its state; SelectSymbol and
      /// DeleteSymbol cast Tag back to PictureBox.
      /// </summary>
      private void InitTagProperties()
      {
        this.btnActiveSymbol.Tag = this.picActiveSymbol;
        this.btnActiveDeleteSymbol.Tag = this.picActiveSymbol; 
        
        this.btnActiveAckSymbol.Tag = this.picActiveAckSymbol;
        this.btnActiveAckDeleteSymbol.Tag = this.picActiveAckSymbol;
        
        this.btnInActiveSymbol.Tag = this.picInActiveSymbol;
        this.btnInActiveDeleteSymbol.Tag = this.picInActiveSymbol;
        
        this.btnAckInActiveSymbol.Tag = this.picAckInActiveSymbol;
        this.btnAckInActiveDeleteSymbol.Tag = this.picAckInActiveSymbol; 
      }
      #endregion Properties

      #region Methods
      /// <summary>
      /// Initializes Fields
      /// </summary>
      void InitMe()
      {
      }

      private string GetMyText(string name)
      {
        return this.GetText(name);
      }

      /// <summary>
      /// Shows img when it is given; in every other case the box is cleared, whatever
      /// defaultimagename holds. A null pic is ignored.
      /// </summary>
      private void SetAcknowledgeImage(PictureBox pic, Image img, string defaultimagename)
      {
        if (pic != null)
        {
          if (img != null)
          {
            pic.Image = img;
          }
          else if (defaultimagename != null)
          {
            pic.Image = null;
          }
          else
          {
            pic.Image = null;
          }
        }
      }

      /// <summary>
      /// Returns the box image if there is one, otherwise the default, otherwise null. Every caller
      /// passes a null default, so a cleared box yields null. The casts throw InvalidCastException
      /// for an image that is not a Bitmap, and a null pic throws.
      /// </summary>
      private Bitmap GetAcknowledgeImage(PictureBox pic, Image defaultimage)
      {
        if (pic.Image != null)
        {
          return (Bitmap)pic.Image;
        }
        else if (defaultimage != null)
        {
          return (Bitmap)defaultimage;
        }
        return null;
      }

      /// <summary>
      /// Select a Symbol
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void SelectSymbol(object sender, EventArgs e)
      {
        // The dialog opens first; if it returns null, nothing in the page or the row changes.
        Image imageFile = CEditDialogs.ShowImageDialog();
        if (imageFile != null)
        {
          // A hard cast: a sender that is not a Button throws, and a null sender becomes null and
          // is skipped.
          Button btnSender = (Button)sender;
          if (btnSender != null)
          {
            if (btnSender.Tag != null)
            {
              PictureBox picturebox = (PictureBox)btnSender.Tag;
              picturebox.Image = imageFile;

              // The new image reaches the row at once, not only on SaveData.
              SymbolHasChanged(picturebox);
            }
          }
        }
      }
      /// <summary>
      /// Delete the Symbol
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void DeleteSymbol(object sender, EventArgs e)
      {
        // Clears the box and then stores a null icon in the row through SymbolHasChanged, because
        // GetAcknowledgeImage returns null for an empty box.
        Button btnSender = (Button)sender;
        if (btnSender != null)
        {
          if (btnSender.Tag != null)
          {
            PictureBox picturebox = (PictureBox)btnSender.Tag;
            picturebox.Image = null;  

            SymbolHasChanged(picturebox);
          }
        }
      }

      protected override void OnLeave(EventArgs e)
      {
        // Commits before the base call, so ApplyChanges has run by the time Leave subscribers are
        // notified.
        this.SaveData();
        base.OnLeave (e);
      }
      #endregion Methods

      #region EventHandling
      /// <summary>
      /// Each call adds one subscription per control; it is called only from DataSource, right
      /// after DeleteGridRefreshEvents, so each control holds at most one.
      /// </summary>
      private void CreateGridRefreshEvents()
      {
        this.colAckInActiveBackColor.ColorChanged += new EventHandler(this.ColorHasChanged);
        this.colAckInActiveForeColor.ColorChanged += new EventHandler(this.ColorHasChanged);
        this.colActiveAckBackColor.ColorChanged += new EventHandler(this.ColorHasChanged);
        this.colActiveAckForeColor.ColorChanged += new EventHandler(this.ColorHasChanged);
        this.colActiveBackColor.ColorChanged += new EventHandler(this.ColorHasChanged);
        this.colActiveForeColor.ColorChanged += new EventHandler(this.ColorHasChanged);
        this.colInActiveBackColor.ColorChanged += new EventHandler(this.ColorHasChanged);
        this.colInActiveForeColor.ColorChanged += new EventHandler(this.ColorHasChanged);
        this.txtAckInActiveText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        this.txtActiveAckText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        this.txtActiveText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        this.txtInActiveText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
      }

      /// <summary>
      /// Mirrors CreateGridRefreshEvents control by control; both lists must be kept in step when a
      /// picker or editor is added.
      /// </summary>
      private void DeleteGridRefreshEvents()
      {
        this.colAckInActiveBackColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
        this.colAckInActiveForeColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
        this.colActiveAckBackColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
        this.colActiveAckForeColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
        this.colActiveBackColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
        this.colActiveForeColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
        this.colInActiveBackColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
        this.colInActiveForeColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
        this.txtAckInActiveText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        this.txtActiveAckText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        this.txtActiveText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        this.txtInActiveText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
      }

      /// <summary>
      /// Reached only after DataSource has attached it with a non-null row. The Value is cast to
      /// string, so a non-string value throws InvalidCastException.
      /// </summary>
      private void TextBoxChanged(System.Object sender, ValueChangedEventArgs e)
      {
        EditControl textbox = sender as EditControl;
        
        if  (textbox != null)
        {
          if (textbox == this.txtAckInActiveText)
          {
            this._alarmClass.TextInActiveAck = (string)textbox.Value;
          }
          else if (textbox == this.txtActiveAckText)
          {
            this._alarmClass.TextActiveAck = (string)textbox.Value;
          }
          else if (textbox == this.txtActiveText)
          {
            this._alarmClass.TextActive = (string)textbox.Value;
          }
          else if (textbox == this.txtInActiveText)
          {
            this._alarmClass.TextInActive = (string)textbox.Value;
          }
        }
      }
      
      /// <summary>
      /// The checks are independent ifs, but the sender matches at most one field. ToWin32 drops
      /// alpha and packs the channels as R, G shifted by 8, and B shifted by 16. For example, the
      /// designer's default background of (0, 192, 192) becomes 0xC0C000.
      /// </summary>
      private void ColorHasChanged(System.Object sender, System.EventArgs e)
      {
        ColorPicker control = (ColorPicker)sender;

        if (control == this.colActiveForeColor)
        {
          this._alarmClass.FrClrActive = ColorTranslator.ToWin32(colActiveForeColor.Value);
        }

        if (control == this.colActiveAckForeColor)
        {
          this._alarmClass.FrClrActiveAck = ColorTranslator.ToWin32(colActiveAckForeColor.Value);
        }

        if (control == this.colInActiveForeColor)
        {
          this._alarmClass.FrClrInactive = ColorTranslator.ToWin32(colInActiveForeColor.Value);
        }

        if (control == this.colAckInActiveForeColor)
        {
          this._alarmClass.FrClrInactiveAck = ColorTranslator.ToWin32(colAckInActiveForeColor.Value);
        }

         if (control == this.colActiveBackColor)
        {
          this._alarmClass.BkClrActive = ColorTranslator.ToWin32(colActiveBackColor.Value);
        }

        if (control == this.colActiveAckBackColor)
        {
          this._alarmClass.BkClrActiveAck = ColorTranslator.ToWin32(colActiveAckBackColor.Value);
        }

        if (control == this.colInActiveBackColor)
        {
          this._alarmClass.BkClrInactive = ColorTranslator.ToWin32(colInActiveBackColor.Value);
        }

        if (control == this.colAckInActiveBackColor)
        {
          this._alarmClass.BkClrInactiveAck = ColorTranslator.ToWin32(colAckInActiveBackColor.Value);
        }
      }
        
      /// <summary>
      /// Maps the box to its row icon field; a box that is not one of the four leaves the row
      /// unchanged.
      /// </summary>
      private void SymbolHasChanged(PictureBox picturebox)
	    {
        if (picturebox == this.picAckInActiveSymbol)
        {
          this._alarmClass.IconInactiveAck = GetAcknowledgeImage(picturebox, null);
        }
        else if (picturebox == this.picActiveAckSymbol)
        {
          this._alarmClass.IconActiveAck = GetAcknowledgeImage(picturebox, null);
        }
        else if (picturebox == this.picActiveSymbol)
        {
          this._alarmClass.IconActive = GetAcknowledgeImage(picturebox, null);
        }
        else if (picturebox == this.picInActiveSymbol)
        {
          this._alarmClass.IconInactive = GetAcknowledgeImage(picturebox, null);
        }
	    }
      #endregion EventHandling
      #region Dispose
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
        // Only the components container is released here, and only on the disposing path.
        if( disposing )
        {
          if(components != null)
          {
            components.Dispose();
          }
        }
        // The base class runs its own cleanup on both the disposing and the finalizer path.
        base.Dispose( disposing );
      }
      #endregion Dispose
      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Extended));
        this.colActiveForeColor = new MelveLor.Development.ColorPicker();
        this.colActiveBackColor = new MelveLor.Development.ColorPicker();
        this.btnActiveSymbol = new System.Windows.Forms.Button();
        this.btnActiveDeleteSymbol = new System.Windows.Forms.Button();
        this.picActiveSymbol = new System.Windows.Forms.PictureBox();
        this.lblActiveSymbol = new System.Windows.Forms.Label();
        this.lblActiveText = new System.Windows.Forms.Label();
        this.txtActiveText = new MelveLor.Development.EditControl.EditControl();
        this.lblActiveForeColor = new System.Windows.Forms.Label();
        this.lblActiveBackColor = new System.Windows.Forms.Label();

        this.colActiveAckForeColor = new MelveLor.Development.ColorPicker();
        this.colActiveAckBackColor = new MelveLor.Development.ColorPicker();
        this.btnActiveAckSymbol = new System.Windows.Forms.Button();
        this.btnActiveAckDeleteSymbol = new System.Windows.Forms.Button();
        this.picActiveAckSymbol = new System.Windows.Forms.PictureBox();
        this.lblActiveAckSymbol = new System.Windows.Forms.Label();
        this.lblActiveAckText = new System.Windows.Forms.Label();
        this.txtActiveAckText = new MelveLor.Development.EditControl.EditControl();
        this.lblActiveAckForeColor = new System.Windows.Forms.Label();
        this.lblActiveAckBackColor = new System.Windows.Forms.Label();
        
        this.colInActiveForeColor = new MelveLor.Development.ColorPicker();
        this.colInActiveBackColor = new MelveLor.Development.ColorPicker();
        this.btnInActiveSymbol = new System.Windows.Forms.Button();
        this.btnInActiveDeleteSymbol = new System.Windows.Forms.Button();
        this.picInActiveSymbol = new System.Windows.Forms.PictureBox();
        this.lblInActiveSymbol = new System.Windows.Forms.Label();
        this.lblInActiveText = new System.Windows.Forms.Label();
        this.txtInActiveText = new MelveLor.Development.EditControl.EditControl();
        this.lblInActiveForeColor = new System.Windows.Forms.Label();
        this.lblInActiveBackColor = new System.Windows.Forms.Label();

        this.colAckInActiveForeColor = new MelveLor.Development.ColorPicker();
        this.colAckInActiveBackColor = new MelveLor.Development.ColorPicker();
        this.btnAckInActiveSymbol = new System.Windows.Forms.Button();
        this.btnAckInActiveDeleteSymbol = new System.Windows.Forms.Button();
        this.picAckInActiveSymbol = new System.Windows.Forms.PictureBox();
        this.lblAckInActiveSymbol = new System.Windows.Forms.Label();
        this.lblAckInActiveText = new System.Windows.Forms.Label();
        this.txtAckInActiveText = new MelveLor.Development.EditControl.EditControl();
        this.lblAckInActiveForeColor = new System.Windows.Forms.Label();
        this.lblAckInActiveBackColor = new System.Windows.Forms.Label();

        this.sepAckInActive = new MelveLor.Development.Seperator();
        this.sepActiveAck = new MelveLor.Development.Seperator();
        this.sepInActive = new MelveLor.Development.Seperator();
        this.sepActive = new MelveLor.Development.Seperator();

        ((System.ComponentModel.ISupportInitialize)(this.picActiveSymbol)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtActiveText)).BeginInit();
        
        ((System.ComponentModel.ISupportInitialize)(this.picActiveAckSymbol)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtActiveAckText)).BeginInit();

        ((System.ComponentModel.ISupportInitialize)(this.picInActiveSymbol)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtInActiveText)).BeginInit();

        ((System.ComponentModel.ISupportInitialize)(this.picAckInActiveSymbol)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtAckInActiveText)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

        this.SuspendLayout();
        
        // Active Color
        this.colActiveForeColor.Location = new System.Drawing.Point(152, 73);
        this.colActiveForeColor.Name = "colActiveForeColor";
        this.colActiveForeColor.Size = new System.Drawing.Size(130, 23);
        this.colActiveForeColor.TabIndex = 9;
        this.colActiveForeColor.Value = System.Drawing.Color.Black;

        this.colActiveBackColor.Location = new System.Drawing.Point(152, 30);
        this.colActiveBackColor.Name = "colActiveBackColor";
        this.colActiveBackColor.Size = new System.Drawing.Size(130, 23);
        this.colActiveBackColor.TabIndex = 7;
        this.colActiveBackColor.Value = System.Drawing.Color.Red;

        this.btnActiveSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnActiveSymbol.Image")));
        this.btnActiveSymbol.Location = new System.Drawing.Point(87, 75);
        this.btnActiveSymbol.Name = "btnActiveSymbol";
        this.btnActiveSymbol.Size = new System.Drawing.Size(22, 21);
        this.btnActiveSymbol.TabIndex = 4;
        this.btnActiveSymbol.Tag = "NO";
        this.btnActiveSymbol.Visible = false;

        this.btnActiveDeleteSymbol.Image = Gifs.Alarm_Active;
        this.btnActiveDeleteSymbol.Location = new System.Drawing.Point(112, 75);
        this.btnActiveDeleteSymbol.Name = "btnActiveDeleteSymbol";
        this.btnActiveDeleteSymbol.Size = new System.Drawing.Size(25, 21);
        this.btnActiveDeleteSymbol.TabIndex = 5;
        this.btnActiveDeleteSymbol.Tag = "NO";
        this.btnActiveDeleteSymbol.Visible = false;

        this.picActiveSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.picActiveSymbol.Location = new System.Drawing.Point(63, 76);
        this.picActiveSymbol.Name = "picActiveSymbol";
        this.picActiveSymbol.Size = new System.Drawing.Size(20, 19);
        this.picActiveSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.picActiveSymbol.TabIndex = 90;
        this.picActiveSymbol.TabStop = false;
        this.picActiveSymbol.Visible = false;

        this.lblActiveSymbol.AutoSize = true;
        this.lblActiveSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblActiveSymbol.Location = new System.Drawing.Point(60, 59);
        this.lblActiveSymbol.Name = "lblActiveSymbol";
        this.lblActiveSymbol.Size = new System.Drawing.Size(47, 13);
        this.lblActiveSymbol.TabIndex = 3;
        this.lblActiveSymbol.Text = "_Symbol";
        this.lblActiveSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblActiveSymbol.Visible = false;

        this.lblActiveText.AutoSize = true;
        this.lblActiveText.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblActiveText.Location = new System.Drawing.Point(60, 14);
        this.lblActiveText.Name = "lblActiveText";
        this.lblActiveText.Size = new System.Drawing.Size(34, 13);
        this.lblActiveText.TabIndex = 1;
        this.lblActiveText.Text = "_Text";
        this.lblActiveText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.txtActiveText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
        this.txtActiveText.LimitMax = 255;
        this.txtActiveText.Location = new System.Drawing.Point(62, 30);
        this.txtActiveText.Name = "txtActiveText";
        this.txtActiveText.Size = new System.Drawing.Size(49, 20);
        this.txtActiveText.TabIndex = 2;
        this.txtActiveText.Text = "txtActiveText";

        this.lblActiveForeColor.AutoSize = true;
        this.lblActiveForeColor.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblActiveForeColor.Location = new System.Drawing.Point(152, 58);
        this.lblActiveForeColor.Name = "lblActiveForeColor";
        this.lblActiveForeColor.Size = new System.Drawing.Size(95, 13);
        this.lblActiveForeColor.TabIndex = 8;
        this.lblActiveForeColor.Text = "_Vordergrundfarbe";
        this.lblActiveForeColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.lblActiveBackColor.AutoSize = true;
        this.lblActiveBackColor.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblActiveBackColor.Location = new System.Drawing.Point(152, 15);
        this.lblActiveBackColor.Name = "lblActiveBackColor";
        this.lblActiveBackColor.Size = new System.Drawing.Size(86, 13);
        this.lblActiveBackColor.TabIndex = 6;
        this.lblActiveBackColor.Text = "_Hintergrudfarbe";
        this.lblActiveBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        // Active Ack Color
        this.colActiveAckForeColor.Location = new System.Drawing.Point(152, 183);
        this.colActiveAckForeColor.Name = "colActiveAckForeColor";
        this.colActiveAckForeColor.Size = new System.Drawing.Size(130, 23);
        this.colActiveAckForeColor.TabIndex = 29;
        this.colActiveAckForeColor.Value = System.Drawing.Color.Black;
        
        this.colActiveAckBackColor.Location = new System.Drawing.Point(152, 142);
        this.colActiveAckBackColor.Name = "colActiveAckBackColor";
        this.colActiveAckBackColor.Size = new System.Drawing.Size(130, 23);
        this.colActiveAckBackColor.TabIndex = 27;
        this.colActiveAckBackColor.Value = System.Drawing.Color.Yellow;

        this.btnActiveAckSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnActiveAckSymbol.Image")));
        this.btnActiveAckSymbol.Location = new System.Drawing.Point(87, 184);
        this.btnActiveAckSymbol.Name = "btnActiveAckSymbol";
        this.btnActiveAckSymbol.Size = new System.Drawing.Size(22, 21);
        this.btnActiveAckSymbol.TabIndex = 24;
        this.btnActiveAckSymbol.Tag = "NO";
        this.btnActiveAckSymbol.Visible = false;

        this.btnActiveAckDeleteSymbol.Image = Gifs.Alarm_ActiveAck;
        this.btnActiveAckDeleteSymbol.Location = new System.Drawing.Point(112, 184);
        this.btnActiveAckDeleteSymbol.Name = "btnActiveAckDeleteSymbol";
        this.btnActiveAckDeleteSymbol.Size = new System.Drawing.Size(25, 21);
        this.btnActiveAckDeleteSymbol.TabIndex = 25;
        this.btnActiveAckDeleteSymbol.Tag = "NO";
        this.btnActiveAckDeleteSymbol.Visible = false;

        this.picActiveAckSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.picActiveAckSymbol.Location = new System.Drawing.Point(63, 185);
        this.picActiveAckSymbol.Name = "picActiveAckSymbol";
        this.picActiveAckSymbol.Size = new System.Drawing.Size(20, 19);
        this.picActiveAckSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.picActiveAckSymbol.TabIndex = 96;
        this.picActiveAckSymbol.TabStop = false;
        this.picActiveAckSymbol.Visible = false;

        this.lblActiveAckSymbol.AutoSize = true;
        this.lblActiveAckSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblActiveAckSymbol.Location = new System.Drawing.Point(59, 168);
        this.lblActiveAckSymbol.Name = "lblActiveAckSymbol";
        this.lblActiveAckSymbol.Size = new System.Drawing.Size(47, 13);
        this.lblActiveAckSymbol.TabIndex = 23;
        this.lblActiveAckSymbol.Text = "_Symbol";
        this.lblActiveAckSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblActiveAckSymbol.Visible = false;

        this.lblActiveAckText.AutoSize = true;
        this.lblActiveAckText.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblActiveAckText.Location = new System.Drawing.Point(60, 127);
        this.lblActiveAckText.Name = "lblActiveAckText";
        this.lblActiveAckText.Size = new System.Drawing.Size(34, 13);
        this.lblActiveAckText.TabIndex = 21;
        this.lblActiveAckText.Text = "_Text";
        this.lblActiveAckText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.txtActiveAckText.LimitMax = 255;
        this.txtActiveAckText.Location = new System.Drawing.Point(62, 143);
        this.txtActiveAckText.Name = "txtActiveAckText";
        this.txtActiveAckText.Size = new System.Drawing.Size(49, 20);
        this.txtActiveAckText.TabIndex = 22;
        this.txtActiveAckText.Text = "txtActiveAckText";

        this.lblActiveAckForeColor.AutoSize = true;
        this.lblActiveAckForeColor.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblActiveAckForeColor.Location = new System.Drawing.Point(152, 168);
        this.lblActiveAckForeColor.Name = "lblActiveAckForeColor";
        this.lblActiveAckForeColor.Size = new System.Drawing.Size(95, 13);
        this.lblActiveAckForeColor.TabIndex = 28;
        this.lblActiveAckForeColor.Text = "_Vordergrundfarbe";
        this.lblActiveAckForeColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.lblActiveAckBackColor.AutoSize = true;
        this.lblActiveAckBackColor.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblActiveAckBackColor.Location = new System.Drawing.Point(152, 127);
        this.lblActiveAckBackColor.Name = "lblActiveAckBackColor";
        this.lblActiveAckBackColor.Size = new System.Drawing.Size(86, 13);
        this.lblActiveAckBackColor.TabIndex = 26;
        this.lblActiveAckBackColor.Text = "_Hintergrudfarbe";
        this.lblActiveAckBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        // In Active Color
        this.colInActiveForeColor.Location = new System.Drawing.Point(468, 73);
        this.colInActiveForeColor.Name = "colInActiveForeColor";
        this.colInActiveForeColor.Size = new System.Drawing.Size(130, 23);
        this.colInActiveForeColor.TabIndex = 19;
        this.colInActiveForeColor.Value = System.Drawing.Color.Black;
       
        this.colInActiveBackColor.Location = new System.Drawing.Point(468, 30);
        this.colInActiveBackColor.Name = "colInActiveBackColor";
        this.colInActiveBackColor.Size = new System.Drawing.Size(130, 23);
        this.colInActiveBackColor.TabIndex = 17;
        this.colInActiveBackColor.Value = System.Drawing.Color.Lime;

        this.btnInActiveSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnInActiveSymbol.Image")));
        this.btnInActiveSymbol.Location = new System.Drawing.Point(403, 75);
        this.btnInActiveSymbol.Name = "btnInActiveSymbol";
        this.btnInActiveSymbol.Size = new System.Drawing.Size(22, 21);
        this.btnInActiveSymbol.TabIndex = 14;
        this.btnInActiveSymbol.Tag = "NO";
        this.btnInActiveSymbol.Visible = false;

        this.btnInActiveDeleteSymbol.Image = Gifs.Alarm_InActive;
        this.btnInActiveDeleteSymbol.Location = new System.Drawing.Point(428, 75);
        this.btnInActiveDeleteSymbol.Name = "btnInActiveDeleteSymbol";
        this.btnInActiveDeleteSymbol.Size = new System.Drawing.Size(25, 21);
        this.btnInActiveDeleteSymbol.TabIndex = 15;
        this.btnInActiveDeleteSymbol.Tag = "NO";
        this.btnInActiveDeleteSymbol.Visible = false;

        this.picInActiveSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.picInActiveSymbol.Location = new System.Drawing.Point(379, 76);
        this.picInActiveSymbol.Name = "picInActiveSymbol";
        this.picInActiveSymbol.Size = new System.Drawing.Size(20, 19);
        this.picInActiveSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.picInActiveSymbol.TabIndex = 106;
        this.picInActiveSymbol.TabStop = false;
        this.picInActiveSymbol.Visible = false;

        this.lblInActiveSymbol.AutoSize = true;
        this.lblInActiveSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblInActiveSymbol.Location = new System.Drawing.Point(376, 59);
        this.lblInActiveSymbol.Name = "lblInActiveSymbol";
        this.lblInActiveSymbol.Size = new System.Drawing.Size(47, 13);
        this.lblInActiveSymbol.TabIndex = 13;
        this.lblInActiveSymbol.Text = "_Symbol";
        this.lblInActiveSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblInActiveSymbol.Visible = false;

        this.lblInActiveText.AutoSize = true;
        this.lblInActiveText.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblInActiveText.Location = new System.Drawing.Point(376, 14);
        this.lblInActiveText.Name = "lblInActiveText";
        this.lblInActiveText.Size = new System.Drawing.Size(34, 13);
        this.lblInActiveText.TabIndex = 11;
        this.lblInActiveText.Text = "_Text";
        this.lblInActiveText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.txtInActiveText.LimitMax = 255;
        this.txtInActiveText.Location = new System.Drawing.Point(378, 30);
        this.txtInActiveText.Name = "txtInActiveText";
        this.txtInActiveText.Size = new System.Drawing.Size(49, 20);
        this.txtInActiveText.TabIndex = 12;
        this.txtInActiveText.Text = "txtInActiveText";

        this.lblInActiveForeColor.AutoSize = true;
        this.lblInActiveForeColor.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblInActiveForeColor.Location = new System.Drawing.Point(465, 58);
        this.lblInActiveForeColor.Name = "lblInActiveForeColor";
        this.lblInActiveForeColor.Size = new System.Drawing.Size(95, 13);
        this.lblInActiveForeColor.TabIndex = 18;
        this.lblInActiveForeColor.Text = "_Vordergrundfarbe";
        this.lblInActiveForeColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.lblInActiveBackColor.AutoSize = true;
        this.lblInActiveBackColor.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblInActiveBackColor.Location = new System.Drawing.Point(465, 15);
        this.lblInActiveBackColor.Name = "lblInActiveBackColor";
        this.lblInActiveBackColor.Size = new System.Drawing.Size(86, 13);
        this.lblInActiveBackColor.TabIndex = 16;
        this.lblInActiveBackColor.Text = "_Hintergrudfarbe";
        this.lblInActiveBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        // In Active Ack Color
        this.colAckInActiveForeColor.Location = new System.Drawing.Point(468, 183);
        this.colAckInActiveForeColor.Name = "colAckInActiveForeColor";
        this.colAckInActiveForeColor.Size = new System.Drawing.Size(130, 23);
        this.colAckInActiveForeColor.TabIndex = 39;
        this.colAckInActiveForeColor.Value = System.Drawing.Color.Black;
        
        this.colAckInActiveBackColor.Location = new System.Drawing.Point(468, 142);
        this.colAckInActiveBackColor.Name = "colAckInActiveBackColor";
        this.colAckInActiveBackColor.Size = new System.Drawing.Size(130, 23);
        this.colAckInActiveBackColor.TabIndex = 37;
        this.colAckInActiveBackColor.Value = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(192)));

        this.btnAckInActiveSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnAckInActiveSymbol.Image")));
        this.btnAckInActiveSymbol.Location = new System.Drawing.Point(403, 184);
        this.btnAckInActiveSymbol.Name = "btnAckInActiveSymbol";
        this.btnAckInActiveSymbol.Size = new System.Drawing.Size(22, 21);
        this.btnAckInActiveSymbol.TabIndex = 34;
        this.btnAckInActiveSymbol.Tag = "NO";
        this.btnAckInActiveSymbol.Visible = false;

        this.btnAckInActiveDeleteSymbol.Image = Gifs.Alarm_AckInActive;
        this.btnAckInActiveDeleteSymbol.Location = new System.Drawing.Point(428, 185);
        this.btnAckInActiveDeleteSymbol.Name = "btnAckInActiveDeleteSymbol";
        this.btnAckInActiveDeleteSymbol.Size = new System.Drawing.Size(25, 21);
        this.btnAckInActiveDeleteSymbol.TabIndex = 35;
        this.btnAckInActiveDeleteSymbol.Tag = "NO";
        this.btnAckInActiveDeleteSymbol.Visible = false;

        this.picAckInActiveSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.picAckInActiveSymbol.Location = new System.Drawing.Point(379, 185);
        this.picAckInActiveSymbol.Name = "picAckInActiveSymbol";
        this.picAckInActiveSymbol.Size = new System.Drawing.Size(20, 19);
        this.picAckInActiveSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.picAckInActiveSymbol.TabIndex = 116;
        this.picAckInActiveSymbol.TabStop = false;
        this.picAckInActiveSymbol.Visible = false;

        this.lblAckInActiveSymbol.AutoSize = true;
        this.lblAckInActiveSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblAckInActiveSymbol.Location = new System.Drawing.Point(375, 169);
        this.lblAckInActiveSymbol.Name = "lblAckInActiveSymbol";
        this.lblAckInActiveSymbol.Size = new System.Drawing.Size(47, 13);
        this.lblAckInActiveSymbol.TabIndex = 33;
        this.lblAckInActiveSymbol.Text = "_Symbol";
        this.lblAckInActiveSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblAckInActiveSymbol.Visible = false;

        this.lblAckInActiveText.AutoSize = true;
        this.lblAckInActiveText.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblAckInActiveText.Location = new System.Drawing.Point(375, 128);
        this.lblAckInActiveText.Name = "lblAckInActiveText";
        this.lblAckInActiveText.Size = new System.Drawing.Size(34, 13);
        this.lblAckInActiveText.TabIndex = 31;
        this.lblAckInActiveText.Text = "_Text";
        this.lblAckInActiveText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.txtAckInActiveText.LimitMax = 255;
        this.txtAckInActiveText.Location = new System.Drawing.Point(378, 144);
        this.txtAckInActiveText.Name = "txtAckInActiveText";
        this.txtAckInActiveText.Size = new System.Drawing.Size(49, 20);
        this.txtAckInActiveText.TabIndex = 32;
        this.txtAckInActiveText.Text = "txtAckInActiveText";

        this.lblAckInActiveForeColor.AutoSize = true;
        this.lblAckInActiveForeColor.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblAckInActiveForeColor.Location = new System.Drawing.Point(465, 168);
        this.lblAckInActiveForeColor.Name = "lblAckInActiveForeColor";
        this.lblAckInActiveForeColor.Size = new System.Drawing.Size(95, 13);
        this.lblAckInActiveForeColor.TabIndex = 38;
        this.lblAckInActiveForeColor.Text = "_Vordergrundfarbe";
        this.lblAckInActiveForeColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.lblAckInActiveBackColor.AutoSize = true;
        this.lblAckInActiveBackColor.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblAckInActiveBackColor.Location = new System.Drawing.Point(465, 127);
        this.lblAckInActiveBackColor.Name = "lblAckInActiveBackColor";
        this.lblAckInActiveBackColor.Size = new System.Drawing.Size(86, 13);
        this.lblAckInActiveBackColor.TabIndex = 36;
        this.lblAckInActiveBackColor.Text = "_Hintergrudfarbe";
        this.lblAckInActiveBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        // Separators
        this.sepAckInActive.Text = "_quittiert gegangen";
        this.sepAckInActive.Location = new System.Drawing.Point(319, 108);
        this.sepAckInActive.Name = "sepAckInActive";
        this.sepAckInActive.Size = new System.Drawing.Size(288, 13);
        this.sepAckInActive.TabIndex = 30;
        
        this.sepActiveAck.Text = "_gekommen quittiert";
        this.sepActiveAck.Location = new System.Drawing.Point(3, 108);
        this.sepActiveAck.Name = "sepActiveAck";
        this.sepActiveAck.Size = new System.Drawing.Size(288, 13);
        this.sepActiveAck.TabIndex = 20;
        
        this.sepInActive.Text = "_gegangen";
        this.sepInActive.Location = new System.Drawing.Point(319, 3);
        this.sepInActive.Name = "sepInActive";
        this.sepInActive.Size = new System.Drawing.Size(288, 13);
        this.sepInActive.TabIndex = 10;
        
        this.sepActive.Text = "_gekommen";
        this.sepActive.Location = new System.Drawing.Point(3, 3);
        this.sepActive.Name = "sepActive";
        this.sepActive.Size = new System.Drawing.Size(288, 13);
        this.sepActive.TabIndex = 0;

        this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.colAckInActiveForeColor);
        this.Controls.Add(this.colAckInActiveBackColor);
        this.Controls.Add(this.btnAckInActiveSymbol);
        this.Controls.Add(this.btnAckInActiveDeleteSymbol);
        this.Controls.Add(this.picAckInActiveSymbol);
        this.Controls.Add(this.lblAckInActiveSymbol);
        this.Controls.Add(this.lblAckInActiveText);
        this.Controls.Add(this.txtAckInActiveText);
        this.Controls.Add(this.lblAckInActiveForeColor);
        this.Controls.Add(this.lblAckInActiveBackColor);
        this.Controls.Add(this.colInActiveForeColor);
        this.Controls.Add(this.colInActiveBackColor);
        this.Controls.Add(this.btnInActiveSymbol);
        this.Controls.Add(this.btnInActiveDeleteSymbol);
        this.Controls.Add(this.picInActiveSymbol);
        this.Controls.Add(this.lblInActiveSymbol);
        this.Controls.Add(this.lblInActiveText);
        this.Controls.Add(this.txtInActiveText);
        this.Controls.Add(this.lblInActiveForeColor);
        this.Controls.Add(this.lblInActiveBackColor);
        this.Controls.Add(this.colActiveAckForeColor);
        this.Controls.Add(this.colActiveAckBackColor);
        this.Controls.Add(this.btnActiveAckSymbol);
        this.Controls.Add(this.btnActiveAckDeleteSymbol);
        this.Controls.Add(this.picActiveAckSymbol);
        this.Controls.Add(this.lblActiveAckSymbol);
        this.Controls.Add(this.lblActiveAckText);
        this.Controls.Add(this.txtActiveAckText);
        this.Controls.Add(this.lblActiveAckForeColor);
        this.Controls.Add(this.lblActiveAckBackColor);
        this.Controls.Add(this.colActiveForeColor);
        this.Controls.Add(this.colActiveBackColor);
        this.Controls.Add(this.btnActiveSymbol);
        this.Controls.Add(this.btnActiveDeleteSymbol);
        this.Controls.Add(this.picActiveSymbol);
        this.Controls.Add(this.lblActiveSymbol);
        this.Controls.Add(this.lblActiveText);
        this.Controls.Add(this.txtActiveText);
        this.Controls.Add(this.lblActiveForeColor);
        this.Controls.Add(this.lblActiveBackColor);
        this.Controls.Add(this.sepAckInActive);
        this.Controls.Add(this.sepActiveAck);
        this.Controls.Add(this.sepInActive);
        this.Controls.Add(this.sepActive);
        this.Name = "Extended";
        this.Size = new System.Drawing.Size(608, 208);
        ((System.ComponentModel.ISupportInitialize)(this.picActiveSymbol)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtActiveText)).EndInit();

        ((System.ComponentModel.ISupportInitialize)(this.picActiveAckSymbol)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtActiveAckText)).EndInit();

        ((System.ComponentModel.ISupportInitialize)(this.picInActiveSymbol)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtInActiveText)).EndInit();

        ((System.ComponentModel.ISupportInitialize)(this.picAckInActiveSymbol)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtAckInActiveText)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        
        this.ResumeLayout(false);
        this.PerformLayout();

      }
      #endregion Component Designer generated code
    }
}
