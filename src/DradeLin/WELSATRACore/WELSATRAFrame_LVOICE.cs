/*
 * Command codes for the four stages of a voice load: start, single packet, end of packets, and end
 * of update. Each _DOWN code is its _UP code with the high bit set, so start 0x01 pairs with 0x81.
 */
namespace DradeLin.WELSATRACore
{
    public enum WELSATRAFrame_LVOICE
    {   
        /// <summary>
        /// 升级开始
        /// </summary>
        CODE_LOADVOICE_UPDATASTART_UP = 1,

        CODE_LOADVOICE_UPDATASTART_DOWN = 0x81,

        /// <summary>
        /// 单包发送
        /// </summary>
        CODE_LOADVOICE_SINGLEPAG_UP = 2,

        CODE_LOADVOICE_SINGLEPAG_DOWN = 0x82,

        /// <summary>
        /// 发送单包结束
        /// </summary>
        CODE_LOADVOICE_END_UP = 3,
        CODE_LOADVOICE_END_DOWN = 0x83,

        /// <summary>
        /// 更新结束
        /// </summary>
        CODE_LOADVOICE_UPDATAEND_UP = 4,
        CODE_LOADVOICE_UPDATAEND_DOWN = 0x84,
    }
}
