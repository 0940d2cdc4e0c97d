using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CAN_Info
{
    /// <summary>
    /// One CAN frame as the program keeps it in the transmit and receive rings.
    /// </summary>
    public class CAN_Struct
    {
        public uint CAN_Id;
        public byte CAN_IDE;   //0:标准帧 1:扩展帧
        public byte CAN_DLC;
        public byte[] CAN_Data = new byte[8];
    }

    /// <summary>
    /// A 200-slot ring of frames: nPos is the head, nLen the number of frames waiting.
    /// </summary>
    public class CAN_Msg_Struct
    {
        public CAN_Struct[] CAN_Buff = new CAN_Struct[200];
        public int nPos;
        public int nLen;
        public int UsedFlag;

        public CAN_Msg_Struct()
        {
            for (int i = 0; i < 200; i++)
            {
                CAN_Buff[i] = new CAN_Struct();
            }
        }
    }

    /// <summary>
    /// The adapter driver's frame.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct VCI_CAN_OBJ
    {
        public uint ID;
        public uint TimeStamp;
        public byte TimeFlag;
        public byte SendType;
        public byte RemoteFlag;  //是否是远程帧
        public byte ExternFlag;  //是否是扩展帧
        public byte DataLen;
        public fixed byte Data[8];
        public fixed byte Reserved[3];
    }

    /// <summary>
    /// The adapter driver's channel settings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VCI_INIT_CONFIG
    {
        public uint AccCode;
        public uint AccMask;
        public uint Reserved;
        public byte Filter;
        public byte Timing0;
        public byte Timing1;
        public byte Mode;
    }

    /// <summary>
    /// The adapter driver's calls. Each returns 1 for success; the receive calls return frame counts.
    /// </summary>
    public static class USB_CAN
    {
        [DllImport("ControlCAN.dll")]
        public static extern uint VCI_OpenDevice(uint DeviceType, uint DeviceInd, uint Reserved);
        [DllImport("ControlCAN.dll")]
        public static extern uint VCI_CloseDevice(uint DeviceType, uint DeviceInd);
        [DllImport("ControlCAN.dll")]
        public static extern uint VCI_InitCAN(uint DeviceType, uint DeviceInd, uint CANInd, ref VCI_INIT_CONFIG pInitConfig);
        [DllImport("ControlCAN.dll")]
        public static extern uint VCI_StartCAN(uint DeviceType, uint DeviceInd, uint CANInd);
        [DllImport("ControlCAN.dll")]
        public static extern uint VCI_Transmit(uint DeviceType, uint DeviceInd, uint CANInd, ref VCI_CAN_OBJ pSend, uint Len);
        [DllImport("ControlCAN.dll")]
        public static extern uint VCI_GetReceiveNum(uint DeviceType, uint DeviceInd, uint CANInd);
        [DllImport("ControlCAN.dll")]
        public static extern uint VCI_Receive(uint DeviceType, uint DeviceInd, uint CANInd, IntPtr pReceive, uint Len, int WaitTime);
    }

    public class Struct_Basic
    {
    }

    /// <summary>
    /// One module's 16 cell voltages and 6 temperatures.
    /// </summary>
    public class Struct_Detail
    {
        public UInt16[] Vol = new UInt16[16];
        public UInt16[] Temp = new UInt16[6];
    }

    /// <summary>
    /// The state of a firmware update: the image file's name and stream, the state number, the
    /// module number, the frames sent, the percent done and the handshake frames sent.
    /// </summary>
    public class UpData_Strcut
    {
        public string file;
        public FileStream File;
        public int UpDataStatus;
        public int DeviceSelect;
        public Int64 FrameNum;
        public int Precent;
        public int startones;
    }
}
