// Stand-in: bus simulator for the serial gateway and the I/O modules behind it (a device is not
// rebuilt). It sits on the far end of a socat pty pair, reads the module file (one module a line:
// "address typecode fw index.sub=value ...", index in hex), answers the 12-byte frames from that
// table and stores what is written. Lines of the same form on standard input change values while
// it runs. Usage: mono BusSim.exe PTY [MODULEFILE]
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

class BusSim
{
    /// <summary>Bus address to object (index &lt;&lt; 8 | sub-index) to value.</summary>
    static readonly Dictionary<int, Dictionary<int, int>> modules = new Dictionary<int, Dictionary<int, int>>();

    static void Main(string[] args)
    {
        foreach (string line in File.ReadAllLines(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "modules.txt")))
            Apply(line);
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                Apply(line);
        }) { IsBackground = true }.Start();

        using (var port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
        {
            Console.WriteLine("Bus-Simulator an " + args[0]);
            byte[] frame = new byte[12];
            while (true)
            {
                for (int n = 0; n < 12;)
                {
                    int read = port.Read(frame, n, 12 - n);
                    if (read <= 0) return;
                    n += read;
                }
                byte[] reply = Answer(frame);
                if (reply != null)
                {
                    port.Write(reply, 0, reply.Length);
                    port.Flush();
                }
            }
        }
    }

    /// <summary>Sets the values of one module line; type code and FW are objects 1018.2 and .3.</summary>
    static void Apply(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 3 || words[0].StartsWith("#"))
            return;
        lock (modules)
        {
            int address = int.Parse(words[0]);
            if (!modules.ContainsKey(address))
                modules[address] = new Dictionary<int, int>();
            modules[address][0x101802] = int.Parse(words[1]);
            modules[address][0x101803] = int.Parse(words[2]);
            for (int i = 3; i < words.Length; i++)
            {
                string[] pair = words[i].Split('=');
                string[] obj = pair[0].Split('.');
                modules[address][Convert.ToInt32(obj[0], 16) << 8 | int.Parse(obj[1])] = int.Parse(pair[1]);
            }
        }
    }

    /// <summary>The 11-byte reply to one frame, or null where the bus stays silent.</summary>
    static byte[] Answer(byte[] frame)
    {
        if (frame[0] != '0' || frame[1] != '9')
            return null;
        byte[] reply = new byte[11];
        reply[0] = 1;
        if (frame[2] == '9')
            return reply;
        if (frame[2] != '8')
            return null;
        lock (modules)
        {
            Dictionary<int, int> module;
            if (!modules.TryGetValue(frame[3], out module))
                return null;
            int index = frame[6] << 8 | frame[5];
            int key = index << 8 | frame[7];
            int value;
            reply[2] = 0x4B;
            if (frame[4] == 0x2F || frame[4] == 0x2B)
            {
                value = frame[4] == 0x2F ? frame[8] : frame[8] | frame[9] << 8;
                module[key] = value;
                // Outputs written to 6200.s or 6411.s read back at 2000.s.
                if (index == 0x6200 || index == 0x6411)
                    module[0x2000 << 8 | frame[7]] = value;
                reply[2] = 0x60;
                Console.WriteLine("{0}: {1:X4}.{2} = {3}", frame[3], index, frame[7], value);
            }
            module.TryGetValue(key, out value);
            reply[1] = frame[3];
            reply[3] = frame[5];
            reply[4] = frame[6];
            reply[5] = frame[7];
            BitConverter.GetBytes(value).CopyTo(reply, 6);
            return reply;
        }
    }
}
