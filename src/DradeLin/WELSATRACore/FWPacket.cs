/*
 * Loads a firmware image file, checks it, and keeps its payload, target address and signing
 * details for later use. The caller sets the path with SetFWPath, calls GetFWPacket to parse and
 * verify the file, then calls UpdateFirmwareHeader, which combines the IsSigned flag read from the
 * file with NeedSigned to set FirmwareReady. GetFWPacket reads a fixed header and picks one of
 * three layouts from a tag block. It checks a CRC32 over the stored bytes and may decrypt the
 * payload in place through the native AnalysisFW.dll. ToBytes hands back 260 bytes of the parsed
 * header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using net.meano.Util;
using System.CodeDom;
using ISPCore.Packet;

namespace DradeLin.WELSATRACore
{
    public class FWPacket:PacketStruct
    {
        public enum SectionType : int
        {
            None = 0x00,
            RAM = 0x01,
            Flash = 0x02
        }

        /// <summary>
        /// Both native routines take an input buffer, its length and an output buffer. GetFWPacket
        /// passes the same array as input and output, so the payload is decrypted in place, and a
        /// false result is treated as a load failure.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("AnalysisFW.dll", EntryPoint = "AnalysisFirmWare")]
        private static extern bool AnalysisFirmWare(byte[] indata, int inlen, byte[] output);

        // 用于历史BL1.0.0和BL1.1.0固件
        [System.Runtime.InteropServices.DllImport("AnalysisFW.dll", EntryPoint = "AnalysisFirmWare_old")]
        private static extern bool AnalysisFirmWare_old(byte[] indata, int inlen, byte[] output);


        /// <summary>
        /// Bytes 48 to 307 of the file header, kept so that ToBytes can return them.
        /// </summary>
        private byte[] header;
        
        /// <summary>
        /// Payload bytes after GetFWPacket; with decryption on, the array keeps its stored length
        /// even when Length is changed to the first info word.
        /// </summary>
        public byte[] BinFileByte;

        public uint Length;

        /// <summary>
        /// Start address read from header bytes 32 to 35.
        /// </summary>
        public uint AddressUint;

        public bool IsEraserFullChip;

        /// <summary>
        /// Set only by UpdateFirmwareHeader.
        /// </summary>
        public bool FirmwareReady;

        public SectionType FWSection;

        /// <summary>
        /// Header bytes 36 to 39 read as an unsigned integer and kept as decimal text, so the value
        /// 0x102 becomes "258".
        /// </summary>
        public string Version;

        /// <summary>
        /// True when header byte 45 is nonzero.
        /// </summary>
        public bool IsSigned;   //是否签名

        private string Fwpath;

        // 固件版本 0 for 1.0.0  1 for 1.0  2 for 1.1
        public byte cFirmwareVersion;

        // 需签名的固件
        public bool NeedSigned;

        /// <summary>
        /// Last byte address covered by the payload, AddressUint + Length - 1, so address 0x1000
        /// with Length 0x400 gives 0x13FF.
        /// </summary>
        public uint EndAddress;

        /// <summary>
        /// CRC word from the V1.1 info block; zero for the other formats.
        /// </summary>
        public uint appCrc32;

        #region 构造函数

        public FWPacket()
        {
        }


        #endregion

        #region 公共函数
   
        /// <summary>
        /// 固件路径传递
        /// </summary>
        /// <param name="fwpath">固件路径</param>
        public void SetFWPath(string fwpath)
        {
            this.Fwpath = fwpath;
        }

        /// <summary>
        /// 根据固件的公钥判断是否使用固件
        /// </summary>
        public void UpdateFirmwareHeader()
        {
            // FirmwareReady becomes true exactly when the file's signing state matches NeedSigned:
            // signed firmware where signing is needed, unsigned where it is not. IsSigned is set
            // by GetFWPacket, so that must run first.
            if (NeedSigned)
            {
                if (IsSigned)
                {
                    FirmwareReady = true;
                }
                else
                {
                    FirmwareReady = false;
                }
            }
            else
            {
                if (IsSigned)
                {
                    FirmwareReady = false;
                }
                else
                {
                    FirmwareReady = true;
                }
            }
        }


        /// <summary>
        /// Returns false on a wrong title, an unknown version tag, a bad length, a checksum mismatch
        /// or a failed decryption. On success, Length, EndAddress and BinFileByte describe the
        /// payload. The file starts with a 308-byte header, then a 16-byte block whose text selects
        /// one of three formats.
        /// </summary>
        public bool GetFWPacket(bool isDecrypt)   // 是否需要解密
        {
            using FileStream fs = new FileStream(Fwpath, FileMode.Open, FileAccess.Read);

            // Whole file size, used below to check that declared lengths match the bytes actually
            // present.
            uint totallen = (uint)fs.Length;

            using BinaryReader br = new BinaryReader(fs);

            // Header layout used below: 0 to 31 title text, 32 to 35 address, 36 to 39 version, 45
            // signing flag, 48 to 307 kept in header.
            byte[] headerTmp = br.ReadBytes(308);

            byte[] head = headerTmp.Take(32).ToArray();
            // Contains lets other bytes surround the expected title within the 32 bytes.
            string headstr = Encoding.Default.GetString(head);
            if (!headstr.Contains("Megahunt SCPU Firmware V1.1"))
            {
                Logger.Warn("固件装载错误！");
                br.Close();
                fs.Close();
                return false;

            }
            byte[] addByte = headerTmp.Skip(32).Take(4).ToArray();
            AddressUint = BitConverter.ToUInt32(addByte, 0);

            byte[] versionByte = headerTmp.Skip(36).Take(4).ToArray();
            Version = BitConverter.ToUInt32(versionByte, 0).ToString();

            // Reset before reading, so a flag from an earlier call does not carry over.
            IsSigned = false;

            byte[] signType = headerTmp.Skip(45).Take(1).ToArray();
            if (signType[0] != 0)
            {
                IsSigned = true;
            }

            FWSection = SectionType.Flash;

            header = headerTmp.Skip(48).Take(260).ToArray();

            byte[] tagBlock = br.ReadBytes(16);

            ASCIIEncoding ascii = new ASCIIEncoding();
            string exinfo = ascii.GetString(tagBlock);
            appCrc32 = 0x00;
            // Without a "WELSATRA_V" tag this is the oldest format, where the 16 bytes are a 4-byte
            // length followed by the first 12 payload bytes.
            if (!exinfo.Contains("WELSATRA_V"))    // 无任何附加信息  // 固件1.0.0 兼容
            {
                cFirmwareVersion = 0;

                Length = BitConverter.ToUInt32(tagBlock.Take(4).ToArray(), 0);   //固件大小
                EndAddress = (AddressUint + Length) - 1;

                // The file must hold the 308-byte header, the 4-byte length, the payload and a
                // 4-byte CRC.
                if (Length + 4 + 308 + 4 > totallen)
                {
                    Logger.Warn("固件装载错误！");
                    br.Close();
                    fs.Close();
                    return false;
                }
                // Everything after the length word: the 12 bytes already read in the tag block
                // plus the rest of the file. For example, a 1344-byte file gives 1032 bytes.
                uint fwbinLen = totallen - 308 - 4;
                byte[] fwbin = new byte[fwbinLen];
                Array.Copy(tagBlock, 4, fwbin, 0, 12);
                Array.Copy(br.ReadBytes((int)fwbinLen - 12), 0, fwbin, 12, fwbinLen - 12);
                br.Close();
                fs.Close();

                // The whole buffer, padding included, must be a multiple of 8 bytes before it goes
                // to the native routine.
                if (fwbinLen % 8 != 0)
                {
                    Logger.Warn("固件装载错误！");
                    return false;
                }

                if (!AnalysisFirmWare_old(fwbin, (int)fwbinLen, fwbin))
                {
                    Logger.Warn("固件装载错误！");
                    return false;
                }

                // The CRC sits in the 4 decrypted bytes right after the payload.
                BinFileByte = fwbin.Take((int)Length).ToArray();

                // In this format the CRC covers the 308-byte header and the decrypted payload, but
                // not the length word.
                byte[] crcData = new byte[308 + Length];

                headerTmp.CopyTo(crcData, 0);
                BinFileByte.CopyTo(crcData, 308);

                uint storedCrc = BitConverter.ToUInt32(fwbin.Skip((int)Length).Take(4).ToArray(), 0);
                uint computedCrc = crc32.GetCRC32(crcData);
                if (storedCrc != computedCrc)
                {
                    Logger.Warn("固件装载错误！");
                    return false;
                }
            }

            else if (exinfo.Contains("WELSATRA_V1.0"))  // 1.0
            {
                cFirmwareVersion = 1;
                // Info block: the first word is the size used after decryption, the second is the
                // stored payload size.
                byte[] fwInfo = br.ReadBytes(8);
                Length = BitConverter.ToUInt32(fwInfo.Skip(4).Take(4).ToArray(), 0);   //固件大小
                EndAddress = (AddressUint + Length) - 1;

                // The file size must be exact: 308 header + 16 tag + 8 info = 332, then the
                // payload and a 4-byte CRC. For example, Length 1024 needs a 1360-byte file.
                if (332 + Length + 4 != totallen || Length % 8 != 0)
                {
                    Logger.Warn("固件装载错误！");
                    br.Close();
                    fs.Close();
                    return false;
                }

                // Drops the array from an earlier load before the new one is read.
                if (null != BinFileByte)
                {
                    BinFileByte = null;
                    GC.Collect();
                }

                BinFileByte = br.ReadBytes((int)Length);

                UInt32 storedCrc = br.ReadUInt32();

                br.Close();
                fs.Close();

                // Here the CRC covers every byte before it, encrypted payload included, so it is
                // checked before any decryption.
                byte[] crcData = new byte[332 + Length];
                headerTmp.CopyTo(crcData, 0);
                tagBlock.CopyTo(crcData, 308);
                fwInfo.CopyTo(crcData, 324);
                BinFileByte.CopyTo(crcData, 332);
                UInt32 computedCrc = crc32.GetCRC32(crcData);

                if (storedCrc != computedCrc)
                {
                    Logger.Warn("固件装载错误！");
                    return false;
                }

                if (isDecrypt)
                {
                    // AES De-Encrpty
                    Length = BitConverter.ToUInt32(fwInfo.Take(4).ToArray(), 0);   //固件大小
                    EndAddress = (AddressUint + Length) - 1;
                    if (!AnalysisFirmWare(BinFileByte, BinFileByte.Length, BinFileByte))
                    {
                        Logger.Warn("固件装载错误！");
                        return false;
                    }
                }
            }
            else if (exinfo.Contains("WELSATRA_V1.1"))  // 1.1
            {
                cFirmwareVersion = 2;
                // Same as V1.0, plus a third word, the application CRC kept in appCrc32, so the
                // fixed bytes total 336.
                byte[] fwInfo = br.ReadBytes(12);
                Length = BitConverter.ToUInt32(fwInfo.Skip(4).Take(4).ToArray(), 0);   //固件大小
                EndAddress = (AddressUint + Length) - 1;
                appCrc32 = BitConverter.ToUInt32(fwInfo.Skip(8).Take(4).ToArray(), 0);

                // For example, Length 1024 needs 336 + 1024 + 4 = 1364 bytes.
                if (336 + Length + 4 != totallen || Length % 8 != 0)
                {
                    Logger.Warn("固件装载错误！");
                    br.Close();
                    fs.Close();
                    return false;
                }

                if (null != BinFileByte)
                {
                    BinFileByte = null;
                    GC.Collect();
                }

                BinFileByte = br.ReadBytes((int)Length);

                UInt32 storedCrc = br.ReadUInt32();

                br.Close();
                fs.Close();

                byte[] crcData = new byte[336 + Length];
                headerTmp.CopyTo(crcData, 0);
                tagBlock.CopyTo(crcData, 308);
                fwInfo.CopyTo(crcData, 324);
                BinFileByte.CopyTo(crcData, 336);
                UInt32 computedCrc = crc32.GetCRC32(crcData);

                if (storedCrc != computedCrc)
                {
                    Logger.Warn("固件装载错误！");
                    return false;
                }

                if (isDecrypt)
                {
                    // AES De-Encrpty
                    Length = BitConverter.ToUInt32(fwInfo.Take(4).ToArray(), 0);  // 固件大小
                    EndAddress = (AddressUint + Length) - 1;
                    if (!AnalysisFirmWare(BinFileByte, BinFileByte.Length, BinFileByte))
                    {
                        Logger.Warn("固件装载错误！");
                        return false;
                    }
                }
            }
            else
            {
                // The tag carries the marker but neither known version.
                Logger.Warn("固件装载错误！");
                return false;
            }

            return true;
        }

        public byte[] ToBytes()
        {
            // Returns the stored array itself, not a copy; it is null until GetFWPacket gets past
            // the title check.
            return header;
        }

        public void ToStruct(byte[] commandbyte)
        {
        }
        #endregion

    }
}
