using System;

namespace DradeLin.WELSATRACore
{
    /// <summary>
    /// The application firmware that COMPack sends: its identity, the header flags and the image,
    /// cut into packets numbered from 1. A packet's data is its number as 4 bytes, high byte
    /// first, then the next at most 512 bytes of the image.
    /// </summary>
    public class APPUpdatePack
    {
        private const int BagImageSize = 512;

        public string appFirmWare;
        public byte appProductCategory;
        public byte appProductSubCategory;
        public byte appHardVersion;
        public bool appIsIniPara;
        public bool appIsEraseData;
        public bool appIsBackUp;
        public uint appCrc32;
        public uint appTotalBag;
        public byte AppCommandType;
        public string AppUpdataPort;

        private byte[] appBinFile;
        private uint selectedBag;

        /// <summary>
        /// Takes the image to send (FWPacket.BinFileByte) and counts its packets.
        /// </summary>
        public void SetAppBinFile(byte[] binFile)
        {
            appBinFile = binFile;
            appTotalBag = (uint)((binFile.Length + BagImageSize - 1) / BagImageSize);
        }

        /// <summary>
        /// Selects packet bag and returns its data length, 0 for a number outside 1..appTotalBag.
        /// </summary>
        public ushort GetBagDataLen(uint bag)
        {
            if (bag < 1 || bag > appTotalBag)
            {
                return 0;
            }
            selectedBag = bag;
            return (ushort)(4 + Math.Min(BagImageSize, appBinFile.Length - (bag - 1) * BagImageSize));
        }

        /// <summary>
        /// Copies the data of the packet selected by GetBagDataLen into buf.
        /// </summary>
        public void GetBagData(byte[] buf)
        {
            buf[0] = Others.INT32_4BYTE_HL0(selectedBag);
            buf[1] = Others.INT32_4BYTE_HL1(selectedBag);
            buf[2] = Others.INT32_4BYTE_HL2(selectedBag);
            buf[3] = Others.INT32_4BYTE_HL3(selectedBag);
            Array.Copy(appBinFile, (selectedBag - 1) * BagImageSize, buf, 4, buf.Length - 4);
        }

        /// <summary>
        /// A 0x81 reply starts with the board's product category, subcategory and hardware
        /// version. Returns true when they differ from this firmware's.
        /// </summary>
        public bool compare_FWReturnMes(byte[] data)
        {
            return data[0] != appProductCategory || data[1] != appProductSubCategory || data[2] != appHardVersion;
        }
    }
}
