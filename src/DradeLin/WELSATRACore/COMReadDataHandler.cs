namespace DradeLin.WELSATRACore
{
    //定义对外委托
    public delegate void COMReadDataHandler(object state);
}
