namespace DSExporter.Forms
{
    partial class UcExportingToNewSlide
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcExportingToNewSlide));
            this.label1 = new System.Windows.Forms.Label();
            this.lblExportingName = new System.Windows.Forms.Label();
            this.lblTotalProgress = new System.Windows.Forms.Label();
            this.pbTotal = new System.Windows.Forms.ProgressBar();
            this.bgwExportSlide = new System.ComponentModel.BackgroundWorker();
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblExportingName
            // 
            this.lblExportingName.AccessibleDescription = null;
            this.lblExportingName.AccessibleName = null;
            resources.ApplyResources(this.lblExportingName, "lblExportingName");
            this.lblExportingName.Name = "lblExportingName";
            // 
            // lblTotalProgress
            // 
            this.lblTotalProgress.AccessibleDescription = null;
            this.lblTotalProgress.AccessibleName = null;
            resources.ApplyResources(this.lblTotalProgress, "lblTotalProgress");
            this.lblTotalProgress.Name = "lblTotalProgress";
            // 
            // pbTotal
            // 
            this.pbTotal.AccessibleDescription = null;
            this.pbTotal.AccessibleName = null;
            resources.ApplyResources(this.pbTotal, "pbTotal");
            this.pbTotal.BackgroundImage = null;
            this.pbTotal.Font = null;
            this.pbTotal.Name = "pbTotal";
            // 
            // bgwExportSlide
            // 
            this.bgwExportSlide.WorkerSupportsCancellation = true;
            this.bgwExportSlide.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwExportSlide_DoWork);
            this.bgwExportSlide.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwExportSlide_RunWorkerCompleted);
            // 
            // progressTimer
            // 
            this.progressTimer.Enabled = true;
            this.progressTimer.Interval = 1000;
            this.progressTimer.Tick += new System.EventHandler(this.progressTimer_Tick);
            // 
            // UcExportingToNewSlide
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblExportingName);
            this.Controls.Add(this.lblTotalProgress);
            this.Controls.Add(this.pbTotal);
            this.Font = null;
            this.Name = "UcExportingToNewSlide";
            this.Load += new System.EventHandler(this.UcExportingToNewSlide_Load);
            this.Controls.SetChildIndex(this.pbTotal, 0);
            this.Controls.SetChildIndex(this.lblTotalProgress, 0);
            this.Controls.SetChildIndex(this.lblExportingName, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblExportingName;
        private System.Windows.Forms.Label lblTotalProgress;
        private System.Windows.Forms.ProgressBar pbTotal;
        private System.ComponentModel.BackgroundWorker bgwExportSlide;
        private System.Windows.Forms.Timer progressTimer;
    }
}
