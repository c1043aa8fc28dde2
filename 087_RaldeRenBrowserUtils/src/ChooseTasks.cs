/*
 * Shows a dialog listing the given task names as checkable, initially unchecked tree nodes.
 * Pressing OK replaces the contents of the shared BrowserHelper.Tasks list with the text of each
 * checked node, then disposes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using MelveLor.Development;

namespace RaldeRen.Browser.Utils
{
    public class ChooseTasks : Form
    {
        private IContainer components;
        private TreeView tvwTasks;
        private Button btnOK;

        public ChooseTasks(List<string> tasks)
        {
            InitializeComponent();
            foreach(string task in tasks){
                TreeNode node = new TreeNode(task);
                node.Checked = false;
                tvwTasks.Nodes.Add(node);
            }
            tvwTasks.CheckBoxes = true;
            CText.LoadTexts(Assembly.GetExecutingAssembly(), "SybeRen.Browser.Utils.Resources.Texts", this);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Clearing first means that an OK with nothing checked leaves the shared list empty,
            // not holding an earlier selection.
            BrowserHelper.Tasks.Clear();
            // Only top-level nodes are read, which covers everything, since the constructor adds
            // no child nodes.
            foreach(TreeNode node in tvwTasks.Nodes){
                if(node.Checked){
                    BrowserHelper.Tasks.Add(node.Text);
                }
            }
            // Disposing the form closes it.
            this.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tvwTasks = new TreeView();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // tvwTasks
            // 
            this.tvwTasks.Location = new Point(12, 12);
            this.tvwTasks.Name = "tvwTasks";
            this.tvwTasks.Size = new Size(315, 366);
            this.tvwTasks.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(252, 384);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // ChooseTasks
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(339, 419);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tvwTasks);
            this.Name = "ChooseTasks";
            this.Text = "_Please choose tasks to split!";
            this.ResumeLayout(false);
        }
    }
}
