/*
 * Runs one background thread that moves CAN frames between the USB-CAN adapter and two shared
 * 200-slot rings on Process. SendCAN appends to the transmit ring at slot nPos+nLen, and RecCAN
 * takes the frame at nPos from the receive ring, each under a lock on that ring object. On each
 * pass the loop hands at most one queued frame to VCI_Transmit and then copies up to 50 received
 * frames from the adapter into the receive ring. While the loop works on a ring, that ring's
 * UsedFlag is set to 1.
 */
using System;
using System.Threading;
using CAN_Info;


namespace BMS_NOVA
{
  public class Process_CAN_Task
  {
    /// <summary>
    /// Each construction starts another loop and overwrites this field.
    /// </summary>
    public static Thread t;

    public Process_CAN_Task()
    {

      t = new Thread(new ThreadStart(Process_CAN));
      t.IsBackground = true;
      t.Start();
    }

    /// <summary>
    /// Writes into the first free slot: for example, nPos 198 and nLen 5 give slot 203 % 200 = 3.
    /// The transmit loop advances nPos once the frame has been sent.
    /// </summary>
    public static void SendCAN(CAN_Struct CAN_data)
    {
        lock (Process.CanTxMsg)
        {
            Process.CanTxMsg.CAN_Buff[(Process.CanTxMsg.nPos + Process.CanTxMsg.nLen) % 200] = CAN_data;
            Process.CanTxMsg.nLen++;       
        }
    }

    /// <summary>
    /// Returns the oldest frame and moves nPos one slot forward with wraparound, so 199 becomes 0.
    /// The callers in this document check nLen &gt; 0 first.
    /// </summary>
    public static CAN_Struct RecCAN()
    {
        CAN_Struct CAN_data;
        lock (Process.CanRxMsg)
        {
            CAN_data = Process.CanRxMsg.CAN_Buff[Process.CanRxMsg.nPos%200];
            Process.CanRxMsg.nPos = (Process.CanRxMsg.nPos+1)%200;
            Process.CanRxMsg.nLen--;
        }
        return CAN_data;
    } 


    private static unsafe void Process_CAN()
    {
        while (true)
        {
          #region 发送线程
          // Only device type 21 pauses for 2 ms on each pass. For other types the loop runs
          // without sleeping.
          if (CANSet.canSet.DeviceType == 21)
          {
            Thread.Sleep(2);
          }
           
          // While the open flag is 0, the loop spins without touching the adapter or either ring.
          if (CANSet.botton_CANOpen_Flag == 0)
          {
            continue;
          }

          if ((Process.CanTxMsg.UsedFlag == 0) && (Process.CanTxMsg.nLen > 0))
          {
            VCI_CAN_OBJ sendObj = new VCI_CAN_OBJ();
            CAN_Struct CAN_data;
                  
            Process.CanTxMsg.UsedFlag = 1;
            // The head frame is read outside the lock. It stays in the ring until the locked block
            // below advances nPos.
            CAN_data = Process.CanTxMsg.CAN_Buff[Process.CanTxMsg.nPos % 200];
            //Read the frame of the send buffer
            for (int i = 0; i < CAN_data.CAN_DLC; i++)
            {
                CAN_data.CAN_Data[i] ^= 0;
                sendObj.Data[i] = CAN_data.CAN_Data[i];
                sendObj.DataLen = CAN_data.CAN_DLC;
                sendObj.ID = CAN_data.CAN_Id;
                sendObj.RemoteFlag = 0; //数据帧
                sendObj.ExternFlag = CAN_data.CAN_IDE;
             }
             sendObj.SendType = 0;

             //Send data
             USB_CAN.VCI_Transmit(CANSet.canSet.DeviceType, 0, 0, ref sendObj, 1);
                  
             // The frame is dequeued only after VCI_Transmit returns. The update takes the same
             // lock as SendCAN, so an append cannot run between the nPos and nLen changes.
             lock (Process.CanTxMsg)
             {
                Process.CanTxMsg.nPos = (Process.CanTxMsg.nPos + 1) % 200;
                Process.CanTxMsg.nLen--;
             }
             Process.CanTxMsg.UsedFlag = 0;
          }
          #endregion

          #region 接受线程
          if (Process.CanRxMsg.UsedFlag == 0)
          {
              Process.CanRxMsg.UsedFlag = 1;
              uint len = 0;
              // 1.读取数据
              // 1.1 根据是否有数据来读取数据(读取返回的数据个数)
              len =USB_CAN.VCI_GetReceiveNum(CANSet.canSet.DeviceType, 0, 0);
              // Frames are read only when the adapter reports some pending. At most 50 are fetched
              // per pass into unmanaged memory sized for 50 VCI_CAN_OBJ, and any others wait for a
              // later pass.
              if (len != 0)
              {
                 // 1.2 开辟空间接收数据
                 IntPtr pt = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(VCI_CAN_OBJ)) * 50); 
                 len = USB_CAN.VCI_Receive(CANSet.canSet.DeviceType, 0, 0, pt, 50, 0);
                 for (var i = 0; i < len; i++)
                 {
                    // Frame i sits at the block start plus i times the struct size.
                    VCI_CAN_OBJ obj =(VCI_CAN_OBJ)System.Runtime.InteropServices.Marshal.PtrToStructure((IntPtr)((Int64)pt + i * System.Runtime.InteropServices.Marshal.SizeOf(typeof(VCI_CAN_OBJ))), typeof(VCI_CAN_OBJ));
                    //Read a frame of data to the receive buffer
                    CAN_Struct CAN_data = new CAN_Struct();
                    for (int j = 0; j < obj.DataLen; j++)
                    {
                       CAN_data.CAN_Data[j] = obj.Data[j];
                       CAN_data.CAN_Data[j] ^= 0;
                    }
                    CAN_data.CAN_DLC = obj.DataLen;
                    CAN_data.CAN_Id = obj.ID;
                    CAN_data.CAN_IDE = obj.ExternFlag;
                    lock (Process.CanRxMsg)
                    {
                       // Appends at nPos+nLen, the same way SendCAN does for the transmit ring.
                       Process.CanRxMsg.CAN_Buff[(Process.CanRxMsg.nLen + Process.CanRxMsg.nPos) % 200] = CAN_data;
                       Process.CanRxMsg.nLen++;
                       // A full ring drops its oldest frame: the count is held at 200, the ring size.
                       if (Process.CanRxMsg.nLen > 200)
                       {
                           Process.CanRxMsg.nLen = 200;
                           Process.CanRxMsg.nPos = (Process.CanRxMsg.nPos + 1) % 200;
                       }
                    }
                 }
                 // The block is freed only after every returned frame has been copied out.
                 System.Runtime.InteropServices.Marshal.FreeHGlobal(pt);
              }
              Process.CanRxMsg.UsedFlag = 0;
          }
        #endregion
      }
    }
 }
}
