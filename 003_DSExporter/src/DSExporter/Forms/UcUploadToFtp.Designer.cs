namespace DSExporter.Forms
{
    partial class UcUploadToFtp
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcUploadToFtp));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblCurrentFileName = new System.Windows.Forms.Label();
            this.lblCurrentFileProgress = new System.Windows.Forms.Label();
            this.pbCurrentFile = new System.Windows.Forms.ProgressBar();
            this.lblTotalProgressPercentage = new System.Windows.Forms.Label();
            this.pbTotalProgress = new System.Windows.Forms.ProgressBar();
            this.bgwUpload = new System.ComponentModel.BackgroundWorker();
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
            // pbTotalProgress
            // 
            resources.ApplyResources(this.pbTotalProgress, "pbTotalProgress");
            this.pbTotalProgress.Name = "pbTotalProgress";
            // 
            // bgwUpload
            // 
            this.bgwUpload.WorkerReportsProgress = true;
            this.bgwUpload.WorkerSupportsCancellation = true;
            this.bgwUpload.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwUpload_DoWork);
            this.bgwUpload.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwUpload_RunWorkerCompleted);
            this.bgwUpload.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwUpload_ProgressChanged);
            // 
            // UcUploadToFtp
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblCurrentFileName);
            this.Controls.Add(this.lblCurrentFileProgress);
            this.Controls.Add(this.pbCurrentFile);
            this.Controls.Add(this.lblTotalProgressPercentage);
            this.Controls.Add(this.pbTotalProgress);
            this.Name = "UcUploadToFtp";
            this.Load += new System.EventHandler(this.UcUploadToFtp_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblCurrentFileName;
        private System.Windows.Forms.Label lblCurrentFileProgress;
        private System.Windows.Forms.ProgressBar pbCurrentFile;
        private System.Windows.Forms.Label lblTotalProgressPercentage;
        private System.Windows.Forms.ProgressBar pbTotalProgress;
        private System.ComponentModel.BackgroundWorker bgwUpload;
    }
}
