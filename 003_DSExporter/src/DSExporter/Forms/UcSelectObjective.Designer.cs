namespace DSExporter.Forms
{
    partial class UcSelectObjective
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSelectObjective));
            this.label1 = new System.Windows.Forms.Label();
            this.cbObjective = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSlideName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkAllTier = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbObjective
            // 
            this.cbObjective.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbObjective.FormattingEnabled = true;
            resources.ApplyResources(this.cbObjective, "cbObjective");
            this.cbObjective.Name = "cbObjective";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtSlideName
            // 
            resources.ApplyResources(this.txtSlideName, "txtSlideName");
            this.txtSlideName.Name = "txtSlideName";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtFolder
            // 
            resources.ApplyResources(this.txtFolder, "txtFolder");
            this.txtFolder.Name = "txtFolder";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkAllTier
            // 
            resources.ApplyResources(this.chkAllTier, "chkAllTier");
            this.chkAllTier.Name = "chkAllTier";
            this.chkAllTier.UseVisualStyleBackColor = true;
            // 
            // UcSelectObjective
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkAllTier);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtSlideName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbObjective);
            this.Controls.Add(this.label1);
            this.Name = "UcSelectObjective";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbObjective;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSlideName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtFolder;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.CheckBox chkAllTier;
    }
}
