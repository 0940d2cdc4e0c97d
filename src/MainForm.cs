/*
 * Main window: its buttons show the one CAN window and open a new update window, and its check box
 * turns recording on or off for the save task.
 */
using System;
using System.Windows.Forms;

namespace BMS_NOVA
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        private void button_CAN_Click(object sender, EventArgs e)
        {
            CANSet.canSet.ShowDialog();
        }

        private void checkBox_Record_CheckedChanged(object sender, EventArgs e)
        {
            Process_Save_file_Task.SaveUseing = checkBox_Record.Checked ? 1 : 0;
        }

        private void button_UpData_Click(object sender, EventArgs e)
        {
            new BMS_NOVA_Updata().Show();
        }
    }
}
