using System;

namespace DradeLin.WELSATRACore
{
    //定义对外委托
    public delegate void PackEventHandler(int args, ComPackEventArgs Eargs);

    /// <summary>
    /// The code of a pack event and its data object; the event's type travels as the first
    /// argument of PackEventHandler.
    /// </summary>
    public class ComPackEventArgs : EventArgs
    {
        public int Code;
        public object Data;

        public ComPackEventArgs(int code, object data)
        {
            Code = code;
            Data = data;
        }
    }
}
