namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
	using System;
	using MelveLor.Development;
	using D = MelveLor.Development.Language;
	using EC = MelveLor.Development.EditControl;
	using GR = MelveLor.Development.C1FlexGrid;

	partial class Transfer
	{

		#region Instance variables
		MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode _recipeNode;
		#endregion

		#region Constructor

		public Transfer()
		{
			InitializeComponent();

			CreateEvents();
		}

		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{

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
			get { return GetMyText("grpTransfer"); }
		}


		public object DataSource
		{
			set
			{

				_recipeNode = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode;
				DeleteGridRefreshEvents();

				if (_recipeNode != null)
				{
                    txtInitialRecipeName.Value = CGlobal.GetStringValue(_recipeNode.InitialRecipeName);
                    txtInitialRecipeDescription.Value = CGlobal.GetStringValue(_recipeNode.InitialRecipeDescription);

                    chkSaveDirekt     .Checked = _recipeNode.SaveChangedValuesDirect   ;
                    chkWriteDirekt    .Checked = _recipeNode.WriteChangedValuesDirect  ;
                    chkGetProcessValuesOnChange.Checked = _recipeNode.GetProcessValuesOnChange;
                    chkLoadLastRecipeFileOnStartup.Checked = _recipeNode.LoadLastRecipeFileOnStartup;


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

		private string GetMyText(string name)
		{
			return GetText(name);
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
            txtInitialRecipeName.ValueChanged += TextBoxChanged;
            txtInitialRecipeDescription.ValueChanged += TextBoxChanged;
            
            chkSaveDirekt                       .CheckedChanged += CheckBoxChanged;
            chkWriteDirekt                      .CheckedChanged += CheckBoxChanged;
            chkGetProcessValuesOnChange         .CheckedChanged += CheckBoxChanged;
            chkLoadLastRecipeFileOnStartup      .CheckedChanged += CheckBoxChanged;
           
        }

        private void DeleteGridRefreshEvents()
        {
            txtInitialRecipeName.ValueChanged -= TextBoxChanged;
            txtInitialRecipeDescription.ValueChanged -= TextBoxChanged;

            chkSaveDirekt.CheckedChanged                -= CheckBoxChanged;
            chkWriteDirekt.CheckedChanged               -= CheckBoxChanged;
            chkGetProcessValuesOnChange.CheckedChanged  -= CheckBoxChanged;
            chkLoadLastRecipeFileOnStartup.CheckedChanged -= CheckBoxChanged;
                     
        }

        #endregion

        private void TextBoxChanged(object sender, EC.ValueChangedEventArgs e)
        {
            EC.EditControl edit = sender as EC.EditControl;
            if (edit != null)
            {              
                if (edit == txtInitialRecipeName)        { _recipeNode.InitialRecipeName          = (String)edit.Value; return; }
                if (edit == txtInitialRecipeDescription) { _recipeNode.InitialRecipeDescription   = (String)edit.Value; return; }

            }
        }

        private void CheckBoxChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.CheckBox chk = sender as System.Windows.Forms.CheckBox;
            if (chk != null)
            {
                if (chk == chkSaveDirekt)                   {  _recipeNode.SaveChangedValuesDirect              = chk.Checked;   return;  }
                if (chk == chkWriteDirekt)                  {  _recipeNode.WriteChangedValuesDirect             = chk.Checked;   return;  }
                if (chk == chkGetProcessValuesOnChange)     {  _recipeNode.GetProcessValuesOnChange             = chk.Checked;   return;  }
                if (chk == chkLoadLastRecipeFileOnStartup)  {  _recipeNode.LoadLastRecipeFileOnStartup          = chk.Checked;   return;  }
            }
         }



	}
}
