namespace DradeLin.WELSATRACore
{
    public enum WELSATRAFrame_DEFINE
    {
        /// <summary>
        /// 通讯最小值
        /// </summary>
        TRAN_FRAME_DATA_SIZE = 600,
        /// <summary>
        /// A full frame is 612 bytes, which leaves 12 bytes of framing and header around the
        /// 600-byte data area.
        /// </summary>
        TRAN_FRAME_SIZE = 612,
        /// <summary>
        /// 通讯对象，与上位机通讯
        /// </summary>
        CODE_UPPER_MONITOR_PORT = 0xA3,

        /// <summary>
        /// 通讯对象，与QL1601开发板通讯
        /// </summary>
        CODE_QL1601_DEVICE_PORT = 0xA1,

        /// <summary>
        /// 通讯对象，与车载开发板通讯
        /// </summary>
        CODE_AUTO_PLATFORM_DEVICE_PORT = 0xA2,

        /// <summary>
        /// 通讯对象，语音下载口
        /// </summary>
        CODE_UPPER_LOADVOICE_PORT = 0xA4,

        /// <summary>
        /// 通讯对象，软件更新口
        /// </summary>
        CODE_UPPER_APPUPDATE_PORT = 0xA5,

        /// <summary>
        /// 启动验证
        /// </summary>
        CODE_BUSINESS_TYPE_CHECK_START = 0xD1,

        /// <summary>
        /// 结束验证
        /// </summary>
        CODE_BUSINESS_TYPE_CHECK_EXTI_INTERFACE = 0xD2,

        /// <summary>
        /// 读写硬件版本
        /// </summary>
        CODE_BUSINESS_TYPE_HARDWAREVERSION = 0xB2,

        /// <summary>
        /// 应用程序更新
        /// </summary>
        CODE_APPUPDATE = 0xB0,

        /// <summary>
        /// 语音程序更新
        /// </summary>
        CODE_LOADVOICE = 0xB1,

        /// <summary>
        /// 切换通讯端口
        /// </summary>
        CODE_CHANGEPORT = 0xB5,

    }
}
