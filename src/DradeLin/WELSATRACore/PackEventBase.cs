namespace DradeLin.WELSATRACore
{
    /// <summary>
    /// Base of the pack classes: raises PackEvent with the event type (11, 31, 62 or 63) and a
    /// ComPackEventArgs holding the code and data.
    /// </summary>
    public class PackEventBase
    {
        public event PackEventHandler PackEvent;

        protected void Creat_PackEvent(int type, int code, object data)
        {
            PackEvent?.Invoke(type, new ComPackEventArgs(code, data));
        }
    }
}
