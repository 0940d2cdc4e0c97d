/*
 * Sends a firmware image to a device over CAN. A background thread steps a state machine kept in
 * updata_struct.UpDataStatus, and a one-second timer acts as a watchdog. State 1 repeats a
 * handshake frame on ID 0x7FF until a 0x6FF reply echoes the handshake's byte sum. State 2 opens
 * the file and sends its size, state 3 waits for a 0x6FF reply, state 4 sends the file eight bytes
 * per frame with one frame per 0x6FF reply, and state 5 sends a closing frame. Timer ticks count
 * count down, progress reloads it, and reaching zero cancels the update. The timeout, read-error
 * and completion paths each show a message, construct a Process_Data_Task and abort
 * Process_UpDataDisplay_Task.t.
 */
using System;
using System.Threading;
using System.IO;
using CAN_Info;
using System.Windows.Forms;


namespace BMS_NOVA
{
    class Process_UpData_Task
    {
    /// <summary>
    /// Low byte of the sum of the last handshake frame's eight bytes. The device's reply must carry
    /// it in byte 0. It is reset to 0 once the handshake succeeds.
    /// </summary>
    public static byte handshake_sum = 0;
    public static Thread t;

    public static UpData_Strcut updata_struct = new UpData_Strcut();
    private static System.Timers.Timer aTimer;
    /// <summary>
    /// Seconds of silence left before the timer cancels the update. It starts at beginDelay and is
    /// reloaded with runDelay on progress.
    /// </summary>
    private static int count;
    private const int beginDelay = 15;
    private const int runDelay = 5;

    public Process_UpData_Task()
    {

      // Resets the frame number and percentage but leaves UpDataStatus as it is.
      updata_struct.FrameNum = 0;
      updata_struct.Precent = 0;

      count = beginDelay;
      // The watchdog starts here, so its 15-second budget covers the handshake.
      SetTimer();

      t = new Thread(new ThreadStart(Process_UpData));
      t.IsBackground = true;
      t.Start();

    }


        private static void SetTimer()
        {
            aTimer = new System.Timers.Timer(1000);
            aTimer.Elapsed += OnTimedEvent;
            aTimer.AutoReset = true;
            aTimer.Enabled = true;
        }


        /// <summary>
        /// Each tick spends one unit of count, and a tick that finds count at 0 cancels the update.
        /// For example, once a data frame has reloaded count to 5, the sixth tick without a 0x6FF
        /// reply cancels.
        /// </summary>
        private static void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            if (count > 0)
            {
                count--;
                return;
            }

            // Disabled first so that no further ticks are raised while the message box is open.
            aTimer.Enabled = false;       
            MessageBox.Show("No response,Abort update.");
            updata_struct.UpDataStatus = 0;
            updata_struct.FrameNum = 0L;
            new Process_Data_Task();
            aTimer.Stop();
            aTimer.Dispose();
            Process_UpDataDisplay_Task.t.Abort();
            t.Abort();
        }


        private static void Process_UpData()
        {
            try
            {
               while (true)
               {

                  // While CAN is closed, each pass closes any open image and clears the update
                  // state, so a reconnect starts from idle.
                  if (CANSet.botton_CANOpen_Flag == 0)
                  {
                     if (updata_struct.File != null)
                        updata_struct.File.Close();
                     updata_struct.file = null;
                     updata_struct.UpDataStatus = 0x00;
                     updata_struct.DeviceSelect = 0x00;
                     updata_struct.FrameNum = 0L;
                     updata_struct.startones = 0;
                     continue;
                  }

                  if (updata_struct.UpDataStatus != 0)
                  {

                     // startones counts handshake frames sent in state 1. At 10 ms per attempt,
                     // 1500 tries take about 15 s. State 2 clears the count.
                     if (updata_struct.startones > 1500)
                     {

                        updata_struct.startones = 0;
                        updata_struct.UpDataStatus = 0;
                        DialogResult result1 = MessageBox.Show("No response，Please check the connection and settings！", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        if (result1 == DialogResult.OK)
                        {
                           // The update form is closed on its own thread through Invoke, and only
                           // if the form was created.
                           if (BMS_NOVA_Updata.bms_nova_updata.Created)
                              BMS_NOVA_Updata.bms_nova_updata.Invoke(new Action(() => BMS_NOVA_Updata.bms_nova_updata.Close()));
                        }
                        Process_UpDataDisplay_Task.t.Abort();
                        t.Abort();
                     }
                     Process_UpData_Process();

                  }

               }
            }
            catch (Exception er) when (er is IOException || er is UnauthorizedAccessException)    //有异常
            {
                // The image could not be read: the update ends here, as it does on a timeout.
                aTimer.Stop();
                aTimer.Dispose();
                MessageBox.Show(er.Message);
                updata_struct.UpDataStatus = 0;
                new Process_Data_Task();
                Process_UpDataDisplay_Task.t.Abort();
            } 
            finally
            {
                // Every abort of this thread ends here, so the image file is never left open.
                if (updata_struct.File != null)
                    updata_struct.File.Close();
            }
        }

    /// <summary>
    /// Discards every frame in the receive ring so a stale reply cannot satisfy the next state's
    /// check. It runs before each send in states 1 to 4.
    /// </summary>
    private static void Read_Empty_Buff()
    {
      while (Process.CanRxMsg.nLen > 0)
      {
          Process_CAN_Task.RecCAN();
      }
    }

    /// <summary>
    /// Handles one step per call and takes at most one frame from the receive ring. With none
    /// waiting, CAN_data is a freshly constructed CAN_Struct.
    /// </summary>
    private static void Process_UpData_Process()
    {

        CAN_Struct CAN_data = new CAN_Struct();
        CAN_Struct CAN = new CAN_Struct();
        byte[] data = new byte[8];

        //缓冲区读取数据
        if (Process.CanRxMsg.nLen > 0)
        {
           CAN_data = Process_CAN_Task.RecCAN();
        }

        switch (updata_struct.UpDataStatus)
        {
           case 0x01:
              {              
                 // A reply counts only with ID 0x6FF, byte 1 0x4E and byte 0 equal to
                 // handshake_sum. Any other frame, or none, sends the handshake again.
                 if ((CAN_data.CAN_Id == 0x6FF) && (CAN_data.CAN_Data[1] == 0x4E) && (CAN_data.CAN_Data[0] == handshake_sum))
                 {
                    handshake_sum = 0x00;
                    updata_struct.FrameNum = 0;
                    Read_Empty_Buff();
                    updata_struct.UpDataStatus = 0x02;   
                    count = runDelay;
                 }
                 else   //发送：NOVA VER  序列号 序列号
                 {
                    CAN.CAN_Id = 0x7FF;
                    CAN.CAN_IDE = 0x00;
                    CAN.CAN_DLC = 8;
                    CAN.CAN_Data[0] = 0x4E;
                    CAN.CAN_Data[1] = 0x4F;
                    CAN.CAN_Data[2] = 0x56;
                    CAN.CAN_Data[3] = 0x41;
                    // Bytes 4 and 5 both carry the selected device.
                    CAN.CAN_Data[4] = (byte)updata_struct.DeviceSelect;
                    CAN.CAN_Data[5] = (byte)updata_struct.DeviceSelect;
                    CAN.CAN_Data[6] = 0x44;
                    CAN.CAN_Data[7] = 0x4C;
                    // The sum is cut to one byte, so a total of 0x2A3 gives 0xA3.
                    handshake_sum = (byte)(CAN.CAN_Data[0] + CAN.CAN_Data[1] + CAN.CAN_Data[2] + CAN.CAN_Data[3] + CAN.CAN_Data[4] + CAN.CAN_Data[5] + CAN.CAN_Data[6] + CAN.CAN_Data[7]);
                    Read_Empty_Buff();
                    Process_CAN_Task.SendCAN(CAN);
                    updata_struct.startones++;
                    // The 10 ms sleep paces the handshake retries.
                    Thread.Sleep(10);
                    break;
                 }
                 
              }
              break;

           case 0x02:
              {
                 updata_struct.startones = 0;
                 if (updata_struct.File != null )
                     updata_struct.File.Close();
                 // If opening fails, for example on a missing file or denied access, the exception
                 // is caught in Process_UpData.
                 updata_struct.File = new System.IO.FileStream(updata_struct.file, System.IO.FileMode.Open);

                 CAN.CAN_Id = 0x7FF;
                 CAN.CAN_IDE = 0x00;
                 CAN.CAN_DLC = 8;
                 CAN.CAN_Data[0] = 0x4E;
                 CAN.CAN_Data[1] = 0x4F;
                 CAN.CAN_Data[2] = 0x56;
                 CAN.CAN_Data[3] = 0x41;
                 CAN.CAN_Data[4] = 0x46;
                 CAN.CAN_Data[5] = 0x53;
                 // Bytes 6 and 7 hold the size in 1024-byte blocks, rounded up, high byte first. A
                 // 3000-byte file gives (3000+1023)/1024 = 3, sent as 0x00 0x03.
                 CAN.CAN_Data[6] = (byte)(((updata_struct.File.Length + 1023) / 1024 & 0xFF00) >> 8);
                 CAN.CAN_Data[7] = (byte)((updata_struct.File.Length + 1023) / 1024 & 0xFF);
                 Read_Empty_Buff();
                 Process_CAN_Task.SendCAN(CAN);

                 updata_struct.UpDataStatus = 0x03;
                 count = runDelay;
              }
              break;

           case 0x03:
              {               
                 // Unlike state 1, this accepts any 0x6FF frame with byte 1 0x4E, without checking
                 // byte 0.
                 if ((CAN_data.CAN_Id == 0x6FF) && (CAN_data.CAN_Data[1] == 0x4E))
                 {
                    Read_Empty_Buff();
                    updata_struct.UpDataStatus = 0x04;
                 }
              }
              break;

           case 0x04:
              {
                  // Rounds up: a 20-byte file needs 3 frames, and the last carries 4 file bytes
                  // followed by zeros from the buffer allocated in this call.
                  Int64 frameTotal = (updata_struct.File.Length + 7) / 8;

                  // Frame 0 goes out without waiting. Each later frame waits for a 0x6FF frame,
                  // whose content is not checked.
                  if ((updata_struct.FrameNum == 0) || (CAN_data.CAN_Id == 0x6FF))
                  {
                    count = runDelay;
                    if (updata_struct.FrameNum != 0)
                    {
                       // Based on frames sent so far, so 150 of 600 gives 25.
                       updata_struct.Precent = (int)(updata_struct.FrameNum * 100 / frameTotal);
                    }
                    else
                    {
                       updata_struct.Precent = 0;
                    }

                    // After the last frame, the next 0x6FF reply moves to state 5 and closes the
                    // file. An empty file has frameTotal 0 and goes to state 5 at once.
                    if (updata_struct.FrameNum >= frameTotal)  //当貌似发送完成 
                    {
                        updata_struct.Precent = 100;
                        updata_struct.UpDataStatus = 0x05;
                        updata_struct.File.Close();
                        break;
                    }
                    // Seeks to FrameNum*8 each time, so the file position always follows FrameNum.
                    updata_struct.File.Seek(updata_struct.FrameNum * 8, SeekOrigin.Begin); 
                    updata_struct.File.Read(data, 0, 8);
 
                    CAN.CAN_Id = 0x7FF;
                    CAN.CAN_IDE = 0x00;
                    CAN.CAN_DLC = 8;
                    CAN.CAN_Data[0] = data[0];
                    CAN.CAN_Data[1] = data[1];
                    CAN.CAN_Data[2] = data[2];
                    CAN.CAN_Data[3] = data[3];
                    CAN.CAN_Data[4] = data[4];
                    CAN.CAN_Data[5] = data[5];
                    CAN.CAN_Data[6] = data[6];
                    CAN.CAN_Data[7] = data[7];
                    updata_struct.FrameNum++;
                    Read_Empty_Buff();
                    Process_CAN_Task.SendCAN(CAN);
                 }
              }
              break;

           case 0x05:
              {               
                 CAN.CAN_Id = 0x7FF;
                 CAN.CAN_IDE = 0x00;
                 CAN.CAN_DLC = 8;
                 CAN.CAN_Data[0] = 0x4E;
                 CAN.CAN_Data[1] = 0x4F;
                 CAN.CAN_Data[2] = 0x56;
                 CAN.CAN_Data[3] = 0x41;
                 CAN.CAN_Data[4] = 0x4F;
                 CAN.CAN_Data[5] = 0x56;
                 CAN.CAN_Data[6] = 0x45;
                 CAN.CAN_Data[7] = 0x52;
                 // No reply is awaited for this frame, and the receive ring is not cleared first.
                 Process_CAN_Task.SendCAN(CAN);
                 aTimer.Stop();
                 aTimer.Dispose();
                 DialogResult result = MessageBox.Show("Update Completed", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                 if (result == DialogResult.OK)
                 {
                    if (BMS_NOVA_Updata.bms_nova_updata.Created)
                       BMS_NOVA_Updata.bms_nova_updata.Invoke(new Action(() => BMS_NOVA_Updata.bms_nova_updata.Close()));
                 }
                 // Clears the state only after the message box is dismissed.
                 updata_struct.UpDataStatus = 0;
                 updata_struct.FrameNum = 0;
                 new Process_Data_Task();
                 Process_UpDataDisplay_Task.t.Abort();
                 t.Abort();
              }
              break;
        }

    }
 }
}
