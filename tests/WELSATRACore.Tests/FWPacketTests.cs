/*
 * Writes firmware files in three layouts to temp files and loads them through SetFWPath and
 * GetFWPacket, checking length, start and end address, image, header bytes and CRC. Each file's
 * bytes are built here, so changed bytes, a wrong title or an unknown tag can be tried against the
 * same image.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DradeLin.WELSATRACore;
using net.meano.Util;
using Xunit;

namespace WELSATRACore.Tests
{
    public class FWPacketTests
    {
        private static readonly byte[] Image = Enumerable.Range(0, 64).Select(i => (byte)(i + 1)).ToArray();

        private static byte[] Header(string title, bool signed)
        {
            // 308-byte header: ASCII title from 0, start address little-endian at 32, signed flag
            // at 45, a marker byte at 48.
            byte[] header = new byte[308];
            Encoding.ASCII.GetBytes(title).CopyTo(header, 0);
            BitConverter.GetBytes(0x08001000u).CopyTo(header, 32);
            header[45] = (byte)(signed ? 1 : 0);
            header[48] = 0xAB;
            return header;
        }

        // Writes a WELSATRA_V1.0 or V1.1 file: header, tag, info words, image, CRC-32 of all before it.
        private static string Write(string tag, bool signed = false, string title = "Megahunt SCPU Firmware V1.1")
        {
            // Info words are little-endian: V1.0 has the first two (40 and the image length), V1.1
            // adds the image CRC-32.
            byte[] info = new uint[] { 40, (uint)Image.Length, crc32.GetCRC32(Image) }.Take(tag == "WELSATRA_V1.0" ? 2 : 3).SelectMany(BitConverter.GetBytes).ToArray();
            byte[] body = Header(title, signed).Concat(Encoding.ASCII.GetBytes(tag.PadRight(16, '\0'))).Concat(info).Concat(Image).ToArray();
            // The file CRC covers every byte before it and is appended little-endian.
            return Save(body.Concat(BitConverter.GetBytes(crc32.GetCRC32(body))).ToArray());
        }

        private static string Save(byte[] file)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, file);
            return path;
        }

        private static FWPacket Load(string path, bool isDecrypt, bool expected = true)
        {
            FWPacket fw = new FWPacket();
            fw.SetFWPath(path);
            Assert.Equal(expected, fw.GetFWPacket(isDecrypt));
            return fw;
        }

        [Fact]
        public void EachFormatLoadsItsImage()
        {
            byte[] header = Header("Megahunt SCPU Firmware V1.1", false);
            // Original layout: header, image length, image, CRC-32 of header plus image, then four
            // zero bytes.
            byte[] original = header.Concat(BitConverter.GetBytes(Image.Length)).Concat(Image)
                .Concat(BitConverter.GetBytes(crc32.GetCRC32(header.Concat(Image).ToArray()))).Concat(new byte[4]).ToArray();
            foreach (string path in new[] { Save(original), Write("WELSATRA_V1.0"), Write("WELSATRA_V1.1") })
            {
                FWPacket fw = Load(path, false);
                // End address is start + length - 1: 0x08001000 + 64 - 1 = 0x0800103F.
                Assert.Equal(new object[] { 64u, 0x08001000u, 0x0800103Fu }, new object[] { fw.Length, fw.AddressUint, fw.EndAddress });
                Assert.Equal(Image, fw.BinFileByte);
                // ToBytes gives the header from byte 48 on.
                Assert.Equal(header.Skip(48), fw.ToBytes());
            }
            Assert.Equal(crc32.GetCRC32(Image), Load(Write("WELSATRA_V1.1"), false).appCrc32);
        }

        [Fact]
        public void ChangedByteWrongTitleOrUnknownTagIsRefused()
        {
            string path = Write("WELSATRA_V1.1");
            byte[] file = File.ReadAllBytes(path);
            // 308 header + 16 tag + 12 info bytes put offset 340 at image byte 4; one flipped bit
            // must break the file CRC.
            file[340] ^= 1;
            Load(Save(file), false, false);
            Load(Write("WELSATRA_V1.1", title: "Other Firmware"), false, false);
            Load(Write("WELSATRA_V2.0"), false, false);
        }

        [Fact]
        public void DecryptTakesLengthFromInfoWordZero()
        {
            FWPacket fw = Load(Write("WELSATRA_V1.0"), true);
            // With decrypt the length is 40 from info word zero, so the end is 0x08001000 + 39 =
            // 0x08001027, yet the whole 64-byte image is still kept.
            Assert.Equal(new object[] { 40u, 0x08001027u }, new object[] { fw.Length, fw.EndAddress });
            Assert.Equal(Image, fw.BinFileByte);
        }

        [Fact]
        public void FirmwareReadyOnlyWhenSignedFlagMatches()
        {
            FWPacket fw = Load(Write("WELSATRA_V1.1", signed: true), false);
            fw.NeedSigned = true;
            // UpdateFirmwareHeader has to be called again after NeedSigned changes for
            // FirmwareReady to follow it.
            fw.UpdateFirmwareHeader();
            Assert.True(fw.FirmwareReady);
            fw.NeedSigned = false;
            fw.UpdateFirmwareHeader();
            Assert.False(fw.FirmwareReady);
        }
    }
}
