namespace DradeLin.WELSATRACore
{
    //定义对外委托
    public delegate void PackEventHandler(int args, ComPackEventArgs Eargs);
}
