namespace DSExporter.Forms
{
    partial class UcSelectImageType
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSelectImageType));
            this.rbJpeg = new System.Windows.Forms.RadioButton();
            this.rbJpeg2000 = new System.Windows.Forms.RadioButton();
            this.rbSvs = new System.Windows.Forms.RadioButton();
            this.rbTiff = new System.Windows.Forms.RadioButton();
            this.chkAllTier = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // rbJpeg
            // 
            resources.ApplyResources(this.rbJpeg, "rbJpeg");
            this.rbJpeg.Checked = true;
            this.rbJpeg.Name = "rbJpeg";
            this.rbJpeg.TabStop = true;
            this.rbJpeg.UseVisualStyleBackColor = true;
            // 
            // rbJpeg2000
            // 
            resources.ApplyResources(this.rbJpeg2000, "rbJpeg2000");
            this.rbJpeg2000.Name = "rbJpeg2000";
            this.rbJpeg2000.UseVisualStyleBackColor = true;
            // 
            // rbSvs
            // 
            resources.ApplyResources(this.rbSvs, "rbSvs");
            this.rbSvs.Name = "rbSvs";
            this.rbSvs.UseVisualStyleBackColor = true;
            // 
            // rbTiff
            // 
            resources.ApplyResources(this.rbTiff, "rbTiff");
            this.rbTiff.Name = "rbTiff";
            this.rbTiff.UseVisualStyleBackColor = true;
            // 
            // chkAllTier
            // 
            resources.ApplyResources(this.chkAllTier, "chkAllTier");
            this.chkAllTier.Name = "chkAllTier";
            this.chkAllTier.UseVisualStyleBackColor = true;
            // 
            // UcSelectImageType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkAllTier);
            this.Controls.Add(this.rbTiff);
            this.Controls.Add(this.rbSvs);
            this.Controls.Add(this.rbJpeg2000);
            this.Controls.Add(this.rbJpeg);
            this.Name = "UcSelectImageType";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbJpeg;
        private System.Windows.Forms.RadioButton rbJpeg2000;
        private System.Windows.Forms.RadioButton rbSvs;
        private System.Windows.Forms.RadioButton rbTiff;
        private System.Windows.Forms.CheckBox chkAllTier;
    }
}
