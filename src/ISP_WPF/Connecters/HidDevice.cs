namespace ISP_WPF.Connecters
{
    /// <summary>
    /// 定义 HID 设备参数
    /// </summary>
    public struct HidDevice
    {
        /// <summary>
        /// Vendor and product IDs together with serial identify one HID device when several are
        /// attached.
        /// </summary>
        public ushort vID;//VID

        public ushort pID;//PID

        public string serial;//serial
    }
}
