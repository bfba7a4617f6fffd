namespace DSExporter.Forms
{
    partial class UcSelectTaskType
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSelectTaskType));
            this.rbSaveToDisk = new System.Windows.Forms.RadioButton();
            this.rbUploadToFtp = new System.Windows.Forms.RadioButton();
            this.rbSendByMail = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rbSaveToDisk
            // 
            resources.ApplyResources(this.rbSaveToDisk, "rbSaveToDisk");
            this.rbSaveToDisk.Checked = true;
            this.rbSaveToDisk.Name = "rbSaveToDisk";
            this.rbSaveToDisk.TabStop = true;
            this.rbSaveToDisk.UseVisualStyleBackColor = true;
            // 
            // rbUploadToFtp
            // 
            resources.ApplyResources(this.rbUploadToFtp, "rbUploadToFtp");
            this.rbUploadToFtp.Name = "rbUploadToFtp";
            this.rbUploadToFtp.UseVisualStyleBackColor = true;
            // 
            // rbSendByMail
            // 
            resources.ApplyResources(this.rbSendByMail, "rbSendByMail");
            this.rbSendByMail.Name = "rbSendByMail";
            this.rbSendByMail.UseVisualStyleBackColor = true;
            // 
            // UcSelectTaskType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbSendByMail);
            this.Controls.Add(this.rbUploadToFtp);
            this.Controls.Add(this.rbSaveToDisk);
            this.Name = "UcSelectTaskType";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbSaveToDisk;
        private System.Windows.Forms.RadioButton rbUploadToFtp;
        private System.Windows.Forms.RadioButton rbSendByMail;
    }
}
