using System;
using System.Runtime.InteropServices;
using ISP_WPF.Connecters;
using Xunit;

namespace WELSATRACore.Tests
{
    public class ConnectersTests
    {
        [Fact]
        public void DeviceInterfaceDataHasTheSetupApiSize()
        {
            // SetupDi takes 28 bytes in a 32-bit process and 32 in a 64-bit one.
            Assert.Equal(IntPtr.Size == 8 ? 32 : 28, Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA)));
        }
    }
}
