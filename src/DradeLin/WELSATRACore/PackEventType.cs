/*
 * Pack event type 0x0B, meaning that no reply data was returned.
 */
namespace DradeLin.WELSATRACore
{
    //由Port口类返回的Pack事件总类
    public enum PackEventType
    {
        NoReturnData = 0x0B
    }
}
