/*
 * Result codes for changing the port: success is 1 and failure is 2.
 */
namespace DradeLin.WELSATRACore
{
    public enum PackEventEargsChangePorts
    {
        ChangePorts_Success = 1,
        ChangePorts_Fail = 2
    }
}
