namespace DradeLin.WELSATRACore
{
    //定义对外委托
    public delegate void COMWriteDataHandler(object state);

    //定义对外委托
    public delegate void COMWriteDataHandlerP(byte[] sendbuf, int sendlen);
}
