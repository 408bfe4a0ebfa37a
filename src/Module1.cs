using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace setupcom
{
    /// <summary>
    /// The link to the cameras over UDP. The members keep Winsock's names, as the form calls
    /// them, and do the work with System.Net.Sockets.
    /// </summary>
    public static class Module1
    {
        public const int cam_port = 50600;	//cameras listen here
        public const int rcv_port = 50601;	//cameras answer here
        public static Socket snd_sock;
        public static Socket rcv_sock;
        public static IPEndPoint snd_addr;

        /// <summary>
        /// Opens the broadcast socket and the answer socket, and points snd_addr at the setting
        /// BroadcastAddress. Reading an answer gives up after a second with none.
        /// </summary>
        public static void open_socket()
        {
            snd_sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            snd_sock.EnableBroadcast = true;
            rcv_sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            rcv_sock.ReceiveTimeout = 1000;
            rcv_sock.Bind(new IPEndPoint(IPAddress.Any, rcv_port));
            snd_addr = new IPEndPoint(IPAddress.Parse(ConfigurationManager.AppSettings["BroadcastAddress"]), cam_port);
        }

        /// <summary>
        /// Sends one command packet: the command, the ID and the password, each ended by a 0 byte.
        /// </summary>
        public static unsafe void send_cmd_brd(Socket sock, IPEndPoint addr, sbyte* cmd, sbyte* id, sbyte* pass)
        {
            String packet = new String(cmd) + "\0" + new String(id) + "\0" + new String(pass) + "\0";
            sock.SendTo(Encoding.ASCII.GetBytes(packet), addr);
        }

        /// <summary>
        /// Reads one search answer: the nine fields, each ended by a 0 byte. Returns null once no
        /// more answers come.
        /// </summary>
        public static cam_inf recv_cam_inf(Socket sock)
        {
            byte[] buf = new byte[1024];
            int len;
            try
            {
                len = sock.Receive(buf);
            }
            catch (SocketException)
            {
                return null;
            }
            String[] field = Encoding.ASCII.GetString(buf, 0, len).Split('\0');
            cam_inf cam = new cam_inf();
            cam.cam_name = field[0];
            cam.macadd = field[1];
            cam.m_name = field[2];
            cam.s_num = field[3];
            cam.ip_add = field[4];
            cam.sub_net = field[5];
            cam.net_mode = field[6];
            cam.soft_ver = field[7];
            cam.http_port = field[8];
            return cam;
        }

        public static void closesocket(Socket sock)
        {
            sock.Close();
        }

        /// <summary>
        /// Drops the sockets that closesocket closed; the next command opens new ones.
        /// </summary>
        public static void WSACleanup()
        {
            snd_sock = null;
            rcv_sock = null;
        }
    }
}
