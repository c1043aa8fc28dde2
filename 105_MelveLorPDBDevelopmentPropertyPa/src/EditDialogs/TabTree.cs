/*
 * A user control that shows a caption label with an image above a tree drawn in the DotNetMagic
 * group style, with its colors taken from the system control colors. The constructor builds the
 * child controls, applies the group styling and the background, and then hooks the tree's
 * AfterSelect so that each selection is raised again through this control's own AfterSelect event.
 * Callers fill the tree through Nodes, select through SelectNode, and set the heading through
 * Caption and CaptionImage. Disposing detaches the tree handler again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs
{
	public class TabTree : System.Windows.Forms.UserControl
	{

		#region members
		private System.ComponentModel.IContainer components;
		private Crownwood.DotNetMagic.Controls.TreeControl tvw;
		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.GroupBox groupBox1;
		#endregion


		// ******************************** constructor ******************************** //

		public TabTree()
		{
			// The styling and event steps below all touch tvw, which exists only after
			// InitializeComponent has created it, so this call must come first.
			InitializeComponent();
			InitGroup();
			InitTree();
			CreateEvents();
		}


		// ******************************** private methods ******************************** //		

		private void DisposeObjects(bool disposing)
		{		
			if (disposing)
			{
                // The tree handler is detached only on the managed path (disposing true), where
                // the tree control can still be touched.
                DeleteEvents();
			}
		}


		#region events
		private void CreateEvents()
		{
			tvw.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(tvw_AfterSelect);
		}

		private void DeleteEvents()
		{
			// A new delegate for the same instance and method compares equal, so this removes the
			// handler that CreateEvents added.
			tvw.AfterSelect -= new Crownwood.DotNetMagic.Controls.NodeEventHandler(tvw_AfterSelect);
		}
		#endregion


		#region init
		private void InitTree()
		{
			this.tvw.BackColor = System.Drawing.SystemColors.Control;
		}

		private void InitGroup()
		{
			// init group
			this.tvw.SetTreeControlStyle(Crownwood.DotNetMagic.Controls.TreeControlStyles.Group);
			
			this.tvw.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
			this.tvw.GroupFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tvw.GroupTextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
			this.tvw.GroupBorderStyle = Crownwood.DotNetMagic.Controls.GroupBorderStyle.AllEdges;
			this.tvw.GroupExtraHeight = 15;
			this.tvw.GroupExtraLeft = 15;

			this.tvw.GroupColoring = Crownwood.DotNetMagic.Controls.GroupColoring.ControlProperties;
			this.tvw.GroupGradientColoring = Crownwood.DotNetMagic.Controls.TreeGradientColoring.MediumVertical;
			this.tvw.GroupGradientBack = false;

			this.tvw.GroupBackColor = System.Drawing.SystemColors.Control;
			
			this.tvw.GroupSelectedBackColor = System.Drawing.SystemColors.ControlLight;
			// The no-focus selection uses the same light color, so a selected group looks the same
			// whether or not the tree has focus.
			this.tvw.GroupSelectedNoFocusBackColor = this.tvw.GroupSelectedBackColor;
			this.tvw.GroupSelectedForeColor = System.Drawing.SystemColors.ControlText;
			this.tvw.GroupSelectedFontStyle = System.Drawing.FontStyle.Bold;
			this.tvw.GroupUseSelectedFontStyle = true;
			
			this.tvw.GroupHotBackColor = System.Drawing.SystemColors.ControlLight;
			this.tvw.GroupHotForeColor = System.Drawing.SystemColors.ControlText;
			this.tvw.GroupHotFontStyle = System.Drawing.FontStyle.Bold;
			this.tvw.GroupUseHotFontStyle = true;
			this.tvw.GroupHotTrack = false;
			
			this.tvw.GroupLineColor = System.Drawing.SystemColors.ActiveBorder;
		}
		#endregion


		// ******************************** properties ******************************** //		

		public Image CaptionImage
		{
			get {return this.lblCaption.Image;}
			set {this.lblCaption.Image = value;}
		}


		public string Caption
		{
			get {return this.lblCaption.Text;}
			set 
			{
                // Text without a leading space gets five spaces in front so it starts to the right
                // of the label's left-aligned image: "Trends" becomes "     Trends", while "
                // Trends" is kept as is. The value must not be null, because StartsWith is called
                // on it.
                if (!value.StartsWith(" "))
				    this.lblCaption.Text = "     " + value;
                else
                    this.lblCaption.Text = value;
            }
		}


		public Crownwood.DotNetMagic.Controls.NodeCollection Nodes
		{
			// Returns the tree's own collection, so nodes added here appear in the tree directly.
			get {return this.tvw.Nodes;}
		}


		// ******************************** public methods ******************************** //	

		public void SelectNode(Crownwood.DotNetMagic.Controls.Node node)
		{
			// A null node is ignored, so the current selection is kept rather than cleared.
			if (node != null)
				this.tvw.SelectedNode = node;
		}

		// ******************************** evnets ******************************** //	

		public delegate void AfterSelectHandler(object sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e);
		public event AfterSelectHandler AfterSelect;

		private void tvw_AfterSelect(Crownwood.DotNetMagic.Controls.TreeControl tc, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
		{
			// Forwards the tree's event with the tree control, not this control, as the sender.
			// With no subscribers, the event is dropped.
			if (this.AfterSelect != null)
                this.AfterSelect(tc, e);
		}

		#region dispose
		protected override void Dispose( bool disposing )
		{
			// Child components are disposed before DisposeObjects detaches the tree handler and
			// before the base class disposes the child controls.
			if( disposing && components != null ){
				components.Dispose();
			}
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabTree));
			this.tvw = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.lblCaption = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
            //
            // tvw
            //
            this.tvw.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right);
			this.tvw.FocusNode = null;
			this.tvw.HotBackColor = System.Drawing.Color.Empty;
			this.tvw.HotForeColor = System.Drawing.Color.Empty;
			this.tvw.LineVisibility = Crownwood.DotNetMagic.Controls.LineBoxVisibility.Nowhere;
			this.tvw.LineWidth = 0;
			this.tvw.Location = new System.Drawing.Point(3, 42);
			this.tvw.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.tvw.Name = "tvw";
			this.tvw.SelectedBackColor = System.Drawing.SystemColors.Control;
			this.tvw.SelectedNode = null;
			this.tvw.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
			this.tvw.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
			this.tvw.Size = new System.Drawing.Size(393, 188);
			this.tvw.TabIndex = 0;
            //
            // lblCaption
            //
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right;
			this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCaption.Image = ((System.Drawing.Image)(resources.GetObject("lblCaption.Image")));
			this.lblCaption.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblCaption.Location = new System.Drawing.Point(6, 6);
			this.lblCaption.Margin = new System.Windows.Forms.Padding(3);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(378, 27);
			this.lblCaption.TabIndex = 1;
			this.lblCaption.Text = "     Überschrift";
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // groupBox1
            //
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.lblCaption);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(390, 35);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // TabTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.tvw);
			this.Name = "TabTree";
			this.Size = new System.Drawing.Size(396, 230);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
