/*
 * Communication port modes: UART is 1, HID is 2 and VCP is 3.
 */
namespace DradeLin.WELSATRACore
{
    /// <summary>
    /// 通讯口模式
    /// </summary>
    public enum Ports_Enum
    {
        Ports_Uart = 1,
        Ports_HID = 2,
        Ports_VCP = 3,
    }
}
