namespace BMS_NOVA
{
    partial class BMS_NOVA_Updata
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_Device = new System.Windows.Forms.Label();
            this.numericUpDown_Device = new System.Windows.Forms.NumericUpDown();
            this.button_UpData = new System.Windows.Forms.Button();
            this.progressBar_UpData = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Device)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Device
            // 
            this.label_Device.AutoSize = true;
            this.label_Device.Location = new System.Drawing.Point(12, 16);
            this.label_Device.Name = "label_Device";
            this.label_Device.Size = new System.Drawing.Size(41, 12);
            this.label_Device.Text = "Module";
            // 
            // numericUpDown_Device
            // 
            this.numericUpDown_Device.Location = new System.Drawing.Point(70, 12);
            this.numericUpDown_Device.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown_Device.Name = "numericUpDown_Device";
            this.numericUpDown_Device.Size = new System.Drawing.Size(80, 21);
            // 
            // button_UpData
            // 
            this.button_UpData.Location = new System.Drawing.Point(170, 10);
            this.button_UpData.Name = "button_UpData";
            this.button_UpData.Size = new System.Drawing.Size(80, 25);
            this.button_UpData.Text = "Update";
            this.button_UpData.UseVisualStyleBackColor = true;
            this.button_UpData.Click += new System.EventHandler(this.button_UpData_Click);
            // 
            // progressBar_UpData
            // 
            this.progressBar_UpData.Location = new System.Drawing.Point(12, 48);
            this.progressBar_UpData.Name = "progressBar_UpData";
            this.progressBar_UpData.Size = new System.Drawing.Size(238, 23);
            // 
            // BMS_NOVA_Updata
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 86);
            this.Controls.Add(this.label_Device);
            this.Controls.Add(this.numericUpDown_Device);
            this.Controls.Add(this.button_UpData);
            this.Controls.Add(this.progressBar_UpData);
            this.Name = "BMS_NOVA_Updata";
            this.Text = "Update";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Device)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_Device;
        internal System.Windows.Forms.NumericUpDown numericUpDown_Device;
        private System.Windows.Forms.Button button_UpData;
        internal System.Windows.Forms.ProgressBar progressBar_UpData;
    }
}
