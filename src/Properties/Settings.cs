using System.Collections.Specialized;

namespace AM_LANVENOR_Config_Tool.Properties
{
    /// <summary>
    /// Settings of the Profinet window, kept while the program runs.
    /// </summary>
    internal sealed class Settings
    {
        public static readonly Settings Default = new Settings();

        public StringCollection Networks;
        public int DefaultTimeoutMs = 1000;
        public int DefaultRetries = 1;
    }
}
