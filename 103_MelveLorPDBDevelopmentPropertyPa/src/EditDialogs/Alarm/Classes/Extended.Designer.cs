#pragma warning disable 1591

using System;
using System.Windows.Forms;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Classes
{
    partial class Extended
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            // 
            // colActiveForeColor
            // 
            this.colActiveForeColor.Location = new System.Drawing.Point(152, 73);
            this.colActiveForeColor.Name = "colActiveForeColor";
            this.colActiveForeColor.Size = new System.Drawing.Size(130, 23);
            this.colActiveForeColor.TabIndex = 9;
            this.colActiveForeColor.Value = System.Drawing.Color.Black;
            // 
            // colActiveBackColor
            // 
            this.colActiveBackColor.Location = new System.Drawing.Point(152, 30);
            this.colActiveBackColor.Name = "colActiveBackColor";
            this.colActiveBackColor.Size = new System.Drawing.Size(130, 23);
            this.colActiveBackColor.TabIndex = 7;
            this.colActiveBackColor.Value = System.Drawing.Color.Red;
            // 
            // btnActiveSymbol
            // 
            this.btnActiveSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnActiveSymbol.Image")));
            this.btnActiveSymbol.Location = new System.Drawing.Point(87, 75);
            this.btnActiveSymbol.Name = "btnActiveSymbol";
            this.btnActiveSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnActiveSymbol.TabIndex = 4;
            this.btnActiveSymbol.Tag = "NO";
            // 
            // btnActiveDeleteSymbol
            // 
            this.btnActiveDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Alarm_Active;
            this.btnActiveDeleteSymbol.Location = new System.Drawing.Point(112, 75);
            this.btnActiveDeleteSymbol.Name = "btnActiveDeleteSymbol";
            this.btnActiveDeleteSymbol.Size = new System.Drawing.Size(25, 21);
            this.btnActiveDeleteSymbol.TabIndex = 5;
            this.btnActiveDeleteSymbol.Tag = "NO";
            // 
            // picActiveSymbol
            // 
            this.picActiveSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picActiveSymbol.Location = new System.Drawing.Point(63, 76);
            this.picActiveSymbol.Name = "picActiveSymbol";
            this.picActiveSymbol.Size = new System.Drawing.Size(20, 19);
            this.picActiveSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picActiveSymbol.TabIndex = 90;
            this.picActiveSymbol.TabStop = false;
            // 
            // lblActiveSymbol
            // 
            this.lblActiveSymbol.AutoSize = true;
            this.lblActiveSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveSymbol.Location = new System.Drawing.Point(60, 59);
            this.lblActiveSymbol.Name = "lblActiveSymbol";
            this.lblActiveSymbol.Size = new System.Drawing.Size(47, 13);
            this.lblActiveSymbol.TabIndex = 3;
            this.lblActiveSymbol.Text = "_Symbol";
            this.lblActiveSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActiveText
            // 
            this.lblActiveText.AutoSize = true;
            this.lblActiveText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveText.Location = new System.Drawing.Point(60, 14);
            this.lblActiveText.Name = "lblActiveText";
            this.lblActiveText.Size = new System.Drawing.Size(34, 13);
            this.lblActiveText.TabIndex = 1;
            this.lblActiveText.Text = "_Text";
            this.lblActiveText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtActiveText
            // 
            this.txtActiveText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtActiveText.LimitMax = 255;
            this.txtActiveText.Location = new System.Drawing.Point(62, 30);
            this.txtActiveText.Name = "txtActiveText";
            this.txtActiveText.Size = new System.Drawing.Size(49, 20);
            this.txtActiveText.TabIndex = 2;
            this.txtActiveText.Text = "txtActiveText";
            // 
            // lblActiveForeColor
            // 
            this.lblActiveForeColor.AutoSize = true;
            this.lblActiveForeColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveForeColor.Location = new System.Drawing.Point(152, 58);
            this.lblActiveForeColor.Name = "lblActiveForeColor";
            this.lblActiveForeColor.Size = new System.Drawing.Size(95, 13);
            this.lblActiveForeColor.TabIndex = 8;
            this.lblActiveForeColor.Text = "_Vordergrundfarbe";
            this.lblActiveForeColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActiveBackColor
            // 
            this.lblActiveBackColor.AutoSize = true;
            this.lblActiveBackColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveBackColor.Location = new System.Drawing.Point(152, 15);
            this.lblActiveBackColor.Name = "lblActiveBackColor";
            this.lblActiveBackColor.Size = new System.Drawing.Size(86, 13);
            this.lblActiveBackColor.TabIndex = 6;
            this.lblActiveBackColor.Text = "_Hintergrudfarbe";
            this.lblActiveBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // colActiveAckForeColor
            // 
            this.colActiveAckForeColor.Location = new System.Drawing.Point(152, 183);
            this.colActiveAckForeColor.Name = "colActiveAckForeColor";
            this.colActiveAckForeColor.Size = new System.Drawing.Size(130, 23);
            this.colActiveAckForeColor.TabIndex = 29;
            this.colActiveAckForeColor.Value = System.Drawing.Color.Black;
            // 
            // colActiveAckBackColor
            // 
            this.colActiveAckBackColor.Location = new System.Drawing.Point(152, 142);
            this.colActiveAckBackColor.Name = "colActiveAckBackColor";
            this.colActiveAckBackColor.Size = new System.Drawing.Size(130, 23);
            this.colActiveAckBackColor.TabIndex = 27;
            this.colActiveAckBackColor.Value = System.Drawing.Color.Yellow;
            // 
            // btnActiveAckSymbol
            // 
            this.btnActiveAckSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnActiveAckSymbol.Image")));
            this.btnActiveAckSymbol.Location = new System.Drawing.Point(87, 184);
            this.btnActiveAckSymbol.Name = "btnActiveAckSymbol";
            this.btnActiveAckSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnActiveAckSymbol.TabIndex = 24;
            this.btnActiveAckSymbol.Tag = "NO";
            // 
            // btnActiveAckDeleteSymbol
            // 
            this.btnActiveAckDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Alarm_ActiveAck;
            this.btnActiveAckDeleteSymbol.Location = new System.Drawing.Point(112, 184);
            this.btnActiveAckDeleteSymbol.Name = "btnActiveAckDeleteSymbol";
            this.btnActiveAckDeleteSymbol.Size = new System.Drawing.Size(25, 21);
            this.btnActiveAckDeleteSymbol.TabIndex = 25;
            this.btnActiveAckDeleteSymbol.Tag = "NO";
            // 
            // picActiveAckSymbol
            // 
            this.picActiveAckSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picActiveAckSymbol.Location = new System.Drawing.Point(63, 185);
            this.picActiveAckSymbol.Name = "picActiveAckSymbol";
            this.picActiveAckSymbol.Size = new System.Drawing.Size(20, 19);
            this.picActiveAckSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picActiveAckSymbol.TabIndex = 96;
            this.picActiveAckSymbol.TabStop = false;
            // 
            // lblActiveAckSymbol
            // 
            this.lblActiveAckSymbol.AutoSize = true;
            this.lblActiveAckSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveAckSymbol.Location = new System.Drawing.Point(59, 168);
            this.lblActiveAckSymbol.Name = "lblActiveAckSymbol";
            this.lblActiveAckSymbol.Size = new System.Drawing.Size(47, 13);
            this.lblActiveAckSymbol.TabIndex = 23;
            this.lblActiveAckSymbol.Text = "_Symbol";
            this.lblActiveAckSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActiveAckText
            // 
            this.lblActiveAckText.AutoSize = true;
            this.lblActiveAckText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveAckText.Location = new System.Drawing.Point(60, 127);
            this.lblActiveAckText.Name = "lblActiveAckText";
            this.lblActiveAckText.Size = new System.Drawing.Size(34, 13);
            this.lblActiveAckText.TabIndex = 21;
            this.lblActiveAckText.Text = "_Text";
            this.lblActiveAckText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtActiveAckText
            // 
            this.txtActiveAckText.LimitMax = 255;
            this.txtActiveAckText.Location = new System.Drawing.Point(62, 143);
            this.txtActiveAckText.Name = "txtActiveAckText";
            this.txtActiveAckText.Size = new System.Drawing.Size(49, 20);
            this.txtActiveAckText.TabIndex = 22;
            this.txtActiveAckText.Text = "txtActiveAckText";
            // 
            // lblActiveAckForeColor
            // 
            this.lblActiveAckForeColor.AutoSize = true;
            this.lblActiveAckForeColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveAckForeColor.Location = new System.Drawing.Point(152, 168);
            this.lblActiveAckForeColor.Name = "lblActiveAckForeColor";
            this.lblActiveAckForeColor.Size = new System.Drawing.Size(95, 13);
            this.lblActiveAckForeColor.TabIndex = 28;
            this.lblActiveAckForeColor.Text = "_Vordergrundfarbe";
            this.lblActiveAckForeColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActiveAckBackColor
            // 
            this.lblActiveAckBackColor.AutoSize = true;
            this.lblActiveAckBackColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveAckBackColor.Location = new System.Drawing.Point(152, 127);
            this.lblActiveAckBackColor.Name = "lblActiveAckBackColor";
            this.lblActiveAckBackColor.Size = new System.Drawing.Size(86, 13);
            this.lblActiveAckBackColor.TabIndex = 26;
            this.lblActiveAckBackColor.Text = "_Hintergrudfarbe";
            this.lblActiveAckBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // colInActiveForeColor
            // 
            this.colInActiveForeColor.Location = new System.Drawing.Point(468, 73);
            this.colInActiveForeColor.Name = "colInActiveForeColor";
            this.colInActiveForeColor.Size = new System.Drawing.Size(130, 23);
            this.colInActiveForeColor.TabIndex = 19;
            this.colInActiveForeColor.Value = System.Drawing.Color.Black;
            // 
            // colInActiveBackColor
            // 
            this.colInActiveBackColor.Location = new System.Drawing.Point(468, 30);
            this.colInActiveBackColor.Name = "colInActiveBackColor";
            this.colInActiveBackColor.Size = new System.Drawing.Size(130, 23);
            this.colInActiveBackColor.TabIndex = 17;
            this.colInActiveBackColor.Value = System.Drawing.Color.Lime;
            // 
            // btnInActiveSymbol
            // 
            this.btnInActiveSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnInActiveSymbol.Image")));
            this.btnInActiveSymbol.Location = new System.Drawing.Point(403, 75);
            this.btnInActiveSymbol.Name = "btnInActiveSymbol";
            this.btnInActiveSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnInActiveSymbol.TabIndex = 14;
            this.btnInActiveSymbol.Tag = "NO";
            // 
            // btnInActiveDeleteSymbol
            // 
            this.btnInActiveDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Alarm_InActive;
            this.btnInActiveDeleteSymbol.Location = new System.Drawing.Point(428, 75);
            this.btnInActiveDeleteSymbol.Name = "btnInActiveDeleteSymbol";
            this.btnInActiveDeleteSymbol.Size = new System.Drawing.Size(25, 21);
            this.btnInActiveDeleteSymbol.TabIndex = 15;
            this.btnInActiveDeleteSymbol.Tag = "NO";
            // 
            // picInActiveSymbol
            // 
            this.picInActiveSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picInActiveSymbol.Location = new System.Drawing.Point(379, 76);
            this.picInActiveSymbol.Name = "picInActiveSymbol";
            this.picInActiveSymbol.Size = new System.Drawing.Size(20, 19);
            this.picInActiveSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picInActiveSymbol.TabIndex = 106;
            this.picInActiveSymbol.TabStop = false;
            // 
            // lblInActiveSymbol
            // 
            this.lblInActiveSymbol.AutoSize = true;
            this.lblInActiveSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInActiveSymbol.Location = new System.Drawing.Point(376, 59);
            this.lblInActiveSymbol.Name = "lblInActiveSymbol";
            this.lblInActiveSymbol.Size = new System.Drawing.Size(47, 13);
            this.lblInActiveSymbol.TabIndex = 13;
            this.lblInActiveSymbol.Text = "_Symbol";
            this.lblInActiveSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInActiveText
            // 
            this.lblInActiveText.AutoSize = true;
            this.lblInActiveText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInActiveText.Location = new System.Drawing.Point(376, 14);
            this.lblInActiveText.Name = "lblInActiveText";
            this.lblInActiveText.Size = new System.Drawing.Size(34, 13);
            this.lblInActiveText.TabIndex = 11;
            this.lblInActiveText.Text = "_Text";
            this.lblInActiveText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtInActiveText
            // 
            this.txtInActiveText.LimitMax = 255;
            this.txtInActiveText.Location = new System.Drawing.Point(378, 30);
            this.txtInActiveText.Name = "txtInActiveText";
            this.txtInActiveText.Size = new System.Drawing.Size(49, 20);
            this.txtInActiveText.TabIndex = 12;
            this.txtInActiveText.Text = "txtInActiveText";
            // 
            // lblInActiveForeColor
            // 
            this.lblInActiveForeColor.AutoSize = true;
            this.lblInActiveForeColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInActiveForeColor.Location = new System.Drawing.Point(465, 58);
            this.lblInActiveForeColor.Name = "lblInActiveForeColor";
            this.lblInActiveForeColor.Size = new System.Drawing.Size(95, 13);
            this.lblInActiveForeColor.TabIndex = 18;
            this.lblInActiveForeColor.Text = "_Vordergrundfarbe";
            this.lblInActiveForeColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInActiveBackColor
            // 
            this.lblInActiveBackColor.AutoSize = true;
            this.lblInActiveBackColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInActiveBackColor.Location = new System.Drawing.Point(465, 15);
            this.lblInActiveBackColor.Name = "lblInActiveBackColor";
            this.lblInActiveBackColor.Size = new System.Drawing.Size(86, 13);
            this.lblInActiveBackColor.TabIndex = 16;
            this.lblInActiveBackColor.Text = "_Hintergrudfarbe";
            this.lblInActiveBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // colAckInActiveForeColor
            // 
            this.colAckInActiveForeColor.Location = new System.Drawing.Point(468, 183);
            this.colAckInActiveForeColor.Name = "colAckInActiveForeColor";
            this.colAckInActiveForeColor.Size = new System.Drawing.Size(130, 23);
            this.colAckInActiveForeColor.TabIndex = 39;
            this.colAckInActiveForeColor.Value = System.Drawing.Color.Black;
            // 
            // colAckInActiveBackColor
            // 
            this.colAckInActiveBackColor.Location = new System.Drawing.Point(468, 142);
            this.colAckInActiveBackColor.Name = "colAckInActiveBackColor";
            this.colAckInActiveBackColor.Size = new System.Drawing.Size(130, 23);
            this.colAckInActiveBackColor.TabIndex = 37;
            this.colAckInActiveBackColor.Value = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            // 
            // btnAckInActiveSymbol
            // 
            this.btnAckInActiveSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnAckInActiveSymbol.Image")));
            this.btnAckInActiveSymbol.Location = new System.Drawing.Point(403, 184);
            this.btnAckInActiveSymbol.Name = "btnAckInActiveSymbol";
            this.btnAckInActiveSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnAckInActiveSymbol.TabIndex = 34;
            this.btnAckInActiveSymbol.Tag = "NO";
            // 
            // btnAckInActiveDeleteSymbol
            // 
            this.btnAckInActiveDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Alarm_AckInActive;
            this.btnAckInActiveDeleteSymbol.Location = new System.Drawing.Point(428, 185);
            this.btnAckInActiveDeleteSymbol.Name = "btnAckInActiveDeleteSymbol";
            this.btnAckInActiveDeleteSymbol.Size = new System.Drawing.Size(25, 21);
            this.btnAckInActiveDeleteSymbol.TabIndex = 35;
            this.btnAckInActiveDeleteSymbol.Tag = "NO";
            // 
            // picAckInActiveSymbol
            // 
            this.picAckInActiveSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picAckInActiveSymbol.Location = new System.Drawing.Point(379, 185);
            this.picAckInActiveSymbol.Name = "picAckInActiveSymbol";
            this.picAckInActiveSymbol.Size = new System.Drawing.Size(20, 19);
            this.picAckInActiveSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAckInActiveSymbol.TabIndex = 116;
            this.picAckInActiveSymbol.TabStop = false;
            // 
            // lblAckInActiveSymbol
            // 
            this.lblAckInActiveSymbol.AutoSize = true;
            this.lblAckInActiveSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAckInActiveSymbol.Location = new System.Drawing.Point(375, 169);
            this.lblAckInActiveSymbol.Name = "lblAckInActiveSymbol";
            this.lblAckInActiveSymbol.Size = new System.Drawing.Size(47, 13);
            this.lblAckInActiveSymbol.TabIndex = 33;
            this.lblAckInActiveSymbol.Text = "_Symbol";
            this.lblAckInActiveSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAckInActiveText
            // 
            this.lblAckInActiveText.AutoSize = true;
            this.lblAckInActiveText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAckInActiveText.Location = new System.Drawing.Point(375, 128);
            this.lblAckInActiveText.Name = "lblAckInActiveText";
            this.lblAckInActiveText.Size = new System.Drawing.Size(34, 13);
            this.lblAckInActiveText.TabIndex = 31;
            this.lblAckInActiveText.Text = "_Text";
            this.lblAckInActiveText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtAckInActiveText
            // 
            this.txtAckInActiveText.LimitMax = 255;
            this.txtAckInActiveText.Location = new System.Drawing.Point(378, 144);
            this.txtAckInActiveText.Name = "txtAckInActiveText";
            this.txtAckInActiveText.Size = new System.Drawing.Size(49, 20);
            this.txtAckInActiveText.TabIndex = 32;
            this.txtAckInActiveText.Text = "txtAckInActiveText";
            // 
            // lblAckInActiveForeColor
            // 
            this.lblAckInActiveForeColor.AutoSize = true;
            this.lblAckInActiveForeColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAckInActiveForeColor.Location = new System.Drawing.Point(465, 168);
            this.lblAckInActiveForeColor.Name = "lblAckInActiveForeColor";
            this.lblAckInActiveForeColor.Size = new System.Drawing.Size(95, 13);
            this.lblAckInActiveForeColor.TabIndex = 38;
            this.lblAckInActiveForeColor.Text = "_Vordergrundfarbe";
            this.lblAckInActiveForeColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAckInActiveBackColor
            // 
            this.lblAckInActiveBackColor.AutoSize = true;
            this.lblAckInActiveBackColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAckInActiveBackColor.Location = new System.Drawing.Point(465, 127);
            this.lblAckInActiveBackColor.Name = "lblAckInActiveBackColor";
            this.lblAckInActiveBackColor.Size = new System.Drawing.Size(86, 13);
            this.lblAckInActiveBackColor.TabIndex = 36;
            this.lblAckInActiveBackColor.Text = "_Hintergrudfarbe";
            this.lblAckInActiveBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sepAckInActive
            // 
            this.sepAckInActive.Location = new System.Drawing.Point(319, 108);
            this.sepAckInActive.Name = "sepAckInActive";
            this.sepAckInActive.Size = new System.Drawing.Size(288, 13);
            this.sepAckInActive.TabIndex = 30;
            this.sepAckInActive.Text = "_AcknowledgeInActive";
            // 
            // sepActiveAck
            // 
            this.sepActiveAck.Location = new System.Drawing.Point(3, 108);
            this.sepActiveAck.Name = "sepActiveAck";
            this.sepActiveAck.Size = new System.Drawing.Size(288, 13);
            this.sepActiveAck.TabIndex = 20;
            this.sepActiveAck.Text = "_ActiveAcknowledge";
            // 
            // sepInActive
            // 
            this.sepInActive.Location = new System.Drawing.Point(319, 3);
            this.sepInActive.Name = "sepInActive";
            this.sepInActive.Size = new System.Drawing.Size(288, 13);
            this.sepInActive.TabIndex = 10;
            this.sepInActive.Text = "_InActive";
            // 
            // sepActive
            // 
            this.sepActive.Location = new System.Drawing.Point(5, 3);
            this.sepActive.Name = "sepActive";
            this.sepActive.Size = new System.Drawing.Size(288, 13);
            this.sepActive.TabIndex = 0;
            this.sepActive.Text = "_Active";
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.colAckInActiveForeColor);
            this.Controls.Add(this.colAckInActiveBackColor);
            this.Controls.Add(this.btnAckInActiveSymbol);
            this.Controls.Add(this.btnAckInActiveDeleteSymbol);
            this.Controls.Add(this.picAckInActiveSymbol);
            this.Controls.Add(this.lblAckInActiveSymbol);
            this.Controls.Add(this.txtAckInActiveText);
            this.Controls.Add(this.lblAckInActiveForeColor);
            this.Controls.Add(this.lblAckInActiveBackColor);
            this.Controls.Add(this.colInActiveForeColor);
            this.Controls.Add(this.colInActiveBackColor);
            this.Controls.Add(this.btnInActiveSymbol);
            this.Controls.Add(this.btnInActiveDeleteSymbol);
            this.Controls.Add(this.picInActiveSymbol);
            this.Controls.Add(this.lblInActiveSymbol);
            this.Controls.Add(this.txtInActiveText);
            this.Controls.Add(this.lblInActiveForeColor);
            this.Controls.Add(this.lblInActiveBackColor);
            this.Controls.Add(this.colActiveAckForeColor);
            this.Controls.Add(this.colActiveAckBackColor);
            this.Controls.Add(this.btnActiveAckSymbol);
            this.Controls.Add(this.btnActiveAckDeleteSymbol);
            this.Controls.Add(this.picActiveAckSymbol);
            this.Controls.Add(this.lblActiveAckSymbol);
            this.Controls.Add(this.txtActiveAckText);
            this.Controls.Add(this.lblActiveAckForeColor);
            this.Controls.Add(this.lblActiveAckBackColor);
            this.Controls.Add(this.colActiveForeColor);
            this.Controls.Add(this.colActiveBackColor);
            this.Controls.Add(this.btnActiveSymbol);
            this.Controls.Add(this.btnActiveDeleteSymbol);
            this.Controls.Add(this.picActiveSymbol);
            this.Controls.Add(this.lblActiveSymbol);
            this.Controls.Add(this.txtActiveText);
            this.Controls.Add(this.lblActiveForeColor);
            this.Controls.Add(this.lblActiveBackColor);
            this.Controls.Add(this.sepAckInActive);
            this.Controls.Add(this.sepActiveAck);
            this.Controls.Add(this.sepInActive);
            this.Controls.Add(this.sepActive);
            this.Controls.Add(this.lblAckInActiveText);
            this.Controls.Add(this.lblInActiveText);
            this.Controls.Add(this.lblActiveAckText);
            this.Controls.Add(this.lblActiveText);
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
        #endregion

        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmClassesDataRowObject _alarmClass;
        private MelveLor.Development.EditControl.EditControl txtActiveText;
        private MelveLor.Development.EditControl.EditControl txtAckInActiveText;
        private MelveLor.Development.EditControl.EditControl txtActiveAckText;
        private MelveLor.Development.EditControl.EditControl txtInActiveText;
        private MelveLor.Development.ColorPicker colActiveForeColor;
        private MelveLor.Development.ColorPicker colActiveBackColor;
        private System.Windows.Forms.Button btnActiveSymbol;
        private System.Windows.Forms.Button btnActiveDeleteSymbol;
        private System.Windows.Forms.PictureBox picActiveSymbol;
        private System.Windows.Forms.Label lblActiveSymbol;
        private System.Windows.Forms.Label lblActiveText;
        private System.Windows.Forms.Label lblActiveForeColor;
        private System.Windows.Forms.Label lblActiveBackColor;
        private MelveLor.Development.ColorPicker colActiveAckForeColor;
        private MelveLor.Development.ColorPicker colActiveAckBackColor;
        private System.Windows.Forms.Button btnActiveAckSymbol;
        private System.Windows.Forms.Button btnActiveAckDeleteSymbol;
        private System.Windows.Forms.PictureBox picActiveAckSymbol;
        private System.Windows.Forms.Label lblActiveAckSymbol;
        private System.Windows.Forms.Label lblActiveAckText;
        private System.Windows.Forms.Label lblActiveAckForeColor;
        private System.Windows.Forms.Label lblActiveAckBackColor;
        private MelveLor.Development.ColorPicker colInActiveForeColor;
        private MelveLor.Development.ColorPicker colInActiveBackColor;
        private System.Windows.Forms.Button btnInActiveSymbol;
        private System.Windows.Forms.Button btnInActiveDeleteSymbol;
        private System.Windows.Forms.PictureBox picInActiveSymbol;
        private System.Windows.Forms.Label lblInActiveSymbol;
        private System.Windows.Forms.Label lblInActiveText;
        private System.Windows.Forms.Label lblInActiveForeColor;
        private System.Windows.Forms.Label lblInActiveBackColor;
        private MelveLor.Development.ColorPicker colAckInActiveForeColor;
        private MelveLor.Development.ColorPicker colAckInActiveBackColor;
        private System.Windows.Forms.Button btnAckInActiveSymbol;
        private System.Windows.Forms.Button btnAckInActiveDeleteSymbol;
        private System.Windows.Forms.PictureBox picAckInActiveSymbol;
        private System.Windows.Forms.Label lblAckInActiveSymbol;
        private System.Windows.Forms.Label lblAckInActiveText;
        private System.Windows.Forms.Label lblAckInActiveForeColor;
        private System.Windows.Forms.Label lblAckInActiveBackColor;
        private MelveLor.Development.Seperator sepActive;
        private MelveLor.Development.Seperator sepInActive;
        private MelveLor.Development.Seperator sepActiveAck;
        private MelveLor.Development.Seperator sepAckInActive;
    }
}

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Classes
{
    partial class Extended : PropertyDialogBase, IPropertyDialog
    {
      #region Constructor
        /// <summary>
        /// Constructor without parent.
        /// </summary>
        public Extended() : base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            CreateEvents();

            InitTagProperties();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

      #endregion

        #region CreateEvents
        private void CreateEvents()
        {
            btnActiveSymbol.Click += new EventHandler(SelectSymbol);
            btnActiveDeleteSymbol.Click += new EventHandler(DeleteSymbol);
            
            btnActiveAckSymbol.Click += new EventHandler(SelectSymbol);
            btnActiveAckDeleteSymbol.Click += new EventHandler(DeleteSymbol);
            
            btnInActiveSymbol.Click += new EventHandler(SelectSymbol);
            btnInActiveDeleteSymbol.Click += new EventHandler(DeleteSymbol);
            
            btnAckInActiveSymbol.Click += new EventHandler(SelectSymbol);
            btnAckInActiveDeleteSymbol.Click += new EventHandler(DeleteSymbol);
        }

        private void DeleteEvents()
        {
            btnActiveSymbol.Click -= new EventHandler(SelectSymbol);
            btnActiveDeleteSymbol.Click -= new EventHandler(DeleteSymbol);
            
            btnActiveAckSymbol.Click -= new EventHandler(SelectSymbol);
            btnActiveAckDeleteSymbol.Click -= new EventHandler(DeleteSymbol);
            
            btnInActiveSymbol.Click -= new EventHandler(SelectSymbol);
            btnInActiveDeleteSymbol.Click -= new EventHandler(DeleteSymbol);
            
            btnAckInActiveSymbol.Click -= new EventHandler(SelectSymbol);
            btnAckInActiveDeleteSymbol.Click -= new EventHandler(DeleteSymbol);
            DeleteGridRefreshEvents();
        }
        #endregion

        #region ControlsEnabled
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "ActiveForeColor":
                        colActiveForeColor.Enabled = false;
                        break;
                    case "ActiveAckForeColor":
                        colActiveAckForeColor.Enabled = false;
                        break;
                    case "InActiveForeColor":
                        colInActiveForeColor.Enabled = false;
                        break;
                    case "AckInActiveForeColor":
                        colAckInActiveForeColor.Enabled = false;
                        break;

                    case "ActiveBackColor":
                        colActiveBackColor.Enabled = false;
                        break;
                    case "ActiveAckBackColor":
                        colActiveAckBackColor.Enabled = false;
                        break;
                    case "InActiveBackColor":
                        colInActiveBackColor.Enabled = false;
                        break;
                    case "AckInActiveBackColor":
                        colAckInActiveBackColor.Enabled = false;
                        break;

                    case "ActiveSymbol":
                        picActiveSymbol.Enabled = false;
                        break;
                    case "ActiveAckSymbol":
                        picActiveAckSymbol.Enabled = false;
                        break;
                    case "InActiveSymbol":
                        picInActiveSymbol.Enabled = false;
                        break;
                    case "AckInActiveSymbol":
                        picAckInActiveSymbol.Enabled = false;
                        break;

                    default:
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "ActiveForeColor":
                        lblActiveForeColor.Visible = false;
                        colActiveForeColor.Visible = false;
                        break;
                    case "ActiveAckForeColor":
                        lblActiveAckForeColor.Visible = false;
                        colActiveAckForeColor.Visible = false;
                        break;
                    case "InActiveForeColor":
                        lblInActiveForeColor.Visible = false;
                        colInActiveForeColor.Visible = false;
                        break;
                    case "AckInActiveForeColor":
                        lblAckInActiveForeColor.Visible = false;
                        colAckInActiveForeColor.Visible = false;
                        break;

                    case "ActiveBackColor":
                        lblActiveBackColor.Visible = false;
                        colActiveBackColor.Visible = false;
                        break;
                    case "ActiveAckBackColor":
                        lblActiveAckBackColor.Visible = false;
                        colActiveAckBackColor.Visible = false;
                        break;
                    case "InActiveBackColor":
                        lblInActiveBackColor.Visible = false;
                        colInActiveBackColor.Visible = false;
                        break;
                    case "AckInActiveBackColor":
                        lblAckInActiveBackColor.Visible = false;
                        colAckInActiveBackColor.Visible = false;
                        break;

                    case "ActiveSymbol":
                        picActiveSymbol.Visible = false;
                        break;
                    case "ActiveAckSymbol":
                        picActiveAckSymbol.Visible = false;
                        break;
                    case "InActiveSymbol":
                        picInActiveSymbol.Visible = false;
                        break;
                    case "AckInActiveSymbol":
                        picAckInActiveSymbol.Visible = false;
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion

        #region Properties

        public string Caption { get { return base.GetText("grpExtended"); } }

        public object DataSource
        {
            set
            {
                _alarmClass = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmClassesDataRowObject;
                DeleteGridRefreshEvents();
                if (_alarmClass != null)
                {
                    InitMe();
              
                    colActiveForeColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.FrClrActive);
                    colActiveAckForeColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.FrClrActiveAck);
                    colInActiveForeColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.FrClrInactive);
                    colAckInActiveForeColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.FrClrInactiveAck);
                    
                    colActiveBackColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.BkClrActive);
                    colActiveAckBackColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.BkClrActiveAck);
                    colInActiveBackColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.BkClrInactive);
                    colAckInActiveBackColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.BkClrInactiveAck);

                    SetAcknowledgeImage(picActiveSymbol, _alarmClass.IconActive, null);
                    SetAcknowledgeImage(picActiveAckSymbol, _alarmClass.IconActiveAck, null);
                    SetAcknowledgeImage(picInActiveSymbol, _alarmClass.IconInactive, null);
                    SetAcknowledgeImage(picAckInActiveSymbol, _alarmClass.IconInactiveAck, null);

                    txtActiveText.Value = CGlobal.GetStringValue(_alarmClass.TextActive);
                    txtActiveAckText.Value = CGlobal.GetStringValue(_alarmClass.TextActiveAck);
                    txtAckInActiveText.Value = CGlobal.GetStringValue(_alarmClass.TextInActiveAck);
                    txtInActiveText.Value = CGlobal.GetStringValue(_alarmClass.TextInActive);
               
                    CreateGridRefreshEvents();
                }
            }
        }
      #endregion
        public void SaveData()
        {
            if (_alarmClass != null)
            {
               _alarmClass.ApplyChanges();
            }
        }

      #region Selection
        private void InitTagProperties()
        {
            btnActiveSymbol.Tag = picActiveSymbol;
            btnActiveDeleteSymbol.Tag = picActiveSymbol;

            btnActiveAckSymbol.Tag = picActiveAckSymbol;
            btnActiveAckDeleteSymbol.Tag = picActiveAckSymbol;

            btnInActiveSymbol.Tag = picInActiveSymbol;
            btnInActiveDeleteSymbol.Tag = picInActiveSymbol;

            btnAckInActiveSymbol.Tag = picAckInActiveSymbol;
            btnAckInActiveDeleteSymbol.Tag = picAckInActiveSymbol;
        }

        private void InitMe()
        {
         }

      #endregion

      #region Selection
        private void SetAcknowledgeImage(PictureBox pic, byte[] byteArray, string defaultimagename)
        {
            if (pic != null)
            {
                pic.Image = CEditDialogs.GetSpecialImageFromByteArray(byteArray);
            }
        }

        private void SelectSymbol(object sender, System.EventArgs e)
        {
            byte[] byteArray = CEditDialogs.ShowSpecialByteArrayDialog();
            if (byteArray != null)
            {
                Button btn = (Button)sender;
                if (btn != null & btn.Tag != null)
                {
                    PictureBox pic = (PictureBox)btn.Tag;
                    pic.Image = CEditDialogs.GetSpecialImageFromByteArray(byteArray);
                    SymbolHasChanged(pic, byteArray);
                }
            }
        }

        private void DeleteSymbol(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null & btn.Tag != null)
            {
                PictureBox pic = (PictureBox)btn.Tag;
                pic.Image = null;
                pic.Tag = null;
                SymbolHasChanged(pic, null);
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }
      #endregion
      #region Grid_RefreshEvents
        private void CreateGridRefreshEvents()
        {
            ///////////
            // Colors
            colAckInActiveBackColor.ColorChanged += ColorHasChanged;
            colAckInActiveForeColor.ColorChanged += ColorHasChanged;

            colActiveAckBackColor.ColorChanged += ColorHasChanged;
            colActiveAckForeColor.ColorChanged += ColorHasChanged;

            colActiveBackColor.ColorChanged += ColorHasChanged;
            colActiveForeColor.ColorChanged += ColorHasChanged;

            colInActiveBackColor.ColorChanged += ColorHasChanged;
            colInActiveForeColor.ColorChanged += ColorHasChanged;
            //////////
            // Texts
            txtAckInActiveText.ValueChanged += TextBoxChanged;
            txtActiveAckText.ValueChanged += TextBoxChanged;
            txtActiveText.ValueChanged += TextBoxChanged;
            txtInActiveText.ValueChanged += TextBoxChanged;

            txtActiveText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
            txtActiveAckText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
            txtInActiveText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
            txtAckInActiveText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
        }

        private void DeleteGridRefreshEvents()
        {
            ///////////
            // Colors
            colAckInActiveBackColor.ColorChanged -= ColorHasChanged;
            colAckInActiveForeColor.ColorChanged -= ColorHasChanged;

            colActiveAckBackColor.ColorChanged -= ColorHasChanged;
            colActiveAckForeColor.ColorChanged -= ColorHasChanged;

            colActiveBackColor.ColorChanged -= ColorHasChanged;
            colActiveForeColor.ColorChanged -= ColorHasChanged;

            colInActiveBackColor.ColorChanged -= ColorHasChanged;
            colInActiveForeColor.ColorChanged -= ColorHasChanged;
            //////////
            // Texts
            txtAckInActiveText.ValueChanged -= TextBoxChanged;
            txtActiveAckText.ValueChanged -= TextBoxChanged;
            txtActiveText.ValueChanged -= TextBoxChanged;
            txtInActiveText.ValueChanged -= TextBoxChanged;

            txtActiveText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
            txtActiveAckText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
            txtInActiveText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
            txtAckInActiveText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
        }
        #endregion

        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl c = sender as MelveLor.Development.EditControl.EditControl;
            if (c != null)
            {
                if (c == txtAckInActiveText)
                {
                    _alarmClass.TextInActiveAck = (string)txtAckInActiveText.Value;
                }
                else if (c == txtActiveAckText)
                {
                    _alarmClass.TextActiveAck = (string)txtActiveAckText.Value;
                }
                else if (c == txtActiveText)
                {
                    _alarmClass.TextActive = (string)txtActiveText.Value;
                }
                else if (c == txtInActiveText)
                {
                    _alarmClass.TextInActive = (string)txtInActiveText.Value;
                }
            }
        }

        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
           Global.GoToText(e, _alarmClass, _alarmClass.Name, _alarmClass.Text, _alarmClass.ParamNames);
        }


      #region Color_Grid_Events
        private void ColorHasChanged(object sender, EventArgs e)
        {
            ColorPicker cl;
            cl = (ColorPicker)sender;
            if (cl == colActiveForeColor)
            {
                _alarmClass.FrClrActive = System.Drawing.ColorTranslator.ToWin32(colActiveForeColor.Value);
            }
            if (cl == colActiveAckForeColor)
            {
                _alarmClass.FrClrActiveAck = System.Drawing.ColorTranslator.ToWin32(colActiveAckForeColor.Value);
            }
            if (cl == colInActiveForeColor)
            {
                _alarmClass.FrClrInactive = System.Drawing.ColorTranslator.ToWin32(colInActiveForeColor.Value);
            }
            if (cl == colAckInActiveForeColor)
            {
                _alarmClass.FrClrInactiveAck = System.Drawing.ColorTranslator.ToWin32(colAckInActiveForeColor.Value);
            }

            if (cl == colActiveBackColor)
            {
                _alarmClass.BkClrActive = System.Drawing.ColorTranslator.ToWin32(colActiveBackColor.Value);
            }
            if (cl == colActiveAckBackColor)
            {
                _alarmClass.BkClrActiveAck = System.Drawing.ColorTranslator.ToWin32(colActiveAckBackColor.Value);
            }
            if (cl == colInActiveBackColor)
            {
                _alarmClass.BkClrInactive = System.Drawing.ColorTranslator.ToWin32(colInActiveBackColor.Value);
            }
            if (cl == colAckInActiveBackColor)
            {
                _alarmClass.BkClrInactiveAck = System.Drawing.ColorTranslator.ToWin32(colAckInActiveBackColor.Value);
            }

        }
        #endregion

        private void SymbolHasChanged(PictureBox picturebox, byte[] byteArray)
        {
            if (picturebox == picAckInActiveSymbol)
            {
                _alarmClass.IconInactiveAck = byteArray;
            }
            else if (picturebox == picActiveAckSymbol)
            {
                _alarmClass.IconActiveAck = byteArray;
            }
            else if (picturebox == picActiveSymbol)
            {
                _alarmClass.IconActive = byteArray;
            }
            else if (picturebox == picInActiveSymbol)
            {
                _alarmClass.IconInactive = byteArray;
            }
        }

    }
}
#pragma warning restore 1591
