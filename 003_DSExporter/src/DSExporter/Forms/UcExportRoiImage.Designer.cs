namespace DSExporter.Forms
{
    partial class UcExportRoiImage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcExportRoiImage));
            this.chkExportRoiImage = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkExportRoiImage
            // 
            this.chkExportRoiImage.AccessibleDescription = null;
            this.chkExportRoiImage.AccessibleName = null;
            resources.ApplyResources(this.chkExportRoiImage, "chkExportRoiImage");
            this.chkExportRoiImage.BackgroundImage = null;
            this.chkExportRoiImage.Name = "chkExportRoiImage";
            this.chkExportRoiImage.UseVisualStyleBackColor = true;
            // 
            // UcExportRoiImage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.chkExportRoiImage);
            this.Font = null;
            this.Name = "UcExportRoiImage";
            this.Controls.SetChildIndex(this.chkExportRoiImage, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkExportRoiImage;
    }
}
