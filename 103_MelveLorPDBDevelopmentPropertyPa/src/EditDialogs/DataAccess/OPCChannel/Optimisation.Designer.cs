using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
  partial class Optimisation
  {
    // Erforderliche Designervariable.
    private System.ComponentModel.IContainer components = null;
    
    private CheckBox chkDontReadInitValuesSynchron;
    private CheckBox chkUnicodeStrings;
    private CheckBox chkDontUseShutdownInterface;
    private CheckBox chkActivateItemStatic;
    private CheckBox chkReadDirectFromHardware;
    private CheckBox chkReReadByConflict;
    private CheckBox chkUseCallbackInterfaceVersion1_0;
    private CheckBox chkStartSuspended;

    private void InitializeComponent()
    {
      this.chkDontReadInitValuesSynchron = new System.Windows.Forms.CheckBox();
      this.chkUnicodeStrings = new System.Windows.Forms.CheckBox();
      this.chkDontUseShutdownInterface = new System.Windows.Forms.CheckBox();
      this.chkActivateItemStatic = new System.Windows.Forms.CheckBox();
      this.chkReadDirectFromHardware = new System.Windows.Forms.CheckBox();
      this.chkReReadByConflict = new System.Windows.Forms.CheckBox();
      this.chkUseCallbackInterfaceVersion1_0 = new System.Windows.Forms.CheckBox();
      this.chkStartSuspended = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // chkDontReadInitValuesSynchron
      // 
      this.chkDontReadInitValuesSynchron.AutoSize = true;
      this.chkDontReadInitValuesSynchron.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkDontReadInitValuesSynchron.Location = new System.Drawing.Point(0, 36);
      this.chkDontReadInitValuesSynchron.Name = "chkDontReadInitValuesSynchron";
      this.chkDontReadInitValuesSynchron.Size = new System.Drawing.Size(194, 17);
      this.chkDontReadInitValuesSynchron.TabIndex = 2;
      this.chkDontReadInitValuesSynchron.Text = "_Startwerte synchron nicht einlesen";
      this.chkDontReadInitValuesSynchron.UseVisualStyleBackColor = true;
      // 
      // chkUnicodeStrings
      // 
      this.chkUnicodeStrings.AutoSize = true;
      this.chkUnicodeStrings.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkUnicodeStrings.Location = new System.Drawing.Point(0, 90);
      this.chkUnicodeStrings.Name = "chkUnicodeStrings";
      this.chkUnicodeStrings.Size = new System.Drawing.Size(184, 17);
      this.chkUnicodeStrings.TabIndex = 5;
      this.chkUnicodeStrings.Text = "_OPC-Server hat Unicode-Strings";
      this.chkUnicodeStrings.UseVisualStyleBackColor = true;
      // 
      // chkDontUseShutdownInterface
      // 
      this.chkDontUseShutdownInterface.AutoSize = true;
      this.chkDontUseShutdownInterface.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkDontUseShutdownInterface.Location = new System.Drawing.Point(0, 72);
      this.chkDontUseShutdownInterface.Name = "chkDontUseShutdownInterface";
      this.chkDontUseShutdownInterface.Size = new System.Drawing.Size(225, 17);
      this.chkDontUseShutdownInterface.TabIndex = 4;
      this.chkDontUseShutdownInterface.Text = "_OPC-Shutdown-interface nicht verbinden";
      this.chkDontUseShutdownInterface.UseVisualStyleBackColor = true;
      // 
      // chkActivateItemStatic
      // 
      this.chkActivateItemStatic.AutoSize = true;
      this.chkActivateItemStatic.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkActivateItemStatic.Location = new System.Drawing.Point(0, 18);
      this.chkActivateItemStatic.Name = "chkActivateItemStatic";
      this.chkActivateItemStatic.Size = new System.Drawing.Size(140, 17);
      this.chkActivateItemStatic.TabIndex = 1;
      this.chkActivateItemStatic.Text = "_Item statisch aktivieren";
      this.chkActivateItemStatic.UseVisualStyleBackColor = true;
      // 
      // chkReadDirectFromHardware
      // 
      this.chkReadDirectFromHardware.AutoSize = true;
      this.chkReadDirectFromHardware.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkReadDirectFromHardware.Location = new System.Drawing.Point(0, 0);
      this.chkReadDirectFromHardware.Name = "chkReadDirectFromHardware";
      this.chkReadDirectFromHardware.Size = new System.Drawing.Size(205, 17);
      this.chkReadDirectFromHardware.TabIndex = 0;
      this.chkReadDirectFromHardware.Text = "_Daten direkt aus der Hardware lesen";
      this.chkReadDirectFromHardware.UseVisualStyleBackColor = true;
      // 
      // chkReReadByConflict
      // 
      this.chkReReadByConflict.AutoSize = true;
      this.chkReReadByConflict.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkReReadByConflict.Location = new System.Drawing.Point(0, 108);
      this.chkReReadByConflict.Name = "chkReReadByConflict";
      this.chkReReadByConflict.Size = new System.Drawing.Size(245, 17);
      this.chkReReadByConflict.TabIndex = 6;
      this.chkReReadByConflict.Text = "_Lesen wiederholen bei Schreib-/ Lesekonflikt";
      this.chkReReadByConflict.UseVisualStyleBackColor = true;
      // 
      // chkUseCallbackInterfaceVersion1_0
      // 
      this.chkUseCallbackInterfaceVersion1_0.AutoSize = true;
      this.chkUseCallbackInterfaceVersion1_0.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkUseCallbackInterfaceVersion1_0.Location = new System.Drawing.Point(0, 54);
      this.chkUseCallbackInterfaceVersion1_0.Name = "chkUseCallbackInterfaceVersion1_0";
      this.chkUseCallbackInterfaceVersion1_0.Size = new System.Drawing.Size(239, 17);
      this.chkUseCallbackInterfaceVersion1_0.TabIndex = 3;
      this.chkUseCallbackInterfaceVersion1_0.Text = "_nur Data-CallBack-Interface nicht verbinden";
      this.chkUseCallbackInterfaceVersion1_0.UseVisualStyleBackColor = true;
      // 
      // chkStartSuspended
      // 
      this.chkStartSuspended.AutoSize = true;
      this.chkStartSuspended.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkStartSuspended.Location = new System.Drawing.Point(0, 126);
      this.chkStartSuspended.Name = "chkStartSuspended";
      this.chkStartSuspended.Size = new System.Drawing.Size(146, 17);
      this.chkStartSuspended.TabIndex = 7;
      this.chkStartSuspended.Text = "_Kanal deaktiviert starten";
      this.chkStartSuspended.UseVisualStyleBackColor = true;
      // 
      // Optimisation
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.chkStartSuspended);
      this.Controls.Add(this.chkDontReadInitValuesSynchron);
      this.Controls.Add(this.chkUnicodeStrings);
      this.Controls.Add(this.chkDontUseShutdownInterface);
      this.Controls.Add(this.chkActivateItemStatic);
      this.Controls.Add(this.chkReadDirectFromHardware);
      this.Controls.Add(this.chkReReadByConflict);
      this.Controls.Add(this.chkUseCallbackInterfaceVersion1_0);
      this.MaximumSize = new System.Drawing.Size(610, 210);
      this.Name = "Optimisation";
      this.Size = new System.Drawing.Size(610, 210);
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
