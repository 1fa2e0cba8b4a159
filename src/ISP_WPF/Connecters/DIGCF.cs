namespace ISP_WPF.Connecters
{
    // 枚举值
    public enum DIGCF
    {
        /// <summary>
        /// These are bit flags for SetupDiGetClassDevs and can be combined with OR, for example
        /// PRESENT with DEVICEINTERFACE.
        /// </summary>
        DIGCF_DEFAULT = 0x00000001, // 仅返回默认设备（已弃用）
        DIGCF_PRESENT = 0x00000002, // 返回当前连接的设备
        DIGCF_ALLCLASSES = 0x00000004, // 返回所有设备，而不仅仅是当前类的设备
        DIGCF_PROFILE = 0x00000008, // 返回与当前配置文件匹配的设备（已弃用）
        DIGCF_DEVICEINTERFACE = 0x00000010, // 返回设备接口类 GUID
    }
}
