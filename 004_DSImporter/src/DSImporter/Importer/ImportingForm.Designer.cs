namespace DSImporter
{
    partial class ImportingForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportingForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblCurrentFileName = new System.Windows.Forms.Label();
            this.lblCurrentFileProgress = new System.Windows.Forms.Label();
            this.pbCurrentFile = new System.Windows.Forms.ProgressBar();
            this.lblTotalProgressPercentage = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pbTotalProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblCurrentFileName
            // 
            resources.ApplyResources(this.lblCurrentFileName, "lblCurrentFileName");
            this.lblCurrentFileName.Name = "lblCurrentFileName";
            // 
            // lblCurrentFileProgress
            // 
            resources.ApplyResources(this.lblCurrentFileProgress, "lblCurrentFileProgress");
            this.lblCurrentFileProgress.Name = "lblCurrentFileProgress";
            // 
            // pbCurrentFile
            // 
            resources.ApplyResources(this.pbCurrentFile, "pbCurrentFile");
            this.pbCurrentFile.Name = "pbCurrentFile";
            // 
            // lblTotalProgressPercentage
            // 
            resources.ApplyResources(this.lblTotalProgressPercentage, "lblTotalProgressPercentage");
            this.lblTotalProgressPercentage.Name = "lblTotalProgressPercentage";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pbTotalProgress
            // 
            resources.ApplyResources(this.pbTotalProgress, "pbTotalProgress");
            this.pbTotalProgress.Name = "pbTotalProgress";
            // 
            // ImportingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblCurrentFileName);
            this.Controls.Add(this.lblCurrentFileProgress);
            this.Controls.Add(this.pbCurrentFile);
            this.Controls.Add(this.lblTotalProgressPercentage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pbTotalProgress);
            this.Name = "ImportingForm";
            this.ShowInTaskbar = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImportingForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblCurrentFileName;
        private System.Windows.Forms.Label lblCurrentFileProgress;
        private System.Windows.Forms.ProgressBar pbCurrentFile;
        private System.Windows.Forms.Label lblTotalProgressPercentage;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ProgressBar pbTotalProgress;
    }
}
