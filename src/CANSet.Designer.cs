namespace BMS_NOVA
{
    partial class CANSet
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
            this.label_DeviceType = new System.Windows.Forms.Label();
            this.numericUpDown_DeviceType = new System.Windows.Forms.NumericUpDown();
            this.button_CANOpen = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DeviceType)).BeginInit();
            this.SuspendLayout();
            // 
            // label_DeviceType
            // 
            this.label_DeviceType.AutoSize = true;
            this.label_DeviceType.Location = new System.Drawing.Point(12, 16);
            this.label_DeviceType.Name = "label_DeviceType";
            this.label_DeviceType.Size = new System.Drawing.Size(71, 12);
            this.label_DeviceType.Text = "Device type";
            // 
            // numericUpDown_DeviceType
            // 
            this.numericUpDown_DeviceType.Location = new System.Drawing.Point(100, 12);
            this.numericUpDown_DeviceType.Name = "numericUpDown_DeviceType";
            this.numericUpDown_DeviceType.Size = new System.Drawing.Size(80, 21);
            this.numericUpDown_DeviceType.Value = new decimal(new int[] { 21, 0, 0, 0 });
            // 
            // button_CANOpen
            // 
            this.button_CANOpen.Location = new System.Drawing.Point(100, 48);
            this.button_CANOpen.Name = "button_CANOpen";
            this.button_CANOpen.Size = new System.Drawing.Size(80, 25);
            this.button_CANOpen.Text = "Open";
            this.button_CANOpen.UseVisualStyleBackColor = true;
            this.button_CANOpen.Click += new System.EventHandler(this.button_CANOpen_Click);
            // 
            // CANSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 90);
            this.Controls.Add(this.label_DeviceType);
            this.Controls.Add(this.numericUpDown_DeviceType);
            this.Controls.Add(this.button_CANOpen);
            this.Name = "CANSet";
            this.Text = "CAN";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DeviceType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_DeviceType;
        private System.Windows.Forms.NumericUpDown numericUpDown_DeviceType;
        private System.Windows.Forms.Button button_CANOpen;
    }
}
