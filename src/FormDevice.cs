/*
 * Hosts the detail window for one module out of a shared device array, reading its values over a
 * serial port on request or every timer tick and plotting chosen channels. The constructor hides
 * the group boxes the selected module type has no data for, clears all logging selections and
 * starts the timer. Each read helper finds the entry whose index equals selectedIndex, calls
 * readDevice once per value, stores the results in that AMdevice and rebuilds a list box. Ticking
 * a list item assigns it a logging channel number; timer1_TASK then stores the current value in
 * that channel's row of Loggchaennel and redraws every stored sample. exportLogging writes the
 * same rows to a CSV file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using System.Drawing.Imaging;

namespace AM_LANVENOR_Config_Tool
{
    public partial class FormDevice : Form
    {
        /// <summary>
        /// Takes the shared device array, the COM port name and the index of the module to show.
        /// The array is kept by reference, so the readings and logging flags written here land in
        /// the caller's AMdevice objects. The passed SerialPort is stored, but each serial helper
        /// replaces it with a fresh one.
        /// </summary>
        public FormDevice(AMdevice[] devices, string comport, SerialPort myserialport, int selectedIndexV, string headLine)
        {
            InitializeComponent();
            // The caller's headline replaces the designer title "I/O".
            this.Text = headLine;
            AMDev = devices;
            selectedIndex = selectedIndexV;
            com_port = comport;
            myserialportX = myserialport;
            threadX = new Thread(timer1_TASK);

            // Groupboxen generell ausschalten
            for (int i = 1; i < AMDev.Length; i++) {
                // Only the entry whose index equals selectedIndex shapes the layout, and null
                // entries are skipped. Each recognised TypeString hides the group boxes that
                // module has nothing to fill; for example, "16DI" keeps only the inputs and
                // logging boxes visible, and "RC" keeps only logging.
                if (AMDev[i] != null && selectedIndex == AMDev[i].index)
                {
                    if (AMDev[i].TypeString == "AI-RTD")
                    {
                        groupBoxOutput.Visible = false;
                        groupBoxStatus.Visible = false;           
                    }
                    else if (AMDev[i].TypeString == "16DI")
                    {
                        groupBoxOutput.Visible = false;
                        groupBoxConf.Visible = false;
                        groupBoxStatus.Visible = false;
                        groupBoxError.Visible = false;
                    }

                    else if (AMDev[i].TypeString == "AI-UI")
                    {
                        groupBoxOutput.Visible = false;
                        groupBoxStatus.Visible = false;
                    }

                    else if (AMDev[i].TypeString == "16DQ")
                    {
                        groupBoxInput.Visible = false;
                        groupBoxConf.Visible = false;
                        groupBoxError.Visible = false;
                        groupBoxStatus.Visible = false;
                    }
                    else if (AMDev[i].TypeString == "8AQ")
                    {
                        groupBoxInput.Visible = false;
                    }
                    else if (AMDev[i].TypeString == "8DM")
                    {
                        groupBoxConf.Visible = false;
                    }
                    else if (AMDev[i].TypeString == "RC")
                    {
                        groupBoxInput.Visible = false;
                        groupBoxConf.Visible = false;
                        groupBoxError.Visible = false;
                        groupBoxStatus.Visible = false;
                        groupBoxOutput.Visible = false;
                    }
                    else if (AMDev[i].TypeString == "2PN")
                    {
                        groupBoxInput.Visible = false;
                        groupBoxConf.Visible = false;
                        groupBoxError.Visible = false;
                        groupBoxOutput.Visible = false;
                    }
                    else AMDev[i].index = -1;

                }
            }

            //Logging zurücksetzen
            checkedListLogging.Items.Clear();
            // Slot 1 is the first sample slot. Slot 0 of Loggchaennel and LoggchaennelTime is
            // never written by the logging code.
            ValueCounter = 1;
            // Clears the logging flags of the first 16 inputs on every entry, so nothing is
            // plotted until the user ticks an item again. Every entry must be non-null, and its
            // InputsChecked must hold at least 16 elements.
            for (int i = 0; i < AMDev.Length; i++) {
                for (int ci = 0; ci < 16; ci++)
                    AMDev[i].InputsChecked[ci] = 0;
            }

            // The timer is started last. Its first tick reads the device array and the logging
            // state, and both are set up by this point.
            InitializeTimer();
        }
        System.IO.Ports.SerialPort myserialportX;
        /// <summary>
        /// The constructor replaces this 51-element array with the caller's array, so the length
        /// that counts is the caller's.
        /// </summary>
        private AMdevice[] AMDev = new AMdevice[51];
        string com_port = "";
        Thread threadX;
        /// <summary>
        /// Row is the logging channel number, taken from checkedListLogging.Items.Count when an
        /// item is ticked; rows 0 to 8 exist. Column is the sample slot, 1 to 5998.
        /// </summary>
        private int[,] Loggchaennel = new int[9, 6000];                     // Wertspeicher Loggingarray
        DateTime[] LoggchaennelTime = new DateTime[6000];                   // Zugehöriger Zeitstempel 
        private int[] Loggchaennel_X = new int[9];                          // X-Koordinate des Pixelbereiches
        private int[] Loggchaennel_Y = new int[9];                          // Y-Koordinate des Pixelbereiches
        private int[] Loggchaennel_lastX = new int[9];                      // X-Koordinate letztes Pixel
        private int[] Loggchaennel_lastY = new int[9];                      // Y-Koordinate letztes Pixel
        /// <summary>
        /// Rises only: each tick compares the stored maximum against every stored sample, so a
        /// lower value later never shrinks the plot's vertical scale.
        /// </summary>
        private int[] Loggchaennel_maxY = new int[9];                       // maximalen Wert im Array finden
        private int[] Loggchaennel_minY = new int[9];                       // minimalen Wert im Array finden
        /// <summary>
        /// Next slot to write. After a tick it exceeds the last written slot by one, which is why
        /// exportLogging stops before it.
        /// </summary>
        private int ValueCounter = 1;                                       // Counter im Logging Array
        int counter; // timer counter

        /// <summary>
        /// Compared with AMdevice.index to find the one module this form shows.
        /// </summary>
        private int selectedIndex = -1;
        private System.Windows.Forms.GroupBox groupBoxInput;
        private System.Windows.Forms.GroupBox groupBoxConf;
        private System.Windows.Forms.ListBox listBoxConf;
        private System.Windows.Forms.GroupBox groupBoxOutput;
        private System.Windows.Forms.CheckedListBox checkedListBoxIn;
        private GroupBox groupBox5;
        private CheckedListBox checkedListBoxOut;
        private System.Windows.Forms.Button button5;
        private Button button4;
        private PictureBox pictureBoxLog;
        private Button button6;
        private System.Windows.Forms.Timer timer1;
        private GroupBox groupBoxStatus;
        private CheckedListBox checkedListBoxStatus;
        private CheckedListBox checkedListLogging;
        private GroupBox groupBoxError;
        private CheckedListBox checkedListBoxError;
        private CheckBox checkBoxReadInputs;
        private Button buttonReadInputs;
        private Button buttonReadConf;
        private CheckBox checkBoxReadOutput;
        private Button buttonReadOutput;
        private CheckBox checkBoxReadStatus;
        private Button buttonReadStatus;
        private CheckBox checkBoxReadError;
        private Button buttonReadErrors;
        private Label label2;
        private Label label1;
        private Label label3;
        private Label label4;
        private Label label5;

        /// <summary>
        /// WinForms timers raise Tick on the UI thread, so the serial reads run inside a tick block
        /// the window until they finish. The handler is attached after Enabled is set; this still
        /// works because no tick can run before the constructor returns.
        /// </summary>
        private void InitializeTimer()
        {
            counter = 0;
            // 3000 ms between ticks, so one sample is logged every three seconds at most.
            timer1.Interval = 3000;
            timer1.Enabled = true;
            timer1.Tick += new EventHandler(timer1_Tick);
        }

        /// <summary>
        /// Makes the point just drawn the start of the next line segment. timer1_TASK calls it
        /// after each DrawLine, which turns the segments into a connected polyline.
        /// </summary>
        private void afterCalcXYvalues(int channel)
        {
            //Logging: Vorherigen X und Y Werte merken
            Loggchaennel_lastY[channel] = Loggchaennel_Y[channel];
            Loggchaennel_lastX[channel] = Loggchaennel_X[channel];
        }

        /// <summary>
        /// Maps sample cnt of a logging channel to picture-box pixels. X spreads the ValueCounter
        /// slots evenly over the width. Y scales the value against the channel's maximum and is
        /// flipped, because pixel Y grows downward. Type 1 is used for inputs and type 2 for status
        /// values.
        /// </summary>
        private void calcXYvalues(int channel, int dev, int InOut, int Type, int xWidth, int yHeight, int cnt)
        {
            if (Type == 1)
            {
                float xStepWidth;
                // Berechnung der x und y Werte für den Bildschirm
                if (ValueCounter == 1) xStepWidth = xWidth;
                else xStepWidth = (float)xWidth / (ValueCounter - 1);
                // Example: width 371, ValueCounter 5 gives a step of 92.75, so slot 3 lands at X
                // (3-1)*92.75 = 185.
                Loggchaennel_X[channel] = (int)((cnt - 1) * xStepWidth);
                // Integer arithmetic. A value of 50 with maximum 100 and height 287 gives
                // 50*287/100 = 143, flipped to Y 144. A maximum of 0 or below puts every point on
                // the bottom edge.
                if (Loggchaennel_maxY[channel] > 0) Loggchaennel_Y[channel] = Loggchaennel[channel, cnt] * yHeight / Loggchaennel_maxY[channel];
                else Loggchaennel_Y[channel] = 0;
                // Converts the height above the baseline into a screen coordinate; the largest
                // value maps to Y 0 at the top.
                Loggchaennel_Y[channel] = yHeight - Loggchaennel_Y[channel];

                //Beim ersten Durchlauf die "alten" Werte auf die neuen setzen
                //damit keine Linie von -1 auf 0 gezeichnet wird
                if (cnt == 1) {
                    // For the first slot there is no earlier point, so the segment collapses to a
                    // single point instead of joining from stale coordinates.
                    Loggchaennel_lastY[channel] = Loggchaennel_Y[channel];
                    Loggchaennel_lastX[channel] = Loggchaennel_X[channel];
                }
                
            }

            if (Type == 2)
            {
                float xStepWidth;
                // Berechnung der x und y Werte für den Bildschirm
                if (ValueCounter == 1) xStepWidth = xWidth;
                else xStepWidth = (float)xWidth / (ValueCounter - 1);
                Loggchaennel_X[channel] = (int)((cnt - 1) * xStepWidth);
                // Dividing by the maximum plus one avoids a zero divisor when all status values
                // are 0. The highest value then sits slightly below the top; for example, maximum
                // 3 with height 287 puts 3 at 287 - 3*287/4 = 72.
                Loggchaennel_Y[channel] = Loggchaennel[channel, cnt] * yHeight / (Loggchaennel_maxY[channel] + 1);
                Loggchaennel_Y[channel] = yHeight - Loggchaennel_Y[channel];

                //Beim ersten Durchlauf die "alten" Werte auf die neuen setzen
                //damit keine Linie von -1 auf 0 gezeichnet wird
                if (cnt == 1)
                {
                    Loggchaennel_lastY[channel] = Loggchaennel_Y[channel];
                    Loggchaennel_lastX[channel] = Loggchaennel_X[channel];
                }
            }

        }

        private int getLastX(int channel)
        {
            return Loggchaennel_lastX[channel];
        }
        private int getLastY(int channel)
        {
            return Loggchaennel_lastY[channel];
        }
        private int getX(int channel)
        {
            return Loggchaennel_X[channel];
        }
        private int getY(int channel)
        {
            return Loggchaennel_Y[channel];
        }


        /// <summary>
        /// The cyclic read checkboxes choose which groups are refreshed from the device before
        /// plotting. Each chosen group performs a full serial exchange per value, and all of them
        /// run before timer1_TASK, so the logged sample reflects this tick's readings.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (checkBoxReadInputs.Checked) readInputs();
            if (checkBoxReadOutput.Checked) readOutputs();
            if (checkBoxReadStatus.Checked) readStatus();
            if (checkBoxReadError.Checked) readErrors();
            timer1_TASK();
            
        }

        /// <summary>
        /// Clears the plot, then takes one sample for every flagged input and status value of every
        /// device entry and redraws each such channel's whole history from slot 1. Drawing goes
        /// straight to the screen through CreateGraphics, so the picture exists only until the next
        /// clear.
        /// </summary>
        private void timer1_TASK()
        {
            bool loggingON = false;
            // Wipes the previous frame. Every channel is redrawn below from its stored samples, so
            // nothing is lost here.
            using (Graphics graphics = pictureBoxLog.CreateGraphics()) graphics.Clear(Color.White);

            // All entries are walked, not only the selected one. A channel ticked on another
            // module keeps logging, as long as its flags stay set.
            for (int i = 0; i < AMDev.Length; i++)
            {
                // Input Value Logging
                for (int j = 0; j < AMDev[i].InputsChecked.Length; j++)
                {
                    // logging on?
					if (AMDev[i].InputsChecked[j] != 0)
					{
						// Stelle im Logging Array setzen
						Loggchaennel[AMDev[i].InputsChecked[j], ValueCounter] = AMDev[i].Inputs[j];
						// Recomputes the channel's maximum and minimum over slots 1 to
						// ValueCounter. Both are compared against their stored values rather than
						// restarted, so they carry over from earlier passes and earlier restarts.
						for (int n = 1; n <= ValueCounter; n++) {
							if (Loggchaennel[AMDev[i].InputsChecked[j], n] > Loggchaennel_maxY[AMDev[i].InputsChecked[j]]) {
								Loggchaennel_maxY[AMDev[i].InputsChecked[j]] = Loggchaennel[AMDev[i].InputsChecked[j], n];
							}
							if (Loggchaennel[AMDev[i].InputsChecked[j], n] < Loggchaennel_minY[AMDev[i].InputsChecked[j]]) {
								Loggchaennel_minY[AMDev[i].InputsChecked[j]] = Loggchaennel[AMDev[i].InputsChecked[j], n];
							}
						}

                        //Logging zeichnen
						for (int n = 1; n <= ValueCounter; n++)
						{
							// Redraws every slot for this channel on each tick. The work grows
							// with ValueCounter, up to 5998 lines per channel.
							calcXYvalues(AMDev[i].InputsChecked[j], i, j, 1, pictureBoxLog.Width, pictureBoxLog.Height, n);
							// The Graphics and Pen of each segment are disposed once it is drawn.
							using (Graphics graphics = pictureBoxLog.CreateGraphics()) using (Pen pen = new Pen(Brushes.DimGray, 2))
								graphics.DrawLine(pen, getLastX(AMDev[i].InputsChecked[j]), getLastY(AMDev[i].InputsChecked[j]), getX(AMDev[i].InputsChecked[j]), getY(AMDev[i].InputsChecked[j]));
							afterCalcXYvalues(AMDev[i].InputsChecked[j]);
						}
						// Marks that at least one channel took a sample, which lets the slot
						// counter advance.
						loggingON = true;
					}
                }    

                // Status Value Logging
                for (int j = 0; j < AMDev[i].StatusChecked.Length; j++)
                {
                    // logging on?
                    if (AMDev[i].StatusChecked[j]!=0)
                    {
						// Stelle im Logging Array setzen
						Loggchaennel[AMDev[i].StatusChecked[j], ValueCounter] = AMDev[i].InputStatus[j];
						// Same range scan as for inputs, applied to the channel number from
						// StatusChecked.
						for (int n = 1; n <= ValueCounter; n++) {
							if (Loggchaennel[AMDev[i].StatusChecked[j], n] > Loggchaennel_maxY[AMDev[i].StatusChecked[j]]) {
								Loggchaennel_maxY[AMDev[i].StatusChecked[j]] = Loggchaennel[AMDev[i].StatusChecked[j], n];
							}
							if (Loggchaennel[AMDev[i].StatusChecked[j], n] < Loggchaennel_minY[AMDev[i].StatusChecked[j]]) {
								Loggchaennel_minY[AMDev[i].StatusChecked[j]] = Loggchaennel[AMDev[i].StatusChecked[j], n];
							}
						}

						//Logging zeichnen
						for (int n = 1; n <= ValueCounter; n++)
						{
							// Type 2 selects the status scaling, which divides by the maximum plus
							// one.
							calcXYvalues(AMDev[i].StatusChecked[j], i, j, 2, pictureBoxLog.Width, pictureBoxLog.Height, n);
							using (Graphics graphics = pictureBoxLog.CreateGraphics()) using (Pen pen = new Pen(Brushes.DimGray, 2))
								graphics.DrawLine(pen, getLastX(AMDev[i].StatusChecked[j]), getLastY(AMDev[i].StatusChecked[j]), getX(AMDev[i].StatusChecked[j]), getY(AMDev[i].StatusChecked[j]));
							afterCalcXYvalues(AMDev[i].StatusChecked[j]);
						}
						loggingON = true;
                    }                    
                }



            }
            // The time stamp is written even when no channel logged. exportLogging prints it next
            // to the channel values of the same slot.
            LoggchaennelTime[ValueCounter] = DateTime.Now;

            // The counter advances only while some channel is logging and a slot remains;
            // otherwise it restarts at 1 and the oldest slots are overwritten. Example: after slot
            // 5997 the counter becomes 5998, and after slot 5998 it wraps to 1.
            if ((loggingON == true) && (ValueCounter < 5998)) ValueCounter++;
            else ValueCounter = 1;
        }

        private void groupBox5_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Performs one complete request on a freshly opened port and returns a 16-bit value, or 0
        /// on any failure or mismatch. The caller's index1, index2 and channel select the value
        /// within module address dev, and type is compared with the module's reply. Every path
        /// after Open closes the port before returning. dev, index1, index2 and channel must lie
        /// between 0 and 255; otherwise Convert.ToByte throws OverflowException, which is not
        /// caught here.
        /// </summary>
        private int readDevice(int index1, int index2, int dev, int channel, int type)
        {
            string myport;
            string mybaud;
            string myparity;

            myport = com_port;
            // Fixed settings: 115200 baud, and parity parsed from "0", which is Parity.None.
            mybaud = "115200";
            myparity = "0";
                        
            if (myport != null && mybaud != null && myparity!=null)
            {
                // A new port object is opened for every call, and every return after Open closes
                // it again, so the next call can open the COM port.
                myserialportX = new SerialPort();
                myserialportX.PortName = myport;
                myserialportX.BaudRate = Int32.Parse(mybaud);
                myserialportX.Parity = (Parity)Enum.Parse(typeof(Parity), myparity);
                // A half-second limit on each ReadByte. Without it a silent module would block the
                // UI thread indefinitely.
                myserialportX.ReadTimeout = 500;
                try
                {
                    myserialportX.Open();
                    myserialportX.DiscardInBuffer();
                }
                catch
                {
					MessageBox.Show("Schnittstellenfehler");
                    // Every failure path clears the input cyclic checkbox. If it was ticked, its
                    // CheckedChanged handler then runs resetDevice, which opens the port again.
                    checkBoxReadInputs.Checked = false;
                    return 0;
                }
            }
            else
            {
                MessageBox.Show("Fehler Schnittstelle...");
                checkBoxReadInputs.Checked = false;
                return 0;
            }

            // Any byte pending right after opening is treated as a busy or garbled bus, and the
            // read is aborted.
            if (myserialportX.BytesToRead>0)
            {
                myserialportX.Close();
                MessageBox.Show("Schnittstellenfehler 11");
                checkBoxReadInputs.Checked = false;
                return 0;
            }


            // Outgoing frames are always 12 bytes and replies are read as exactly 11 bytes.
            byte[] tx = new byte[12];
            byte[] rx = new byte[11];
            tx[0] = System.Convert.ToByte(48);
            tx[1] = System.Convert.ToByte(57);
            tx[2] = System.Convert.ToByte(54);
            tx[3] = System.Convert.ToByte(0);
            tx[4] = System.Convert.ToByte(0);
            tx[5] = System.Convert.ToByte(0);
            tx[6] = System.Convert.ToByte(0);
            tx[7] = System.Convert.ToByte(0);
            tx[8] = System.Convert.ToByte(0);
            tx[9] = System.Convert.ToByte(0);
            tx[10] = System.Convert.ToByte(0);
            tx[11] = System.Convert.ToByte(0);
            // This first fixed frame is followed by a 100 ms pause, and whatever arrived in reply
            // is then discarded. The check after it requires the line to stay quiet before the
            // addressed request is sent.
            myserialportX.Write(tx, 0, 12);
            Thread.Sleep(100);
            myserialportX.DiscardInBuffer();


            if (myserialportX.BytesToRead > 0)
            {
                myserialportX.Close();
                MessageBox.Show("Schnittstellenfehler 11");
                checkBoxReadInputs.Checked = false;
                return 0;
            }
            tx[0] = System.Convert.ToByte(48);
            tx[1] = System.Convert.ToByte(57);
            tx[2] = System.Convert.ToByte(56);
            tx[3] = System.Convert.ToByte(dev);
            tx[4] = System.Convert.ToByte(64);
            tx[5] = System.Convert.ToByte(24);
            tx[6] = System.Convert.ToByte(16);
            tx[7] = System.Convert.ToByte(2);
            tx[8] = System.Convert.ToByte(13);
            tx[9] = System.Convert.ToByte(13);
            tx[10] = System.Convert.ToByte(13);
            tx[11] = System.Convert.ToByte(13);
            // Addressed request to module dev with fixed content. Its reply carries in byte 6 the
            // value compared with type.
            myserialportX.Write(tx, 0, 12);
            System.Threading.Thread.Sleep(1);
            {
                // Antwort lesen blockieren
                rx = new byte[11];
                int i = 0;
                // A silent device makes ReadByte throw after ReadTimeout; the port is closed and 0
                // returned.
                try
                {
                    // Reads the reply byte by byte until 11 bytes have arrived. A timeout on any
                    // byte abandons the whole call.
                    while (i < 11) {
                        rx[i] = System.Convert.ToByte(myserialportX.ReadByte());
                        i++;
                    }
                }
                catch (TimeoutException)
                {
                    myserialportX.Close();
                    MessageBox.Show("Schnittstellenfehler");
                    checkBoxReadInputs.Checked = false;
                    return 0;
                }
            }

            // More than 11 bytes waiting means the reply is not a single frame, so the result is
            // rejected.
            if (myserialportX.BytesToRead > 0)
            {
                myserialportX.DiscardOutBuffer();
                myserialportX.Close();
                MessageBox.Show("Schnittstellenfehler 11");
                checkBoxReadInputs.Checked = false;
                return 0;
            }

            // When the module's reported value differs from the expected type, another fixed frame
            // is sent, its 11-byte answer is read and dropped, and 0 is returned without asking
            // for the value.
            if (type != rx[6])
            {
                    tx[0] = System.Convert.ToByte(48);
                    tx[1] = System.Convert.ToByte(57);
                    tx[2] = System.Convert.ToByte(57);
                    tx[3] = System.Convert.ToByte(0);
                    tx[4] = System.Convert.ToByte(0);
                    tx[5] = System.Convert.ToByte(0);
                    tx[6] = System.Convert.ToByte(0);
                    tx[7] = System.Convert.ToByte(0);
                    tx[8] = System.Convert.ToByte(0);
                    tx[9] = System.Convert.ToByte(0);
                    tx[10] = System.Convert.ToByte(0);
                    tx[11] = System.Convert.ToByte(0);
                    myserialportX.Write(tx, 0, 12);
                    {
                        // Antwort lesen blockieren
                        rx = new byte[11];
                        int i = 0;
                        try
                        {
                            while (i < 11) {
                                rx[i] = System.Convert.ToByte(myserialportX.ReadByte());
                                i++;
                            }
                        }
                        catch (TimeoutException)
                        {
                            myserialportX.Close();
                            MessageBox.Show("Schnittstellenfehler");
                            checkBoxReadInputs.Checked = false;
                            return 0;
                        }
                    }
                    myserialportX.Close();
                    return 0;
            }
            else
            {
                // 15 ms pause between the type check and the value request. index2, index1 and
                // channel occupy bytes 5 to 7 of the request.
                System.Threading.Thread.Sleep(15);
                tx[0] = System.Convert.ToByte(48);
                tx[1] = System.Convert.ToByte(57);
                tx[2] = System.Convert.ToByte(56);
                tx[3] = System.Convert.ToByte(dev);
                tx[4] = System.Convert.ToByte(64);
                tx[5] = System.Convert.ToByte(index2);
                tx[6] = System.Convert.ToByte(index1);
                tx[7] = System.Convert.ToByte(channel);
                tx[8] = System.Convert.ToByte(0);
                tx[9] = System.Convert.ToByte(0);
                tx[10] = System.Convert.ToByte(0);
                tx[11] = System.Convert.ToByte(0);
                myserialportX.Write(tx, 0, 12);
                System.Threading.Thread.Sleep(2);

                // Only bytes 0 to 7 are cleared. A complete read overwrites all 11 bytes, and an
                // incomplete one returns 0 before they are used.
                rx[0] = 0;
                rx[1] = 0;
                rx[2] = 0;
                rx[3] = 0;
                rx[4] = 0;
                rx[5] = 0;
                rx[6] = 0;
                rx[7] = 0;
                int i = 0;
                try
                {
                    while (i < 11) {
                        rx[i] = System.Convert.ToByte(myserialportX.ReadByte());
                        i++;
                    }
                }
                catch (TimeoutException)
                {
                    myserialportX.Close();
                    MessageBox.Show("Schnittstellenfehler");
                    checkBoxReadInputs.Checked = false;
                    return 0;
                }

                if (myserialportX.BytesToRead > 0)
                {
                    myserialportX.Close();
                    MessageBox.Show("Schnittstellenfehler 11");
                    checkBoxReadInputs.Checked = false;
                    return 0;
                }
                else
                    if (rx[0] == 1 && rx[3] == index2 && rx[4] == index1 && dev != rx[1])
                    {
                        myserialportX.Close();
                        return 0;
                    }
                    else
                    {
                        myserialportX.DiscardInBuffer();
                        myserialportX.Close();
                        // Little-endian 16-bit result: rx[6] is the low byte and rx[7] the high
                        // byte. Example: rx[6] = 16 and rx[7] = 1 give 16 + 256 = 272. The range
                        // is 0 to 65535.
                        return rx[6] + rx[7] * 256;
                    }
            }

        }

        /// <summary>
        /// Opens the port, sends one fixed frame, waits 35 ms, drops whatever answer arrived and
        /// closes. Every path returns 0, so callers cannot detect failure from the result. The read
        /// buttons call it after reading, and the cyclic checkboxes call it when unticked.
        /// </summary>
        private int resetDevice()
        {
            string myport;
            string mybaud;
            string myparity;

            myport = com_port;
            mybaud = "115200";
            myparity = "0";

            if (myport != null && mybaud != null && myparity != null)
            {
                myserialportX = new SerialPort();
                myserialportX.PortName = myport;
                myserialportX.BaudRate = Int32.Parse(mybaud);
                myserialportX.Parity = (Parity)Enum.Parse(typeof(Parity), myparity);
                try
                {
                    myserialportX.Open();
                    myserialportX.DiscardInBuffer();
                }
                catch
                {
                    MessageBox.Show("Schnittstellenfehler");
                    checkBoxReadInputs.Checked = false;
                    return 0;
                }
            }
            else
            {
                MessageBox.Show("Fehler Schnittstelle...");
                checkBoxReadInputs.Checked = false;
                return 0;


            }

            // Input already pending right after opening aborts the call before anything is sent.
            if (myserialportX.BytesToRead > 0)
            {
                myserialportX.Close();
                MessageBox.Show("Schnittstellenfehler 11");
                checkBoxReadInputs.Checked = false;
                return 0;
            }

            {
                // Globales Reset senden
                byte[] tx = new byte[12]; //"097"-0x00000
                byte[] rx = new byte[11];
                tx[0] = System.Convert.ToByte(48);
                tx[1] = System.Convert.ToByte(57);
                tx[2] = System.Convert.ToByte(55);
                tx[3] = System.Convert.ToByte(0);
                tx[4] = System.Convert.ToByte(0);
                tx[5] = System.Convert.ToByte(0);
                tx[6] = System.Convert.ToByte(0);
                tx[7] = System.Convert.ToByte(0);
                tx[8] = System.Convert.ToByte(0);
                tx[9] = System.Convert.ToByte(0);
                tx[10] = System.Convert.ToByte(0);
                tx[11] = System.Convert.ToByte(0);
                myserialportX.Write(tx, 0, 12);
                System.Threading.Thread.Sleep(35);
                // The answer to the frame is discarded unread before closing.
                myserialportX.DiscardInBuffer();
                myserialportX.Close();
                return 0;
            }
        }

        /// <summary>
        /// Reads two status bytes from module dev through two requests, with 3 and 4 in the byte
        /// position where readDevice sends its channel, and returns their sum. Example: byte 6 of
        /// the replies holds 2 and then 1, so the result is 3. A reply from another module that
        /// echoes index2 and index1 with a first byte of 1 ends the call with 0. Unlike readDevice,
        /// it does not check the module type and does not reject extra bytes.
        /// </summary>
        private int readRTDStatus(int index1, int index2, int dev, int channel)
        {
            string myport;
            string mybaud;
            string myparity;

            int toBackStatus;
            int toBackStatus2;
            int n = 0;

            myport = com_port;
            mybaud = "115200";
            myparity = "0";

            if (myport != null && mybaud != null && myparity != null)
            {
                myserialportX = new SerialPort();
                myserialportX.PortName = myport;
                myserialportX.BaudRate = Int32.Parse(mybaud);
                myserialportX.Parity = (Parity)Enum.Parse(typeof(Parity), myparity);
                myserialportX.ReadTimeout = 500;
                try
                {
                    myserialportX.Open();
                    myserialportX.DiscardInBuffer();
                }
                catch
                {
                    MessageBox.Show("Schnittstellenfehler");
                    checkBoxReadInputs.Checked = false;
                    return 0;
                }
            }
            else
            {
                MessageBox.Show("Fehler Schnittstelle...");
                checkBoxReadInputs.Checked = false;
                return 0;


            }

            {
                byte[] tx = new byte[12]; //"096"-0x00000
                byte[] rx = new byte[11];
                tx[0] = System.Convert.ToByte(48);
                tx[1] = System.Convert.ToByte(57);
                tx[2] = System.Convert.ToByte(54);
                tx[3] = System.Convert.ToByte(0);
                tx[4] = System.Convert.ToByte(0);
                tx[5] = System.Convert.ToByte(0);
                tx[6] = System.Convert.ToByte(0);
                tx[7] = System.Convert.ToByte(0);
                tx[8] = System.Convert.ToByte(0);
                tx[9] = System.Convert.ToByte(0);
                tx[10] = System.Convert.ToByte(0);
                tx[11] = System.Convert.ToByte(0);
                myserialportX.Write(tx, 0, 12);
                // A 50 ms pause after the first fixed frame, whose answer is left unread; the next
                // read loop starts on whatever bytes then arrive.
                System.Threading.Thread.Sleep(50);
                // Status senden
                tx = new byte[12];
                rx = new byte[11];
                tx[0] = System.Convert.ToByte(48);
                tx[1] = System.Convert.ToByte(57);
                tx[2] = System.Convert.ToByte(56);
                n = 3;
                tx[3] = System.Convert.ToByte(dev);
                tx[4] = System.Convert.ToByte(64);
                tx[5] = System.Convert.ToByte(index2);
                tx[6] = System.Convert.ToByte(index1);
                tx[7] = System.Convert.ToByte(n);
                tx[8] = System.Convert.ToByte(0);
                tx[9] = System.Convert.ToByte(0);
                tx[10] = System.Convert.ToByte(0);
                tx[11] = System.Convert.ToByte(0);
                myserialportX.Write(tx, 0, 12);
                System.Threading.Thread.Sleep(2);
                n = 0;
                try
                {
                    while (n < 11) {
                        rx[n] = System.Convert.ToByte(myserialportX.ReadByte());
                        n++;
                    }
                }
                catch (TimeoutException)
                {
                    myserialportX.Close();
                    MessageBox.Show("Schnittstellenfehler");
                    checkBoxReadInputs.Checked = false;
                    return 0;
                }
                if (dev != rx[1])
                {
                    if (rx[0] == 1 && rx[3] == index2 && rx[4] == index1)
                    {
                        myserialportX.Close();
                        return 0;
                    }
                }

                System.Threading.Thread.Sleep(15);
                // Byte 6 of the first reply is kept until the second request has been answered.
                toBackStatus = rx[6];

                tx[0] = System.Convert.ToByte(48);
                tx[1] = System.Convert.ToByte(57);
                tx[2] = System.Convert.ToByte(56);
                n = 4;
                tx[3] = System.Convert.ToByte(dev);
                tx[4] = System.Convert.ToByte(64);
                tx[5] = System.Convert.ToByte(index2);
                tx[6] = System.Convert.ToByte(index1);
                tx[7] = System.Convert.ToByte(n);
                tx[8] = System.Convert.ToByte(0);
                tx[9] = System.Convert.ToByte(0);
                tx[10] = System.Convert.ToByte(0);
                tx[11] = System.Convert.ToByte(0);
                myserialportX.Write(tx, 0, 12);
                System.Threading.Thread.Sleep(2);
                n = 0;
                try
                {
                    while (n < 11) {
                        rx[n] = System.Convert.ToByte(myserialportX.ReadByte());
                        n++;
                    }
                }
                catch (TimeoutException)
                {
                    myserialportX.Close();
                    MessageBox.Show("Schnittstellenfehler");
                    checkBoxReadInputs.Checked = false;
                    return 0;
                }
                if (dev != rx[1])
                {
                    if (rx[0] == 1 && rx[3] == index2 && rx[4] == index1)
                    {
                        myserialportX.Close();
                        return 0;
                    }
                }

                System.Threading.Thread.Sleep(15);
                toBackStatus2 = rx[6];
                myserialportX.Close();
                // The two status bytes are added, not combined as high and low bytes.
                return (toBackStatus + toBackStatus2);
            }
        }

        private void checkedListBoxDevices_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Refreshes the inputs list for the selected module and stores each reading in Inputs,
        /// where timer1_TASK picks it up for logging. Each item's tick is restored from
        /// InputsChecked. SetItemChecked raises ItemCheck, but Items.Clear leaves SelectedIndex at
        /// -1, so checkedListBoxIn_ItemCheck changes no logging flag during this refresh.
        /// </summary>
        private void readInputs()
        {
            for (int i = 0; i < AMDev.Length; i++)
                if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                {
                    int n = 1;
                    if (AMDev[i].TypeString == "AI-RTD")
                    {
                        checkedListBoxIn.Items.Clear();
                        for (int j = 0; j < 8; j++)
                        {

                            // One serial exchange per channel; channels are numbered from 1 on the
                            // wire and from 0 in the list.
                            AMDev[i].Inputs[j] = readDevice(100, 1, AMDev[i].address, j + 1, AMDev[i].Type);
                            checkedListBoxIn.Items.Add(j.ToString() + " - " + AMDev[i].Inputs[j].ToString());
                            if (AMDev[i].InputsChecked[j] == 0) checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, false);
                            else checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, true);
                        }

                    }

                    if (AMDev[i].TypeString == "AI-UI")
                    {
                        checkedListBoxIn.Items.Clear();
                        for (int j = 0; j < 8; j++)
                        {
                            AMDev[i].Inputs[j] = readDevice(100, 1, AMDev[i].address, j + 1, AMDev[i].Type);
                            string stemp = " ";
                            // Shown as a percentage of 27648, using integer division. Example:
                            // 13824 gives 13824*100/27648 = 50%, and 28000 gives 101%. The two
                            // listed values outside this range get the marks "Ü" and "K"; any
                            // other value gets a blank.
                            if (AMDev[i].Inputs[j] >= 0 && AMDev[i].Inputs[j] <= 28000)
                            {
                                stemp = (AMDev[i].Inputs[j] * 100 / 27648).ToString();
                                stemp += "%";
                            }
                            else if (AMDev[i].Inputs[j] == 32767) stemp = "Ü";
                            else if (AMDev[i].Inputs[j] == 32768) stemp = "K";
                            else stemp = " ";

                            checkedListBoxIn.Items.Add(j.ToString() + " - " + AMDev[i].Inputs[j].ToString() + " (" + stemp + ")");
                            if (AMDev[i].InputsChecked[j] == 0) checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, false);
                            else checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, true);
                        }

                    }
                    if (AMDev[i].TypeString == "16DI")
                    {
                        checkedListBoxIn.Items.Clear();
                        // The 16-bit result is cast to byte, which keeps its low 8 bits. Wire
                        // channel 1 supplies inputs 0 to 7 and channel 2 supplies inputs 8 to 15.
                        byte tempB = (byte)readDevice(96, 0, AMDev[i].address, 1, AMDev[i].Type);
                        for (int j = 0; j < 8; j++)
                        {
                            // The mask n walks 1, 2, 4 … 128, so bit j becomes input j. Example: a
                            // byte of 5 sets inputs 0 and 2 to 1 and the rest to 0.
                            if ((tempB & n) < 1)
                                AMDev[i].Inputs[j] = 0;
                            else AMDev[i].Inputs[j] = 1;
                            checkedListBoxIn.Items.Add(j.ToString() + " - " + AMDev[i].Inputs[j].ToString());
                            if (AMDev[i].InputsChecked[j] == 0) checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, false);
                            else checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, true);
                            n *= 2;
                        }
                        tempB = (byte)readDevice(96, 0, AMDev[i].address, 2, AMDev[i].Type);
                        // The mask restarts at bit 0 for the second byte, whose bit j becomes
                        // input j+8.
                        n = 1;
                        for (int j = 0; j < 8; j++)
                        {
                            if ((tempB & n) < 1)
                                AMDev[i].Inputs[j + 8] = 0;
                            else AMDev[i].Inputs[j + 8] = 1;
                            checkedListBoxIn.Items.Add((j + 8).ToString() + " - " + AMDev[i].Inputs[j + 8].ToString());
                            if (AMDev[i].InputsChecked[j + 8] == 0) checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, false);
                            else
                                checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, true);
                            n *= 2;
                        }
                    }
                    if (AMDev[i].TypeString == "8DM")
                    {
                        checkedListBoxIn.Items.Clear();
                        // Same two-byte bit unpacking as for 16DI, into inputs 0 to 15.
                        byte tempB = (byte)readDevice(96, 0, AMDev[i].address, 1, AMDev[i].Type);

                        for (int j = 0; j < 8; j++)
                        {
                            if ((tempB & n) < 1)
                                AMDev[i].Inputs[j] = 0;
                            else AMDev[i].Inputs[j] = 1;
                            checkedListBoxIn.Items.Add(j.ToString() + " - " + AMDev[i].Inputs[j].ToString());
                            if (AMDev[i].InputsChecked[j] == 0) checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, false);
                            else checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, true);
                            n *= 2;
                        }
                        n = 1;
                        tempB = (byte)readDevice(96, 0, AMDev[i].address, 2, AMDev[i].Type);
                        for (int j = 0; j < 8; j++)
                        {
                            if ((tempB & n) < 1)
                                AMDev[i].Inputs[j + 8] = 0;
                            else AMDev[i].Inputs[j + 8] = 1;
                            checkedListBoxIn.Items.Add((j + 8).ToString() + " - " + AMDev[i].Inputs[j + 8].ToString());
                            if (AMDev[i].InputsChecked[j + 8] == 0) checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, false);
                            else
                                checkedListBoxIn.SetItemChecked(checkedListBoxIn.Items.Count - 1, true);
                            n *= 2;
                        }
                    }
                }
        }

        /// <summary>
        /// Reads two error bytes from the selected module (wire channels 3 and 4), unpacks them
        /// into Error1 and Error2, and lists each channel as "Error1 (Error2)". label3 explains the
        /// two flags.
        /// </summary>
        private void readErrors()
        {
            for (int i = 0; i < AMDev.Length; i++)
                if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                {
                    int n = 1;
                    if (AMDev[i].TypeString == "AI-UI" || AMDev[i].TypeString == "AI-RTD" || AMDev[i].TypeString == "8DM")
                    {
                        checkedListBoxError.Items.Clear();

                        // For these three types, bit j of the first byte becomes Error1[j] and bit
                        // j of the second byte becomes Error2[j].
                        byte tempB = (byte)readDevice(32, 3, AMDev[i].address, 3, AMDev[i].Type);
                        byte tempB2 = (byte)readDevice(32, 3, AMDev[i].address, 4, AMDev[i].Type);
                        for (int j = 0; j < 8; j++)
                        {
                            if ((tempB & n) < 1)
                                AMDev[i].Error1[j] = 0;
                            else AMDev[i].Error1[j] = 1;
                            if ((tempB2 & n) < 1)
                                AMDev[i].Error2[j] = 0;
                            else AMDev[i].Error2[j] = 1;
                            checkedListBoxError.Items.Add(j.ToString() + " - " + AMDev[i].Error1[j].ToString() + " (" + AMDev[i].Error2[j].ToString() + ")");
                            
                            if (AMDev[i].ErrorChecked[j] == 0) checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, false);
                            else checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, true);

                            if (AMDev[i].ErrorChecked[j] == 0) checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, false);
                            else checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, true);
                            n *= 2;
                        }
                        label3.Text = " 0: Kein Fehler \n 1: Drahbruch \n(0): Kein Fehler \n(1): Kurschluss";
                    }

                    if (AMDev[i].TypeString == "8AQ")
                    {
                        checkedListBoxError.Items.Clear();

                        // For 8AQ, each channel uses a pair of adjacent bits. The first byte
                        // covers channels 0 to 3 and the second byte covers channels 4 to 7.
                        byte tempB = (byte)readDevice(32, 3, AMDev[i].address, 3, AMDev[i].Type);
                        byte tempB2 = (byte)readDevice(32, 3, AMDev[i].address, 4, AMDev[i].Type);
                        for (int j = 0; j < 4; j++)
                        {
                            if ((tempB & n) < 1)
                                AMDev[i].Error1[j] = 0;
                            else AMDev[i].Error1[j] = 1;
                            // The higher bit of the pair goes into Error2. Example: a byte of 9
                            // sets channel 0 to Error1 1 and Error2 0 (masks 1 and 2), and channel
                            // 1 to Error1 0 and Error2 1 (masks 4 and 8).
                            if ((tempB & (n * 2)) < 1)
                                AMDev[i].Error2[j] = 0;
                            else AMDev[i].Error2[j] = 1;
                            checkedListBoxError.Items.Add(j.ToString() + " - " + AMDev[i].Error1[j].ToString() + " (" + AMDev[i].Error2[j].ToString() + ")");
                            if (AMDev[i].ErrorChecked[j] == 0) checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, false);
                            else checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, true);

                            if (AMDev[i].ErrorChecked[j] == 0) checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, false);
                            else checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, true);
                            // Moves the mask to the next bit pair: 1, 4, 16, 64.
                            n *= 4;
                        }
                        // The mask restarts at the lowest bit pair for the second byte.
                        n = 1;
                        for (int j = 4; j < 8; j++)
                        {
                            if ((tempB2 & n) < 1)
                                AMDev[i].Error1[j] = 0;
                            else AMDev[i].Error1[j] = 1;
                            if ((tempB2 & (n * 2)) < 1)
                                AMDev[i].Error2[j] = 0;
                            else AMDev[i].Error2[j] = 1;
                            checkedListBoxError.Items.Add(j.ToString() + " - " + AMDev[i].Error1[j].ToString() + " (" + AMDev[i].Error2[j].ToString() + ")");
                            if (AMDev[i].ErrorChecked[j] == 0) checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, false);
                            else checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, true);

                            if (AMDev[i].ErrorChecked[j] == 0) checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, false);
                            else checkedListBoxError.SetItemChecked(checkedListBoxError.Items.Count - 1, true);
                            n *= 4;
                        }
                        label3.Text = " 0: Kein Fehler \n 1: Drahbruch \n(0): Kein Fehler \n(1): Kurschluss";
                    }


                }
        }

        /// <summary>
        /// Refreshes the outputs list for the selected module. Digital types unpack one bit per
        /// output into Outputs and keep the raw bytes in Outputs_ and Outputs2_. 8AQ readings go
        /// into Inputs, and their ticks come from InputsChecked.
        /// </summary>
        private void readOutputs()
        {
            for (int i = 0; i < AMDev.Length; i++)
                if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                {
                    int n = 1;
                    if (AMDev[i].TypeString == "8AQ")
                    {
                        checkedListBoxOut.Items.Clear();
                        int j = 0;

                        for (j = 0; j < 8; j++)
                        {
                            // Eight separate 16-bit reads, one per output channel.
                            AMDev[i].Inputs[j] = readDevice(32, 0, AMDev[i].address, j + 1, AMDev[i].Type);
                            checkedListBoxOut.Items.Add(j.ToString() + " - " + AMDev[i].Inputs[j].ToString());
                            if (AMDev[i].InputsChecked[j] == 0) checkedListBoxOut.SetItemChecked(checkedListBoxOut.Items.Count - 1, false);
                            else checkedListBoxOut.SetItemChecked(checkedListBoxOut.Items.Count - 1, true);
                        }
                    }

                    if (AMDev[i].TypeString == "16DQ")
                    {

                        checkedListBoxOut.Items.Clear();
                        // Two bytes: wire channel 1 supplies outputs 0 to 7 and channel 2 supplies
                        // outputs 8 to 15.
                        byte tempB = (byte)readDevice(98, 0, AMDev[i].address, 1, AMDev[i].Type);
                        AMDev[i].Outputs_ = tempB; // speichern in Variabler ohne Plotnummer
                        for (int j = 0; j < 8; j++)
                        {
                            // Bit j of the byte becomes Outputs[j], with the mask doubling each
                            // step.
                            AMDev[i].Outputs[j] = (tempB & n) >= 1 ? 1 : 0;
                            checkedListBoxOut.Items.Add(j.ToString() + " - " + AMDev[i].Outputs[j].ToString());
                            if (AMDev[i].OutputsChecked[j] == 0) checkedListBoxOut.SetItemChecked(checkedListBoxOut.Items.Count - 1, false);
                            else checkedListBoxOut.SetItemChecked(checkedListBoxOut.Items.Count - 1, true);
                            n *= 2;
                        }
                        tempB = (byte)readDevice(98, 0, AMDev[i].address, 2, AMDev[i].Type);
                        AMDev[i].Outputs2_ = tempB;
                        n = 1;
                        for (int j = 0; j < 8; j++)
                        {
                            AMDev[i].Outputs[j + 8] = (tempB & n) >= 1 ? 1 : 0;
                            checkedListBoxOut.Items.Add((j + 8).ToString() + " - " + AMDev[i].Outputs[j + 8].ToString());
                            if (AMDev[i].OutputsChecked[j + 8] == 0) checkedListBoxOut.SetItemChecked(checkedListBoxOut.Items.Count - 1, false);
                            else checkedListBoxOut.SetItemChecked(checkedListBoxOut.Items.Count - 1, true);
                            n *= 2;
                        }
                    }

                    if (AMDev[i].TypeString == "8DM")
                    {
                        checkedListBoxOut.Items.Clear();
                        // 8DM outputs come from a single byte, covering outputs 0 to 7.
                        byte tempB = (byte)readDevice(32, 0, AMDev[i].address, 1, AMDev[i].Type);
                        AMDev[i].Outputs_ = tempB; // speichern in Variabler ohne Plotnummer
                        for (int j = 0; j < 8; j++)
                        {
                            if ((tempB & n) < 1)
                                AMDev[i].Outputs[j] = 0;
                            else AMDev[i].Outputs[j] = 1;
                            checkedListBoxOut.Items.Add(j.ToString() + " - " + AMDev[i].Outputs[j].ToString());
                            if (AMDev[i].OutputsChecked[j] == 0) checkedListBoxOut.SetItemChecked(checkedListBoxOut.Items.Count - 1, false);
                            else checkedListBoxOut.SetItemChecked(checkedListBoxOut.Items.Count - 1, true);
                            n *= 2;
                        }
                    }
                }

        }


        /// <summary>
        /// Two passes over all AI-RTD entries, neither filtered by selectedIndex. The first
        /// refreshes only channels that have a status logging flag. The second rereads all eight
        /// channels and rebuilds the status list.
        /// </summary>
        private void readInputStatus()
        {
            for (int i = 0; i < AMDev.Length; i++)
            {

                if (AMDev[i].TypeString == "AI-RTD")
                    for (int j = 0; j < 8; j++)
                    {
                        if (AMDev[i].StatusChecked[j] != 0) AMDev[i].InputStatus[j] = readRTDStatus(32, 3, AMDev[i].address, j + 1);
                    }

                if (AMDev[i].index != 0)
                {

                    if (AMDev[i].TypeString == "AI-RTD")
                    {
                        checkedListBoxStatus.Items.Clear();
                        for (int j = 0; j < 8; j++)
                        {
                            AMDev[i].InputStatus[j] = readRTDStatus(32, 3, AMDev[i].address, j + 1);
                            checkedListBoxStatus.Items.Add(j.ToString() + " - " + AMDev[i].InputStatus[j].ToString());
                            if (AMDev[i].StatusChecked[j] == 0) checkedListBoxStatus.SetItemChecked(checkedListBoxStatus.Items.Count - 1, false);
                            else checkedListBoxStatus.SetItemChecked(checkedListBoxStatus.Items.Count - 1, true);
                        }
                    }

                }
            }


        }

        /// <summary>
        /// Fills the configuration list for the selected module with one value per channel; each
        /// value needs a serial exchange of its own. label2 shows a legend for the codes, and
        /// label5 shows an extra value on newer firmware.
        /// </summary>
        private void readCals()
        {
            for (int i = 0; i < AMDev.Length; i++)
                if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                {
                    if (AMDev[i].TypeString == "AI-RTD")
                    {
                        listBoxConf.Items.Clear();
                        for (int j = 0; j < 8; j++)
                        {
                            // Two reads per channel: wire channel j+1 for the main value and j+9
                            // for the one shown in brackets. That makes 16 port open and close
                            // cycles for eight channels.
                            listBoxConf.Items.Add(j.ToString() + " - " + readDevice(32, 1, AMDev[i].address, j + 1, AMDev[i].Type) + " (" + readDevice(32, 1, AMDev[i].address, j + 1 + 8, AMDev[i].Type) + ")");
                        }
                        // The extra "C=" value is read only from firmware 53 on for AI-RTD, and
                        // from firmware 41 on for 8AQ.
                        if (AMDev[i].FW >= 53)
                        {
                            label5.Text = "C=" + readDevice(34, 0, AMDev[i].address, 1, AMDev[i].Type);
                        }
                        label2.Text = "1: PT100 \n2: PT1000 \n3: NI1000 \n4: NI1000TK \n5: POTI \n0: AUS \n(0): 2-Leiter \n(1): 3-Leiter ";
                    }

                    else
                    if (AMDev[i].TypeString == "AI-UI")
                    {
                        listBoxConf.Items.Clear();
                        for (int j = 0; j < 8; j++)
                        {
                            listBoxConf.Items.Add(j.ToString() + " - " + readDevice(32, 1, AMDev[i].address, j + 1, AMDev[i].Type));
                        }
                        label2.Text = "1: 0-10V \n2: 0-20mA \n3: 4-20mA \n0: AUS ";
                    }
                    else
                    if (AMDev[i].TypeString == "8AQ")
                    {
                        listBoxConf.Items.Clear();
                        for (int j = 0; j < 8; j++)
                        {
                            listBoxConf.Items.Add(j.ToString() + " - " + readDevice(32, 1, AMDev[i].address, j + 1, AMDev[i].Type));
                        }
                        if (AMDev[i].FW >= 41)
                        {
                            label5.Text = "C=" + readDevice(34, 0, AMDev[i].address, 1, AMDev[i].Type);

                        }
                        label2.Text = "2: 0-20mA \n3: 4-20mA\n6: 0-10V \n0: AUS ";
                    }
                    else
                    {
                        // Any other type leaves the configuration list empty.
                        listBoxConf.Items.Clear();
                    }

                }
        }


        /// <summary>
        /// Fills the status list for the selected module. For 8DM and 8AQ the values are only
        /// shown, while 2PN values are also stored in InputStatus so they can be logged.
        /// </summary>
        private void readStatus()
        {
            for (int i = 0; i < AMDev.Length; i++)
                if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                {
                    if (AMDev[i].TypeString == "8DM")
                    {
                        checkedListBoxStatus.Items.Clear();
                        for (int j = 0; j < 8; j++)
                        {
                            // Text only; nothing is stored and no tick is restored.
                            checkedListBoxStatus.Items.Add(j.ToString() + " - " + readDevice(32, 2, AMDev[i].address, j + 1, AMDev[i].Type));
                        }
                    }
                    else
                    if (AMDev[i].TypeString == "8AQ")
                    {
                        checkedListBoxStatus.Items.Clear();
                        for (int j = 0; j < 8; j++)
                        {
                            checkedListBoxStatus.Items.Add(j.ToString() + " - " + readDevice(32, 2, AMDev[i].address, j + 1, AMDev[i].Type));
                        }
                    }
                    if (AMDev[i].TypeString == "2PN")
                    {
                        checkedListBoxStatus.Items.Clear();
                        // Thirteen channels, so InputStatus and StatusChecked need at least 13
                        // elements for a 2PN entry.
                        for (int j = 0; j < 13; j++)
                        {
                            AMDev[i].InputStatus[j] = readDevice(32, 3, AMDev[i].address, j + 1, AMDev[i].Type);
                            checkedListBoxStatus.Items.Add(j.ToString() + " - " + AMDev[i].InputStatus[j].ToString());
                            if (AMDev[i].StatusChecked[j] == 0) checkedListBoxStatus.SetItemChecked(checkedListBoxStatus.Items.Count - 1, false);
                            else checkedListBoxStatus.SetItemChecked(checkedListBoxStatus.Items.Count - 1, true);
                        }
                    }
                }
        }


        /// <summary>
        /// ItemCheck fires before the item's state changes, so GetItemChecked still returns the old
        /// state. If it was ticked, the user is unticking: the item's label leaves
        /// checkedListLogging and its flag returns to 0. Otherwise the label "Type:i n" is added
        /// and the flag becomes the new item count, which is the row timer1_TASK writes to. The
        /// item is identified by SelectedIndex.
        /// </summary>
        private void checkedListBoxIn_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (checkedListBoxIn.SelectedIndex != -1)
            {
                if (checkedListBoxIn.GetItemChecked(checkedListBoxIn.SelectedIndex))
                {
                    for (int i = 0; i < AMDev.Length; i++)
                        if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                        {
                            checkedListLogging.Items.Remove(AMDev[i].TypeString + ":" + i + " " + checkedListBoxIn.SelectedIndex);
                            AMDev[i].InputsChecked[checkedListBoxIn.SelectedIndex] = 0;
                        }
                }
                else
                {
                    for (int i = 0; i < AMDev.Length; i++)
                        if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                        {
                            // The Contains check keeps one logging entry, and one channel number,
                            // per input.
                            if (!checkedListLogging.Items.Contains(AMDev[i].TypeString + ":" + i + " " + checkedListBoxIn.SelectedIndex))
                            {
                                checkedListLogging.Items.Add(AMDev[i].TypeString + ":" + i + " " + checkedListBoxIn.SelectedIndex);
                                // Example: with two logging entries present, the new one is number
                                // 3, so this input's samples go to row 3 of Loggchaennel and to
                                // the third data column of the export.
                                AMDev[i].InputsChecked[checkedListBoxIn.SelectedIndex] = checkedListLogging.Items.Count;
                            }
                        }
                }

            }
        }

        /// <summary>
        /// Same scheme as for inputs, but labels use "S" as the separator and the channel number
        /// goes into StatusChecked. The loop stops after the first matching module when a channel
        /// is unticked.
        /// </summary>
        private void checkedListBoxStatus_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (checkedListBoxStatus.SelectedIndex != -1)
            {
                if (checkedListBoxStatus.GetItemChecked(checkedListBoxStatus.SelectedIndex))
                {
                    for (int i = 0; i < AMDev.Length; i++)
                        if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                        {
                            checkedListLogging.Items.Remove(AMDev[i].TypeString + ":" + i + "S" + checkedListBoxStatus.SelectedIndex);
                            AMDev[i].StatusChecked[checkedListBoxStatus.SelectedIndex] = 0;
                            break;
                        }
                }
                else
                {
                    for (int i = 0; i < AMDev.Length; i++)
                        if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                        {
                            if (!checkedListLogging.Items.Contains(AMDev[i].TypeString + ":" + i + "S" + checkedListBoxStatus.SelectedIndex))
                            {
                                checkedListLogging.Items.Add(AMDev[i].TypeString + ":" + i + "S" + checkedListBoxStatus.SelectedIndex);
                                AMDev[i].StatusChecked[checkedListBoxStatus.SelectedIndex] = checkedListLogging.Items.Count;
                            }
                        }
                }

            }
        }


        private void checkedListBoxIn_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        private void checkedListBoxIn_MouseClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Clears the logging list, sets the next sample slot back to 1 and clears the first 16
        /// input logging flags of every entry. After this, ticks start again at channel 1.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            checkedListLogging.Items.Clear();
            ValueCounter = 1;
            for (int i = 0; i < AMDev.Length; i++) {
                for (int ci = 0; ci < 16; ci++)
                    AMDev[i].InputsChecked[ci] = 0;
            }
        }

        private void checkedListBoxIn_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Asks for a CSV file name, and exports only when the user confirms the dialog.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "CSV (*.csv)|*.csv";
            if (saveFileDialog.ShowDialog() == DialogResult.OK) exportLogging(saveFileDialog.FileName);
        }

        /// <summary>
        /// Writes a header of "Zeit" and the logging entries, then one line a sample slot
        /// 1..ValueCounter-1: its time stamp and the value of each logging channel, split by ';'.
        /// </summary>
        public void exportLogging(string fileName)
        {
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fileName))
            {
                // The header holds the logging entries in list order, so header column c lines up
                // with row c of Loggchaennel.
                string line = "Zeit";
                foreach (object item in checkedListLogging.Items) line += ";" + item;
                writer.WriteLine(line);
                // Slot ValueCounter is the next one to be written, so slots 1 to ValueCounter-1
                // are exported. Example: a counter of 4 exports three data rows.
                for (int n = 1; n < ValueCounter; n++)
                {
                    line = LoggchaennelTime[n].ToString("dd.MM.yyyy HH:mm:ss");
                    // Column c holds row c of Loggchaennel, which is the channel that received
                    // number c when it was ticked.
                    for (int c = 1; c <= checkedListLogging.Items.Count; c++) line += ";" + Loggchaennel[c, n];
                    writer.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Only restarts the slot counter. Stored samples and channel maximums stay until new ticks
        /// overwrite them slot by slot.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            ValueCounter = 1;
        }

        private void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show("Exception Occured while releasing object " + ex.ToString());
            }
            finally
            {
                GC.Collect();
            }
        }


        private void buttonReadStatus_Click(object sender, EventArgs e)
        {
            readInputStatus();
        }

        private void checkedListBoxStatus_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void FormDevice_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each read button performs a single read, then sends the reset frame, then repaints its
        /// list at once instead of waiting for the next paint cycle.
        /// </summary>
        private void buttonReadInputs_Click(object sender, EventArgs e)
        {
            readInputs();
            resetDevice();
            checkedListBoxIn.Update();
        }

        private void buttonReadOutput_Click(object sender, EventArgs e)
        {
            readOutputs();
            resetDevice();
            checkedListBoxOut.Update();
        }

        private void buttonReadConf_Click(object sender, EventArgs e)
        {
            readCals();
            resetDevice();
            listBoxConf.Update();
        }

        private void buttonReadStatus_Click_1(object sender, EventArgs e)
        {
            // This button runs readStatus, which lists 8DM, 8AQ and 2PN values.
            readStatus();
            resetDevice();
            checkedListBoxStatus.Update();
        }

        private void buttonReadErrors_Click(object sender, EventArgs e)
        {
            readErrors();
            resetDevice();
            checkedListBoxError.Update();
        }

        /// <summary>
        /// Double-clicking a configuration entry opens a FormConfig for that channel of the
        /// selected module. The AMdevice object and the port name are passed on.
        /// </summary>
        private void writedCals()
        {
            for (int i = 0; i < AMDev.Length; i++)
                if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                {
                    // Eight channels exist, so indexes of 8 and above open nothing.
                    if (listBoxConf.SelectedIndex < 8)
                        new FormConfig(listBoxConf.SelectedIndex, AMDev[i].TypeString, AMDev[i], com_port).Show();
                }
        }
        private void writedOuts()
        {
            for (int i = 0; i < AMDev.Length; i++)
                if (AMDev[i].index != 0 && selectedIndex == AMDev[i].index)
                {
                    // Up to 16 outputs are addressable, so indexes of 16 and above open nothing.
                    if (checkedListBoxOut.SelectedIndex < 16)
                        new FormOutput(checkedListBoxOut.SelectedIndex, AMDev[i].TypeString, AMDev[i], com_port).Show();
                }
        }

        private void listBoxConf_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void checkedListBoxOut_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void checkedListBoxStatus_SelectedIndexChanged_1(object sender, EventArgs e)
        {
        }

        private void checkedListBoxOut_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            writedOuts();
        }

        private void listBoxConf_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            writedCals();
        }

        /// <summary>
        /// Unticking a cyclic read box sends the reset frame. Error paths in the serial helpers
        /// clear the input box, which also ends here if it had been ticked.
        /// </summary>
        private void checkBoxReadInputs_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxReadInputs.Checked) resetDevice();
        }

        private void checkBoxReadStatus_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxReadStatus.Checked) resetDevice();
        }

        private void checkBoxReadOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxReadOutput.Checked) resetDevice();
        }

        private void checkBoxReadError_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxReadError.Checked) resetDevice();
        }
    }
}
