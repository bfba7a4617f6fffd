namespace DSImporter
{
    partial class AddSlideForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddSlideForm));
            this.pbAddSlides = new System.Windows.Forms.ProgressBar();
            this.lblImporting = new System.Windows.Forms.Label();
            this.lblSlideName = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.bgwAddSlide = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // pbAddSlides
            // 
            this.pbAddSlides.AccessibleDescription = null;
            this.pbAddSlides.AccessibleName = null;
            resources.ApplyResources(this.pbAddSlides, "pbAddSlides");
            this.pbAddSlides.BackgroundImage = null;
            this.pbAddSlides.Font = null;
            this.pbAddSlides.Name = "pbAddSlides";
            // 
            // lblImporting
            // 
            this.lblImporting.AccessibleDescription = null;
            this.lblImporting.AccessibleName = null;
            resources.ApplyResources(this.lblImporting, "lblImporting");
            this.lblImporting.Font = null;
            this.lblImporting.Name = "lblImporting";
            // 
            // lblSlideName
            // 
            this.lblSlideName.AccessibleDescription = null;
            this.lblSlideName.AccessibleName = null;
            resources.ApplyResources(this.lblSlideName, "lblSlideName");
            this.lblSlideName.Font = null;
            this.lblSlideName.Name = "lblSlideName";
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // bgwAddSlide
            // 
            this.bgwAddSlide.WorkerReportsProgress = true;
            this.bgwAddSlide.WorkerSupportsCancellation = true;
            this.bgwAddSlide.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwAddSlide_DoWork);
            this.bgwAddSlide.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwAddSlide_RunWorkerCompleted);
            this.bgwAddSlide.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwAddSlide_ProgressChanged);
            // 
            // AddSlideForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblSlideName);
            this.Controls.Add(this.lblImporting);
            this.Controls.Add(this.pbAddSlides);
            this.Font = null;
            this.Name = "AddSlideForm";
            this.Load += new System.EventHandler(this.AddSlideForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ProgressBar pbAddSlides;
        private System.Windows.Forms.Label lblImporting;
        private System.Windows.Forms.Label lblSlideName;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.BackgroundWorker bgwAddSlide;
    }
}
