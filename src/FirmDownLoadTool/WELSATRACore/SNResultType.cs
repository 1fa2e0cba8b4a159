/*
 * Result of an SN operation: error is -1, OK is 0 and full is 1.
 */
namespace FirmDownLoadTool.WELSATRACore
{
    public enum SNResultType
    {
        Error = -1, OK = 0, Full = 1
    }
}
