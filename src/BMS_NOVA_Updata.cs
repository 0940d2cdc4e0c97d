using System;
using System.Windows.Forms;

namespace BMS_NOVA
{
    /// <summary>
    /// Updates one module's firmware from an image file picked by the user.
    /// </summary>
    public partial class BMS_NOVA_Updata : Form
    {
        public static BMS_NOVA_Updata bms_nova_updata;

        public BMS_NOVA_Updata()
        {
            InitializeComponent();
            bms_nova_updata = this;
        }

        private void button_UpData_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                UpData(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Stops Process_Data_Task, which reads the same receive ring, and starts the update of the
        /// module in the module-number box with the image file.
        /// </summary>
        internal void UpData(string file)
        {
            Process_Data_Task.t.Abort();
            Process_UpData_Task.updata_struct.file = file;
            Process_UpData_Task.updata_struct.DeviceSelect = (int)numericUpDown_Device.Value;
            Process_UpData_Task.updata_struct.UpDataStatus = 1;
            new Process_UpData_Task();
            new Process_UpDataDisplay_Task();
        }
    }
}
