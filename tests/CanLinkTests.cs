/*
 * Checks the CAN task's two rings through the adapter: a queued frame waits until the device
 * opens, received frames come out whole and in order, and SendCAN places a frame after the ring's
 * last waiting one.
 */
using System.Threading;
using CAN_Info;
using Xunit;

namespace BMS_NOVA.Tests
{
    [Collection("Program")]
    public class CanLinkTests
    {
        [Fact]
        public void A_frame_goes_out_only_once_the_device_is_open_and_the_answer_is_received()
        {
            // The test reads the receive ring itself, as the update window does.
            Process_Data_Task.t.Abort();
            // Closing first and then draining the receive ring leaves both rings holding only what
            // this test puts in.
            ProgramFixture.Close();
            while (Process.CanRxMsg.nLen > 0)
            {
                Process_CAN_Task.RecCAN();
            }
            CAN_Struct handshake = new CAN_Struct { CAN_Id = 0x7FF, CAN_DLC = 8, CAN_Data = new byte[] { 0x4E, 0x4F, 0x56, 0x41, 2, 2, 0x44, 0x4C } };
            Process_CAN_Task.SendCAN(handshake);
            Thread.Sleep(200);
            // With the device closed, the frame stays queued and nothing comes back.
            Assert.Equal(1, Process.CanTxMsg.nLen);
            Assert.Equal(0, Process.CanRxMsg.nLen);

            ProgramFixture.Open();
            Assert.True(ProgramFixture.WaitFor(() => Process.CanRxMsg.nLen > 0));
            CAN_Struct answer = Process_CAN_Task.RecCAN();
            // The decoding thread is restarted only after the answer is taken, so it cannot
            // consume the answer first.
            new Process_Data_Task();

            Assert.Equal(0, Process.CanTxMsg.nLen);
            Assert.Equal(0x6FFu, answer.CAN_Id);
            Assert.Equal(0x4E, answer.CAN_Data[1]);
            // The answer's first data byte is the sum of the eight sent bytes, kept to 8 bits.
            Assert.Equal(unchecked((byte)(0x4E + 0x4F + 0x56 + 0x41 + 2 + 2 + 0x44 + 0x4C)), answer.CAN_Data[0]);
        }

        [Fact]
        public void Frames_read_while_the_worker_receives_come_once_each_and_in_order()
        {
            Process_Data_Task.t.Abort();
            string[] frames = new string[4000];
            for (int i = 0; i < frames.Length; i++)
            {
                // Frame i has ID 0x300 and two data bytes holding i, high byte first, which the
                // loop reads back.
                frames[i] = "300#" + i.ToString("X4");
            }
            try
            {
                // A lost count shows only now and then, so the frames are read several times over.
                for (int round = 0; round < 20; round++)
                {
                    ProgramFixture.Open(frames);
                    for (int i = 0; i < frames.Length; i++)
                    {
                        Assert.True(SpinWait.SpinUntil(() => Process.CanRxMsg.nLen > 0, 5000));
                        CAN_Struct frame = Process_CAN_Task.RecCAN();
                        Assert.Equal(i, frame.CAN_Data[0] << 8 | frame.CAN_Data[1]);
                    }
                }
            }
            finally
            {
                ProgramFixture.Close();
                new Process_Data_Task();
            }
        }

        [Fact]
        public void SendCAN_queues_at_the_slot_after_the_tail_of_the_ring()
        {
            ProgramFixture.Close();
            CAN_Struct frame = new CAN_Struct();
            Process.CanTxMsg.nPos = 198;
            Process.CanTxMsg.nLen = 5;
            try
            {
                Process_CAN_Task.SendCAN(frame);
                // The five waiting frames fill slots 198, 199, 0, 1 and 2, so the next slot is
                // (198 + 5) % 200 = 3.
                Assert.Same(frame, Process.CanTxMsg.CAN_Buff[3]);
                Assert.Equal(6, Process.CanTxMsg.nLen);
            }
            finally
            {
                Process.CanTxMsg.nPos = 0;
                Process.CanTxMsg.nLen = 0;
            }
        }
    }
}
