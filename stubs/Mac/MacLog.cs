// Stands in for the platform's trace log (BraraRia.Mac): lines go to System.Diagnostics.Trace.
using System.Diagnostics;

namespace BraraRia.Mac
{
    public static class MacLog
    {
        public static void TraceFormat(string format, params object[] args)
        {
            Trace.WriteLine(string.Format(format, args));
        }
    }
}
