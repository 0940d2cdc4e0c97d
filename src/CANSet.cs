/*
 * Opens the CAN adapter on one press of its button and closes it on the next, with
 * botton_CANOpen_Flag telling which press comes next; Program.Start creates the single instance
 * kept in canSet, which the main window shows and the tests press.
 */
using System;
using System.Windows.Forms;
using CAN_Info;

namespace BMS_NOVA
{
    /// <summary>
    /// Opens and closes the USB CAN adapter: device 0, channel 0, 250 kbit/s.
    /// </summary>
    public partial class CANSet : Form
    {
        public static CANSet canSet;
        public static int botton_CANOpen_Flag = 0;   //0:设备关闭 1:设备打开
        public uint DeviceType = 21;

        public CANSet()
        {
            InitializeComponent();
        }

        internal void button_CANOpen_Click(object sender, EventArgs e)
        {
            if (botton_CANOpen_Flag == 0)
            {
                // The type is read only when opening and then kept, so closing uses the type the
                // device was opened with even if the box has changed since.
                DeviceType = (uint)numericUpDown_DeviceType.Value;
                VCI_INIT_CONFIG config = new VCI_INIT_CONFIG();
                config.AccMask = 0xFFFFFFFF;
                config.Filter = 1;
                config.Timing0 = 0x01;   //250kbps
                config.Timing1 = 0x1C;
                config.Mode = 0;
                // The || chain stops at the first call not returning 1, so a failed open skips
                // init and start and leaves the flag at 0.
                if (USB_CAN.VCI_OpenDevice(DeviceType, 0, 0) != 1 || USB_CAN.VCI_InitCAN(DeviceType, 0, 0, ref config) != 1
                    || USB_CAN.VCI_StartCAN(DeviceType, 0, 0) != 1)
                {
                    MessageBox.Show("Open CAN device failed.");
                    return;
                }
                botton_CANOpen_Flag = 1;
                button_CANOpen.Text = "Close";
            }
            else
            {
                USB_CAN.VCI_CloseDevice(DeviceType, 0);
                botton_CANOpen_Flag = 0;
                button_CANOpen.Text = "Open";
            }
        }
    }
}
