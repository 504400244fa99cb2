using System;
using System.IO.Ports;
using System.Text;
using Galvefen.Comm;
using NetTools;
using NetTools.Cryptography;
using ScriptLibRun;

namespace Gateway
{
    /// <summary>
    /// One gateway: a protocol script served on a TCP port or a serial line.
    /// </summary>
    public class GatewayItem
    {
        public EnumProtocolType eProtocolType = EnumProtocolType.Unknown;
        public int nTcpPort = 0;
        public string sSourceCode = "";

        /// <summary>
        /// 0 TCP/IP, 1 serial line.
        /// </summary>
        public int nDeviceType = 0;
        public string sSerialPort = "COM1";
        public int nSerialBaud = 9600;
        /// <summary>
        /// System.IO.Ports.Parity as int.
        /// </summary>
        public int nSerialParity = 0;
        public int nSerialData = 8;
        /// <summary>
        /// System.IO.Ports.StopBits as int.
        /// </summary>
        public int nSerialStop = 1;

        public ClassCrypto pCC = null;

        public TcpServer myTcpListner = null;
        public DeviceCommon mySerial = null;
        SerialPort mySerialPort = null;
        ScriptRunner myScript = null;

        /// <summary>
        /// The socket, serial or script error that stopped the device, or "".
        /// </summary>
        string sError = "";

        public void Save(CryptoTextWriter ctw)
        {
            ctw.WriteLine("GatewayItem,BEGIN");
            ctw.WriteLine("eProtocolType," + eProtocolType);
            ctw.WriteLine("nTcpPort," + nTcpPort);
            ctw.WriteLine("sSourceCode," + Convert.ToBase64String(Encoding.UTF8.GetBytes(sSourceCode)));
            ctw.WriteLine("nDeviceType," + nDeviceType);
            ctw.WriteLine("sSerialPort," + sSerialPort);
            ctw.WriteLine("nSerialBaud," + nSerialBaud);
            ctw.WriteLine("nSerialParity," + nSerialParity);
            ctw.WriteLine("nSerialData," + nSerialData);
            ctw.WriteLine("nSerialStop," + nSerialStop);
            if (pCC != null)
            {
                ctw.WriteLine("bUseEncryption," + pCC.bUseEncryption);
                ctw.WriteLine("sEngine," + pCC.sEngine);
                ctw.WriteLine("sKey," + pCC.sKey);
            }
            ctw.WriteLine("GatewayItem,END");
        }

        /// <summary>
        /// Reads the rest of a record, after its BEGIN line, up to its END line.
        /// </summary>
        public void Load(CryptoTextReader ctr)
        {
            for (; ; )
            {
                string s = ctr.ReadLine();
                if (s == null || s == "GatewayItem,END") break;

                int n = s.IndexOf(',');
                if (n < 0) continue;
                string v = s.Substring(n + 1);
                switch (s.Substring(0, n))
                {
                    case "eProtocolType": eProtocolType = (EnumProtocolType)Enum.Parse(typeof(EnumProtocolType), v); break;
                    case "nTcpPort": nTcpPort = int.Parse(v); break;
                    case "sSourceCode": sSourceCode = Encoding.UTF8.GetString(Convert.FromBase64String(v)); break;
                    case "nDeviceType": nDeviceType = int.Parse(v); break;
                    case "sSerialPort": sSerialPort = v; break;
                    case "nSerialBaud": nSerialBaud = int.Parse(v); break;
                    case "nSerialParity": nSerialParity = int.Parse(v); break;
                    case "nSerialData": nSerialData = int.Parse(v); break;
                    case "nSerialStop": nSerialStop = int.Parse(v); break;
                    // Save writes bUseEncryption first of the three.
                    case "bUseEncryption": pCC = new ClassCrypto(); pCC.bUseEncryption = bool.Parse(v); break;
                    case "sEngine": pCC.sEngine = v; break;
                    case "sKey": pCC.sKey = v; break;
                }
            }
        }

        /// <summary>
        /// Compiles the script with the PlcScan and ConvertString classes, then opens the TCP
        /// server or the serial line. A script that does not compile serves nothing.
        /// </summary>
        public void InitDevice()
        {
            sError = "";

            ScriptLibNamespace sln = new ScriptLibNamespace();
            PrepareLibraryPlcScan.AddClassPlcScan(sln);
            PrepareLibraryConvertString.AddClassConvertString(sln);
            myScript = new ScriptRunner(sln, sSourceCode);
            if (myScript.sError != "")
            {
                sError = myScript.sError;
                return;
            }

            try
            {
                if (nDeviceType == 1)
                {
                    mySerialPort = new SerialPort(sSerialPort, nSerialBaud, (Parity)nSerialParity, nSerialData, (StopBits)nSerialStop);
                    mySerialPort.Open();
                    mySerial = new DeviceCommon(mySerialPort.BaseStream, "", Receive, null);
                }
                else
                {
                    myTcpListner = new TcpServer(nTcpPort, Receive);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
            }
        }

        public void UnInitDevice()
        {
            if (myTcpListner != null) myTcpListner.Stop();
            if (mySerialPort != null) mySerialPort.Close();

            myTcpListner = null;
            mySerial = null;
            mySerialPort = null;
            myScript = null;
            sError = "";
        }

        public string GetStatusMessage()
        {
            if (sError != "") return sError;
            if (myTcpListner != null || mySerial != null) return "Running";
            return "Stopped";
        }

        /// <summary>
        /// Runs the script's Receive on one received chunk; its answer is sent back.
        /// </summary>
        byte[] Receive(byte[] buffer, int count)
        {
            bool bCrypto = pCC != null && pCC.bUseEncryption;
            if (bCrypto)
            {
                byte[] data = new byte[count];
                Array.Copy(buffer, data, count);
                buffer = pCC.Decrypt(data);
                count = buffer.Length;
            }

            byte[] reply = (byte[])myScript.Call("Receive", buffer, count);

            if (bCrypto && reply != null) reply = pCC.Encrypt(reply);
            return reply;
        }
    }
}
