/*
 * Drives a serial request and reply exchange with a device. Pack_SendBuf builds a request into
 * SendBuf and sets SendCommandType and a retry count. Com_SendData starts ComWriteTimer, whose
 * callback hands this object to the ComWriteData handler on each tick until ReSendCnt runs out and
 * a NoReturnData event is raised. Incoming bytes go one at a time to DealRecData, which collects a
 * DLE STX … DLE ETX frame, parses it into RecDataFrame and passes it to DecodeRecData.
 * DecodeRecData accepts a reply only when its cmd answers the pending SendCommandType, stops the
 * timer, raises events through Creat_PackEvent and, during a firmware update, packs and sends the
 * next step itself.
 */
using System;

namespace DradeLin.WELSATRACore
{
    public class COMPack : PackEventBase
    {
        /// <summary>
        /// Asks DealRecData to drop any partial frame and restart at state 0 on its next byte; the
        /// timer callback and ResetComPack set it, so the reset itself happens on the receiving
        /// thread.
        /// </summary>
        private bool ClearRecCnt;
        /// <summary>
        /// Parser state of DealRecData: 0 waits for DLE, 1 waits for STX, 2 stores frame bytes, and
        /// 3 follows a DLE seen inside the frame.
        /// </summary>
        private uint RecCnt;
        /// <summary>
        /// Next write index into ReadBuf, set back to 0 by each DLE that opens a frame.
        /// </summary>
        private uint RecDCnt;
        /// <summary>
        /// Byte count of the last complete raw frame, from DLE STX through DLE ETX inclusive.
        /// </summary>
        private uint RecLen;
        /// <summary>
        /// Set when state 3 sees ETX; it is checked and cleared at the end of the same DealRecData
        /// call.
        /// </summary>
        private bool RecOneBagData;
        /// <summary>
        /// Raw frame bytes as received, escape DLEs included, never more than TRAN_FRAME_SIZE.
        /// </summary>
        private byte[] ReadBuf;

        /// <summary>
        /// Command byte of the request waiting for a reply; DecodeRecData compares each reply cmd
        /// against it, so a reply that answers any other request is ignored.
        /// </summary>
        public byte SendCommandType;
        /// <summary>
        /// Bytes handed out through ComWriteData; only the first SendLen are valid, and each
        /// Pack_SendBuf case that builds a request overwrites them.
        /// </summary>
        public byte[] SendBuf;
        public uint SendLen;
        /// <summary>
        /// 1-based number of the firmware bag in flight; packing command 0x03 sets it to 1, and
        /// each acknowledged bag raises it by one.
        /// </summary>
        private uint SendBag;
        /// <summary>
        /// Bag count copied from appTotalBag when command 0x03 is packed; the bag transfer ends
        /// once SendBag passes it.
        /// </summary>
        public uint SendTotalBag;
        /// <summary>
        /// Sends left for the current request, decremented on each timer tick; the value 255 is
        /// never decremented, so that request repeats until something stops the timer.
        /// </summary>
        public uint ReSendCnt;

        private WELSATRAFrame RecDataFrame;
        private WELSATRAFrame SendDataFrame;
        /// <summary>
        /// Resend timer; its callback runs on a thread-pool thread, separate from whatever thread
        /// calls DealRecData.
        /// </summary>
        private System.Threading.Timer ComWriteTimer;

        private HardWareStruct HWVersion;
        private APPUpdatePack APPFWHeader;

        /// <summary>
        /// Held by the timer callback and by the firmware-update packing cases around the shared
        /// retry state.
        /// </summary>
        private object ComPackLock;

        public event COMWriteDataHandler ComWriteData;
        public COMPack(APPUpdatePack appFWHeader, HardWareStruct hwVersion)
        {
            HWVersion = hwVersion;
            APPFWHeader = appFWHeader;
            RecDataFrame = new WELSATRAFrame();
            SendDataFrame = new WELSATRAFrame();
            // Created with an infinite due time so it cannot fire; the next Change also clears the
            // 3000 ms period, so nothing is sent until Com_SendData sets a new schedule.
            ComWriteTimer = new System.Threading.Timer(ComWriteOverTimeThread, this, System.Threading.Timeout.Infinite, 3000);
            ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            ClearRecCnt = false;
            RecCnt = 0;
            RecDCnt = 0;
            SendBag = 0;
            SendTotalBag = 0;
            SendCommandType = 0;
            RecOneBagData = false;
            SendBuf = new byte[1224];
            SendLen = 0;
            // ReadBuf is sized to the largest frame DealRecData will collect; longer frames are
            // dropped rather than written past its end.
            ReadBuf = new byte[(int)WELSATRAFrame_DEFINE.TRAN_FRAME_SIZE];
            RecLen = 0;
            ReSendCnt = 0;
            ComPackLock = new object();
        }

        /// <summary>
        /// Stops resending, asks the parser to drop any partial frame and clears SendCommandType,
        /// so DecodeRecData ignores late replies to any pending command other than 0x00.
        /// </summary>
        public void ResetComPack()
        {
            ClearRecCnt = true;
            SendCommandType = 0;
            ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Stops retries only; unlike ResetComPack it keeps SendCommandType and the parser state,
        /// so a late matching reply is still acted on.
        /// </summary>
        public void CloseWriteTimer()
        {
            ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Timer callback, once per period. While ReSendCnt is nonzero it resends by calling
        /// ComWriteData with this COMPack as the state; at zero it stops the timer and raises
        /// NoReturnData with 0 and null. Both branches ask the parser to restart, so a
        /// half-received reply is dropped at every tick.
        /// </summary>
        private void ComWriteOverTimeThread(object state)
        {
            lock (ComPackLock)
            {
                if (ReSendCnt != 0)
                {
                    ClearRecCnt = true;
                    // 255 marks an unlimited request (command 0x41): the counter stays at 255 and
                    // the byte goes out every period until a 0xC1 reply, ResetComPack or
                    // CloseWriteTimer stops the timer.
                    if (ReSendCnt != 255)
                    {
                        ReSendCnt--;
                    }
                    ComWriteData(state);
                }
                else
                {
                    ClearRecCnt = true;
                    ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    Creat_PackEvent((int)PackEventType.NoReturnData, 0, null);
                }
            }
        }

        /// <summary>
        /// Starts sending SendBuf at once and then every resendt milliseconds; the calls in this
        /// class pass 3000, 6000 or 10000.
        /// </summary>
        public void Com_SendData(int resendt)
        {
            // With no handler attached the timer is left as it was, so a stopped timer stays
            // stopped and no NoReturnData event follows.
            if (ComWriteData != null)
            {
                // The first due time of 0 sends the frame at once. The period then makes each
                // later tick a retry. For example, with 3000 and ReSendCnt 3 there are three sends,
                // at 0, 3 and 6 s, before event 11 at about 9 s.
                ComWriteTimer.Change(0, resendt);
            }
        }

        /// <summary>
        /// Builds the request for type and command into SendBuf, sets SendLen, sets SendCommandType
        /// to the command and sets ReSendCnt. It returns false only when command 0x04 finds a
        /// zero-length bag; an unknown type or command leaves every field as it was and returns
        /// true.
        /// </summary>
        public bool Pack_SendBuf(byte type, byte command)
        {
            bool ret = true;
            if (type == (byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE)
            {
                switch (command)
                {
                    // Commands 0x00, 0x01 and 0x05 are frames with no payload; each reply
                    // DecodeRecData accepts is the sent command with bit 7 set, for example 0x00
                    // to 0x80 and 0x41 to 0xC1.
                    case 0x00:
                        lock (ComPackLock)
                        {
                            SendDataFrame.srcPort = (byte)WELSATRAFrame_DEFINE.CODE_UPPER_APPUPDATE_PORT;
                            SendDataFrame.targetPort = (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT;
                            SendDataFrame.cmd = 0x00;
                            SendDataFrame.businessType = (byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE;
                            SendDataFrame.datalen = 0;
                            SendLen = SendDataFrame.buildFullFrameStream(SendBuf);
                            SendCommandType = 0x00;
                            APPFWHeader.AppCommandType = 0x00;
                            ReSendCnt = 3;
                        }
                        break;
                    // 0x41 is sent as one raw byte, not a built frame, with ReSendCnt 255 so it
                    // repeats every period until a 0xC1 reply arrives.
                    case 0x41:
                        lock (ComPackLock)
                        {
                            SendBuf[0] = 0x41;
                            SendLen = 1;
                            SendCommandType = 0x41;
                            APPFWHeader.AppCommandType = 0x41;
                            ReSendCnt = 255;
                        }
                        break;
                    case 0x01:
                        lock (ComPackLock)
                        {
                            SendDataFrame.srcPort = (byte)WELSATRAFrame_DEFINE.CODE_UPPER_APPUPDATE_PORT;
                            SendDataFrame.targetPort = (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT;
                            SendDataFrame.cmd = 0x01;
                            SendDataFrame.businessType = (byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE;
                            SendDataFrame.datalen = 0;
                            SendLen = SendDataFrame.buildFullFrameStream(SendBuf);
                            SendCommandType = 0x01;
                            APPFWHeader.AppCommandType = 0x01;
                            ReSendCnt = 3;
                        }
                        break;
                    case 0x02:
                        lock (ComPackLock)
                        {
                            SendDataFrame.srcPort = (byte)WELSATRAFrame_DEFINE.CODE_UPPER_APPUPDATE_PORT;
                            SendDataFrame.targetPort = (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT;
                            SendDataFrame.cmd = 0x02;
                            SendDataFrame.businessType = (byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE;
                            // The name length is cast to a byte, so a name longer than 255
                            // characters wraps (300 gives 44) and only that many bytes are copied.
                            byte appfwstrlen = (byte)APPFWHeader.appFirmWare.Length;
                            // Payload is category, subcategory, hard version, name length, then
                            // the ASCII name; a 10-character name gives datalen 14.
                            SendDataFrame.datalen = (ushort)(appfwstrlen + 4);
                            byte[] tempbuf = new byte[SendDataFrame.datalen];
                            tempbuf[0] = APPFWHeader.appProductCategory;
                            tempbuf[1] = APPFWHeader.appProductSubCategory;
                            tempbuf[2] = APPFWHeader.appHardVersion;
                            tempbuf[3] = appfwstrlen;
                            Array.Copy(System.Text.Encoding.ASCII.GetBytes(APPFWHeader.appFirmWare), 0, tempbuf, 4, appfwstrlen);
                            SendDataFrame.copyTheData2Obj(tempbuf);
                            SendLen = SendDataFrame.buildFullFrameStream(SendBuf);
                            SendCommandType = 0x02;
                            APPFWHeader.AppCommandType = 0x02;
                            ReSendCnt = 3;
                        }
                        break;
                    case 0x03:
                        lock (ComPackLock)
                        {
                            SendDataFrame.srcPort = (byte)WELSATRAFrame_DEFINE.CODE_UPPER_APPUPDATE_PORT;
                            SendDataFrame.targetPort = (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT;
                            SendDataFrame.cmd = 0x03;
                            SendDataFrame.businessType = (byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE;
                            // Restarts the transfer at bag 1, so bag progress from an earlier run
                            // is dropped.
                            SendBag = 1;
                            SendTotalBag = APPFWHeader.appTotalBag;
                            byte appfwstrlen = (byte)APPFWHeader.appFirmWare.Length;
                            // Payload is 16 header bytes plus the name; a 10-character name gives
                            // datalen 26.
                            SendDataFrame.datalen = (ushort)(appfwstrlen + 16);
                            byte[] tempbuf = new byte[SendDataFrame.datalen];
                            // Bytes 0 to 3 are a fixed marker and bytes 4 to 7 are zero.
                            tempbuf[0] = 0x51;
                            tempbuf[1] = 0x52;
                            tempbuf[2] = 0x46;
                            tempbuf[3] = 0x57;
                            tempbuf[4] = 0x00;
                            tempbuf[5] = 0x00;
                            tempbuf[6] = 0x00;
                            tempbuf[7] = 0x00;
                            tempbuf[8] = (byte)(APPFWHeader.appIsIniPara ? 1 : 0);
                            tempbuf[9] = (byte)(APPFWHeader.appIsEraseData ? 1 : 0);
                            // Byte 10 is inverted: 0x00 when appIsBackUp is true, 0x01 when it is
                            // false.
                            if (APPFWHeader.appIsBackUp)
                            {
                                tempbuf[10] = 0x00;
                            }
                            else
                            {
                                tempbuf[10] = 0x01;
                            }
                            // CRC32 is written most significant byte first: 0x12345678 gives 12 34
                            // 56 78 in bytes 11 to 14.
                            tempbuf[11] = (byte)((APPFWHeader.appCrc32 >> 24) & 0xff);
                            tempbuf[12] = (byte)((APPFWHeader.appCrc32 >> 16) & 0xff);
                            tempbuf[13] = (byte)((APPFWHeader.appCrc32 >> 8) & 0xff);
                            tempbuf[14] = (byte)((APPFWHeader.appCrc32) & 0xff);
                            tempbuf[15] = appfwstrlen;
                            Array.Copy(System.Text.Encoding.ASCII.GetBytes(APPFWHeader.appFirmWare), 0, tempbuf, 16, appfwstrlen);
                            SendDataFrame.copyTheData2Obj(tempbuf);
                            SendLen = SendDataFrame.buildFullFrameStream(SendBuf);
                            SendCommandType = 0x03;
                            APPFWHeader.AppCommandType = 0x03;
                            ReSendCnt = 3;
                        }
                        break;
                    case 0x04:
                        lock (ComPackLock)
                        {
                            SendDataFrame.srcPort = (byte)WELSATRAFrame_DEFINE.CODE_UPPER_APPUPDATE_PORT;
                            SendDataFrame.targetPort = (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT;
                            SendDataFrame.cmd = 0x04;
                            SendDataFrame.businessType = (byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE;
                            // A zero length for SendBag ends this case with false, and SendBuf,
                            // SendLen and SendCommandType keep the previous frame.
                            SendDataFrame.datalen = APPFWHeader.GetBagDataLen(SendBag);
                            if (SendDataFrame.datalen != 0)
                            {
                                byte[] tempbuf = new byte[SendDataFrame.datalen];
                                APPFWHeader.GetBagData(tempbuf);
                                SendDataFrame.copyTheData2Obj(tempbuf);
                                SendLen = SendDataFrame.buildFullFrameStream(SendBuf);
                                // Unlike the earlier commands this leaves
                                // APPFWHeader.AppCommandType unchanged; case 0x05 does the same.
                                SendCommandType = 0x04;
                                ReSendCnt = 3;
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                        break;
                    case 0x05:
                        lock (ComPackLock)
                        {
                            SendDataFrame.srcPort = (byte)WELSATRAFrame_DEFINE.CODE_UPPER_APPUPDATE_PORT;
                            SendDataFrame.targetPort = (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT;
                            SendDataFrame.cmd = 0x05;
                            SendDataFrame.businessType = (byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE;
                            SendDataFrame.datalen = 0;
                            SendLen = SendDataFrame.buildFullFrameStream(SendBuf);
                            SendCommandType = 0x05;
                            ReSendCnt = 3;
                        }
                        break;
                    default:
                        break;
                }

            }
            else if (type == (byte)WELSATRAFrame_DEFINE.CODE_BUSINESS_TYPE_HARDWAREVERSION)
            {
                switch (command)
                {
                    case 0x01:
                        // Hardware version requests use the monitor port as source, and
                        // DecodeRecData looks for that port as the target of their replies.
                        SendDataFrame.srcPort = (byte)WELSATRAFrame_DEFINE.CODE_UPPER_MONITOR_PORT;
                        SendDataFrame.targetPort = (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT;
                        SendDataFrame.cmd = 0x01;
                        SendDataFrame.businessType = (byte)WELSATRAFrame_DEFINE.CODE_BUSINESS_TYPE_HARDWAREVERSION;
                        SendDataFrame.datalen = 4;
                        byte[] tembuf = new byte[4];
                        tembuf[0] = HWVersion.ProductCategory;
                        tembuf[1] = HWVersion.ProductSubCategory;
                        // HardVersion goes out high byte first, the same order DecodeRecData reads
                        // back from data[3] and data[4] of the 0x81 reply.
                        tembuf[2] = Others.HIGBYTE(HWVersion.HardVersion);
                        tembuf[3] = Others.LOWBYTE(HWVersion.HardVersion);
                        SendDataFrame.copyTheData2Obj(tembuf);
                        SendLen = SendDataFrame.buildFullFrameStream(SendBuf);
                        SendCommandType = 0x01;
                        ReSendCnt = 3;
                        break;
                    case 0x02:
                        SendDataFrame.srcPort = (byte)WELSATRAFrame_DEFINE.CODE_UPPER_MONITOR_PORT;
                        SendDataFrame.targetPort = (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT;
                        SendDataFrame.cmd = 0x02;
                        SendDataFrame.businessType = (byte)WELSATRAFrame_DEFINE.CODE_BUSINESS_TYPE_HARDWAREVERSION;
                        // A read request with no payload; its 0x82 reply carries category,
                        // subcategory and version.
                        SendDataFrame.datalen = 0;
                        SendLen = SendDataFrame.buildFullFrameStream(SendBuf);
                        SendCommandType = 0x02;
                        ReSendCnt = 3;
                        break;
                    default:
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Acts on the frame just parsed into RecDataFrame. Replies are routed by source port,
        /// target port and business type, then by cmd, and each case acts only while
        /// SendCommandType still names the request it answers. A reply with a mismatched or unknown
        /// cmd changes nothing and leaves the timer as it was.
        /// </summary>
        public void DecodeRecData(ushort reclen)
        {
            bool ret = false;
            if ((RecDataFrame.srcPort == (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT) && (RecDataFrame.targetPort == (byte)WELSATRAFrame_DEFINE.CODE_UPPER_APPUPDATE_PORT) && (RecDataFrame.businessType == (byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE))
            {
                switch (RecDataFrame.cmd)
                {
                    // Replies 0x80 and 0xC1 only stop the timer and raise logic events 7 and 6.
                    case 0x80:
                        if (SendCommandType == 0x00)
                        {
                            ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                            Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 7, null);
                        }
                        break;
                    case 0xC1:
                        if (SendCommandType == 0x41)
                        {
                            ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                            Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 6, null);
                        }
                        break;
                    case 0x81:
                        if (SendCommandType == 0x01)
                        {
                            ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                            // An empty payload and a false result from compare_FWReturnMes are
                            // treated alike: request 0x02 is packed and sent at once with 3 s
                            // retries. Only a true result ends the sequence, with logic event 1.
                            bool ischange = false;
                            if (RecDataFrame.datalen == 0)
                            {
                                ischange = false;
                                APPFWHeader.AppUpdataPort = "NoNeedChange";
                            }
                            else
                            {
                                APPFWHeader.AppUpdataPort = "NeedChange";
                                ischange = APPFWHeader.compare_FWReturnMes(RecDataFrame.data);
                            }
                            if (!ischange)
                            {
                                SendCommandType = 0x02;
                                Pack_SendBuf((byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE, SendCommandType);
                                Com_SendData(3000);
                            }
                            else
                            {
                                Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 1, null);//App返回不一致
                            }
                        }

                        break;
                    case 0x82:
                        if (SendCommandType == 0x02)
                        {
                            // Status 0x01 gives logic event 2 and 0x02 gives event 1; any other
                            // status leaves the timer running, so request 0x02 is resent.
                            if (RecDataFrame.data[0] == 0x01)
                            {
                                ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                                Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 2, null);//App返回结果正确；
                            }
                            else if (RecDataFrame.data[0] == 0x02)
                            {
                                //app更新失败，发送起始帧失败
                                ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                                Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 1, null);//App返回不一致
                            }
                        }
                        break;
                    case 0x83:
                        if (SendCommandType == 0x03)
                        {
                            ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                            // The first bag is packed from SendBag, which packing command 0x03 set
                            // to 1.
                            SendCommandType = 0x04;
                            Pack_SendBuf((byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE, SendCommandType);
                            Com_SendData(10000);//擦除flash10秒，主要为了兼容低配置的设备
                        }
                        break;
                    case 0x84:
                        if (SendCommandType == 0x04)
                        {
                            // The bag number is big-endian in data[0..3]: bytes 00 00 01 2C give
                            // bag 300. A reply for any other bag is ignored, and the timer keeps
                            // resending the current one.
                            uint bag = ((uint)RecDataFrame.data[0] << 24) | ((uint)RecDataFrame.data[1] << 16) | ((uint)RecDataFrame.data[2] << 8) | RecDataFrame.data[3];
                            if (bag == SendBag)
                            {
                                ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                                if (RecDataFrame.data[4] == 0x01)
                                {
                                    // A progress event, carrying the bag number and total, goes
                                    // out only for bags that are multiples of 50.
                                    if ((SendBag % 50) == 0)
                                    {
                                        Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Bag, (int)SendBag, (int)SendTotalBag);
                                    }
                                    SendBag++;
                                    // With SendTotalBag 120, acknowledging bag 120 makes SendBag
                                    // 121, which passes the total and moves on to request 0x05;
                                    // progress events went out at bags 50 and 100.
                                    if (SendBag > SendTotalBag)
                                    {
                                        Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 4, null);//app程序发送完成，并校验结果正确
                                        SendCommandType = 0x05;
                                        Pack_SendBuf((byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE, SendCommandType);
                                        Com_SendData(10000);//验证程序完整性，时间10s
                                    }
                                    else
                                    {
                                        SendCommandType = 0x04;
                                        // Pack_SendBuf returns false when the next bag has no
                                        // data; that is reported as a download failure and nothing
                                        // is sent.
                                        ret = Pack_SendBuf((byte)WELSATRAFrame_DEFINE.CODE_APPUPDATE, SendCommandType);
                                        if (ret)
                                        {
                                            Com_SendData(6000);
                                        }
                                        else
                                        {
                                            Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 3, null);//app下载失败
                                        }
                                    }

                                }
                                else
                                {
                                    // A status other than 0x01 fails the download; the timer was
                                    // already stopped, so nothing is resent.
                                    Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 3, null);//app下载失败
                                }
                            }
                        }
                        break;
                    case 0x85:
                        if (SendCommandType == 0x05)
                        {
                            // Status 0x01 gives logic event 5 and 0x02 gives event 3; any other
                            // status leaves the timer running, so request 0x05 is resent.
                            if (RecDataFrame.data[0] == 0x01)
                            {
                                ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                                Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 5, null);//App程序下载完成并且校验正确
                            }
                            else if (RecDataFrame.data[0] == 0x02)
                            {
                                ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                                Creat_PackEvent((int)PackEventTypeAPPUpdate.APPUpdata_Logic, 3, null);//App下载完成，但校验错误
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else if ((RecDataFrame.srcPort == (byte)WELSATRAFrame_DEFINE.CODE_QL1601_DEVICE_PORT) && (RecDataFrame.targetPort == (byte)WELSATRAFrame_DEFINE.CODE_UPPER_MONITOR_PORT) && (RecDataFrame.businessType == (byte)WELSATRAFrame_DEFINE.CODE_BUSINESS_TYPE_HARDWAREVERSION))
            {
                switch (RecDataFrame.cmd)
                {
                    case 0x81:
                        if (SendCommandType == 0x01)
                        {
                            // SendCommandType is cleared before the status byte is checked, so a
                            // duplicate reply to the same request is ignored.
                            SendCommandType = 0x00;
                            // The version is big-endian in data[3] and data[4]: 0x01 and 0x20 give
                            // 288.
                            ushort hwv = (ushort)(RecDataFrame.data[3] * 256 + RecDataFrame.data[4]);

                            // Status 0x01 reports Success_Write when category, subcategory and
                            // version all match, otherwise Fail_Write with 0xFF.
                            if (RecDataFrame.data[0] == 0x01)
                            {
                                ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                                if ((RecDataFrame.data[1] == HWVersion.ProductCategory) && (RecDataFrame.data[2] == HWVersion.ProductSubCategory) && (hwv == HWVersion.HardVersion))
                                {
                                    Creat_PackEvent((int)PackEventTypeHWVer.HardWareLogic, (int)PackeEventEargsHWVer.Success_Write, null);//Server软件验证通过
                                }
                                else
                                {
                                    //硬件版本号不一致
                                    Creat_PackEvent((int)PackEventTypeHWVer.HardWareLogic, (int)PackeEventEargsHWVer.Fail_Write, 0xFF);//Server硬件不一致
                                }
                            }
                            else if (RecDataFrame.data[0] == 0x02)
                            {
                                ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                                // Status 0x02 succeeds only with data[5] equal to 0x10 and a full
                                // match; every other outcome reports Fail_Write carrying data[5].
                                if (RecDataFrame.data[5] == 0x10)
                                {
                                    if ((RecDataFrame.data[1] == HWVersion.ProductCategory) && (RecDataFrame.data[2] == HWVersion.ProductSubCategory) && (hwv == HWVersion.HardVersion))
                                    {
                                        Creat_PackEvent((int)PackEventTypeHWVer.HardWareLogic, (int)PackeEventEargsHWVer.Success_Write, null);//Server软件验证通过
                                    }
                                    else
                                    {
                                        Creat_PackEvent((int)PackEventTypeHWVer.HardWareLogic, (int)PackeEventEargsHWVer.Fail_Write, (int)RecDataFrame.data[5]);//Server硬件不一致
                                    }
                                }
                                else
                                {
                                    Creat_PackEvent((int)PackEventTypeHWVer.HardWareLogic, (int)PackeEventEargsHWVer.Fail_Write, (int)RecDataFrame.data[5]);//Server硬件不一致
                                }
                            }
                        }
                        break;
                    case 0x82:
                        if (SendCommandType == 0x02)
                        {
                            ComWriteTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                            SendCommandType = 0x00;
                            // Builds a HardWareStruct from the reply, with the version big-endian
                            // in data[2] and data[3], and passes it as the event argument.
                            HardWareStruct hdversion = new HardWareStruct();
                            hdversion.HardVersion = (ushort)(RecDataFrame.data[2] * 256 + RecDataFrame.data[3]);
                            hdversion.ProductCategory = RecDataFrame.data[0];
                            hdversion.ProductSubCategory = RecDataFrame.data[1];
                            Creat_PackEvent((int)PackEventTypeHWVer.HardWareLogic, (int)PackeEventEargsHWVer.Success_Read, hdversion);//获取SSH返回的硬件信息
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Feeds one received byte into the four-state frame parser. When DLE ETX completes a
        /// frame, it parses ReadBuf into RecDataFrame and decodes it in the same call, so replies,
        /// and any next request they trigger, run on the caller's thread. Inside a frame a DLE must
        /// be followed by another DLE, with both bytes kept, or by ETX; anything else drops the
        /// frame.
        /// </summary>
        public void DealRecData(byte RecData)
        {
            // Carries out a restart asked for by the timer thread or ResetComPack; this byte is
            // then read in state 0.
            if (ClearRecCnt)
            {
                RecCnt = 0;
                ClearRecCnt = false;
            }

            switch (RecCnt)
            {
                case 0:
                    // Any byte other than DLE is discarded while waiting for a frame start.
                    if (RecData == (byte)COMHeader.DLE)
                    {
                        RecDCnt = 0;
                        ReadBuf[RecDCnt++] = (byte)COMHeader.DLE;
                        RecCnt = 1;
                    }
                    else
                    {
                        RecCnt = 0;
                    }
                    break;
                case 1:
                    if (RecData == (byte)COMHeader.STX)
                    {
                        ReadBuf[RecDCnt++] = (byte)COMHeader.STX;
                        RecCnt = 2;
                    }
                    else
                    {
                        RecCnt = 0;
                    }
                    break;
                case 2:
                    // The length check comes before the write, so a frame longer than ReadBuf is
                    // dropped and the parser waits for a new DLE.
                    if (RecDCnt < (uint)WELSATRAFrame_DEFINE.TRAN_FRAME_SIZE)
                    {
                        ReadBuf[RecDCnt++] = RecData;
                        if (RecData == (byte)COMHeader.DLE)
                        {
                            RecCnt = 3;
                        }
                    }
                    else
                    {
                        RecCnt = 0;
                    }
                    break;
                case 3:
                    // Trace of DLE STX 01 DLE DLE 02 DLE ETX: ReadBuf receives all eight bytes,
                    // the doubled DLE sends state 3 back to 2, and ETX sets RecLen to 8.
                    if (RecDCnt >= (uint)WELSATRAFrame_DEFINE.TRAN_FRAME_SIZE)
                    {
                        RecCnt = 0;
                    }
                    else if (RecData == (byte)COMHeader.DLE)
                    {
                        ReadBuf[RecDCnt++] = RecData;
                        RecCnt = 2;
                    }
                    else if (RecData == (byte)COMHeader.ETX)
                    {
                        ReadBuf[RecDCnt++] = RecData;
                        RecLen = RecDCnt;
                        RecOneBagData = true;
                        RecCnt = 0;
                    }
                    else
                    {
                        // A DLE followed by any other byte, STX included, abandons the partial
                        // frame; that byte is not checked again as a frame start.
                        RecCnt = 0;
                    }
                    break;
            }

            if (RecOneBagData)
            {
                RecOneBagData = false;
                // A frame that parseTranFrame rejects is dropped and no other state changes.
                if (RecDataFrame.parseTranFrame(ReadBuf, (ushort)RecLen))
                {
                    DecodeRecData((ushort)RecLen);
                }
            }
        }
    }
}
