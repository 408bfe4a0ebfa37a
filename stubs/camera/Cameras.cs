// stubs/camera: a plain stand-in for the network cameras, which can't be had here. It reads its
// cameras from cameras.txt beside it, answers setupcom's UDP "search" from their current state,
// and for a command finds the camera that it names, checks the ID and password, applies it and
// prints one line. Nothing of a real camera's firmware is in it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace camera
{
    public class Cameras
    {
        public const int cam_port = 50600;
        public const int rcv_port = 50601;
        // The fields of a camera: the nine of a search answer, then its ID and password.
        const int ip_add = 4, sub_net = 5, net_mode = 6, id = 9, pass = 10;

        readonly List<string[]> cams = new List<string[]>();
        UdpClient sock;

        public Cameras(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Length > 0 && !line.StartsWith("#"))
                {
                    cams.Add(line.Split('|'));
                }
            }
        }

        /// <summary>Answers packets until the process ends.</summary>
        public void Run()
        {
            // Bound to every address, so that a broadcast to 127.255.255.255 reaches it too.
            sock = new UdpClient(new IPEndPoint(IPAddress.Any, cam_port));
            Console.WriteLine("camera stand-in: answering on UDP port " + cam_port);
            IPEndPoint from = null;
            while (true)
            {
                string[] part = Encoding.ASCII.GetString(sock.Receive(ref from)).Split('\0');
                if (part.Length >= 3)
                {
                    Answer(part[0], part[1], part[2], new IPEndPoint(from.Address, rcv_port));
                }
            }
        }

        void Answer(string cmd, string id_text, string pass_text, IPEndPoint reply_to)
        {
            if (cmd == "search")
            {
                foreach (string[] cam in cams)
                {
                    byte[] answer = Encoding.ASCII.GetBytes(string.Join("\0", cam, 0, 9) + "\0");
                    sock.Send(answer, answer.Length, reply_to);
                }
                Console.WriteLine("search: " + cams.Count + " cameras answered");
                return;
            }
            string word = cmd.Split(' ')[0];
            foreach (string[] cam in cams)
            {
                string named = word + " model: " + cam[2] + " serial: " + cam[3] + " mac_add:  " + cam[1];
                if (cmd == named || cmd.StartsWith(named + " "))
                {
                    if (id_text != cam[id] || pass_text != cam[pass])
                    {
                        Console.WriteLine(cam[0] + ": " + word + " refused: ID or password");
                        return;
                    }
                    // set_static is followed by " ip: <a> mask: <m> gw: <g>".
                    string[] param = cmd.Substring(named.Length).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (word == "set_static" && param.Length == 6)
                    {
                        cam[ip_add] = param[1];
                        cam[sub_net] = param[3];
                        cam[net_mode] = "STATIC";
                    }
                    else if (word == "set_static")
                    {
                        Console.WriteLine(cam[0] + ": set_static refused: " + cmd.Substring(named.Length));
                        return;
                    }
                    else if (word == "set_dhcp")
                    {
                        cam[net_mode] = "DHCP";
                    }
                    Console.WriteLine(cam[0] + ": " + word + " done");
                    return;
                }
            }
            Console.WriteLine("no camera named: " + cmd);
        }

        static void Main()
        {
            new Cameras(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cameras.txt")).Run();
        }
    }
}
