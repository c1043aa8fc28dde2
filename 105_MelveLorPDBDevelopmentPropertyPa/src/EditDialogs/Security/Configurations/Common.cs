/*
 * Property page that edits a security system configuration node: its authorization mode, chosen
 * from a drop-down list, and its minimum and maximum user name lengths. Setting DataSource stores
 * the node, fills the list from the node's AuthorizationMode enumeration values, copies the node's
 * values into the controls and only then hooks the change handlers. Each handler writes its
 * control's new value straight back into the node. Leaving the page calls SaveData, which asks the
 * node to apply its changes.
 */
using System;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
   public partial class Common : PropertyDialogBase, IPropertyDialog
   {
      #region definition

      /// <summary>
      /// Node being edited. It is null when DataSource was given anything other than a
      /// SecuritySystemConfigurationNode, and then no change handlers are attached and SaveData
      /// does nothing.
      /// </summary>
      private SecuritySystemConfigurationNode _config = null;

      #endregion definition

      #region Constructor

      public Common()
      {
         // The designer-built controls must exist before anything hooks or unhooks their events.
         InitializeComponent();
         CreateEvents();
      }

      /// <summary>
      /// General Dispose Method to dispose all objects
      /// </summary>
      /// <param name="disposing"></param>
      private void DisposeObjects( Boolean disposing )
      {
         // On explicit disposal this only unhooks the change handlers from the child controls.
         if( disposing )
         {
            DeleteEvents();
         }
      }

      #endregion constructor

      #region Methods

      private void CreateEvents()
      {
      }

      private void DeleteEvents()
      {
         DeleteGridRefreshEvents();
      }

      internal void SetControlsDisabled( String[] disableControls )
      {
      }

      internal void SetControlsInvisible( String[] disableControls )
      {
      }

      #endregion

      #region IPropertyDialog Members

      public String Caption
      {
         // The page title is looked up by the key grpStandard through the base class text lookup.
         get { return GetMyText( "grpStandard" ); }
      }

      public Object DataSource
      {
         set
         {
            _config = value as SecuritySystemConfigurationNode;
            // Handlers are removed first, so loading values into the controls below does not write
            // them back into the node, and a null or wrong-typed source leaves no handler pointing
            // at a previous node.
            DeleteGridRefreshEvents();
            if( _config != null )
            {
               // The list must be filled before the selection is set, because the index lookup
               // searches the list's items for the mode's integer value.
               InitMe();

               numUserMinimumLength.Value = _config.UserNameMinimumLength;
               numUserMaximumLength.Value = _config.UserNameMaximumLength;
               // The enum is cast to its integer value, and the matching item's position becomes
               // the selected index.
               cboAuthorizationMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue( cboAuthorizationMode, ( Int32 )_config.AuthorizationMode );
               // Handlers are reattached only after all values are loaded, so from here on only
               // user edits reach the node.
               CreateGridRefreshEvents();
            }
         }
      }

      public void SaveData()
      {
         if( _config != null )
         {
            _config.ApplyChanges();
         }
      }

      #endregion

      #region privateMethods

      private void InitMe()
      {
         FillSystems();
      }

      private string GetMyText( string name )
      {
         return base.GetText( name );
      }

      private void FillSystems()
      {
         // Items come from the enumeration values of the node's AuthorizationMode configuration
         // entry. This runs on every DataSource assignment.
         ComboBoxItemInt32.FillComboBoxEnums( cboAuthorizationMode, _config.Configuration[ "AuthorizationMode" ].EnumerationValues.ToArray() );
      }

      #endregion

      #region Event Handling

      protected override void OnLeave( EventArgs e )
      {
         // Edits already reached the node through the handlers, so leaving only triggers
         // ApplyChanges.
         SaveData();
         base.OnLeave( e );
      }

      private void CreateGridRefreshEvents()
      {
         cboAuthorizationMode.SelectedIndexChanged += ComboBoxChanged;
         numUserMaximumLength.ValueChanged += TextBoxChanged;
         numUserMinimumLength.ValueChanged += TextBoxChanged;

      }

      private void DeleteGridRefreshEvents()
      {
         cboAuthorizationMode.SelectedIndexChanged -= ComboBoxChanged;
         numUserMaximumLength.ValueChanged -= TextBoxChanged;
         numUserMinimumLength.ValueChanged -= TextBoxChanged;
      }

      private void TextBoxChanged( object sender, ValueChangedEventArgs e )
      {
         if( sender is MelveLor.Development.EditControl.EditControl )
         {
            var editControl = sender as MelveLor.Development.EditControl.EditControl;
            // Both edit controls share this handler and are told apart by reference. _config is
            // non-null here because the handlers are attached only while a node is set.
            if( editControl == numUserMinimumLength )
            {
               _config.UserNameMinimumLength = CGlobal.GetNumericValue( editControl.Value, 0 );
            }
            else if( editControl == numUserMaximumLength )
            {
               _config.UserNameMaximumLength = CGlobal.GetNumericValue( editControl.Value, 0 );
            }
         }
      }

      private void ComboBoxChanged( object sender, EventArgs e )
      {
         var combobox = sender as System.Windows.Forms.ComboBox;
         if( combobox != null )
         {
            if( combobox == cboAuthorizationMode )
            {
               // The selected item's integer value is cast back to AuthorizationModes and stored
               // on the node at once.
               _config.AuthorizationMode = ( AuthorizationModes )ComboBoxItemInt32.GetComboBoxValue( combobox );
            }
         }
      }

      #endregion
   }
}
