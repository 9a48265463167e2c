/*
 * Lists the capture adapters as root nodes of a tree and fills in the PROFINET devices that answer
 * DCP Identify requests beneath each adapter. The user can rename a selected device or make it
 * flash. m_networks and the tree share one key, the capture device Name, and OpenEthernetNetwork
 * resolves the current selection to a Network through that key. Raw frames are built in a
 * MemoryStream and sent through CaptureDeviceList.Instance by position, so the order of the tree's
 * root nodes must match that list. Identify responses come back through OnDcpMessage, which
 * records each device and adds or renames its tree node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Net.NetworkInformation;
using System.Diagnostics;
using PacketDotNet.Utils;
using SharpPcap;
using PacketDotNet;

namespace AM_LANVENOR_Config_Tool
{
    public partial class FormEthernet : Form
    {
        /// <summary>
        /// Keyed by the capture device Name, which is also the Name of the adapter's root node in
        /// the tree.
        /// </summary>
        Dictionary<string, Network> m_networks;
        /// <summary>
        /// DCP transaction id, pre-incremented before each request, so the first request carries 1
        /// and the value wraps to 0 after 65535.
        /// </summary>
        ushort m_last_xid = 0;
        /// <summary>
        /// Root-node index of the adapter holding the last selected device, or -1 until a device
        /// node has been selected.
        /// </summary>
        int selectedAdapter = -1;
        /// <summary>
        /// Child index of the last selected device under selectedAdapter, or -1 until one is
        /// selected.
        /// </summary>
        int selectedDevice = -1;

        /// <summary>
        /// Pairs an adapter's transports with the devices that answered on it.
        /// </summary>
        private class Network
        {
            public ProfinetEthernetTransport EthernetTransport;
            public ProfinetUdpTransport UdpTransport;
            /// <summary>
            /// Maps a device MAC string to the DCP blocks from its latest Identify response.
            /// </summary>
            public Dictionary<string, Dictionary<DCP.BlockOptions, object>> Devices = new Dictionary<string, Dictionary<DCP.BlockOptions, object>>();

            public Network(ProfinetEthernetTransport eth_transport, ProfinetUdpTransport udp_transport)
            {
                EthernetTransport = eth_transport;
                UdpTransport = udp_transport;
            }
        }

        public FormEthernet()
        {
            InitializeComponent();
            m_networks = new Dictionary<string, Network>();
            m_last_xid = 0;
            selectedAdapter = -1;
            selectedDevice = -1;
            // The tree is still empty at this point.
            m_DeviceTree.ExpandAll();
        }

        /// <summary>
        /// Adding an adapter whose Name is already present drops the old Network and its node,
        /// along with any device nodes under it, and starts fresh. The UDP transport is left null.
        /// </summary>
        private void AddNetwork(ICaptureDevice pcap_device, bool add_to_settings)
        {
            if (m_networks.ContainsKey(pcap_device.Name))
            {
                m_networks.Remove(pcap_device.Name);
                m_DeviceTree.Nodes.RemoveByKey(pcap_device.Name);
            }
            m_networks.Add(pcap_device.Name, new Network(new ProfinetEthernetTransport(pcap_device), null));

            string net_name = pcap_device.Description ?? pcap_device.Name;
            // The prefix is 16 characters long, so Remove(0, 16) strips it exactly, turning
            // "Network adapter X" into "X".
            if (net_name.StartsWith("Network adapter "))
                net_name = net_name.Remove(0, 16);

            // Image 3 marks adapter nodes and image 2 marks device nodes, so each node shows the
            // same icon whether or not it is selected.
            TreeNode newNode = m_DeviceTree.Nodes.Add(pcap_device.Name, net_name, 3);
            newNode.SelectedImageIndex = newNode.ImageIndex;

            m_DeviceTree.ExpandAll();
            // Selecting the new node makes it the target of the next OpenEthernetNetwork call, so
            // after enumeration the last adapter is selected.
            m_DeviceTree.SelectedNode = newNode;

            if (add_to_settings)
            {
                // The Networks collection can be null before any adapter has been stored, so it is
                // created on first use.
                if (Properties.Settings.Default.Networks == null)
                    Properties.Settings.Default.Networks = new System.Collections.Specialized.StringCollection();
                Properties.Settings.Default.Networks.Add(pcap_device.Name);
            }

            Trace.TraceInformation("Added " + pcap_device.Description);
        }
        /// <summary>
        /// Adds every adapter from CaptureDeviceList.Instance in list order, which keeps root-node
        /// index i aligned with capture device i. Each adapter is also appended to the settings
        /// collection.
        /// </summary>
        private void AddNetworkInterface()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (ICaptureDevice pcap_device in CaptureDeviceList.Instance)
                {
                    AddNetwork(pcap_device, true);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes each captured packet to the console with its timestamp and length.
        /// </summary>
        private static void device_OnPacketArrival(object sender, PacketCapture e)
        {
            var packet = e.GetPacket();
            DateTime time = packet.Timeval.Date;
            int len = packet.Data.Length;
            Console.WriteLine("{0}:{1}:{2},{3} Len={4}",
                time.Hour, time.Minute, time.Second, time.Millisecond, len);
            Console.WriteLine(packet.ToString());
        }

        /// <summary>
        /// Sends the frame on every adapter whose root node itself is selected, taking index i in
        /// the tree as index i in CaptureDeviceList.Instance. When a device node is selected, no
        /// root node counts as selected and nothing is sent.
        /// </summary>
        private void Send(MemoryStream stream)
        {
            int i = 0;
            for (i = 0; i < m_DeviceTree.GetNodeCount(false); i++)
            {
                if (m_DeviceTree.Nodes[i].IsSelected)
                {
                    var data = stream.ToArray();
                    var devices = CaptureDeviceList.Instance;
                    // Removing the handler before adding it keeps one console handler per adapter
                    // across repeated sends.
                    devices[i].OnPacketArrival -= new PacketArrivalEventHandler(device_OnPacketArrival);
                    devices[i].OnPacketArrival += new PacketArrivalEventHandler(device_OnPacketArrival);
                    devices[i].Open();
                    devices[i].SendPacket(data);
                    devices[i].StartCapture();
                }
            }
        }

        /// <summary>
        /// Sends the frame on the capture device at indexAd. The frame already carries its
        /// destination MAC, so indexDev does not affect the send.
        /// </summary>
        private void Send2(MemoryStream stream, int indexAd, int indexDev)
        {
            var data = stream.ToArray();
            var devices = CaptureDeviceList.Instance;
            devices[indexAd].OnPacketArrival -= new PacketArrivalEventHandler(device_OnPacketArrival);
            devices[indexAd].OnPacketArrival += new PacketArrivalEventHandler(device_OnPacketArrival);
            devices[indexAd].Open();
            devices[indexAd].SendPacket(data);
            devices[indexAd].StartCapture();
        }

        /// <summary>
        /// Converts supported basic objects to byte array
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private byte[] ObjectToByteArray(object obj)
        {
            // Strings become ASCII and ushort values become big-endian, so 0x0102 yields { 0x01,
            // 0x02 }. Enums are converted to their underlying type and handled again, so only byte
            // or ushort enums produce bytes. Every other type reaches the final throw.
            if (obj == null)
                return null;
            else if (obj is string)
                return System.Text.Encoding.ASCII.GetBytes((string)obj);
            else if (obj is byte[])
                return (byte[])obj;
            else if (obj is ushort)
            {
                var buf = BitConverter.GetBytes((ushort)obj);
                if (BitConverter.IsLittleEndian)
                    Array.Reverse(buf);
                return buf;
            }
            else if (obj is byte)
                return new byte[] { (byte)obj };
            else if (obj is List<byte>)
                return ((List<byte>)obj).ToArray();
            else if (obj.GetType().IsEnum)
            {
                var numeric_obj = Convert.ChangeType(obj, Enum.GetUnderlyingType(obj.GetType()));
                return ObjectToByteArray(numeric_obj);
            }
            else if (obj is IProfinetSerialize)
            {
                var stream = new MemoryStream();
                var item = (IProfinetSerialize)obj;
                item.Serialize(stream);
                return stream.ToArray();
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the text box contents as NameOfStation to the device node selected in the tree,
        /// using the settings' timeout and retry count.
        /// </summary>
        private void SetNameOfStation()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                var network = OpenEthernetNetwork();
                if (network == null)
                    return;

                // Level 0 means an adapter node is selected. SelectedNode is known to be non-null
                // here because OpenEthernetNetwork returned a network.
                if (m_DeviceTree.SelectedNode.Level < 1)
                {
                    Trace.TraceWarning("No device selected");
                    return;
                }

                // Device node keys are MAC strings set in OnDcpMessage, so they parse back to the
                // device address.
                var destination_mac = System.Net.NetworkInformation.PhysicalAddress.Parse(m_DeviceTree.SelectedNode.Name);
                DCP.BlockOptionMeta block_option = new DCP.BlockOptionMeta("DeviceProperties_NameOfStation", 2, 2, true, true);
                block_option.BlockOption = DCP.BlockOptions.DeviceProperties_NameOfStation;
                block_option.IsReadable = true;
                block_option.IsWriteable = true;
                block_option.Name = "DeviceProperties_NameOfStation";
                block_option.Option = 2;
                block_option.SubOption = 2;

                // Convert data to bytes
                byte[] data = null;
                // Conversion fails only for unsupported types. The text box always supplies a
                // string, which goes out as ASCII.
                try
                {
                    data = ObjectToByteArray(textBox1.Text);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Couldn't convert property: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                try
                {
                    network.EthernetTransport.SendSetRequest(destination_mac,
                        Properties.Settings.Default.DefaultTimeoutMs,
                        Properties.Settings.Default.DefaultRetries,
                        block_option.BlockOption,
                        data);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Error during write: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the Identify request frame in layer order: Ethernet header to the multicast
        /// address, then the VLAN tag, the RT frame id and the DCP body. Send then puts it out on
        /// the selected adapter node.
        /// </summary>
        public void SendIdentifyBroadcast()
        {
            Trace.WriteLine("Sending identify broadcast", null);
            var stream = new MemoryStream();
            var multicast_mac = System.Net.NetworkInformation.PhysicalAddress.Parse("01-0E-CF-00-00-00");

            Ethernet.Encode(stream, multicast_mac, OpenEthernetNetwork().EthernetTransport.Adapter.MacAddress, Ethernet.Type.VLanTaggedFrame);
            VLAN.Encode(stream, VLAN.Priorities.Priority0, VLAN.Type.PN);

            RT.EncodeFrameId(stream, RT.FrameIds.DCP_Identify_ReqPDU);
            DCP.EncodeIdentifyRequest(stream, ++m_last_xid);

            Send(stream);
        }

        /// <summary>
        /// Reads up to length bytes from the current position, stopping at the end of the stream,
        /// and returns them as uppercase hex; the bytes 0x0A, 0xFF give "0AFF".
        /// </summary>
        private static string DisplayStream(Stream stream, int length)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0, count = Math.Min((int)(stream.Length - stream.Position), length); i < count; i++)
            {
                byte b = (byte)stream.ReadByte();
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        private void EthernetTransport_OnCyclicMessage(ConnectionInfoEthernet sender, ushort CycleCounter, RT.DataStatus DataStatus, RT.TransferStatus TransferStatus, Stream data, int data_length)
        {
        }

        private void EthernetTransport_OnAcyclicMessage(ConnectionInfoEthernet sender, ushort AlarmDestinationEndpoint, ushort AlarmSourceEndpoint, RT.PDUTypes PDUType, RT.AddFlags AddFlags, ushort SendSeqNum, ushort AckSeqNum, ushort VarPartLen, Stream data)
        {
            string desc = "";
            // The Err flag is tested as a bit, so it is found even when other PDU type bits are
            // set.
            if ((PDUType & RT.PDUTypes.Err) == RT.PDUTypes.Err)
            {
                ProfinetIO.PNIOStatus status = new ProfinetIO.PNIOStatus();
                status.Deserialize(data);
                desc = status.ToString();
            }
        }

        /// <summary>
        /// Handles Identify responses only. The device record is replaced by MAC, so a repeated
        /// answer keeps only the latest blocks.
        /// </summary>
        private void EthernetTransport_OnDcpMessage(ConnectionInfoEthernet sender, DCP.ServiceIds service_id, uint xid, ushort response_delay_factor, Dictionary<DCP.BlockOptions, object> blocks)
        {
            if (service_id == DCP.ServiceIds.Identify_Response)
            {
                var mac = sender.Source.ToString();
                // The adapter Name in the response must be a key in m_networks. This holds for
                // adapters added through AddNetwork.
                var network = m_networks[sender.Adapter.Adapter.Name];
                if (network.Devices.ContainsKey(mac))
                    network.Devices.Remove(mac);

                network.Devices.Add(mac, blocks);

                // Add to tree, invoke async
                Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        // Invoke runs this block on the UI thread and blocks the caller until the
                        // tree update finishes.
                        var network_device = m_DeviceTree.Nodes[sender.Adapter.Adapter.Name];
                        // The device node key is the MAC string, which later calls parse back with
                        // PhysicalAddress.Parse. A device listed already keeps its node and its place,
                        // so the selection and the stored indices stay on it; only its name is renewed.
                        var node = network_device.Nodes[mac];

                        // The response must carry a NameOfStation block holding a string, because
                        // the cast and lookup depend on it.
                        if (node == null)
                            node = network_device.Nodes.Add(mac, (string)blocks[DCP.BlockOptions.DeviceProperties_NameOfStation], 2);
                        else
                            node.Text = (string)blocks[DCP.BlockOptions.DeviceProperties_NameOfStation];

                        node.SelectedImageIndex = node.ImageIndex;

                        m_DeviceTree.ExpandAll();

                        Trace.TraceInformation("Added device " + node.Text);
                    }));
            }
        }

        /// <summary>
        /// Resolves the selection to its adapter: a root node directly, or a device node through
        /// its parent. The first time an adapter is used, it opens the transport and subscribes the
        /// handlers.
        /// </summary>
        private Network OpenEthernetNetwork()
        {
            if (m_DeviceTree.SelectedNode == null)
            {
                Trace.TraceWarning("No network selected");
                return null;
            }
            string network_name;
            if (m_DeviceTree.SelectedNode.Level == 0)
                network_name = m_DeviceTree.SelectedNode.Name;
            else
                network_name = m_DeviceTree.SelectedNode.Parent.Name;

            // Handlers are attached only when the transport opens, so later calls cannot subscribe
            // them twice.
            if (!m_networks[network_name].EthernetTransport.IsOpen)
            {
                m_networks[network_name].EthernetTransport.Open();
                m_networks[network_name].EthernetTransport.OnDcpMessage += EthernetTransport_OnDcpMessage;
                m_networks[network_name].EthernetTransport.OnAcyclicMessage += EthernetTransport_OnAcyclicMessage;
                m_networks[network_name].EthernetTransport.OnCyclicMessage += EthernetTransport_OnCyclicMessage;
            }

            return m_networks[network_name];
        }

        /// <summary>
        /// Sends two Identify requests on the selected adapter: one through the transport and one
        /// as a raw frame from SendIdentifyBroadcast.
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            var network = OpenEthernetNetwork();
            if (network == null)
                return;

            network.EthernetTransport.SendIdentifyBroadcast();

            SendIdentifyBroadcast();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            SetNameOfStation();
        }

        private void buttonBlink_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("Sending identify broadcast", null);
            // selectedDevice stays -1 until a device node has been selected, and it keeps its last
            // value if an adapter node is selected afterwards.
            if (selectedDevice < 0)
            {
                Trace.TraceWarning("No device selected");
                return;
            }
            var stream = new MemoryStream();
            // The stored indices locate the device node in the tree. selectedAdapter also indexes
            // CaptureDeviceList.Instance for the source MAC, which relies on the same order.
            string destination_mac_str = m_DeviceTree.Nodes[selectedAdapter].Nodes[selectedDevice].Name;
            var destination_mac = System.Net.NetworkInformation.PhysicalAddress.Parse(destination_mac_str);

            Ethernet.Encode(stream, destination_mac, CaptureDeviceList.Instance[selectedAdapter].MacAddress, Ethernet.Type.VLanTaggedFrame);
            VLAN.Encode(stream, VLAN.Priorities.Priority0, VLAN.Type.PN);

            RT.EncodeFrameId(stream, RT.FrameIds.DCP_Get_Set_PDU);

            // The Control_Signal payload is the SignalValue 0x0100: flash once.
            byte[] controlData = new byte[] { 0x01, 0x00 };

            DCP.EncodeSetRequest2(stream,
                ++m_last_xid,
                DCP.BlockOptions.Control_Signal,
                DCP.BlockQualifiers.Temporary,
                controlData);

            Send2(stream, selectedAdapter, selectedDevice);
        }

        /// <summary>
        /// Scans every adapter's direct children for the selected node and stores its position. The
        /// text box gets the device's current name, ready for renaming.
        /// </summary>
        private void m_DeviceTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            for (int i = 0; i < m_DeviceTree.GetNodeCount(false); i++)
            {
                for (int j = 0; j < m_DeviceTree.Nodes[i].GetNodeCount(false); j++)
                {
                    if (m_DeviceTree.Nodes[i].Nodes[j].IsSelected)
                    {
                        this.selectedAdapter = i;
                        this.selectedDevice = j;
                        textBox1.Text = m_DeviceTree.Nodes[i].Nodes[j].Text;
                    }
                }
            }

        }

        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on Shown, so the window is already visible with its reading title while adapters
        /// are enumerated.
        /// </summary>
        private void FormEthernet_Shown(object sender, EventArgs e)
        {
            // Adapters are added only here, and the title changes to its final text once
            // enumeration returns.
            AddNetworkInterface();
            Text = "Profinet - Geräte";
        }


    }
}
