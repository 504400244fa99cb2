// Stand-in for the maker's communication library (Galvefen.Comm): one peer over a stream, and a
// TCP server that keeps its connected peers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Galvefen.Comm
{
    /// <summary>
    /// One connected peer. A receive thread hands each chunk to pReceive and writes back what it
    /// returns (null sends nothing), counting bytes both ways.
    /// </summary>
    public class DeviceCommon
    {
        public long nRecvBytes = 0;
        public long nSendBytes = 0;
        public DateTime tConnected = DateTime.Now;

        Stream myStream;
        string sInfo;
        Func<byte[], int, byte[]> pReceive;
        Action<DeviceCommon> pClosed;

        public DeviceCommon(Stream stream, string info, Func<byte[], int, byte[]> receive, Action<DeviceCommon> closed)
        {
            myStream = stream;
            sInfo = info;
            pReceive = receive;
            pClosed = closed;

            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public string GetInfoString()
        {
            return sInfo;
        }

        void Run()
        {
            byte[] buffer = new byte[65536];
            try
            {
                for (; ; )
                {
                    int n = myStream.Read(buffer, 0, buffer.Length);
                    if (n <= 0) break;
                    nRecvBytes += n;

                    byte[] reply = pReceive(buffer, n);
                    if (reply == null) continue;
                    myStream.Write(reply, 0, reply.Length);
                    nSendBytes += reply.Length;
                }
            }
            catch (Exception)
            {
            }

            Close();
            if (pClosed != null) pClosed(this);
        }

        public void Close()
        {
            myStream.Close();
        }
    }

    public class TcpServer
    {
        /// <summary>
        /// Locked on every change, as readers lock it too.
        /// </summary>
        public List<DeviceCommon> arrayDevice = new List<DeviceCommon>();

        TcpListener myListener;
        Func<byte[], int, byte[]> pReceive;

        /// <summary>
        /// Throws SocketException when the port cannot be listened on.
        /// </summary>
        public TcpServer(int port, Func<byte[], int, byte[]> receive)
        {
            pReceive = receive;
            myListener = new TcpListener(IPAddress.Any, port);
            myListener.Start();

            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        void Accept()
        {
            try
            {
                for (; ; )
                {
                    TcpClient client = myListener.AcceptTcpClient();
                    lock (arrayDevice)
                    {
                        arrayDevice.Add(new DeviceCommon(client.GetStream(), client.Client.RemoteEndPoint.ToString(), pReceive, Remove));
                    }
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        void Remove(DeviceCommon dc)
        {
            lock (arrayDevice)
            {
                arrayDevice.Remove(dc);
            }
        }

        public void Stop()
        {
            myListener.Stop();
            lock (arrayDevice)
            {
                for (int i = 0; i < arrayDevice.Count; i++) arrayDevice[i].Close();
            }
        }
    }
}
