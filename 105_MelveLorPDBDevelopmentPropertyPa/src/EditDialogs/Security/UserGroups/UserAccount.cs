/*
 * Property page that edits a user group node's five integer account settings
 * (exclude-inactive-user, propose-last-user, user-exclusion and auto log-off times, and
 * invalidate-after-failed-log-ons) and its permit-delete flag. Setting DataSource stores the node,
 * copies these six values into five numeric edit controls and a check box, then hooks the change
 * handlers. Each handler writes the edited value straight back into the node. Leaving the page
 * calls SaveData so the node applies its changes.
 */
using System;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups
{
   public partial class UserAccount : PropertyDialogBase, IPropertyDialog
   {
      #region definition

      /// <summary>
      /// Group being edited. It is null when DataSource was not a UserGroupBaseNode, and then no
      /// handlers are attached and SaveData does nothing.
      /// </summary>
      private UserGroupBaseNode _userGroup = null;

      #endregion definition

      #region Constructor

      public UserAccount()
      {
         // Controls are created first because the later setup steps and every handler work on
         // them.
         InitializeComponent();
         CreateEvents();
         InitTagProperties();
      }

      /// <summary>
      /// General Dispose Method to dispose all objects
      /// </summary>
      /// <param name="disposing"></param>
      private void DisposeObjects( Boolean disposing )
      {
         // On explicit disposal this only unhooks the change handlers.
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
         foreach( String s in disableControls )
         {
         }
      }

      internal void SetControlsInvisible( String[] InvisibleControls )
      {
         foreach( String s in InvisibleControls )
         {
         }

      }

      #endregion

      #region IPropertyDialog Members

      public String Caption
      {
         // The page title is looked up by the key grpUserAccount through the base class text
         // lookup.
         get { return GetMyText( "grpUserAccount" ); }
      }

      public Object DataSource
      {
         set
         {
            _userGroup = value as UserGroupBaseNode;
            // Handlers are detached before loading, so filling the controls below does not echo
            // the same values back into the group, and a null source leaves nothing wired to an
            // earlier group.
            DeleteGridRefreshEvents();
            if( _userGroup != null )
            {
               InitMe();

               numExcludeInactiveUserTime.Value = _userGroup.ExcludeInactiveUserTime;
               numProposeLastUserTime.Value = _userGroup.ProposeLastUserTime;
               numUserExclusionTime.Value = _userGroup.UserExclusionTime;
               numAutoLogOff.Value = _userGroup.AutoLogOffTime;
               numInvalidateAfterFailedLogOns.Value = _userGroup.InvalidateAfterFailedLogOns;

               chkPermitDelete.Checked = _userGroup.PermitDelete;

               // Handlers are wired only after all six controls hold the group's values, so from
               // here on only user edits change the group.
               CreateGridRefreshEvents();
            }
         }
      }

      public void SaveData()
      {
         if( _userGroup != null )
         {
            _userGroup.ApplyChanges();
         }
      }

      #endregion

      #region Event Handling

      protected override void OnLeave( EventArgs e )
      {
         // Each edit has already been written into the group, so leaving the page only asks it to
         // apply the changes.
         SaveData();
         base.OnLeave( e );
      }

      #endregion

      #region privateTagProperties

      private void InitTagProperties()
      {
      }

      #endregion

      #region privateMethods

      private void InitMe()
      {
      }

      private string GetMyText( string name )
      {
         return base.GetText( name );
      }

      private void CreateGridRefreshEvents()
      {
         numExcludeInactiveUserTime.ValueChanged += TextBoxChanged;
         numProposeLastUserTime.ValueChanged += TextBoxChanged;
         numUserExclusionTime.ValueChanged += TextBoxChanged;
         numAutoLogOff.ValueChanged += TextBoxChanged;
         numInvalidateAfterFailedLogOns.ValueChanged += TextBoxChanged;
         chkPermitDelete.CheckedChanged += CheckBoxChanged;

      }

      private void DeleteGridRefreshEvents()
      {
         numExcludeInactiveUserTime.ValueChanged -= TextBoxChanged;
         numProposeLastUserTime.ValueChanged -= TextBoxChanged;
         numUserExclusionTime.ValueChanged -= TextBoxChanged;
         numAutoLogOff.ValueChanged -= TextBoxChanged;
         numInvalidateAfterFailedLogOns.ValueChanged -= TextBoxChanged;
         chkPermitDelete.CheckedChanged -= CheckBoxChanged;
      }

      private void TextBoxChanged( object sender, ValueChangedEventArgs e )
      {
         if( sender is MelveLor.Development.EditControl.EditControl )
         {
            var editControl = sender as MelveLor.Development.EditControl.EditControl;
            // All five numeric controls share this handler and are matched by reference.
            // _userGroup is non-null here because the handlers exist only while a group is set.
            // Convert.ToInt32 throws for values beyond the Int32 range, and the designer sets
            // LimitMax to Int32.MaxValue on each of these controls.
            if( editControl == numExcludeInactiveUserTime )
            {
               _userGroup.ExcludeInactiveUserTime = Convert.ToInt32( editControl.Value );
            }
            else if( editControl == numProposeLastUserTime )
            {
               _userGroup.ProposeLastUserTime = Convert.ToInt32( editControl.Value );
            }
            else if( editControl == numUserExclusionTime )
            {
               _userGroup.UserExclusionTime = Convert.ToInt32( editControl.Value );
            }
            else if( editControl == numAutoLogOff )
            {
               _userGroup.AutoLogOffTime = Convert.ToInt32( editControl.Value );
            }
            else if( editControl == numInvalidateAfterFailedLogOns )
            {
               _userGroup.InvalidateAfterFailedLogOns = Convert.ToInt32( editControl.Value );
            }
         }
      }

      private void CheckBoxChanged( object sender, EventArgs e )
      {
         var checkBox = sender as System.Windows.Forms.CheckBox;
         if( checkBox != null )
         {
            // The check box state is copied to PermitDelete on every toggle, and the value is
            // applied to the group when the page is left.
            if( checkBox == chkPermitDelete )
            {
               _userGroup.PermitDelete = checkBox.Checked;
            }
         }
      }

      #endregion
   }
}
