/*
 * Pack event types for switching the communication port, 0x33 and 0x34.
 */
namespace DradeLin.WELSATRACore
{
    public enum PackEventTypeChangePorts
    {
        //切换通讯端口
        ChangePorts = 0x33,
        //切换通讯端口接口下回复的Reg数据和Log数据
        ChangePorts__RData_Log = 0x34
    }
}
