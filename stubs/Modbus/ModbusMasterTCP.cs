// Stand-in for the outside Modbus TCP client library that the test window uses (no registry here
// serves it). A small working Modbus TCP master with the members that the program calls: function
// 3 (read holding registers) under the MBAP header, the registers decoded big-endian. A Modbus
// exception reply gives null; a refused or lost connection throws SocketException.
using System;
using System.IO;
using System.Net.Sockets;

namespace Modbus
{
    public class ModbusMasterTCP
    {
        private readonly string host;
        private readonly ushort port;
        private TcpClient client;
        private NetworkStream stream;
        private ushort transactionId;

        public ModbusMasterTCP(string host, ushort port)
        {
            this.host = host;
            this.port = port;
        }

        public void Connect()
        {
            client = new TcpClient();
            client.Connect(host, port);
            stream = client.GetStream();
        }

        public void Disconnect()
        {
            if (client != null)
                client.Close();
            client = null;
            stream = null;
        }

        public ushort[] ReadHoldingRegisters(byte unitId, ushort startAddress, ushort count)
        {
            transactionId++;
            byte[] request = {
                (byte)(transactionId >> 8), (byte)transactionId, 0, 0, 0, 6, unitId, 3,
                (byte)(startAddress >> 8), (byte)startAddress, (byte)(count >> 8), (byte)count
            };
            try
            {
                stream.Write(request, 0, request.Length);
                byte[] header = ReadExactly(7);
                byte[] pdu = ReadExactly(((header[4] << 8) | header[5]) - 1);
                if ((pdu[0] & 0x80) != 0)
                    return null;
                ushort[] registers = new ushort[pdu[1] / 2];
                for (int i = 0; i < registers.Length; i++)
                    registers[i] = (ushort)((pdu[2 + 2 * i] << 8) | pdu[3 + 2 * i]);
                return registers;
            }
            catch (IOException ex) when (ex.InnerException is SocketException)
            {
                throw (SocketException)ex.InnerException;
            }
        }

        private byte[] ReadExactly(int length)
        {
            byte[] buffer = new byte[length];
            for (int read = 0; read < length; )
            {
                int n = stream.Read(buffer, read, length - read);
                if (n == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                read += n;
            }
            return buffer;
        }
    }
}
