// Stand-in: a Profinet device (a device is not rebuilt). It answers DCP on one interface with
// its MAC and station name: identify requests get an identify response with NameOfStation, a
// set of NameOfStation renames it, a set of Control/Signal with SignalValue 0x0100 (flash once)
// prints that it flashes, and each set gets a set response.
// Usage: mono ProfinetDevice.exe MAC NAME [INTERFACE, default lo]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using SharpPcap;

class ProfinetDevice
{
    static PhysicalAddress mac;
    static string name;
    static ILiveDevice device;

    static void Main(string[] args)
    {
        mac = PhysicalAddress.Parse(args[0]);
        name = args[1];
        string interface_name = args.Length > 2 ? args[2] : "lo";
        device = CaptureDeviceList.Instance.First(d => d.Name == interface_name);
        device.OnPacketArrival += OnPacketArrival;
        device.Open(new DeviceConfiguration { Mode = DeviceModes.MaxResponsiveness, ReadTimeout = 100 });
        Console.WriteLine("Gerät {0} ({1}) auf {2}", name, mac, interface_name);
        device.Capture();
    }

    static void OnPacketArrival(object sender, PacketCapture e)
    {
        byte[] frame = e.GetPacket().Data;
        var message = DCP.Decode(frame);
        if (message == null)
            return;
        var blocks_out = new MemoryStream();
        if (message.ServiceId == DCP.ServiceIds.Identify_Request)
        {
            DCP.EncodeBlock(blocks_out, DCP.BlockOptions.DeviceProperties_NameOfStation, 0, System.Text.Encoding.ASCII.GetBytes(name));
            Reply(message.Source, RT.FrameIds.DCP_Identify_ResPDU, DCP.ServiceIds.Identify_Response, message.Xid, blocks_out);
        }
        else if (message.ServiceId == DCP.ServiceIds.Set_Request && frame.Take(6).SequenceEqual(mac.GetAddressBytes()))
        {
            foreach (var block in message.Blocks)
            {
                if (block.Key == DCP.BlockOptions.DeviceProperties_NameOfStation)
                {
                    name = (string)block.Value;
                    Console.WriteLine("Neuer Name: " + name);
                }
                else if (block.Key == DCP.BlockOptions.Control_Signal && ((byte[])block.Value).SequenceEqual(new byte[] { 0x01, 0x00 }))
                    Console.WriteLine("Blinken: " + name);
                // Control/Response: option, suboption, error code 0, one pad byte.
                DCP.WriteUInt16(blocks_out, (ushort)DCP.BlockOptions.Control_Response);
                DCP.WriteUInt16(blocks_out, 3);
                blocks_out.Write(new byte[] { (byte)((ushort)block.Key >> 8), (byte)block.Key, 0, 0 }, 0, 4);
            }
            Reply(message.Source, RT.FrameIds.DCP_Get_Set_PDU, DCP.ServiceIds.Set_Response, message.Xid, blocks_out);
        }
    }

    static void Reply(PhysicalAddress destination, RT.FrameIds frame_id, DCP.ServiceIds service_id, uint xid, MemoryStream blocks)
    {
        var stream = new MemoryStream();
        Ethernet.Encode(stream, destination, mac, Ethernet.Type.VLanTaggedFrame);
        VLAN.Encode(stream, VLAN.Priorities.Priority0, VLAN.Type.PN);
        RT.EncodeFrameId(stream, frame_id);
        DCP.EncodeHeader(stream, service_id, xid, 0, (ushort)blocks.Length);
        blocks.WriteTo(stream);
        device.SendPacket(stream.ToArray());
    }
}
