// Stand-ins for the SCADA host (Galvefen.Scada): the PLC scanner with its PLCs, the system status
// memory and the tag server's client.
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace Galvefen.Scada
{
    /// <summary>
    /// Stand-in for the PLC scanner and the PLCs behind it: a word memory per port, zero after
    /// Init. Values of more than one word are kept low word first.
    /// </summary>
    public class PlcScan
    {
        public static int nMaxPorts = 16;

        /// <summary>
        /// Words of each port's status area read by GetSYSTEM.
        /// </summary>
        const int nSystemWords = 256;

        static ushort[][] arrayMemory = null;

        public static void Init(int ports)
        {
            ushort[][] memory = new ushort[ports][];
            for (int i = 0; i < ports; i++) memory[i] = new ushort[65536];
            arrayMemory = memory;
        }

        public static void UnInit()
        {
            arrayMemory = null;
        }

        static bool Check(int port, long address, int words)
        {
            return arrayMemory != null && port >= 0 && port < arrayMemory.Length
                && address >= 0 && address + words <= 65536;
        }

        static bool Get(int port, int address, int words, out ulong value)
        {
            value = 0;
            if (!Check(port, address, words)) return false;
            for (int i = words - 1; i >= 0; i--) value = value << 16 | arrayMemory[port][address + i];
            return true;
        }

        public static bool GetWORD(int port, int address, out ushort value)
        {
            bool b = Get(port, address, 1, out ulong v);
            value = (ushort)v;
            return b;
        }

        public static bool GetDWORD(int port, int address, out uint value)
        {
            bool b = Get(port, address, 2, out ulong v);
            value = (uint)v;
            return b;
        }

        public static bool GetFLOAT(int port, int address, out float value)
        {
            bool b = Get(port, address, 2, out ulong v);
            value = BitConverter.ToSingle(BitConverter.GetBytes((uint)v), 0);
            return b;
        }

        public static bool GetDOUBLE(int port, int address, out double value)
        {
            bool b = Get(port, address, 4, out ulong v);
            value = BitConverter.Int64BitsToDouble((long)v);
            return b;
        }

        public static bool GetINT64(int port, int address, out ulong value)
        {
            return Get(port, address, 4, out value);
        }

        /// <summary>
        /// Two characters a word, low byte first, up to the first 0.
        /// </summary>
        public static bool GetSTRING(int port, int address, out string value)
        {
            value = "";
            if (!Check(port, address, 1)) return false;
            StringBuilder sb = new StringBuilder();
            for (int i = address * 2; i < 65536 * 2; i++)
            {
                int c = arrayMemory[port][i / 2] >> (i % 2 * 8) & 0xFF;
                if (c == 0) break;
                sb.Append((char)c);
            }
            value = sb.ToString();
            return true;
        }

        /// <summary>
        /// The status area of a port: 1 while the port scans.
        /// </summary>
        public static bool GetSYSTEM(int port, int address, out ushort value)
        {
            value = 0;
            if (!Check(port, address, 1) || address >= nSystemWords) return false;
            value = 1;
            return true;
        }

        /// <summary>
        /// Sets (value not 0) or clears bit extra2 of the word at address.
        /// </summary>
        public static bool DigitalOutputToPlcScan(object sender, short port, short station, uint address, string extra1, ushort extra2, sbyte value)
        {
            if (!Check(port, address, 1)) return false;
            if (value != 0) arrayMemory[port][address] |= (ushort)(1 << extra2);
            else arrayMemory[port][address] &= (ushort)~(1 << extra2);
            return true;
        }

        public static bool AnalogOutputToPlcScan(object sender, short port, short station, uint address, string extra1, ushort extra2, double value)
        {
            if (!Check(port, address, 1)) return false;
            arrayMemory[port][address] = unchecked((ushort)(long)value);
            return true;
        }

        /// <summary>
        /// Writes arraySize words from the array in value.
        /// </summary>
        public static bool BlockOutputToPlcScan(object sender, short port, short station, uint address, string extra1, ushort extra2, object value, int arraySize)
        {
            Array array = (Array)value;
            if (!Check(port, address, arraySize)) return false;
            for (int i = 0; i < arraySize; i++) arrayMemory[port][address + i] = Convert.ToUInt16(array.GetValue(i));
            return true;
        }
    }

    public enum SSMDI
    {
        PlcScan_REINIT = 0,
    }

    /// <summary>
    /// Stand-in for the system status memory: one byte a flag in a small memory-mapped file in
    /// the temp folder, which another program of the system may set.
    /// </summary>
    public class SystemStatusMemory
    {
        static MemoryMappedFile myFile;
        static MemoryMappedViewAccessor myView;

        public static void Init()
        {
            string file = Path.Combine(Path.GetTempPath(), "SystemStatusMemory.bin");
            myFile = MemoryMappedFile.CreateFromFile(file, FileMode.OpenOrCreate, null, 256);
            myView = myFile.CreateViewAccessor();
        }

        public static void UnInit()
        {
            myView.Dispose();
            myFile.Dispose();
        }

        public static void SetDI(SSMDI di, int value)
        {
            myView.Write((int)di, (byte)value);
        }

        public static int GetDI(SSMDI di)
        {
            return myView.ReadByte((int)di);
        }
    }

    /// <summary>
    /// Stand-in for the tag server's client. No tag server exists here, so there is nothing to
    /// connect to or check.
    /// </summary>
    public class ShareTagClient
    {
        public static void Init() { }
        public static void UnInit() { }
        public static void Check() { }
    }
}
