namespace DSExporter.Forms
{
    partial class UcSelectExportFormat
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSelectExportFormat));
            this.rbExportToZip = new System.Windows.Forms.RadioButton();
            this.rbExportToImage = new System.Windows.Forms.RadioButton();
            this.rbExportRoi = new System.Windows.Forms.RadioButton();
            this.pbDSX = new System.Windows.Forms.PictureBox();
            this.pbDS = new System.Windows.Forms.PictureBox();
            this.rbExportNewSlide = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbDSX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDS)).BeginInit();
            this.SuspendLayout();
            // 
            // rbExportToZip
            // 
            resources.ApplyResources(this.rbExportToZip, "rbExportToZip");
            this.rbExportToZip.Checked = true;
            this.rbExportToZip.Name = "rbExportToZip";
            this.rbExportToZip.TabStop = true;
            this.rbExportToZip.UseVisualStyleBackColor = true;
            // 
            // rbExportToImage
            // 
            resources.ApplyResources(this.rbExportToImage, "rbExportToImage");
            this.rbExportToImage.Name = "rbExportToImage";
            this.rbExportToImage.UseVisualStyleBackColor = true;
            // 
            // rbExportRoi
            // 
            resources.ApplyResources(this.rbExportRoi, "rbExportRoi");
            this.rbExportRoi.Name = "rbExportRoi";
            this.rbExportRoi.UseVisualStyleBackColor = true;
            // 
            // pbDSX
            // 
            this.pbDSX.Image = global::DSExporter.Properties.Resources.Dsx;
            resources.ApplyResources(this.pbDSX, "pbDSX");
            this.pbDSX.Name = "pbDSX";
            this.pbDSX.TabStop = false;
            // 
            // pbDS
            // 
            this.pbDS.Image = global::DSExporter.Properties.Resources.Ds;
            resources.ApplyResources(this.pbDS, "pbDS");
            this.pbDS.Name = "pbDS";
            this.pbDS.TabStop = false;
            // 
            // rbExportNewSlide
            // 
            resources.ApplyResources(this.rbExportNewSlide, "rbExportNewSlide");
            this.rbExportNewSlide.Name = "rbExportNewSlide";
            this.rbExportNewSlide.UseVisualStyleBackColor = true;
            // 
            // UcSelectExportFormat
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbExportNewSlide);
            this.Controls.Add(this.pbDS);
            this.Controls.Add(this.pbDSX);
            this.Controls.Add(this.rbExportRoi);
            this.Controls.Add(this.rbExportToZip);
            this.Controls.Add(this.rbExportToImage);
            this.Name = "UcSelectExportFormat";
            this.Load += new System.EventHandler(this.UcSelectExportFormat_Load);
            this.Controls.SetChildIndex(this.rbExportToImage, 0);
            this.Controls.SetChildIndex(this.rbExportToZip, 0);
            this.Controls.SetChildIndex(this.rbExportRoi, 0);
            this.Controls.SetChildIndex(this.pbDSX, 0);
            this.Controls.SetChildIndex(this.pbDS, 0);
            this.Controls.SetChildIndex(this.rbExportNewSlide, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbDSX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbExportToZip;
        private System.Windows.Forms.RadioButton rbExportToImage;
        private System.Windows.Forms.RadioButton rbExportRoi;
        private System.Windows.Forms.PictureBox pbDSX;
        private System.Windows.Forms.PictureBox pbDS;
        private System.Windows.Forms.RadioButton rbExportNewSlide;
    }
}
