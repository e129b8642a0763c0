// Stand-in for the driver library's Module1, written from its callers: Sleep pauses the calling thread.
using System.Threading;

namespace LightMonitor
{
    public static class Module1
    {
        public static void Sleep(int milliseconds) => Thread.Sleep(milliseconds);
    }
}
