namespace DradeLin.WELSATRACore
{
    public enum WELSATRAFrame_TDEVICE_D1
    {
        /// <summary>
        /// 握手
        /// </summary>
        UPCMD_Handshake = 1,
        RECMD_Handshake = 0x81,

        /// <summary>
        /// 连接保持心跳
        /// </summary>
        CMD_Heart = 2,
        RECMD_Heart = 0x82,

        /// <summary>
        /// 退出连接
        /// </summary>
        UPCMD_EndConnect = 3,
        RECMD_EndConnect = 0x83,


        /// <summary>
        /// 启动ISP
        /// </summary>
        UPCMD_StartISP = 4,
        RECMD_StartISP = 0x84,

        /// <summary>
        /// 进入刷机模式
        /// </summary>
        UPCMD_Startcheckmode = 5,
        RECMD_Startcheckmode = 0x85,

        /// <summary>
        /// 得到软件信息
        /// </summary>
        UPCMD_GetsSoftInfo = 7,
        RECMD_GetsSoftInfo = 0x87,


        /// <summary>
        /// 新板子提示
        /// </summary>
        CMD_HaveANewBoard = 8,
        RECMD_HaveANewBoard = 0x88,

        /// <summary>
        /// 日志信息
        /// </summary>
        CMD_LOG = 9,
        RECMD_CMD_LOG = 0x89,


        /// <summary>
        /// 内容信息
        /// </summary>
        CMD_MSG = 0X0A,
        RECMD_CMD_MSG = 0X8A
    }
}
