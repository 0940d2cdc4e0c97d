namespace BMS_NOVA
{
    partial class MainForm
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
            this.button_CAN = new System.Windows.Forms.Button();
            this.checkBox_Record = new System.Windows.Forms.CheckBox();
            this.button_UpData = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_CAN
            // 
            this.button_CAN.Location = new System.Drawing.Point(12, 12);
            this.button_CAN.Name = "button_CAN";
            this.button_CAN.Size = new System.Drawing.Size(80, 25);
            this.button_CAN.Text = "CAN";
            this.button_CAN.UseVisualStyleBackColor = true;
            this.button_CAN.Click += new System.EventHandler(this.button_CAN_Click);
            // 
            // checkBox_Record
            // 
            this.checkBox_Record.AutoSize = true;
            this.checkBox_Record.Location = new System.Drawing.Point(110, 16);
            this.checkBox_Record.Name = "checkBox_Record";
            this.checkBox_Record.Size = new System.Drawing.Size(60, 16);
            this.checkBox_Record.Text = "Record";
            this.checkBox_Record.UseVisualStyleBackColor = true;
            this.checkBox_Record.CheckedChanged += new System.EventHandler(this.checkBox_Record_CheckedChanged);
            // 
            // button_UpData
            // 
            this.button_UpData.Location = new System.Drawing.Point(190, 12);
            this.button_UpData.Name = "button_UpData";
            this.button_UpData.Size = new System.Drawing.Size(80, 25);
            this.button_UpData.Text = "Update";
            this.button_UpData.UseVisualStyleBackColor = true;
            this.button_UpData.Click += new System.EventHandler(this.button_UpData_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 50);
            this.Controls.Add(this.button_CAN);
            this.Controls.Add(this.checkBox_Record);
            this.Controls.Add(this.button_UpData);
            this.Name = "MainForm";
            this.Text = "BMS NOVA";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_CAN;
        private System.Windows.Forms.CheckBox checkBox_Record;
        private System.Windows.Forms.Button button_UpData;
    }
}
