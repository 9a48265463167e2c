using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace AM_LANVENOR_Config_Tool
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// One entry per bus address 0..50, every entry created; FormDevice needs them all.
        /// </summary>
        private AMdevice[] AMDev = new AMdevice[51];
        private SerialPort serialPort;
        /// <summary>
        /// Module type code (low byte of object 1018.2) to the TypeString the forms test.
        /// </summary>
        private static readonly string[] TypeStrings = { "", "AI-RTD", "16DI", "AI-UI", "16DQ", "8AQ", "8DM", "RC", "2PN" };

        public FormMain()
        {
            InitializeComponent();
            for (int i = 0; i < AMDev.Length; i++)
                AMDev[i] = new AMdevice();
            comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            if (comboBoxPort.Items.Count > 0) comboBoxPort.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads object 1018.sub of the module at adr with the type query frame of
        /// FormDevice.readDevice; null when no answer comes within the read timeout.
        /// </summary>
        private byte[] readObject(int adr, int sub)
        {
            byte[] tx = { 48, 57, 56, (byte)adr, 64, 24, 16, (byte)sub, 13, 13, 13, 13 };
            byte[] rx = new byte[11];
            serialPort.DiscardInBuffer();
            serialPort.Write(tx, 0, 12);
            try
            {
                for (int i = 0; i < 11; i++)
                    rx[i] = (byte)serialPort.ReadByte();
            }
            catch (TimeoutException)
            {
                return null;
            }
            return rx;
        }

        /// <summary>
        /// Scans bus addresses 1-50 and lists each module that answers with its type and FW.
        /// </summary>
        private void buttonSuchen_Click(object sender, EventArgs e)
        {
            listViewModules.Items.Clear();
            serialPort = new SerialPort();
            serialPort.PortName = comboBoxPort.Text;
            serialPort.BaudRate = 115200;
            serialPort.Parity = Parity.None;
            serialPort.ReadTimeout = 100;
            try
            {
                serialPort.Open();
            }
            catch
            {
                MessageBox.Show("Schnittstellenfehler");
                return;
            }
            Cursor = Cursors.WaitCursor;
            for (int adr = 1; adr <= 50; adr++)
            {
                AMDev[adr].index = 0;
                byte[] rx = readObject(adr, 2);
                if (rx == null) continue;
                AMDev[adr].address = adr;
                AMDev[adr].index = adr;
                AMDev[adr].Type = rx[6];
                AMDev[adr].TypeString = rx[6] < TypeStrings.Length ? TypeStrings[rx[6]] : rx[6].ToString();
                rx = readObject(adr, 3);
                AMDev[adr].FW = rx == null ? 0 : rx[6] + rx[7] * 256;
                listViewModules.Items.Add(new ListViewItem(new string[] { adr.ToString(), AMDev[adr].TypeString, AMDev[adr].FW.ToString() }));
            }
            serialPort.Close();
            Cursor = Cursors.Default;
        }

        private void listViewModules_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listViewModules.SelectedItems.Count == 0) return;
            AMdevice device = AMDev[int.Parse(listViewModules.SelectedItems[0].Text)];
            new FormDevice(AMDev, serialPort.PortName, serialPort, device.index, device.TypeString + " - Adresse " + device.address).Show();
        }

        private void buttonProfinet_Click(object sender, EventArgs e)
        {
            new FormEthernet().Show();
        }
    }
}
