// Stand-in for the outside logging library that FWPacket calls (net.meano.Util.Logger):
// only the member the project uses, writing each warning line to standard error.
using System;

namespace net.meano.Util
{
    public static class Logger
    {
        public static void Warn(string message)
        {
            Console.Error.WriteLine("WARN " + message);
        }
    }
}
