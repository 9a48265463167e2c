/*
 * A dialog that sets the input or output mode of one channel, or of all eight, on a module reached
 * over a serial port. The constructor fills the option list for the given device type and fills
 * the parallel byte tables Config1 and Config2 at the same indexes, so a list index is also a
 * table index. The click handler opens the port, builds a 12-byte frame per channel from those
 * tables, writes it and reads an 11-byte reply, then closes the port. The constructor must have
 * filled the lists before a click, since the handler reads DeviceName, channel, amDevice and the
 * tables.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;

namespace AM_LANVENOR_Config_Tool
{
    public partial class FormConfig : Form
    {
        /// <summary>
        /// Chooses both the option list and the frame sequence; only "AI-RTD", "AI-UI" and "8AQ"
        /// are handled, and any other value leaves both combo boxes empty, so every click returns
        /// early.
        /// </summary>
        private string DeviceName;
        private string com_port;
        /// <summary>
        /// Read only for its address, which goes into byte 3 of every frame.
        /// </summary>
        private AMdevice amDevice;
        /// <summary>
        /// Value sent in frame byte 8 for the option at the same index in comboBoxConfig; its 11
        /// entries match the longest list (AI-RTD), and the shorter lists use only entries 0 to 3.
        /// </summary>
        private byte[] Config1 = new byte[11];
        /// <summary>
        /// Second byte per option, used only for AI-RTD, which sends it to channel number plus 8;
        /// the other device types leave it all zero.
        /// </summary>
        private byte[] Config2 = new byte[11];
        /// <summary>
        /// Zero-based channel that opened the dialog; frames carry it as channel + 1.
        /// </summary>
        private int channel = -1;
        #region Windows Form-Designer

        /// <summary>
        /// Only the three known device names add items; for any other name the tables stay all zero
        /// and no option can be picked.
        /// </summary>
        public FormConfig(int channelX, string mDeviceName, AMdevice device, string comPort)
        {
            InitializeComponent();
            DeviceName = mDeviceName;
            com_port = comPort;
            this.channel = channelX;
            this.amDevice = device;
            
            // Setting Text selects no item, so SelectedIndex stays -1 until the user picks one;
            // the click handler then takes the single-channel path.
            comboBoxChannel.Text = channel.ToString();
            comboBoxConfig.Text = "Keine Auswahl";

            // In each branch the channel list holds the given channel at index 0 and "Alle" at
            // index 1; the click handler tests only for index 1.
            if (DeviceName == "AI-RTD") 
            {
                //Kanal
                comboBoxChannel.Items.Add(channel.ToString());
                comboBoxChannel.Items.Add("Alle");

                //Configuration
                comboBoxConfig.Items.Add("PT100     2-Leiter");
                // Each option fills Config1 and Config2 at the index the item gets in the list, so
                // items and table entries must stay in the same order; for example item 3, "PT1000
                // 3-Leiter", gives the pair 2 and 1.
                Config1[0] = 1;
                Config2[0] = 0;

                comboBoxConfig.Items.Add("PT100     3-Leiter");
                Config1[1] = 1;
                Config2[1] = 1;

                comboBoxConfig.Items.Add("PT1000    2-Leiter");
                Config1[2] = 2;
                Config2[2] = 0;

                comboBoxConfig.Items.Add("PT1000    3-Leiter");
                Config1[3] = 2;
                Config2[3] = 1;

                comboBoxConfig.Items.Add("NI1000    2-Leiter");
                Config1[4] = 3;
                Config2[4] = 0;

                comboBoxConfig.Items.Add("NI1000    3-Leiter");
                Config1[5] = 3;
                Config2[5] = 1;

                comboBoxConfig.Items.Add("NI1000_S  2-Leiter");
                Config1[6] = 4;
                Config2[6] = 0;

                comboBoxConfig.Items.Add("NI1000_S  3-Leiter");
                Config1[7] = 4;
                Config2[7] = 1;

                comboBoxConfig.Items.Add("POTI      2-Leiter");
                Config1[8] = 5;
                Config2[8] = 0;

                comboBoxConfig.Items.Add("POTI      3-Leiter");
                Config1[9] = 5;
                Config2[9] = 1;

                // Last of the 11 AI-RTD options, at index 10, so it uses the last slot of both
                // tables.
                comboBoxConfig.Items.Add("AUS               ");
                Config1[10] = 0;
                Config2[10] = 0;

            }
            else if (DeviceName == "AI-UI") 
            {
                //Kanal
                comboBoxChannel.Items.Add(channel.ToString());
                comboBoxChannel.Items.Add("Alle");

                //Configuration
                comboBoxConfig.Items.Add("0-10V");
                // Only Config1 is filled here; Config2 keeps its zeros but AI-UI frames never read
                // it.
                Config1[0] = 1;

                comboBoxConfig.Items.Add("0-20mA");
                Config1[1] = 2;

                comboBoxConfig.Items.Add("4-20mA");
                Config1[2] = 3;

                comboBoxConfig.Items.Add("AUS");
                Config1[3] = 0;
            }
            
            else if (DeviceName == "8AQ")
            {
                //Kanal
                comboBoxChannel.Items.Add(channel.ToString());
                comboBoxChannel.Items.Add("Alle");

                //Configuration
                comboBoxConfig.Items.Add("0-10V");
                // Same four options as AI-UI, but "0-10V" sends 6 here instead of 1.
                Config1[0] = 6;

                comboBoxConfig.Items.Add("0-20mA");
                Config1[1] = 2;

                comboBoxConfig.Items.Add("4-20mA");
                Config1[2] = 3;

                comboBoxConfig.Items.Add("AUS");
                Config1[3] = 0;
            }
        }
        #endregion

        /// <summary>
        /// Sends the chosen option as one frame per target channel (two for AI-RTD) and drains each
        /// reply before the next write; the reply content is not checked, and only a read timeout
        /// is reported.
        /// </summary>
        private void ButtonSetzen_Click(object sender, EventArgs e)
        {
            SerialPort sPort;
            String speed = "115200";
            String par = "0";

            // No option picked; also the case for an unknown device type, whose list is empty.
            if (comboBoxConfig.SelectedIndex < 0)
                return;

            // speed and par are fixed strings, so only a missing com_port makes this return
            // without opening a port.
            if (com_port != null && speed != null && par != null)
            {
                sPort = new SerialPort();
                sPort.PortName = com_port;
                sPort.BaudRate = int.Parse(speed);
                // Enum.Parse accepts the numeric string, so "0" gives the Parity member with value
                // 0, Parity.None.
                sPort.Parity = (Parity)Enum.Parse(typeof(Parity), par);
                // Milliseconds per ReadByte call; a module that stays silent longer raises
                // TimeoutException in the reply loops.
                sPort.ReadTimeout = 500;
                try
                {
                    // If the port cannot be opened the bare catch shows an error and returns, so
                    // the finally block further down, which closes the port, is never reached with
                    // an unopened port.
                    sPort.Open();
                }
                catch
                {
                    MessageBox.Show("Schnittstellenfehler");
                    return;
                }
            }
            else
                return;

            // Loop counter for the "Alle" paths: i runs 0 to 7, giving channel numbers 1 to 8.
            int i = 0;
            int j;
            // Reused for every frame; all 12 bytes are set again before each write, so nothing
            // from an earlier frame leaks into the next.
            byte[] befehl = new byte[12];
            // Reply buffer of 11 bytes, overwritten by each reply and not read afterwards.
            byte[] antw = new byte[11];

            try
            {
                if(DeviceName == "AI-RTD")
                {
                    // Index 1 is "Alle"; any other index, including -1, configures only the
                    // dialog's own channel.
                    if(comboBoxChannel.SelectedIndex == 1)
                    {
                        // 8 iterations with two frames each, 16 frames in all; a timeout ends the
                        // loop, so channels after the silent one get no frame.
                        while(i < 8)
                        {
                            //Writing the config
                            befehl[0] = Convert.ToByte(48); //0
                            befehl[1] = Convert.ToByte(57); //9
                            befehl[2] = Convert.ToByte(56); //8 -> Binary Command
                            befehl[3] = Convert.ToByte(amDevice.address); //Adresse
                            befehl[4] = Convert.ToByte(47);
                            befehl[5] = Convert.ToByte(1);
                            befehl[6] = Convert.ToByte(32);
                            // One-based channel number: i = 0 gives channel 1, i = 7 gives channel
                            // 8.
                            befehl[7] = Convert.ToByte(i + 1); // Channel1
                            // Same table index as the picked item; for "PT1000 3-Leiter" (index 3)
                            // this sends 2.
                            befehl[8] = Convert.ToByte(Config1[comboBoxConfig.SelectedIndex]);
                            befehl[9] = Convert.ToByte(0);
                            befehl[10] = Convert.ToByte(0);
                            befehl[11] = Convert.ToByte(0);

                            sPort.Write(befehl, 0, 12);

                            j = 0;
                            while (j < 11)
                            {
                                // ReadByte waits up to ReadTimeout for each byte; the reply is only
                                // drained, never checked, but it must be fully consumed so the next
                                // reply starts at its own first byte.
                                antw[j] = Convert.ToByte(sPort.ReadByte());
                                j++;
                            }

                            //Writing the second configbyte
                            befehl[0] = Convert.ToByte(48); //0
                            befehl[1] = Convert.ToByte(57); //9
                            befehl[2] = Convert.ToByte(56); //8 -> Binary Command
                            befehl[3] = Convert.ToByte(amDevice.address); //Adresse
                            befehl[4] = Convert.ToByte(47);
                            befehl[5] = Convert.ToByte(1);
                            befehl[6] = Convert.ToByte(32);
                            // The second byte of a channel goes to channel number plus 8, so i = 0
                            // writes to 9 and i = 7 writes to 16.
                            befehl[7] = Convert.ToByte(i + 1 + 8); // Channel1 + 8
                            // For index 3 this sends 1; for "AUS" (index 10) both frames send 0.
                            befehl[8] = Convert.ToByte(Config2[comboBoxConfig.SelectedIndex]);
                            befehl[9] = Convert.ToByte(0);
                            befehl[10] = Convert.ToByte(0);
                            befehl[11] = Convert.ToByte(0);

                            sPort.Write(befehl, 0, 12);

                            j = 0;
                            while (j < 11)
                            {
                                antw[j] = Convert.ToByte(sPort.ReadByte());
                                j++;
                            }
                        
                            i++;
                        }
                    }
                    else
                    {
                        //Writing the first configbyte
                        befehl[0] = Convert.ToByte(48); //0
                        befehl[1] = Convert.ToByte(57); //9
                        befehl[2] = Convert.ToByte(56); //8 -> Binary Command
                        befehl[3] = Convert.ToByte(amDevice.address); //Adresse
                        befehl[4] = Convert.ToByte(47);
                        befehl[5] = Convert.ToByte(1);
                        befehl[6] = Convert.ToByte(32);
                        // Converts the zero-based dialog channel; for channel 2 this is 3, and the
                        // second frame below goes to 11.
                        befehl[7] = Convert.ToByte(channel + 1); // Channel1
                        befehl[8] = Convert.ToByte(Config1[comboBoxConfig.SelectedIndex]);
                        befehl[9] = Convert.ToByte(0);
                        befehl[10] = Convert.ToByte(0);
                        befehl[11] = Convert.ToByte(0);

                        sPort.Write(befehl, 0, 12);

                        j = 0;
                        while (j < 11)
                        {
                            antw[j] = Convert.ToByte(sPort.ReadByte());
                            j++;
                        }

                        //Writing the second configbyte
                        befehl[0] = Convert.ToByte(48); //0
                        befehl[1] = Convert.ToByte(57); //9
                        befehl[2] = Convert.ToByte(56); //8 -> Binary Command
                        befehl[3] = Convert.ToByte(amDevice.address); //Adresse
                        befehl[4] = Convert.ToByte(47);
                        befehl[5] = Convert.ToByte(1);
                        befehl[6] = Convert.ToByte(32);
                        // Convert.ToByte throws OverflowException if the sum is outside 0 to 255;
                        // only TimeoutException is caught, so that exception propagates after the
                        // port is closed.
                        befehl[7] = Convert.ToByte(channel + 1 + 8); // Channel1 + 8
                        befehl[8] = Convert.ToByte(Config2[comboBoxConfig.SelectedIndex]);
                        befehl[9] = Convert.ToByte(0);
                        befehl[10] = Convert.ToByte(0);
                        befehl[11] = Convert.ToByte(0);

                        sPort.Write(befehl, 0, 12);

                        j = 0;
                        while (j < 11)
                        {
                            antw[j] = Convert.ToByte(sPort.ReadByte());
                            j++;
                        }

                    }
                }
                else if(DeviceName == "AI-UI")
                {
                    // AI-UI sends one frame per channel, since its options need only Config1.
                    if (comboBoxChannel.SelectedIndex == 1)
                    {
                        while (i < 8)
                        {
                            //Writing config 
                            befehl[0] = Convert.ToByte(48); //0
                            befehl[1] = Convert.ToByte(57); //9
                            befehl[2] = Convert.ToByte(56); //8 -> Binary Command
                            befehl[3] = Convert.ToByte(amDevice.address); //Adresse
                            befehl[4] = Convert.ToByte(47);
                            befehl[5] = Convert.ToByte(1);
                            befehl[6] = Convert.ToByte(32);
                            befehl[7] = Convert.ToByte(i + 1); // Channel1 - 8
                            // Config1 indexes 0 to 3 match the four AI-UI items; for "4-20mA"
                            // (index 2) this sends 3.
                            befehl[8] = Convert.ToByte(Config1[comboBoxConfig.SelectedIndex]);
                            befehl[9] = Convert.ToByte(0);
                            befehl[10] = Convert.ToByte(0);
                            befehl[11] = Convert.ToByte(0);

                            sPort.Write(befehl, 0, 12);

                            j = 0;
                            while (j < 11)
                            {
                                antw[j] = Convert.ToByte(sPort.ReadByte());
                                j++;
                            }
                        
                            i++;
                        }
                    }
                    else
                    {
                        //Writing the config
                        befehl[0] = Convert.ToByte(48); //0
                        befehl[1] = Convert.ToByte(57); //9
                        befehl[2] = Convert.ToByte(56); //8 -> Binary Command
                        befehl[3] = Convert.ToByte(amDevice.address); //Adresse
                        befehl[4] = Convert.ToByte(47);
                        befehl[5] = Convert.ToByte(1);
                        befehl[6] = Convert.ToByte(32);
                        // For channel 0 the frame targets channel 1; no second frame follows,
                        // unlike AI-RTD.
                        befehl[7] = Convert.ToByte(channel + 1); // Channel1
                        befehl[8] = Convert.ToByte(Config1[comboBoxConfig.SelectedIndex]);
                        befehl[9] = Convert.ToByte(0);
                        befehl[10] = Convert.ToByte(0);
                        befehl[11] = Convert.ToByte(0);

                        sPort.Write(befehl, 0, 12);

                        j = 0;
                        while (j < 11)
                        {
                            antw[j] = Convert.ToByte(sPort.ReadByte());
                            j++;
                        }
                    
                    }
                }

                else if (DeviceName == "8AQ")
                {
                    // Same frame sequence as AI-UI; only the table values differ, set in the
                    // constructor.
                    if (comboBoxChannel.SelectedIndex == 1)
                    {
                        while (i < 8)
                        {
                            //Writing config 
                            befehl[0] = Convert.ToByte(48); //0
                            befehl[1] = Convert.ToByte(57); //9
                            befehl[2] = Convert.ToByte(56); //8 -> Binary Command
                            befehl[3] = Convert.ToByte(amDevice.address); //Adresse
                            befehl[4] = Convert.ToByte(47);
                            befehl[5] = Convert.ToByte(1);
                            befehl[6] = Convert.ToByte(32);
                            befehl[7] = Convert.ToByte(i + 1); // Channel1 - 8
                            // For "0-10V" (index 0) this sends 6, the value the constructor stores
                            // for 8AQ.
                            befehl[8] = Convert.ToByte(Config1[comboBoxConfig.SelectedIndex]);
                            befehl[9] = Convert.ToByte(0);
                            befehl[10] = Convert.ToByte(0);
                            befehl[11] = Convert.ToByte(0);

                            sPort.Write(befehl, 0, 12);

                            j = 0;
                            while (j < 11)
                            {
                                antw[j] = Convert.ToByte(sPort.ReadByte());
                                j++;
                            }

                            i++;
                        }
                    }
                    else
                    {
                        //Writing the config
                        befehl[0] = Convert.ToByte(48); //0
                        befehl[1] = Convert.ToByte(57); //9
                        befehl[2] = Convert.ToByte(56); //8 -> Binary Command
                        befehl[3] = Convert.ToByte(amDevice.address); //Adresse
                        befehl[4] = Convert.ToByte(47);
                        befehl[5] = Convert.ToByte(1);
                        befehl[6] = Convert.ToByte(32);
                        // Single channel: one frame and one 11-byte reply, which must arrive
                        // within the read timeout or the error box is shown.
                        befehl[7] = Convert.ToByte(channel + 1); // Channel1
                        befehl[8] = Convert.ToByte(Config1[comboBoxConfig.SelectedIndex]);
                        befehl[9] = Convert.ToByte(0);
                        befehl[10] = Convert.ToByte(0);
                        befehl[11] = Convert.ToByte(0);

                        sPort.Write(befehl, 0, 12);

                        j = 0;
                        while (j < 11)
                        {
                            // Each ReadByte waits up to 500 ms, so a silent module delays the
                            // error box by at most that long here.
                            antw[j] = Convert.ToByte(sPort.ReadByte());
                            j++;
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
                // The port is closed also when Write or ReadByte throws.
                sPort.Close();
            }
        }
    }
}
