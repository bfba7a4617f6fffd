namespace DSExporter.Forms
{
    partial class UcSelectImageQuality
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSelectImageQuality));
            this.label1 = new System.Windows.Forms.Label();
            this.tbQuality = new System.Windows.Forms.TrackBar();
            this.lblLow = new System.Windows.Forms.Label();
            this.lblHigh = new System.Windows.Forms.Label();
            this.lblQualityValue = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tbQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbQuality
            // 
            resources.ApplyResources(this.tbQuality, "tbQuality");
            this.tbQuality.LargeChange = 10;
            this.tbQuality.Maximum = 100;
            this.tbQuality.Minimum = 1;
            this.tbQuality.Name = "tbQuality";
            this.tbQuality.TickFrequency = 10;
            this.tbQuality.Value = 75;
            this.tbQuality.ValueChanged += new System.EventHandler(this.tbQuality_ValueChanged);
            // 
            // lblLow
            // 
            resources.ApplyResources(this.lblLow, "lblLow");
            this.lblLow.Name = "lblLow";
            // 
            // lblHigh
            // 
            resources.ApplyResources(this.lblHigh, "lblHigh");
            this.lblHigh.Name = "lblHigh";
            // 
            // lblQualityValue
            // 
            resources.ApplyResources(this.lblQualityValue, "lblQualityValue");
            this.lblQualityValue.Name = "lblQualityValue";
            // 
            // UcSelectImageQuality
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblQualityValue);
            this.Controls.Add(this.lblHigh);
            this.Controls.Add(this.lblLow);
            this.Controls.Add(this.tbQuality);
            this.Controls.Add(this.label1);
            this.Name = "UcSelectImageQuality";
            ((System.ComponentModel.ISupportInitialize)(this.tbQuality)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar tbQuality;
        private System.Windows.Forms.Label lblLow;
        private System.Windows.Forms.Label lblHigh;
        private System.Windows.Forms.Label lblQualityValue;
    }
}
