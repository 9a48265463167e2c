// Stand-in: a small working replacement for the outside Profinet DCP library that FormEthernet
// calls. Only the members FormEthernet uses, written from those calls, on SharpPcap 6.3.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using SharpPcap;

public interface IProfinetSerialize
{
    void Serialize(Stream stream);
}

public static class Ethernet
{
    public enum Type : ushort { VLanTaggedFrame = 0x8100 }

    public static void Encode(Stream stream, PhysicalAddress destination, PhysicalAddress source, Type type)
    {
        stream.Write(destination.GetAddressBytes(), 0, 6);
        stream.Write(source.GetAddressBytes(), 0, 6);
        DCP.WriteUInt16(stream, (ushort)type);
    }
}

public static class VLAN
{
    public enum Priorities : ushort { Priority0 = 0 }
    public enum Type : ushort { PN = 0x8892 }

    /// <summary>Tag control (priority, VLAN id 0), then the EtherType behind the tag.</summary>
    public static void Encode(Stream stream, Priorities priority, Type type)
    {
        DCP.WriteUInt16(stream, (ushort)((int)priority << 13));
        DCP.WriteUInt16(stream, (ushort)type);
    }
}

public static class RT
{
    public enum FrameIds : ushort
    {
        DCP_Get_Set_PDU = 0xFEFD,
        DCP_Identify_ReqPDU = 0xFEFE,
        DCP_Identify_ResPDU = 0xFEFF,
    }

    [Flags]
    public enum DataStatus : byte { }

    [Flags]
    public enum TransferStatus : byte { }

    [Flags]
    public enum PDUTypes : byte { Err = 0x04 }

    [Flags]
    public enum AddFlags : byte { }

    public static void EncodeFrameId(Stream stream, FrameIds frame_id)
    {
        DCP.WriteUInt16(stream, (ushort)frame_id);
    }
}

public static class DCP
{
    /// <summary>ServiceID in the high byte, ServiceType in the low byte.</summary>
    public enum ServiceIds : ushort
    {
        Get_Request = 0x0300,
        Get_Response = 0x0301,
        Set_Request = 0x0400,
        Set_Response = 0x0401,
        Identify_Request = 0x0500,
        Identify_Response = 0x0501,
    }

    /// <summary>Option in the high byte, suboption in the low byte.</summary>
    public enum BlockOptions : ushort
    {
        DeviceProperties_NameOfStation = 0x0202,
        Control_Signal = 0x0503,
        Control_Response = 0x0504,
        AllSelector_AllSelector = 0xFFFF,
    }

    public enum BlockQualifiers : ushort
    {
        Temporary = 0,
        Permanent = 1,
    }

    public class BlockOptionMeta
    {
        public string Name;
        public byte Option;
        public byte SubOption;
        public bool IsReadable;
        public bool IsWriteable;
        public BlockOptions BlockOption;

        public BlockOptionMeta(string name, byte option, byte sub_option, bool is_readable, bool is_writeable)
        {
            Name = name;
            Option = option;
            SubOption = sub_option;
            IsReadable = is_readable;
            IsWriteable = is_writeable;
            BlockOption = (BlockOptions)(option << 8 | sub_option);
        }
    }

    public static void WriteUInt16(Stream stream, ushort value)
    {
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
    }

    public static ushort ReadUInt16(byte[] data, int offset)
    {
        return (ushort)(data[offset] << 8 | data[offset + 1]);
    }

    /// <summary>DCP header: ServiceID, ServiceType, Xid, ResponseDelay, DCPDataLength.</summary>
    public static void EncodeHeader(Stream stream, ServiceIds service, uint xid, ushort response_delay, ushort data_length)
    {
        WriteUInt16(stream, (ushort)service);
        WriteUInt16(stream, (ushort)(xid >> 16));
        WriteUInt16(stream, (ushort)xid);
        WriteUInt16(stream, response_delay);
        WriteUInt16(stream, data_length);
    }

    /// <summary>One block: option, suboption, length, then the 2-byte BlockInfo or
    /// BlockQualifier and the data; a block of odd length gets one pad byte.</summary>
    public static int EncodeBlock(Stream stream, BlockOptions option, ushort info, byte[] data)
    {
        WriteUInt16(stream, (ushort)option);
        WriteUInt16(stream, (ushort)(data.Length + 2));
        WriteUInt16(stream, info);
        stream.Write(data, 0, data.Length);
        if (data.Length % 2 == 1)
            stream.WriteByte(0);
        return 6 + data.Length + data.Length % 2;
    }

    public static void EncodeIdentifyRequest(Stream stream, uint xid)
    {
        EncodeHeader(stream, ServiceIds.Identify_Request, xid, 1, 4);
        WriteUInt16(stream, (ushort)BlockOptions.AllSelector_AllSelector);
        WriteUInt16(stream, 0);
    }

    public static void EncodeSetRequest2(Stream stream, uint xid, BlockOptions option, BlockQualifiers qualifier, byte[] data)
    {
        EncodeHeader(stream, ServiceIds.Set_Request, xid, 0, (ushort)(6 + data.Length + data.Length % 2));
        EncodeBlock(stream, option, (ushort)qualifier, data);
    }

    /// <summary>One decoded DCP frame.</summary>
    public class Message
    {
        public PhysicalAddress Source;
        public ServiceIds ServiceId;
        public uint Xid;
        public ushort ResponseDelay;
        public Dictionary<BlockOptions, object> Blocks = new Dictionary<BlockOptions, object>();
    }

    /// <summary>
    /// Decodes a DCP frame (with or without VLAN tag); null for any other frame.
    /// NameOfStation gives a string, every other block its data bytes.
    /// </summary>
    public static Message Decode(byte[] frame)
    {
        int pos = 12;
        if (frame.Length < 16) return null;
        if (ReadUInt16(frame, pos) == (ushort)Ethernet.Type.VLanTaggedFrame) pos += 4;
        if (frame.Length < pos + 14 || ReadUInt16(frame, pos) != (ushort)VLAN.Type.PN) return null;
        var frame_id = (RT.FrameIds)ReadUInt16(frame, pos + 2);
        if (frame_id != RT.FrameIds.DCP_Get_Set_PDU && frame_id != RT.FrameIds.DCP_Identify_ReqPDU && frame_id != RT.FrameIds.DCP_Identify_ResPDU)
            return null;
        var message = new Message();
        byte[] mac = new byte[6];
        Array.Copy(frame, 6, mac, 0, 6);
        message.Source = new PhysicalAddress(mac);
        pos += 4;
        message.ServiceId = (ServiceIds)ReadUInt16(frame, pos);
        message.Xid = (uint)(ReadUInt16(frame, pos + 2) << 16 | ReadUInt16(frame, pos + 4));
        message.ResponseDelay = ReadUInt16(frame, pos + 6);
        int end = Math.Min(frame.Length, pos + 10 + ReadUInt16(frame, pos + 8));
        // Responses carry BlockInfo and set requests BlockQualifier before the data; identify
        // and get requests and Control/Response carry none.
        bool info = message.ServiceId != ServiceIds.Identify_Request && message.ServiceId != ServiceIds.Get_Request;
        for (pos += 10; pos + 4 <= end;)
        {
            var option = (BlockOptions)ReadUInt16(frame, pos);
            int length = ReadUInt16(frame, pos + 2);
            int skip = info && option != BlockOptions.Control_Response ? 2 : 0;
            if (pos + 4 + length > end || length < skip) return null;
            byte[] data = new byte[length - skip];
            Array.Copy(frame, pos + 4 + skip, data, 0, data.Length);
            if (option == BlockOptions.DeviceProperties_NameOfStation)
                message.Blocks[option] = System.Text.Encoding.ASCII.GetString(data);
            else
                message.Blocks[option] = data;
            pos += 4 + length + length % 2;
        }
        return message;
    }
}

namespace ProfinetIO
{
    public class PNIOStatus : IProfinetSerialize
    {
        public byte ErrorCode, ErrorDecode, ErrorCode1, ErrorCode2;

        public void Deserialize(Stream stream)
        {
            ErrorCode = (byte)stream.ReadByte();
            ErrorDecode = (byte)stream.ReadByte();
            ErrorCode1 = (byte)stream.ReadByte();
            ErrorCode2 = (byte)stream.ReadByte();
        }

        public void Serialize(Stream stream)
        {
            stream.Write(new byte[] { ErrorCode, ErrorDecode, ErrorCode1, ErrorCode2 }, 0, 4);
        }

        public override string ToString()
        {
            return ErrorCode.ToString("X2") + ErrorDecode.ToString("X2") + ErrorCode1.ToString("X2") + ErrorCode2.ToString("X2");
        }
    }
}

public class ConnectionInfoEthernet
{
    public ProfinetEthernetTransport Adapter;
    public PhysicalAddress Source;

    public ConnectionInfoEthernet(ProfinetEthernetTransport adapter, PhysicalAddress source)
    {
        Adapter = adapter;
        Source = source;
    }
}

/// <summary>Not used by this program: the Ethernet transport does all DCP work.</summary>
public class ProfinetUdpTransport
{
}

public class ProfinetEthernetTransport
{
    public delegate void OnDcpMessageHandler(ConnectionInfoEthernet sender, DCP.ServiceIds service_id, uint xid, ushort response_delay_factor, Dictionary<DCP.BlockOptions, object> blocks);
    public delegate void OnAcyclicMessageHandler(ConnectionInfoEthernet sender, ushort AlarmDestinationEndpoint, ushort AlarmSourceEndpoint, RT.PDUTypes PDUType, RT.AddFlags AddFlags, ushort SendSeqNum, ushort AckSeqNum, ushort VarPartLen, Stream data);
    public delegate void OnCyclicMessageHandler(ConnectionInfoEthernet sender, ushort CycleCounter, RT.DataStatus DataStatus, RT.TransferStatus TransferStatus, Stream data, int data_length);

    public event OnDcpMessageHandler OnDcpMessage;
#pragma warning disable 67 // FormEthernet subscribes; no cyclic or acyclic traffic is decoded
    public event OnAcyclicMessageHandler OnAcyclicMessage;
    public event OnCyclicMessageHandler OnCyclicMessage;
#pragma warning restore 67

    public ICaptureDevice Adapter { get; private set; }
    public bool IsOpen { get; private set; }

    uint m_last_xid;
    uint m_wait_xid;
    Dictionary<DCP.BlockOptions, object> m_set_response;
    readonly AutoResetEvent m_set_done = new AutoResetEvent(false);

    public ProfinetEthernetTransport(ICaptureDevice adapter)
    {
        Adapter = adapter;
    }

    public void Open()
    {
        Adapter.OnPacketArrival += OnPacketArrival;
        Adapter.Open(new DeviceConfiguration { Mode = DeviceModes.MaxResponsiveness, ReadTimeout = 100 });
        Adapter.StartCapture();
        IsOpen = true;
    }

    void OnPacketArrival(object sender, PacketCapture e)
    {
        var message = DCP.Decode(e.GetPacket().Data);
        if (message == null)
            return;
        if (message.ServiceId == DCP.ServiceIds.Set_Response && message.Xid == m_wait_xid)
        {
            m_set_response = message.Blocks;
            m_set_done.Set();
        }
        // Listeners run off the capture thread, so one that waits for its window does not hold
        // back a set response; one that fails (a closed window) does not end the capture.
        ThreadPool.QueueUserWorkItem(state =>
        {
            try
            {
                OnDcpMessage?.Invoke(new ConnectionInfoEthernet(this, message.Source), message.ServiceId, message.Xid, message.ResponseDelay, message.Blocks);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        });
    }

    MemoryStream Frame(PhysicalAddress destination, RT.FrameIds frame_id)
    {
        var stream = new MemoryStream();
        Ethernet.Encode(stream, destination, Adapter.MacAddress, Ethernet.Type.VLanTaggedFrame);
        VLAN.Encode(stream, VLAN.Priorities.Priority0, VLAN.Type.PN);
        RT.EncodeFrameId(stream, frame_id);
        return stream;
    }

    public void SendIdentifyBroadcast()
    {
        var stream = Frame(PhysicalAddress.Parse("01-0E-CF-00-00-00"), RT.FrameIds.DCP_Identify_ReqPDU);
        DCP.EncodeIdentifyRequest(stream, ++m_last_xid);
        ((IInjectionDevice)Adapter).SendPacket(stream.ToArray());
    }

    /// <summary>
    /// Sends a permanent set request and waits for the set response with the same xid, trying
    /// retries more times. Throws when no answer comes or the answer holds an error code.
    /// </summary>
    public void SendSetRequest(PhysicalAddress destination, int timeout_ms, int retries, DCP.BlockOptions option, byte[] data)
    {
        var stream = Frame(destination, RT.FrameIds.DCP_Get_Set_PDU);
        m_wait_xid = ++m_last_xid;
        m_set_done.Reset();
        DCP.EncodeSetRequest2(stream, m_wait_xid, option, DCP.BlockQualifiers.Permanent, data);
        for (int i = 0; i <= retries; i++)
        {
            ((IInjectionDevice)Adapter).SendPacket(stream.ToArray());
            if (!m_set_done.WaitOne(timeout_ms))
                continue;
            object response;
            if (m_set_response.TryGetValue(DCP.BlockOptions.Control_Response, out response) && ((byte[])response).Length > 2 && ((byte[])response)[2] != 0)
                throw new Exception("Set response error code " + ((byte[])response)[2]);
            return;
        }
        throw new TimeoutException("No set response from " + destination);
    }
}
