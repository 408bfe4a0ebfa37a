using System;

namespace setupcom
{
    /// <summary>
    /// One camera as its search answer gives it: nine text fields, in the order of the answer.
    /// </summary>
    public class cam_inf
    {
        public String cam_name;
        public String macadd;
        public String m_name;
        public String s_num;
        public String ip_add;
        public String sub_net;
        public String net_mode;
        public String soft_ver;
        public String http_port;
    }
}
