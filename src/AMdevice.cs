namespace AM_LANVENOR_Config_Tool
{
    /// <summary>
    /// One module on the bus, as the scan of the main window found it.
    /// </summary>
    public class AMdevice
    {
        public int index;
        public int address;
        public int Type;
        public string TypeString = "";
        public int FW;
        public int[] Inputs = new int[16];
        public int[] InputsChecked = new int[16];
        public int[] Outputs = new int[16];
        public int[] OutputsChecked = new int[16];
        public int[] InputStatus = new int[16];
        public int[] StatusChecked = new int[16];
        public int[] Error1 = new int[8];
        public int[] Error2 = new int[8];
        public int[] ErrorChecked = new int[8];
        public byte Outputs_;
        public byte Outputs2_;
    }
}
