using System.ComponentModel;

namespace ModbusSrvCfgTool
{
    /// <summary>
    /// Used only as an internal signal to break out of the polling loop; it is never shown to the
    /// user.
    /// </summary>
    public class StopCycleElementException : Win32Exception
    {
        public StopCycleElementException() { }
    }
}
