/*
 * The top-level kinds of COM event: connection, error and exception.
 */
namespace DradeLin.WELSATRACore
{
    //Com类返回的总类
    public enum ComEventType
    {
        ComConnect = 1,
        ComError = 2,
        ComExption = 3
    }
}
