namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
	using System;
	using System.Windows.Forms;
	using MelveLor.Development;
	using D = MelveLor.Development.Language;
	using EC = MelveLor.Development.EditControl;
	using GR = MelveLor.Development.C1FlexGrid;

	partial class FileOptions
	{

		#region Instance variables
		MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode _recipeNode;
		#endregion

		#region Constructor

		public FileOptions()
		{
			InitializeComponent();

			CreateEvents();
			InitTagProperties();
		}

		private void CreateEvents()
		{
			btnFilePath.Click += new System.EventHandler(SelectPath);
		}

		private void DeleteEvents()
		{
			btnFilePath.Click -= new System.EventHandler(SelectPath);

            DeleteGridRefreshEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		internal void SetControlsDisabled(string[] disableControls)
		{
		}

		internal void SetControlsInvisible(string[] InvisibleControls)
		{
		}
		#endregion

		#region IPropertyDialog Members
		public string Caption
		{
			get { return GetMyText("grpFileOptions"); }
		}


		public object DataSource
		{
			set
			{

				_recipeNode = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode;
				DeleteGridRefreshEvents();

				if (_recipeNode != null)
				{
                    txtFilePath.Value = CGlobal.GetStringValue(_recipeNode.FilePath);
                    txtFileExtension.Value = CGlobal.GetStringValue(_recipeNode.FileExtension);
                   
                    chkSaveSubRecipes.Checked              = _recipeNode.SaveSubRecipes               ;
                    chkSaveChanges.Checked                 = _recipeNode.ActivateChangeLogging        ;
                    chkProtectRecipeManipulation.Checked   = _recipeNode.ProtectRecipeManipulation    ;
                    
                    CreateGridRefreshEvents();
				}
			}

		}
		public void SaveData()
		{
			if (_recipeNode != null)
			{
				_recipeNode.ApplyChanges();
			}
		}
		#endregion

		#region Own Methods

		void InitTagProperties()
		{
			btnFilePath.Tag = txtFilePath;
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		private void SelectPath(object sender, System.EventArgs e)
		{

			System.Windows.Forms.Button btn = (Button)sender;
			if ((btn != null) & (btn.Tag != null))
			{
				EC.EditControl edit = (EC.EditControl)btn.Tag;
                string shortPath = CEditDialogs.ShowSelectFolderDialog((string)edit.Value);
				if (shortPath != null)
				{
					edit.Value = shortPath;
				}

			}
		}

		#endregion

        #region Events

        protected override void OnLeave(System.EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        private void CreateGridRefreshEvents()
        {
            txtFilePath.ValueChanged         += TextBoxChanged;
            txtFileExtension.ValueChanged    += TextBoxChanged;
            
            chkSaveChanges.CheckedChanged          += CheckBoxChanged;
            chkSaveSubRecipes.CheckedChanged       += CheckBoxChanged;
            chkProtectRecipeManipulation.CheckedChanged += CheckBoxChanged;
        }

        private void DeleteGridRefreshEvents()
        {
            txtFilePath.ValueChanged         -= TextBoxChanged;
            txtFileExtension.ValueChanged    -= TextBoxChanged;
            
            chkSaveChanges.CheckedChanged          -= CheckBoxChanged;
            chkSaveSubRecipes.CheckedChanged       -= CheckBoxChanged;
            chkProtectRecipeManipulation.CheckedChanged -= CheckBoxChanged;
        }

        #endregion

        private void TextBoxChanged(object sender, EC.ValueChangedEventArgs e)
        {
            EC.EditControl edit = sender as EC.EditControl;
            if (edit != null)
            {              
                if (edit == txtFileExtension)   { _recipeNode.FileExtension                 = (String)edit.Value;return; }
                if (edit == txtFilePath)        { _recipeNode.FilePath                      = (String)edit.Value; return; }

            }
        }

        private void CheckBoxChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.CheckBox chk = sender as System.Windows.Forms.CheckBox;
            if (chk != null)
            {
                if (chk == chkSaveChanges)                  {  _recipeNode.ActivateChangeLogging            = chk.Checked;   return;  }
                if (chk == chkSaveSubRecipes)               {  _recipeNode.SaveSubRecipes                   = chk.Checked;   return;  }
                if (chk == chkProtectRecipeManipulation)    {  _recipeNode.ProtectRecipeManipulation        = chk.Checked;   return;  }
            }
         }


	}



}
