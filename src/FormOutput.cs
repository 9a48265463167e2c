/*
 * Lets the user set one output channel of a module and sends that choice as a single serial
 * command. The constructor copies the channel, the device name, the port name and the module's
 * output bytes into fields. It also fills the value list with entries whose indices select bytes
 * from val1 and val2. On each Setzen click the handler opens the port, builds a 12-byte frame for
 * the device type, writes it, reads an 11-byte reply and closes the port again. Device names other
 * than 8AQ, 16DQ and 8DM get an empty value list, so no value can be chosen and nothing is sent.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AM_LANVENOR_Config_Tool
{
    public partial class FormOutput : Form
    {
        /// <summary>
        /// The output bytes are read from the device once, here, and every later click builds its
        /// frame on these copies rather than on the module's current state.
        /// </summary>
        public FormOutput(int channelX,string mDeviceName,AMdevice device,string comPort )
        {
            InitializeComponent();
            DeviceName = mDeviceName;
            com_port = comPort;
            channel = channelX;
            amDevice = device;
            // 8DM and the first 16DQ byte both start from Outputs_, while 16DQ channels 8 to 15
            // use Outputs2_.
            relaisdaten8DM = device.Outputs_;
            relaisdaten16DQ1 = device.Outputs_;
            relaisdaten16DQ2 = device.Outputs2_;
                  

            
            comboBoxChannel.Text = channel.ToString();
            // SelectedIndex stays -1 until the user picks an entry. The send code indexes val1 and
            // val2 with it, so Setzen sends nothing until a value is chosen.
            comboBoxOutval.Text = "Keine Auswahl";
            
                // For 8AQ each list index i maps to the byte pair val1[i], val2[i], sent as frame
                // bytes 8 and 9; 75% is index 3 and sends 0 and 78.
                if(DeviceName == "8AQ")
                {
                    comboBoxChannel.Items.Add(channel.ToString());
                    comboBoxOutval.Items.Add("0%");
                    val1[0] = 0;
                    val2[0] = 0;
                    comboBoxOutval.Items.Add("25%");
                    val1[1] = 0;
                    val2[1] = 24;
                    comboBoxOutval.Items.Add("50%");
                    val1[2] = 0;
                    val2[2] = 54; 
                    comboBoxOutval.Items.Add("75%");
                    val1[3] = 0;
                    val2[3] = 78;
                    comboBoxOutval.Items.Add("100%");
                    val1[4] = 0;
                    val2[4] = 108;
                }
                // EIN is index 0 with val1[0] = 1, and AUS is index 1 and keeps val1[1] = 0; the
                // click handler treats index 1 as clearing the channel bit.
                if (DeviceName == "16DQ")
                {
                    comboBoxChannel.Items.Add(channel.ToString());
                    comboBoxOutval.Items.Add("EIN");
                    val1[0] = 1;
                    comboBoxOutval.Items.Add("AUS");
                }
                // Same list and index mapping as 16DQ, but the bit is applied to a single output
                // byte.
                if (DeviceName == "8DM")
                {
                    comboBoxChannel.Items.Add(channel.ToString());
                    comboBoxOutval.Items.Add("EIN");
                    val1[0] = 1;
                    comboBoxOutval.Items.Add("AUS");
                }
           }
        string DeviceName;
        string com_port;
        AMdevice amDevice;
        int channel = -1;
        /// <summary>
        /// Five slots cover the longest list, the one for 8AQ; 16DQ and 8DM read only the first
        /// two.
        /// </summary>
        byte[] val1 = new byte[5];
        byte[] val2 = new byte[5];
        byte relaisdaten8DM;
        byte relaisdaten16DQ1;
        byte relaisdaten16DQ2;

        /// <summary>
        /// Returns without opening the port when no value is chosen or com_port is null, and shows
        /// a message and returns if Open throws.
        /// </summary>
        private void ButtonSetzen_Click_1(object sender, EventArgs e)
        {
            System.IO.Ports.SerialPort sc;
            string speed = "115200";
            // Enum.Parse reads the numeric string as Parity value 0, which is Parity.None.
            string parity = "0";
            // With no output value chosen there is nothing to send, so the port is never opened.
            if (comboBoxOutval.SelectedIndex < 0)
                return;

            if (com_port != null && speed != null && parity != null)
            {
                sc = new System.IO.Ports.SerialPort();
                sc.PortName = com_port;
                sc.BaudRate = int.Parse(speed);
                sc.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), parity);
                // In milliseconds; each ReadByte waits at most this long, and a silent module
                // raises the TimeoutException caught below.
                sc.ReadTimeout = 500;
                try
                {
                    sc.Open();
                }
                catch
                {
                    MessageBox.Show("Schnittstellenfehler");
                    return;
                }
            }
            else
            {
                return;
            }

            int a = 0;
            // Every command is 12 bytes, and every reply is read as exactly 11 bytes into dataX.
            byte[] sendArray = new byte[12];
            byte[] dataX = new byte[11];

            
            try
            {
                   if( DeviceName == "8AQ")
                   {
                
                       if (comboBoxChannel.SelectedIndex == 1)
                       {
                       }
                       else
                       {
                           // Bytes 0 to 2 are the same in all three device branches, byte 3 is the
                           // module address, bytes 4 to 7 differ per device type and the trailing
                           // bytes are zero.
                           sendArray[0] = Convert.ToByte(48);
                           sendArray[1] = Convert.ToByte(57);
                           sendArray[2] = Convert.ToByte(56);
                           sendArray[3] = Convert.ToByte(amDevice.address);
                           sendArray[4] = Convert.ToByte(43);
                           sendArray[5] = Convert.ToByte(17);
                           sendArray[6] = Convert.ToByte(100);
                           // Channel 0 is sent as 1. A result outside 0 to 255 makes
                           // Convert.ToByte throw OverflowException, which the catch does not
                           // take, though finally still closes the port.
                           sendArray[7] = Convert.ToByte(channel + 1);
                           sendArray[8] = Convert.ToByte(val1[comboBoxOutval.SelectedIndex]);
                           sendArray[9] = Convert.ToByte(val2[comboBoxOutval.SelectedIndex]);
                           sendArray[10] = Convert.ToByte(0);
                           sendArray[11] = Convert.ToByte(0);

                           sc.Write(sendArray, 0, 12);
                           a = 0;
                           // ReadByte blocks for each byte, so a reply shorter than 11 bytes ends
                           // in TimeoutException.
                           while (a < 11)
                           {
                               dataX[a] = Convert.ToByte(sc.ReadByte());
                               a++;
                           }
                       }
                   }
                   else if(DeviceName == "16DQ")
                   {
                       if (comboBoxChannel.SelectedIndex == 1)
                       {
                       }
                       else
                       {
                           // Channels 8 to 15 go to the second output byte, marked by byte 7 = 2,
                           // with the bit position lowered by 8.
                           if (channel > 7)
                           {
                               sendArray[0] = Convert.ToByte(48);
                               sendArray[1] = Convert.ToByte(57);
                               sendArray[2] = Convert.ToByte(56);
                               sendArray[3] = Convert.ToByte(amDevice.address);
                               sendArray[4] = Convert.ToByte(47);
                               sendArray[5] = Convert.ToByte(0);
                               sendArray[6] = Convert.ToByte(98);
                               sendArray[7] = Convert.ToByte(2);
                               // For EIN val1 is 1, so the exponent is channel - 8; channel 10
                               // with relaisdaten16DQ2 = 0x01 gives 0x01 | 0x04 = 0x05. For AUS
                               // val1 is 0, so this line would set bit 0, which is why the next
                               // line replaces the byte.
                               sendArray[8] = Convert.ToByte(relaisdaten16DQ2 | Convert.ToByte(Math.Pow(2, (channel - 8) * val1[comboBoxOutval.SelectedIndex])));
                               // AUS clears the channel bit instead: with 0x05 as the base, 0x05 &
                               // ~0x04 gives 0x01.
                               if (comboBoxOutval.SelectedIndex == 1)
                                   sendArray[8] = Convert.ToByte(relaisdaten16DQ2 & ~Convert.ToByte(Math.Pow(2, channel - 8)));
                               sendArray[9] = Convert.ToByte(0);
                               sendArray[10] = Convert.ToByte(0);
                               sendArray[11] = Convert.ToByte(0);

                               sc.Write(sendArray, 0, 12);
                               a = 0;
                               while (a < 11)
                               {
                                   dataX[a] = Convert.ToByte(sc.ReadByte());
                                   a++;
                               }
                           }
                           else
                           {
                               sendArray[0] = Convert.ToByte(48);
                               sendArray[1] = Convert.ToByte(57);
                               sendArray[2] = Convert.ToByte(56);
                               sendArray[3] = Convert.ToByte(amDevice.address);
                               sendArray[4] = Convert.ToByte(47);
                               sendArray[5] = Convert.ToByte(0);
                               sendArray[6] = Convert.ToByte(98);
                               sendArray[7] = Convert.ToByte(1);
                               // Channels 0 to 7 use the first output byte; channel 3 with EIN and
                               // relaisdaten16DQ1 = 0 sends 0x08.
                               sendArray[8] = Convert.ToByte(relaisdaten16DQ1 | Convert.ToByte(Math.Pow(2, (channel) * val1[comboBoxOutval.SelectedIndex])));
                               if (comboBoxOutval.SelectedIndex == 1) 
                                   sendArray[8] = Convert.ToByte(relaisdaten16DQ1 & ~Convert.ToByte(Math.Pow(2, channel )));
                               sendArray[9] = Convert.ToByte(0);
                               sendArray[10] = Convert.ToByte(0);
                               sendArray[11] = Convert.ToByte(0);

                               sc.Write(sendArray, 0, 12);
                               a = 0;
                               while (a < 11)
                               {
                                   dataX[a] = Convert.ToByte(sc.ReadByte());
                                   a++;
                               }
                           }
                       }
                   }
                   else if (DeviceName == "8DM")
                   {
                       if (comboBoxChannel.SelectedIndex == 1)
                       {
                       }
                       else
                       {
                           sendArray[0] = Convert.ToByte(48);
                           sendArray[1] = Convert.ToByte(57);
                           sendArray[2] = Convert.ToByte(56);
                           sendArray[3] = Convert.ToByte(amDevice.address);
                           sendArray[4] = Convert.ToByte(47);
                           sendArray[5] = Convert.ToByte(0);
                           sendArray[6] = Convert.ToByte(98);
                           sendArray[7] = Convert.ToByte(1);
                           // Only one output byte is sent here, so channel must be 0 to 7; channel
                           // 8 gives 256, which Convert.ToByte rejects with OverflowException.
                           sendArray[8] = Convert.ToByte((relaisdaten8DM | Convert.ToByte(Math.Pow(2, channel * val1[comboBoxOutval.SelectedIndex]))));

                           // As for 16DQ, AUS replaces the ORed byte with the base byte minus the
                           // channel bit.
                           if (comboBoxOutval.SelectedIndex == 1) 
                               sendArray[8] = Convert.ToByte(relaisdaten8DM & ~Convert.ToByte(Math.Pow(2,channel )));

                           sendArray[9] = Convert.ToByte(0);
                           sendArray[10] = Convert.ToByte(0);
                           sendArray[11] = Convert.ToByte(0);

                           sc.Write(sendArray, 0, 12);
                           a = 0;
                           while (a < 11)
                           {
                               dataX[a] = Convert.ToByte(sc.ReadByte());
                               a++;
                           }
                       }
                   }
            }
            catch (TimeoutException)
            {
                // The module did not answer within ReadTimeout.
                MessageBox.Show("Schnittstellenfehler");
            }
            finally
            {
                // Each click opens and closes its own port, so it is not held between commands,
                // also when Write or ReadByte throws.
                sc.Close();
            }
        }

        private void FormOutput_Leave(object sender, EventArgs e)
        {
   
        }

        private void FormOutput_FormClosed(object sender, FormClosedEventArgs e)
        {
           
        }

        		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on an explicit dispose with a non-null container,
			// while base.Dispose runs in every case.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
    }
}
