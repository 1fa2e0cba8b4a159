using System;

namespace DradeLin.WELSATRACore
{
    /// <summary>
    /// OTP只有一个Block块，每个Block块有两个Area块，每个Area块的起始地址和结束地址是这样定义的。
    /// 0x0--0x7F，共计128 Byte，合计1Kbit，Block0有2个Area
    /// BLock0: 0x0, Area0，DataSize = 64Byte = 0x0-0x3F
    /// BLock0: 0x40, Area1，DataSize = 64Byte = 0x40-0x7F
    /// </summary>
    public enum OTP_StatusTypeDef
    {
        /// <summary>
        /// Only zero means success; each non-zero status names a distinct OTP failure, such as
        /// writing beyond the 0x7F end of the 128-byte block.
        /// </summary>
        OTP_Complete=0x00,
        OTP_ReadOnProgramOrSleep=0x01,
        OTP_ProgramIn_HiddenOrRO_Block=0x02,
        OTP_ProgramOutOfAddr=0x03,
        OTP_ProgramOnSleep=0x04,
        OTP_WakeUpOnNoSleep=0x05,
        OTP_TimeOut=0x06,
        OTP_DataWrong=0x07
    }
}
