using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using BoardStandIn;
using DradeLin.WELSATRACore;
using net.meano.Util;
using Xunit;

namespace WELSATRACore.Tests
{
    public class COMPackTests
    {
        private readonly BlockingCollection<string> events = new BlockingCollection<string>();
        private readonly List<WELSATRAFrame> requests = new List<WELSATRAFrame>();
        private object lastData;
        /// <summary>
        /// Counted with Interlocked below, so counts raised from another thread than the test are
        /// not lost.
        /// </summary>
        private int sends;

        // Joins COMPack as a caller does: each SendBuf handed out goes to the board (when there is
        // one), its reply bytes go back to DealRecData, and every pack event is kept.
        private COMPack Join(APPUpdatePack app, HardWareStruct hw, Board board)
        {
            COMPack pack = new COMPack(app, hw);
            pack.PackEvent += (type, e) => { lastData = e.Data; events.Add(type + "/" + e.Code); };
            pack.ComWriteData += state =>
            {
                Interlocked.Increment(ref sends);
                WELSATRAFrame sent = new WELSATRAFrame();
                if (sent.parseTranFrame(pack.SendBuf, (ushort)pack.SendLen))
                {
                    requests.Add(sent);
                }
                // With no board nothing answers, which is how the resend test sees the pack time
                // out.
                foreach (byte b in board == null ? new byte[0] : board.Answer(pack.SendBuf, pack.SendLen))
                {
                    pack.DealRecData(b);
                }
            };
            return pack;
        }

        // Sends a request and returns the events up to and including the one named last.
        private List<string> Request(COMPack pack, byte type, byte command, int period, string last)
        {
            List<string> got = new List<string>();
            string e;
            pack.Pack_SendBuf(type, command);
            pack.Com_SendData(period);
            // Stops at the named event, or after 10 seconds with no new event, so a step that
            // never ends still returns what it got.
            while (!got.Contains(last) && events.TryTake(out e, 10000))
            {
                got.Add(e);
            }
            return got;
        }

        private static APPUpdatePack App(byte[] image, uint crc)
        {
            APPUpdatePack app = new APPUpdatePack { appFirmWare = "APP_V1", appProductCategory = 1, appProductSubCategory = 2, appHardVersion = 3, appCrc32 = crc };
            app.SetAppBinFile(image);
            return app;
        }

        [Fact]
        public void UpdateRunsThroughHeaderNumberedPacketsAndVerify()
        {
            // 51 * 512 - 100 = 26012 bytes gives (26012 + 511) / 512 = 51 packets, the last
            // holding 412 image bytes plus the 4-byte number.
            byte[] image = Enumerable.Range(0, 51 * 512 - 100).Select(i => (byte)(i * 7)).ToArray();
            COMPack pack = Join(App(image, crc32.GetCRC32(image)), null, new Board(1, 2, 3));

            Assert.Equal(new[] { "62/7" }, Request(pack, 0xB0, 0x00, 3000, "62/7"));
            Assert.Equal(new[] { "62/6" }, Request(pack, 0xB0, 0x41, 3000, "62/6"));
            Assert.Equal(new[] { "62/2" }, Request(pack, 0xB0, 0x01, 3000, "62/2"));
            Assert.Equal(new[] { "63/50", "62/4", "62/5" }, Request(pack, 0xB0, 0x03, 3000, "62/5"));

            WELSATRAFrame header = requests.Single(r => r.cmd == 0x03);
            // Bytes 11 to 14 hold the image CRC high byte first, byte 15 the name length and the
            // name follows from byte 16.
            Assert.Equal(new byte[] { 0x51, 0x52, 0x46, 0x57, 0, 0, 0, 0, 0, 0, 1 }, header.data.Take(11));
            Assert.Equal(crc32.GetCRC32(image), (uint)(header.data[11] << 24 | header.data[12] << 16 | header.data[13] << 8 | header.data[14]));
            Assert.Equal("APP_V1", Encoding.ASCII.GetString(header.data, 16, header.data[15]));
            // data[2] and data[3] are the low two bytes of the big-endian packet number; packets
            // must go out once each, 1 to 51 in order.
            Assert.Equal(Enumerable.Range(1, 51), requests.Where(r => r.cmd == 0x04).Select(r => r.data[2] << 8 | r.data[3]));
            Assert.Equal(0x05, requests.Last().cmd);
        }

        [Fact]
        public void UpdateStopsOnOtherBoardOrWrongCrc()
        {
            byte[] image = new byte[600];
            // Board hardware version 9 differs from the app's 3, so the identity step fails with
            // 62/1.
            Assert.Equal(new[] { "62/1" }, Request(Join(App(image, 0), null, new Board(1, 2, 9)), 0xB0, 0x01, 3000, "62/1"));
            // The header carries 1234 but the board computes the CRC-32 of 600 zero bytes, so
            // verify fails with 62/3 after 62/4.
            Assert.Equal(new[] { "62/4", "62/3" }, Request(Join(App(image, 1234), null, new Board(1, 2, 3)), 0xB0, 0x03, 3000, "62/3"));
        }

        [Fact]
        public void HardwareVersionIsWrittenAndReadBack()
        {
            HardWareStruct hw = new HardWareStruct { ProductCategory = 0x10, ProductSubCategory = 0x02, HardVersion = 0x0103 };
            COMPack pack = Join(null, hw, new Board(1, 2, 3));

            // The board echoes the four written bytes with status 1, and the read returns the
            // stored bytes as a HardWareStruct in lastData.
            Assert.Equal(new[] { "31/1" }, Request(pack, 0xB2, 0x01, 3000, "31/1"));
            Assert.Equal(new[] { "31/3" }, Request(pack, 0xB2, 0x02, 3000, "31/3"));
            HardWareStruct read = (HardWareStruct)lastData;
            Assert.Equal(new[] { 0x10, 0x02, 0x0103 }, new int[] { read.ProductCategory, read.ProductSubCategory, read.HardVersion });
        }

        [Fact]
        public void NoReplyResendsThenRaisesEvent11()
        {
            COMPack pack = Join(new APPUpdatePack(), null, null);
            Assert.Equal(new[] { "11/0" }, Request(pack, 0xB0, 0x00, 20, "11/0"));
            // One send plus two resends, then event 11/0.
            Assert.Equal(3, sends);

            pack.Pack_SendBuf(0xB0, 0x00);
            pack.Com_SendData(200);
            // Reset right after sending must stop the resends and the timeout event; the send may
            // or may not have happened by the check, hence 3 or 4.
            pack.ResetComPack();
            Thread.Sleep(500);
            Assert.InRange(sends, 3, 4);
            Assert.Empty(events);
        }

        [Fact]
        public void RequestFrameDoublesDle()
        {
            HardWareStruct hw = new HardWareStruct { ProductCategory = 0x10, ProductSubCategory = 0x02, HardVersion = 0x0103 };
            COMPack pack = new COMPack(null, hw);
            pack.Pack_SendBuf(0xB2, 0x01);
            // Trace: DLE STX, A3 A1 B2 01, length 00 04, data 10 10 02 01 03 with 0x10 doubled,
            // check 0x0211 (A3+A1+B2+01+00+04+10+02+01+03 = 529), DLE ETX.
            byte[] expected = { 0x10, 0x02, 0xA3, 0xA1, 0xB2, 0x01, 0x00, 0x04, 0x10, 0x10, 0x02, 0x01, 0x03, 0x02, 0x11, 0x10, 0x03 };
            Assert.Equal(expected, pack.SendBuf.Take((int)pack.SendLen));
        }

        [Fact]
        public void FrameWithWrongCheckIsDropped()
        {
            COMPack pack = Join(null, new HardWareStruct { ProductCategory = 1 }, null);
            pack.Pack_SendBuf(0xB2, 0x01);
            // A 0x81 reply whose identity differs from the one written: 31/2 once its check is right.
            byte[] reply = { 0x10, 0x02, 0xA1, 0xA3, 0xB2, 0x81, 0x00, 0x05, 0x01, 0x07, 0x00, 0x00, 0x00, 0x02, 0x85, 0x10, 0x03 };
            foreach (byte b in reply)
            {
                pack.DealRecData(b);
            }
            Assert.Empty(events);
            // The right check is A1+A3+B2+81+00+05+01+07+00+00+00 = 644 = 0x0284.
            reply[14] = 0x84;
            foreach (byte b in reply)
            {
                pack.DealRecData(b);
            }
            Assert.Equal("31/2", events.Single());
            // The mismatch event carries 0xFF as its data.
            Assert.Equal(0xFF, lastData);
        }
    }
}
