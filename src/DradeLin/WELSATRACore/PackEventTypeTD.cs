/*
 * Pack event types 0x15 to 0x19 for replies on the TD interface, from new-board notices through to
 * register and log data.
 */
namespace DradeLin.WELSATRACore
{
    public enum PackEventTypeTD
    {
        //TD接口下回复的新板子提示
        HaveANewBoard = 0x15,
        //TD接口下回复的连接正确
        DeviceLogic = 0x16,
        //TD接口下回复的日志信息
        DeviceLog = 0x17,
        //TD接口下回复的内容信息
        DeviceMessage = 0x18,

        TD_RData_Log = 0x19
    }
}
