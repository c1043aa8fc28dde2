/*
 * A user control that shows a bold caption with an image above a group-styled tree, and passes the
 * tree's selection changes on to its host. The constructor builds the child controls, then styles
 * the tree, then subscribes to the tree's selection event, and Dispose removes that subscription
 * again. The host fills the tree through Nodes, selects a node with SelectNode and listens to
 * AfterSelect. Caption text is padded with leading spaces, the same way as the designer's default
 * text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs
{
    // The tree's nodes, not the project database's (MelveLor.PDB.Node).
    using Node = Crownwood.DotNetMagic.Controls.Node;
    using NodeCollection = Crownwood.DotNetMagic.Controls.NodeCollection;
    using NodeEventArgs = Crownwood.DotNetMagic.Controls.NodeEventArgs;

    public class TabTree : System.Windows.Forms.UserControl
    {
        // ------------------------------------------------------------------------
        #region Declarations


        public delegate void AfterSelectHandler(object sender, NodeEventArgs e);
        /// <summary>
        /// Raised from tvw_AfterSelect with the inner TreeControl as sender, not this TabTree, so
        /// handlers that cast sender must expect a TreeControl.
        /// </summary>
        public event AfterSelectHandler AfterSelect;

        private System.ComponentModel.IContainer components = null;
        private Crownwood.DotNetMagic.Controls.TreeControl tvw;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.GroupBox groupBox1;

        #endregion
        // ------------------------------------------------------------------------
        #region Constructor / Destructotor

        public TabTree()
        {
            // Must run first, because tvw and lblCaption are created here and every later step
            // dereferences them.
            InitializeComponent();

            // Gruppenfarben initialisieren
            this.InitGroup();
            // Sets only the tree's own background; the group colours come from InitGroup.
            this.InitTree();

            // Subscribed last, so styling the tree cannot reach a handler; DeleteEvents undoes
            // this when the control is disposed.
            this.CreateEvents();

        }

        /// <summary>
        /// Alle Objekte freigeben
        /// </summary>
        /// <param name="disposing"></param>
        private void DisposeObjects(bool disposing)
        {
            // Unsubscribing only on explicit disposal; the finalizer path (false) leaves the
            // managed handler list alone.
            if (disposing)
            {
                this.DeleteEvents();
            }

        }

        private void CreateEvents()
        {
            this.tvw.AfterSelect += tvw_AfterSelect;
        }

        private void DeleteEvents()
        {
            this.tvw.AfterSelect -= tvw_AfterSelect;
        }

        /// <summary>
        /// Baum initialisieren
        /// </summary>
        private void InitTree()
        {
            this.tvw.BackColor = System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// Die Baumansicht wird initialisiert, so dass nur Gruppen zugelassen sind
        /// </summary>
        private void InitGroup()
        {
            // -------------------------------------------------------------------
            // Baum-Gruppen

            // Wenn TreeControlStyles.Group gesetzt wird, so kann man Gruppenelemente anlegen
            this.tvw.SetTreeControlStyle(TreeControlStyles.Group);

            // Tree - no border
            this.tvw.BorderStyle = TreeBorderStyle.NoBorder;

            // Group font style
            this.tvw.GroupFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

            // Group text rendering 
            this.tvw.GroupTextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

            // Group border
            this.tvw.GroupBorderStyle = GroupBorderStyle.Rounded;

            // Group extra height
            this.tvw.GroupExtraHeight = 15;

            // Group extra left
            this.tvw.GroupExtraLeft = 15;

            // Group coloring 
            this.tvw.GroupColoring = GroupColoring.Normal;

            // Group gradient coloring 
            this.tvw.GroupGradientColoring = TreeGradientColoring.BackgroundLeftRight;

            // Group gradient back
            this.tvw.GroupGradientBack = false;

            // BackColor
            this.tvw.GroupBackColor = SystemColors.Control;

            // Selection
            this.tvw.GroupSelectedBackColor = SystemColors.ControlLight;  // Selected node back color
            // Copying the focused colour keeps a selected group looking the same after the tree
            // loses focus.
            this.tvw.GroupSelectedNoFocusBackColor = tvw.GroupSelectedBackColor;
            this.tvw.GroupSelectedForeColor = SystemColors.ControlText;
            this.tvw.GroupSelectedFontStyle = System.Drawing.FontStyle.Bold;
            this.tvw.GroupUseSelectedFontStyle = true;

            // Hot tracking
            this.tvw.GroupHotBackColor = SystemColors.ControlLight;      // Hot track node back color
            this.tvw.GroupHotForeColor = SystemColors.ControlText;
            this.tvw.GroupHotFontStyle = System.Drawing.FontStyle.Bold;
            this.tvw.GroupUseHotFontStyle = true;
            // With hot tracking off, the hot colours and fonts set above are configured but not
            // applied while the mouse moves.
            this.tvw.GroupHotTrack = false;

            // Lines
            this.tvw.GroupLineColor = SystemColors.ActiveBorder;
        }

        /// <summary>
        /// Wie muss die Grafik in der Überschrift aussehen?
        /// </summary>
        public Image CaptionImage
        {
            get { return lblCaption.Image; }
            set { lblCaption.Image = value; }

        }

        /// <summary>
        /// Text in der Caption
        /// </summary>
        public string Caption
        {
            get { return lblCaption.Text; }
            set
            {
                // Padding is skipped when the text already starts with a space, so writing back
                // the getter's result does not pad it twice. For example "Daten" becomes "
                // Daten", while " Daten" is stored unchanged.
                if (!value.StartsWith(" "))
                {
                    lblCaption.Text = "     " + value;
                }
                else
                {
                    lblCaption.Text = value;
                }
            }
        }

        /// <summary>
        /// Alle Nodes im Baum
        /// </summary>
        public NodeCollection Nodes
        {
            // The tree's own collection, so nodes added here appear in the tree directly.
            get { return this.tvw.Nodes; }
        }


        /// <summary>
        /// Selektiert einen bestimmten Knoten
        /// </summary>
        /// <param name="node"></param>
        public void SelectNode(Node node)
        {
            // A null node is ignored and the current selection stays; otherwise setting
            // SelectedNode makes the tree raise AfterSelect, which reaches this control's
            // subscribers.
            if (node != null)
            {
                this.tvw.SelectedNode = node;
            }
        }
        #endregion
        // ------------------------------------------------------------------------
        #region Event-Handler


        /// <summary>
        /// Die Selektion in der Baumansicht hat geändert
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="e"></param>
        void tvw_AfterSelect(TreeControl tc, NodeEventArgs e)
        {
            // With no subscribers the event is simply dropped.
            if (this.AfterSelect != null)
            {
                this.AfterSelect(tc, e);
            }

        }
        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Removes the tree handler before base.Dispose tears down the child controls.
            this.DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// The tree starts at y 42, just below the 35-pixel group box at y 3. The tree is anchored
        /// on all sides and the group box on top, left and right, so only the tree grows in height
        /// when the control is resized.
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
            this.tvw.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvw.FocusNode = null;
            this.tvw.HotBackColor = System.Drawing.Color.Empty;
            this.tvw.HotForeColor = System.Drawing.Color.Empty;
            this.tvw.LineVisibility = Crownwood.DotNetMagic.Controls.LineBoxVisibility.None;
            this.tvw.LineWidth = 0;
            this.tvw.Location = new System.Drawing.Point(3, 42);
            this.tvw.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.tvw.Name = "tvw";
            this.tvw.SelectedBackColor = System.Drawing.SystemColors.Control;
            this.tvw.SelectedNode = null;
            this.tvw.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
            this.tvw.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Node;
            this.tvw.Size = new System.Drawing.Size(393, 188);
            this.tvw.TabIndex = 0;
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Image = ((System.Drawing.Image)(resources.GetObject("lblCaption.Image")));
            this.lblCaption.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCaption.Location = new System.Drawing.Point(6, 6);
            this.lblCaption.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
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
    }
}
