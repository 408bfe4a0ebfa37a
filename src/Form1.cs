/*
 * A Windows Forms tool that searches the network for cameras, shows the details of the one picked
 * in the list, and sends that camera commands such as reboot, static or DHCP addressing and mode
 * changes, each carrying the login ID and password typed on the form. A search fills cam_list and
 * the list box side by side from Module1's replies, and selecting an item copies that cam_inf into
 * the read-only labels. The Leave handlers of the text fields validate input and set bits in
 * flag_setip_enable, while the TextChanged handlers clear them. The command buttons are enabled
 * only when all the bits they need are set. Every command follows the same sequence: open the
 * sockets, send one command with send_cmd_brd, close both sockets, call Module1.WSACleanup, then
 * free the ANSI copies of the strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using System.Timers;
using System.Text;

namespace setupcom
{
	public partial class Form1 : Form
	{
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label l_ipadd;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label l_subnet;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label l_netmode;
        private System.Windows.Forms.Button btn_setipadd;
        private System.Windows.Forms.MaskedTextBox tb_pass;
        private System.Windows.Forms.Button btn_pupdate;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel st_bar;
        private System.Windows.Forms.Button btn_update_cmp;
        private System.Windows.Forms.Button btn_reboot;
        private System.Windows.Forms.Button btn_set_maint;
        private System.Windows.Forms.Button btn_set_user;
        private System.Windows.Forms.Label label_msg;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem versionvToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveLogToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog savelogDlg;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label l_softver;
        private System.Windows.Forms.ToolStripMenuItem settingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem defaultValueToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btn_sys_init;
        private System.Windows.Forms.Button btn_sys_init_comp;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ToolStripMenuItem enableSysInitToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Timer timer_btn;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private Label l_httpport;
        private Label label14;
        /// <summary>
        /// Holds one cam_inf per list box item at the same index, so ipcamlist.SelectedIndex
        /// indexes straight into it. It is created in Form1_Load, not in the constructor.
        /// </summary>
        public List<cam_inf> cam_list;
        private ListBox ipcamlist;
        private Button buttonsrch;
        private TextBox tb_id;
        private Label label1;
        private Label label2;
        private TextBox tb_ipadd;
        private Label label3;
        private Label label4;
        private RadioButton rb_static;
        private RadioButton rb_dhcp;
        private TextBox tb_sbmsk;
        private Label label5;
        private TextBox tb_gw;
        private Label label6;
        private Label label7;
        private Label l_camn;
        private Label label9;
        private Label l_macadd;
        private Label label11;
        private Label l_mname;
        private Label label13;
        private Label l_snum;
        private System.ComponentModel.IContainer components;
        public String logfile;
        /// <summary>
        /// Opened in append mode and closed again for each log entry that btn_reboot_Click writes.
        /// They are not held open between clicks.
        /// </summary>
        public System.IO.FileStream fs;
        public System.IO.StreamWriter strmwr;
        /// <summary>
        /// Bit mask of which inputs passed their checks: 0x01 IP address, 0x02 subnet mask, 0x04
        /// gateway, 0x08 ID, 0x10 password and 0x80 a camera selected. 0x98 (selection, ID and
        /// password) unlocks most buttons. Static addressing needs all of 0x9F, compared with ==,
        /// which works because this form never sets 0x20 or 0x40.
        /// </summary>
        public int flag_setip_enable = 0;	//flag for set button enable
        /// <summary>
        /// Lets tb_sbmsk_Enter fill in the default mask only on the first qualifying entry for the
        /// life of the form.
        /// </summary>
        public bool first_flag = true;
        /// <summary>
        /// Set while buttonsrch_Click runs, so a search starts only when none is in progress.
        /// </summary>
        public bool flag_search_busy = false;
        /// <summary>
        /// 0x14 is the only value this form tests. It gates opening the web page and the
        /// warning about matching the PC address, and Load sets 0.
        /// </summary>
        public int mode_flag = 0;
        public Form1()
		{
			InitializeComponent();
		}
        /// <summary>
        /// Texts, positions and sizes come from the form's resources, while the handlers wired here
        /// drive the flag logic below. timer_btn is set to tick every 1000 ms, but its handler is
        /// empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.ipcamlist = new System.Windows.Forms.ListBox();
            this.buttonsrch = new System.Windows.Forms.Button();
            this.tb_id = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_ipadd = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.rb_static = new System.Windows.Forms.RadioButton();
            this.rb_dhcp = new System.Windows.Forms.RadioButton();
            this.tb_sbmsk = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tb_gw = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.l_camn = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.l_macadd = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.l_mname = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.l_snum = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.l_ipadd = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.l_subnet = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.l_netmode = new System.Windows.Forms.Label();
            this.btn_setipadd = new System.Windows.Forms.Button();
            this.tb_pass = new System.Windows.Forms.MaskedTextBox();
            this.btn_pupdate = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.st_bar = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.btn_update_cmp = new System.Windows.Forms.Button();
            this.btn_reboot = new System.Windows.Forms.Button();
            this.btn_set_maint = new System.Windows.Forms.Button();
            this.btn_set_user = new System.Windows.Forms.Button();
            this.label_msg = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableSysInitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.savelogDlg = new System.Windows.Forms.SaveFileDialog();
            this.label10 = new System.Windows.Forms.Label();
            this.l_softver = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.l_httpport = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.btn_sys_init = new System.Windows.Forms.Button();
            this.btn_sys_init_comp = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.timer_btn = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // ipcamlist
            // 
            resources.ApplyResources(this.ipcamlist, "ipcamlist");
            this.ipcamlist.FormattingEnabled = true;
            this.ipcamlist.Name = "ipcamlist";
            this.ipcamlist.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ipcamlist_MouseDoubleClick);
            this.ipcamlist.SelectedIndexChanged += new System.EventHandler(this.ipcamlist_SelectedIndexChanged);
            this.ipcamlist.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ipcamlist_KeyPress);
            this.ipcamlist.Click += new System.EventHandler(this.ipcamlist_Click);
            // 
            // buttonsrch
            // 
            resources.ApplyResources(this.buttonsrch, "buttonsrch");
            this.buttonsrch.Name = "buttonsrch";
            this.buttonsrch.UseVisualStyleBackColor = true;
            this.buttonsrch.Click += new System.EventHandler(this.buttonsrch_Click);
            this.buttonsrch.MouseEnter += new System.EventHandler(this.buttonsrch_MouseEnter);
            // 
            // tb_id
            // 
            resources.ApplyResources(this.tb_id, "tb_id");
            this.tb_id.Name = "tb_id";
            this.tb_id.TextChanged += new System.EventHandler(this.tb_id_TextChanged);
            this.tb_id.Leave += new System.EventHandler(this.tb_id_Leave);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tb_ipadd
            // 
            resources.ApplyResources(this.tb_ipadd, "tb_ipadd");
            this.tb_ipadd.Name = "tb_ipadd";
            this.tb_ipadd.ReadOnly = true;
            this.tb_ipadd.ReadOnlyChanged += new System.EventHandler(this.tb_ipadd_ReadOnlyChanged);
            this.tb_ipadd.TextChanged += new System.EventHandler(this.tb_ipadd_TextChanged);
            this.tb_ipadd.Leave += new System.EventHandler(this.tb_ipadd_Leave);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // rb_static
            // 
            resources.ApplyResources(this.rb_static, "rb_static");
            this.rb_static.Name = "rb_static";
            this.rb_static.TabStop = true;
            this.rb_static.UseVisualStyleBackColor = true;
            this.rb_static.Click += new System.EventHandler(this.rb_static_Click);
            // 
            // rb_dhcp
            // 
            resources.ApplyResources(this.rb_dhcp, "rb_dhcp");
            this.rb_dhcp.Name = "rb_dhcp";
            this.rb_dhcp.TabStop = true;
            this.rb_dhcp.UseVisualStyleBackColor = true;
            this.rb_dhcp.Click += new System.EventHandler(this.rb_dhcp_Click);
            // 
            // tb_sbmsk
            // 
            resources.ApplyResources(this.tb_sbmsk, "tb_sbmsk");
            this.tb_sbmsk.Name = "tb_sbmsk";
            this.tb_sbmsk.ReadOnly = true;
            this.tb_sbmsk.TextChanged += new System.EventHandler(this.tb_sbmsk_TextChanged);
            this.tb_sbmsk.Leave += new System.EventHandler(this.tb_sbmsk_Leave);
            this.tb_sbmsk.Enter += new System.EventHandler(this.tb_sbmsk_Enter);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tb_gw
            // 
            resources.ApplyResources(this.tb_gw, "tb_gw");
            this.tb_gw.Name = "tb_gw";
            this.tb_gw.ReadOnly = true;
            this.tb_gw.TextChanged += new System.EventHandler(this.tb_gw_TextChanged);
            this.tb_gw.Leave += new System.EventHandler(this.tb_gw_Leave);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // l_camn
            // 
            this.l_camn.AutoEllipsis = true;
            resources.ApplyResources(this.l_camn, "l_camn");
            this.l_camn.MaximumSize = new System.Drawing.Size(137, 13);
            this.l_camn.Name = "l_camn";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // l_macadd
            // 
            this.l_macadd.AutoEllipsis = true;
            resources.ApplyResources(this.l_macadd, "l_macadd");
            this.l_macadd.MaximumSize = new System.Drawing.Size(137, 13);
            this.l_macadd.Name = "l_macadd";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // l_mname
            // 
            this.l_mname.AutoEllipsis = true;
            resources.ApplyResources(this.l_mname, "l_mname");
            this.l_mname.MaximumSize = new System.Drawing.Size(137, 13);
            this.l_mname.Name = "l_mname";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // l_snum
            // 
            this.l_snum.AutoEllipsis = true;
            resources.ApplyResources(this.l_snum, "l_snum");
            this.l_snum.MaximumSize = new System.Drawing.Size(137, 13);
            this.l_snum.Name = "l_snum";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // l_ipadd
            // 
            this.l_ipadd.AutoEllipsis = true;
            resources.ApplyResources(this.l_ipadd, "l_ipadd");
            this.l_ipadd.MaximumSize = new System.Drawing.Size(137, 13);
            this.l_ipadd.Name = "l_ipadd";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // l_subnet
            // 
            this.l_subnet.AutoEllipsis = true;
            resources.ApplyResources(this.l_subnet, "l_subnet");
            this.l_subnet.MaximumSize = new System.Drawing.Size(137, 13);
            this.l_subnet.Name = "l_subnet";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // l_netmode
            // 
            this.l_netmode.AutoEllipsis = true;
            resources.ApplyResources(this.l_netmode, "l_netmode");
            this.l_netmode.MaximumSize = new System.Drawing.Size(137, 13);
            this.l_netmode.Name = "l_netmode";
            // 
            // btn_setipadd
            // 
            resources.ApplyResources(this.btn_setipadd, "btn_setipadd");
            this.btn_setipadd.Name = "btn_setipadd";
            this.btn_setipadd.UseVisualStyleBackColor = true;
            this.btn_setipadd.Click += new System.EventHandler(this.btn_setipadd_Click);
            // 
            // tb_pass
            // 
            this.tb_pass.AsciiOnly = true;
            resources.ApplyResources(this.tb_pass, "tb_pass");
            this.tb_pass.Name = "tb_pass";
            this.tb_pass.UseSystemPasswordChar = true;
            this.tb_pass.Leave += new System.EventHandler(this.tb_pass_Leave);
            this.tb_pass.TextChanged += new System.EventHandler(this.tb_pass_TextChanged);
            // 
            // btn_pupdate
            // 
            resources.ApplyResources(this.btn_pupdate, "btn_pupdate");
            this.btn_pupdate.Name = "btn_pupdate";
            this.btn_pupdate.UseVisualStyleBackColor = true;
            this.btn_pupdate.Click += new System.EventHandler(this.btn_pupdate_Click);
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.st_bar,
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // st_bar
            // 
            resources.ApplyResources(this.st_bar, "st_bar");
            this.st_bar.Name = "st_bar";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            // 
            // btn_update_cmp
            // 
            resources.ApplyResources(this.btn_update_cmp, "btn_update_cmp");
            this.btn_update_cmp.Name = "btn_update_cmp";
            this.btn_update_cmp.UseVisualStyleBackColor = true;
            this.btn_update_cmp.Click += new System.EventHandler(this.btn_update_cmp_Click);
            // 
            // btn_reboot
            // 
            resources.ApplyResources(this.btn_reboot, "btn_reboot");
            this.btn_reboot.Name = "btn_reboot";
            this.btn_reboot.UseVisualStyleBackColor = true;
            this.btn_reboot.Click += new System.EventHandler(this.btn_reboot_Click);
            // 
            // btn_set_maint
            // 
            resources.ApplyResources(this.btn_set_maint, "btn_set_maint");
            this.btn_set_maint.Name = "btn_set_maint";
            this.btn_set_maint.UseVisualStyleBackColor = true;
            this.btn_set_maint.Click += new System.EventHandler(this.btn_set_maint_Click);
            // 
            // btn_set_user
            // 
            resources.ApplyResources(this.btn_set_user, "btn_set_user");
            this.btn_set_user.Name = "btn_set_user";
            this.btn_set_user.UseVisualStyleBackColor = true;
            this.btn_set_user.Click += new System.EventHandler(this.btn_set_user_Click);
            // 
            // label_msg
            // 
            resources.ApplyResources(this.label_msg, "label_msg");
            this.label_msg.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.label_msg.Name = "label_msg";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.settingToolStripMenuItem,
            this.aboutToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem,
            this.saveLogToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // saveLogToolStripMenuItem
            // 
            this.saveLogToolStripMenuItem.Checked = true;
            this.saveLogToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.saveLogToolStripMenuItem.Name = "saveLogToolStripMenuItem";
            resources.ApplyResources(this.saveLogToolStripMenuItem, "saveLogToolStripMenuItem");
            this.saveLogToolStripMenuItem.Click += new System.EventHandler(this.saveLogToolStripMenuItem_Click);
            // 
            // settingToolStripMenuItem
            // 
            this.settingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enableSysInitToolStripMenuItem,
            this.defaultValueToolStripMenuItem});
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            resources.ApplyResources(this.settingToolStripMenuItem, "settingToolStripMenuItem");
            // 
            // enableSysInitToolStripMenuItem
            // 
            this.enableSysInitToolStripMenuItem.CheckOnClick = true;
            this.enableSysInitToolStripMenuItem.Name = "enableSysInitToolStripMenuItem";
            resources.ApplyResources(this.enableSysInitToolStripMenuItem, "enableSysInitToolStripMenuItem");
            this.enableSysInitToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.enableSysInitToolStripMenuItem_CheckStateChanged);
            // 
            // defaultValueToolStripMenuItem
            // 
            this.defaultValueToolStripMenuItem.Checked = true;
            this.defaultValueToolStripMenuItem.CheckOnClick = true;
            this.defaultValueToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.defaultValueToolStripMenuItem.MergeIndex = 52;
            this.defaultValueToolStripMenuItem.Name = "defaultValueToolStripMenuItem";
            resources.ApplyResources(this.defaultValueToolStripMenuItem, "defaultValueToolStripMenuItem");
            this.defaultValueToolStripMenuItem.Click += new System.EventHandler(this.defaultValueToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.versionvToolStripMenuItem});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            // 
            // versionvToolStripMenuItem
            // 
            this.versionvToolStripMenuItem.Name = "versionvToolStripMenuItem";
            resources.ApplyResources(this.versionvToolStripMenuItem, "versionvToolStripMenuItem");
            this.versionvToolStripMenuItem.Click += new System.EventHandler(this.versionvToolStripMenuItem_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // l_softver
            // 
            this.l_softver.AutoEllipsis = true;
            resources.ApplyResources(this.l_softver, "l_softver");
            this.l_softver.MaximumSize = new System.Drawing.Size(137, 13);
            this.l_softver.Name = "l_softver";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.l_httpport);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.l_softver);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.l_netmode);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.l_subnet);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.l_ipadd);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.l_snum);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.l_mname);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.l_macadd);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.l_camn);
            this.groupBox2.Controls.Add(this.label7);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // l_httpport
            // 
            this.l_httpport.AutoEllipsis = true;
            resources.ApplyResources(this.l_httpport, "l_httpport");
            this.l_httpport.MaximumSize = new System.Drawing.Size(137, 13);
            this.l_httpport.Name = "l_httpport";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // btn_sys_init
            // 
            resources.ApplyResources(this.btn_sys_init, "btn_sys_init");
            this.btn_sys_init.Name = "btn_sys_init";
            this.btn_sys_init.UseVisualStyleBackColor = true;
            this.btn_sys_init.Click += new System.EventHandler(this.btn_sys_init_Click);
            // 
            // btn_sys_init_comp
            // 
            resources.ApplyResources(this.btn_sys_init_comp, "btn_sys_init_comp");
            this.btn_sys_init_comp.Name = "btn_sys_init_comp";
            this.btn_sys_init_comp.UseVisualStyleBackColor = true;
            this.btn_sys_init_comp.Click += new System.EventHandler(this.btn_sys_init_comp_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tb_pass);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.tb_id);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.rb_dhcp);
            this.groupBox4.Controls.Add(this.btn_setipadd);
            this.groupBox4.Controls.Add(this.rb_static);
            this.groupBox4.Controls.Add(this.tb_gw);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.tb_sbmsk);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.tb_ipadd);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // timer_btn
            // 
            this.timer_btn.Interval = 1000;
            this.timer_btn.Tick += new System.EventHandler(this.timer_btn_Tick);
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btn_sys_init_comp);
            this.Controls.Add(this.btn_sys_init);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label_msg);
            this.Controls.Add(this.btn_set_user);
            this.Controls.Add(this.btn_set_maint);
            this.Controls.Add(this.btn_reboot);
            this.Controls.Add(this.btn_update_cmp);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.btn_pupdate);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.buttonsrch);
            this.Controls.Add(this.ipcamlist);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


		/// <summary>
		/// Creates cam_list, hides the advanced buttons and menus, and leaves reboot and update
		/// visible but disabled until ID, password and selection pass. Log saving and default
		/// values are unchecked and their menu items hidden.
		/// </summary>
		void Form1_Load(object sender, EventArgs e)
		{
            cam_list = new List<cam_inf>();

            enableSysInitToolStripMenuItem.Visible = false;
            btn_sys_init.Visible = false;
            btn_sys_init.Enabled = false;
            btn_sys_init_comp.Visible = false;
            btn_update_cmp.Visible = false;
            btn_reboot.Enabled = false;
            btn_pupdate.Enabled = false;
            btn_set_maint.Visible = false;
            btn_set_maint.Enabled = false;
            btn_set_user.Visible = false;
            btn_set_user.Enabled = false;
            label_msg.Visible = false;
            saveLogToolStripMenuItem.Checked = false;
            saveLogToolStripMenuItem.Visible = false;
            defaultValueToolStripMenuItem.Visible = false;
            defaultValueToolStripMenuItem.Checked = false;
            toolStripStatusLabel2.Visible = false;
            settingToolStripMenuItem.Visible = false;
            mode_flag = 0;
            // Places btn_pupdate 40 pixels below btn_reboot; for example, reboot at (20, 300) puts
            // update at (20, 340).
            Point point;
            point = btn_reboot.Location;
            point = new Point(point.X, point.Y + 40);
            btn_pupdate.Location = point;
        }

        void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Unlocks the three address fields. Turning ReadOnly off fires tb_ipadd_ReadOnlyChanged,
        /// which may fill in defaults. The set button stays disabled until a Leave handler judges
        /// the fields again.
        /// </summary>
        private void rb_static_Click(object sender, EventArgs e)
		{
            rb_static.Checked = true;
			tb_ipadd.ReadOnly = false;
			tb_sbmsk.ReadOnly = false;
			tb_gw.ReadOnly = false;
            
			rb_dhcp.Checked = false;
            btn_setipadd.Enabled = false;
		}

		private void rb_dhcp_Click(object sender, EventArgs e)
		{
			rb_static.Checked = false;
			rb_dhcp.Checked = true;
            // Clearing the fields fires their TextChanged handlers, which clear bits 0x01 to 0x04
            // and disable btn_setipadd. The check below must come after these lines to re-enable
            // it for DHCP, which needs only selection, ID and password.
            tb_ipadd.Text = "";
            tb_sbmsk.Text = "";
            tb_gw.Text = "";
			tb_ipadd.ReadOnly = true;
			tb_sbmsk.ReadOnly = true;
			tb_gw.ReadOnly = true;
            label_msg.Text = "";
            if ((flag_setip_enable & 0x98) == 0x98)
            {
                btn_setipadd.Enabled = true;
                btn_setipadd.Focus();
            }
        }

		/// <summary>
		/// Shows the selected camera's details and recomputes which buttons the flags allow. It is
		/// also called from SelectedIndexChanged, so selecting by keyboard updates the form the
		/// same way.
		/// </summary>
		private void ipcamlist_Click(object sender, EventArgs e)
		{
            int listindex;
            listindex = ipcamlist.SelectedIndex;
            // Shows the index first. For a real selection the camera name replaces it, and for -1
            // it is cleared below.
            l_camn.Text = listindex.ToString();
            if (ipcamlist.SelectedIndex != -1)
			{
				cam_inf cam;
				cam = cam_list[ipcamlist.SelectedIndex];
                
                l_camn.Text = cam.cam_name;
                l_macadd.Text = cam.macadd;
                l_mname.Text = cam.m_name;
                l_snum.Text = cam.s_num;
                l_ipadd.Text = cam.ip_add;
                l_subnet.Text = cam.sub_net;
                l_netmode.Text = cam.net_mode;
                l_softver.Text = cam.soft_ver;
                l_httpport.Text = cam.http_port;
			}
            else
            {
                l_camn.Text = "";
            }
            if (ipcamlist.SelectedItems.Count >= 1)
            {
                // Marks a camera as selected with bit 0x80.
                flag_setip_enable |= 0x80;
            }
            
            // Static addressing needs every input bit (0x9F), while DHCP needs only 0x98. For
            // example, 0x98 with empty address fields still enables the set button for DHCP.
            if (  rb_static.Checked == true && flag_setip_enable == 0x9F )
            {
                btn_setipadd.Enabled = true;
                btn_setipadd.Focus();
            }
            else if ( rb_dhcp.Checked == true && (flag_setip_enable & 0x98) == 0x98)
            {
                btn_setipadd.Enabled = true;
                btn_setipadd.Focus();
            }


            if ((flag_setip_enable & 0x98) == 0x98)
            {
                btn_reboot.Enabled = true;
            }
            if ((flag_setip_enable & 0x98) == 0x98)
            {
                btn_pupdate.Enabled = true;
            }

            if ((flag_setip_enable & 0x98) == 0x98)
            {
                btn_set_maint.Enabled = true;
            }
            if ((flag_setip_enable & 0x98) == 0x98)
            {
                btn_set_user.Enabled = true;
            }
            // The initialisation buttons also need the hidden menu option to be checked.
            if (enableSysInitToolStripMenuItem.Checked == true && (flag_setip_enable & 0x98) == 0x98)
            {
                btn_sys_init.Enabled = true;
                btn_sys_init_comp.Enabled = true;
            }
        }
		
		/// <summary>
		/// Asks for confirmation, with Cancel as the default button, then sends the reboot command
		/// for the selected camera, optionally logs its details and blanks the detail labels.
		/// Nothing happens without a selection.
		/// </summary>
		private unsafe void btn_reboot_Click(object sender, EventArgs e)
		{
            if ( ipcamlist.SelectedIndex != -1 && MessageBox.Show("Will you reboot your camera?", "WARNING!", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Cancel)
            {
                cam_inf cam;
                cam = cam_list[ipcamlist.SelectedIndex];

                sbyte* cmd_m;
                sbyte* id;
                sbyte* pass;

                // Each string is copied to unmanaged ANSI memory for Module1. All three copies are
                // freed only after the sockets are closed, so the pointers stay valid through
                // send_cmd_brd.
                IntPtr intptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(tb_id.Text);
                id = (sbyte*)intptr.ToPointer();

                intptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(tb_pass.Text);
                pass = (sbyte*)intptr.ToPointer();

                // The command text identifies the camera by model, serial and MAC, for example
                // "reboot model: M serial: S mac_add:  A", with two spaces after "mac_add:".
                intptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("reboot model: " + cam.m_name + " serial: " + cam.s_num + " mac_add:  " + cam.macadd);
                cmd_m = (sbyte*)intptr.ToPointer();
                Module1.open_socket();

                Module1.send_cmd_brd(Module1.snd_sock, Module1.snd_addr, cmd_m, id, pass);
                Module1.closesocket(Module1.snd_sock);
                Module1.closesocket(Module1.rcv_sock);
                Module1.WSACleanup();
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)id);
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)pass);
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)cmd_m);

                // Appends the camera's details to setupcom_log.txt in the working directory,
                // encoded as Shift-JIS. It reads the labels, so it must run before they are
                // blanked below.
                if ( saveLogToolStripMenuItem.Checked == true )
                {
                    fs     = new System.IO.FileStream("./setupcom_log.txt", System.IO.FileMode.Append);
                    strmwr = new System.IO.StreamWriter(fs, System.Text.Encoding.GetEncoding("Shift-JIS"));
                    strmwr.WriteLine("[Set Maintenance Mode]");
                    strmwr.Write("IP Address:\t\t");
                    strmwr.WriteLine(l_ipadd.Text);
                    strmwr.WriteLine("");
                    strmwr.Write("Camera Name:\t");
                    strmwr.WriteLine(l_camn.Text);
                    strmwr.Write("Model Name:\t\t");
                    strmwr.WriteLine(l_mname.Text);
                    strmwr.Write("Serial Number:\t");
                    strmwr.WriteLine(l_snum.Text);
                    strmwr.Write("Soft Version:\t");
                    strmwr.WriteLine(l_softver.Text);
                    strmwr.Write("MAC Address:\t");
                    strmwr.WriteLine(l_macadd.Text);
                    strmwr.WriteLine("----------------------------------------");
                    strmwr.WriteLine("");
                    strmwr.Close();
                    fs.Close();
                }
                // The labels are blanked after sending, but ipcamlist keeps its selection.
                l_camn.Text = "";
                l_macadd.Text = "";
                l_mname.Text = "";
                l_snum.Text = "";
                l_ipadd.Text = "";
                l_subnet.Text = "";
                l_netmode.Text = "";
                l_softver.Text = "";
                l_httpport.Text = "";
            }
        }

        /// <summary>
        /// Judges all three address fields again when the gateway field loses focus, and enables
        /// the set button only when the flags equal 0x9F. The flag value is then shown in
        /// label_msg, for example 159 when every input passes.
        /// </summary>
        private void tb_gw_Leave(object sender, EventArgs e)
        {
            SetIPJudge(tb_ipadd.Text, tb_sbmsk.Text, tb_gw.Text);
            if (flag_setip_enable == 0x9F)
            {
                btn_setipadd.Enabled = true;
                btn_setipadd.Focus();
            }
            label_msg.Text = "" + flag_setip_enable;
        }

        /// <summary>
        /// Sets bits 0x01, 0x02 and 0x04 for the address, mask and gateway that are dotted IPv4
        /// addresses (four numbers from 0 to 255, e.g. 192.168.0.250) and clears them for the others.
        /// </summary>
        private void SetIPJudge(String ipadd, String sbmsk, String gw)
        {
            // Each field drives bit i in order: address 0x01, mask 0x02, gateway 0x04.
            String[] addr = { ipadd, sbmsk, gw };
            for (int i = 0; i < addr.Length; i++)
            {
                String[] part = addr[i].Split('.');
                bool valid = (part.Length == 4);
                for (int j = 0; j < part.Length && valid; j++)
                {
                    int num;
                    valid = part[j].Length <= 3 && int.TryParse(part[j], System.Globalization.NumberStyles.None, null, out num) && num <= 255;
                }
                if (valid)
                {
                    flag_setip_enable |= (1 << i);
                }
                else
                {
                    flag_setip_enable &= ~(1 << i);
                }
            }
        }

        /// <summary>
        /// Returns another running process with the same process name and the same executable path,
        /// or null when no such process is found.
        /// </summary>
        public static Process GetRunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            String str = current.MainModule.FileName;

            // Loop through the running processes with the same name
            foreach (Process process in Process.GetProcessesByName(current.ProcessName))
            {
                // Ignore the current process
                if (process.MainModule.FileName == str && process.Id != current.Id)
                {
                    // Return the other process instance.
                    return process;
                }
            }

            // No other instance was found, return null.  
            return null;
        }

        /// <summary>
        /// Always returns false and does not use its argument.
        /// </summary>
        public static bool HandleRunningInstance(Process instance)
        {
            return false;
        }

        private void versionvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Version_Manage1 version_form = new Version_Manage1();
            version_form.ShowDialog();
        }

        /// <summary>
        /// When the address field becomes editable and the default-value option is checked, fills
        /// in an address, mask and gateway. Each assignment fires its TextChanged handler, so the
        /// bits stay cleared until the fields are judged.
        /// </summary>
        private void tb_ipadd_ReadOnlyChanged(object sender, EventArgs e)
        {
            if ( tb_ipadd.ReadOnly == false && defaultValueToolStripMenuItem.Checked == true)
            {
                tb_ipadd.Text = "192.168.0.250";
                tb_sbmsk.Text = "255.255.255.0";
                tb_gw.Text = "192.168.0.1";
            }
        }

        /// <summary>
        /// Toggles the check by hand, because CheckOnClick is not set on this item.
        /// </summary>
        private void saveLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveLogToolStripMenuItem.Checked == true)
            {
                saveLogToolStripMenuItem.Checked = false;
            }
            else
            {
                saveLogToolStripMenuItem.Checked = true;
            }
        }

        private void defaultValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (defaultValueToolStripMenuItem.Checked == true)
            {
                defaultValueToolStripMenuItem.Checked = false;
            }
            else
            {
                defaultValueToolStripMenuItem.Checked = true;
            }
        }

        private void rb_dhcp_Leave(object sender, EventArgs e)
        {
             if (rb_dhcp.Checked == true)
             {
                 tb_id.Focus();
             }
        }

        /// <summary>
        /// Any edit clears the address bit until a Leave handler judges the field again, so a
        /// half-typed address cannot leave the set button enabled.
        /// </summary>
        private void tb_ipadd_TextChanged(object sender, EventArgs e)
        {
            flag_setip_enable &= ~(1 << 0);
            btn_setipadd.Enabled = false;
        }

        private void tb_sbmsk_TextChanged(object sender, EventArgs e)
        {
            flag_setip_enable &= ~(1 << 1);
            btn_setipadd.Enabled = false;
        }

        private void tb_gw_TextChanged(object sender, EventArgs e)
        {
            flag_setip_enable &= ~(1 << 2);
            btn_setipadd.Enabled = false;
        }

        /// <summary>
        /// Editing the ID clears bit 0x08 and disables every command button. tb_id_Leave enables
        /// them again only after the new text passes.
        /// </summary>
        private void tb_id_TextChanged(object sender, EventArgs e)
        {
            flag_setip_enable &= ~(1 << 3);
            btn_setipadd.Enabled = false;
            btn_reboot.Enabled = false;
            btn_pupdate.Enabled = false;
            btn_set_maint.Enabled = false;
            btn_set_user.Enabled = false;
            btn_sys_init.Enabled = false;
            btn_sys_init_comp.Enabled = false;
        }

        /// <summary>
        /// Editing the password clears bit 0x10 and disables every command button. tb_pass_Leave
        /// enables them again only after the new text passes.
        /// </summary>
        private void tb_pass_TextChanged(object sender, EventArgs e)
        {
            flag_setip_enable &= ~(1 << 4);
            btn_setipadd.Enabled = false;
            btn_reboot.Enabled = false;
            btn_pupdate.Enabled = false;
            btn_set_maint.Enabled = false;
            btn_set_user.Enabled = false;
            btn_sys_init.Enabled = false;
            btn_sys_init_comp.Enabled = false;
        }

        /// <summary>
        /// Accepts IDs of at least 3 characters made only of lowercase letters and digits; "admin1"
        /// passes and "Admin" fails on the capital letter. On success it sets 0x08 and enables the
        /// buttons the flags now allow, using the same rules as ipcamlist_Click.
        /// </summary>
        private void tb_id_Leave(object sender, EventArgs e)
        {
            if (tb_id.Text.Length < 3)
            {
                label_msg.Text = "ID is too short! : " + tb_id.Text.Length;
                flag_setip_enable &= ~(1 << 3);
            }
            else
            {
                for (int i = 0; i < tb_id.Text.Length; i++)
                {
                    // A character passes if it is in a to z or 0 to 9. The first character that
                    // fails ends the check and leaves bit 0x08 cleared.
                    if ( (tb_id.Text[i] < 'a') || (tb_id.Text[i] > 'z') )
                    {
                        if ( (tb_id.Text[i] < '0') || (tb_id.Text[i] > '9') )
                        {
                            label_msg.Text = "Check ID!";
                            flag_setip_enable &= ~(1 << 3);
                            return;
                        }
                    }
                }
                flag_setip_enable |= 0x08;

                if (rb_static.Checked == true && flag_setip_enable == 0x9F)
                {
                    btn_setipadd.Enabled = true;
                    btn_setipadd.Focus();
                }
                else if (rb_dhcp.Checked == true && (flag_setip_enable & 0x98) == 0x98)
                {
                    btn_setipadd.Enabled = true;
                    btn_setipadd.Focus();
                }
                if ((flag_setip_enable & 0x98) == 0x98)
                {
                    btn_reboot.Enabled = true;
                }
                if ((flag_setip_enable & 0x98) == 0x98)
                {
                    btn_pupdate.Enabled = true;
                }

                if ((flag_setip_enable & 0x98) == 0x98)
                {
                    btn_set_maint.Enabled = true;
                }
                if ((flag_setip_enable & 0x98) == 0x98)
                {
                    btn_set_user.Enabled = true;
                }

                if ((flag_setip_enable & 0x98) == 0x98 && enableSysInitToolStripMenuItem.Checked == true)
                {
                    btn_sys_init.Enabled = true;
                    btn_sys_init_comp.Enabled = true;
                }
                
            }
        }

        /// <summary>
        /// The password must be 5 to 8 characters of lowercase letters and digits; "pass123" (7
        /// characters) passes, while "abcd" (4) shows the length message. On success it sets 0x10
        /// and recomputes the buttons as tb_id_Leave does.
        /// </summary>
        private void tb_pass_Leave(object sender, EventArgs e)
        {
            if (tb_pass.Text.Length >= 5 && tb_pass.Text.Length <= 8)
            {
                for (int i = 0; i < tb_pass.Text.Length; i++)
                {
                    if ( (tb_pass.Text[i] < 'a') || (tb_pass.Text[i] > 'z') )
                    {
                        if ( (tb_pass.Text[i] < '0') || (tb_pass.Text[i] > '9') )
                        {
                            label_msg.Text= "Check pass!";
                            flag_setip_enable &= ~(1 << 4);
                            return;
                        }
                    }
                }
                flag_setip_enable |= 0x10;

                if (rb_static.Checked == true && flag_setip_enable == 0x9F)
                {
                    btn_setipadd.Enabled = true;
                    btn_setipadd.Focus();
                }
                else if (rb_dhcp.Checked == true && (flag_setip_enable & 0x98) == 0x98)
                {
                    btn_setipadd.Enabled = true;
                    btn_setipadd.Focus();
                }
                if ((flag_setip_enable & 0x98) == 0x98)
                {
                    btn_reboot.Enabled = true;
                }
                if ((flag_setip_enable & 0x98) == 0x98)
                {
                    btn_pupdate.Enabled = true;
                }

                if ((flag_setip_enable & 0x98) == 0x98)
                {
                    btn_set_maint.Enabled = true;
                }
                if ((flag_setip_enable & 0x98) == 0x98)
                {
                    btn_set_user.Enabled = true;
                }

                if ((flag_setip_enable & 0x98) == 0x98 && enableSysInitToolStripMenuItem.Checked == true)
                {
                    btn_sys_init.Enabled = true;
                    btn_sys_init_comp.Enabled = true;
                }
                
            }
            else
            {
                label_msg.Text = "PASS Length is not correct! : " + tb_pass.Text.Length;
                flag_setip_enable &= ~(1 << 4);
            }
        }

        /// <summary>
        /// Compares the typed address with the first address that the host name resolves to. On a
        /// match it only warns, and only when mode_flag is 0x14; the fields are judged here only
        /// when the addresses differ.
        /// </summary>
        private void tb_ipadd_Leave(object sender, EventArgs e)
        {
            IPAddress pc_addr = new IPAddress(Dns.GetHostByName(Dns.GetHostName()).AddressList[0].Address);
            if (string.Compare(tb_ipadd.Text, pc_addr.ToString()) == 0)
            {
                if (mode_flag == 0x14)
                {
                    label_msg.Text = "IP Address is same with PC!";
                    st_bar.Text = "IP Address is same with PC!";
                }
            }
            else
            {
                SetIPJudge(tb_ipadd.Text, tb_sbmsk.Text, tb_gw.Text);
                if (flag_setip_enable == 0x9F)
                {
                    btn_setipadd.Enabled = true;
                    btn_setipadd.Focus();
                }
            }
        }

        private void tb_sbmsk_Leave(object sender, EventArgs e)
        {
            SetIPJudge(tb_ipadd.Text, tb_sbmsk.Text, tb_gw.Text);
            if (flag_setip_enable == 0x9F)
            {
                btn_setipadd.Enabled = true;
                btn_setipadd.Focus();
            }
        }

        /// <summary>
        /// The first time the editable mask field is entered after an address has been typed, fills
        /// in 255.255.255.0. first_flag stops it from overwriting later edits.
        /// </summary>
        private void tb_sbmsk_Enter(object sender, EventArgs e)
        {
            if ( (first_flag == true) && (tb_sbmsk.ReadOnly == false) && !string.IsNullOrEmpty(tb_ipadd.Text) )
            {
                tb_sbmsk.Text = "255.255.255.0";
                first_flag = false;
            }
        }

        /// <summary>
        /// Confirms, with Cancel as the default button, then sends the sys_init command for the
        /// selected camera using the same socket sequence as btn_reboot_Click. Unlike reboot, it
        /// writes no log and leaves the labels as they are.
        /// </summary>
        private unsafe void btn_sys_init_Click(object sender, EventArgs e)
        {
            if ( MessageBox.Show("Will you be sure to initialize system?\r\nAll the setting will be ereased!", "WARNING!", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Cancel)
            {
                cam_inf cam;
                cam = cam_list[ipcamlist.SelectedIndex];

                sbyte* cmd_m;
                sbyte* id;
                sbyte* pass;

                IntPtr intptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(tb_id.Text);
                id = (sbyte*)intptr.ToPointer();

                intptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(tb_pass.Text);
                pass = (sbyte*)intptr.ToPointer();

                intptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("sys_init model: " + cam.m_name + " serial: " + cam.s_num + " mac_add:  " + cam.macadd);
                cmd_m = (sbyte*)intptr.ToPointer();
                Module1.open_socket();

                Module1.send_cmd_brd(Module1.snd_sock, Module1.snd_addr, cmd_m, id, pass);
                Module1.closesocket(Module1.snd_sock);
                Module1.closesocket(Module1.rcv_sock);
                Module1.WSACleanup();
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)id);
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)pass);
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)cmd_m);
            }
        }

        /// <summary>
        /// Sends "WORD model: ... serial: ... mac_add:  ..." and any text after it to the selected
        /// camera with the ID and password, as btn_reboot_Click does. Nothing without a selection.
        /// </summary>
        private unsafe void send_cam_cmd(String word, String param)
        {
            // The ANSI copies are freed only after both sockets are closed, so the pointers stay
            // valid for the whole send.
            if (ipcamlist.SelectedIndex != -1)
            {
                cam_inf cam;
                cam = cam_list[ipcamlist.SelectedIndex];

                IntPtr id = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(tb_id.Text);
                IntPtr pass = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(tb_pass.Text);
                IntPtr cmd_m = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(word + " model: " + cam.m_name + " serial: " + cam.s_num + " mac_add:  " + cam.macadd + param);
                Module1.open_socket();

                Module1.send_cmd_brd(Module1.snd_sock, Module1.snd_addr, (sbyte*)cmd_m.ToPointer(), (sbyte*)id.ToPointer(), (sbyte*)pass.ToPointer());
                Module1.closesocket(Module1.snd_sock);
                Module1.closesocket(Module1.rcv_sock);
                Module1.WSACleanup();
                System.Runtime.InteropServices.Marshal.FreeHGlobal(id);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pass);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(cmd_m);
            }
        }

        private void btn_setipadd_Click(object sender, EventArgs e)
        {
            if (rb_static.Checked == true)
            {
                send_cam_cmd("set_static", " ip: " + tb_ipadd.Text + " mask: " + tb_sbmsk.Text + " gw: " + tb_gw.Text);
            }
            else if (rb_dhcp.Checked == true)
            {
                send_cam_cmd("set_dhcp", "");
            }
        }

        /// <summary>
        /// This and the handlers below each send one fixed command word with no parameters through
        /// send_cam_cmd.
        /// </summary>
        private void btn_pupdate_Click(object sender, EventArgs e)
        {
            send_cam_cmd("pupdate", "");
        }

        private void btn_update_cmp_Click(object sender, EventArgs e)
        {
            send_cam_cmd("update_cmp", "");
        }

        private void btn_set_maint_Click(object sender, EventArgs e)
        {
            send_cam_cmd("set_maint", "");
        }

        private void btn_set_user_Click(object sender, EventArgs e)
        {
            send_cam_cmd("set_user", "");
        }

        private void btn_sys_init_comp_Click(object sender, EventArgs e)
        {
            send_cam_cmd("sys_init_comp", "");
        }

        /// <summary>
        /// Checking the option asks for confirmation only when selection, ID and password all pass,
        /// and Cancel leaves the buttons as they were. Unchecking it, or checking it without those
        /// bits, disables both buttons.
        /// </summary>
        private void enableSysInitToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            if ( enableSysInitToolStripMenuItem.Checked == true && (flag_setip_enable & 0x98) == 0x98 )
            {
                if( MessageBox.Show("Will you be sure to enable initial?", "WARNING!", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Cancel)
                {
                    btn_sys_init.Enabled = true;
                    btn_sys_init_comp.Enabled = true;
                }
            }
            else
            {
                btn_sys_init.Enabled = false;
                btn_sys_init_comp.Enabled = false;
            }
        }

        /// <summary>
        /// Clears earlier results and broadcasts "search" with one empty buffer passed as both ID
        /// and password, then reads replies until recv_cam_inf returns null. The loop runs inside
        /// the click handler on the UI thread.
        /// </summary>
        private unsafe void buttonsrch_Click(object sender, EventArgs e)
        {
            if (flag_search_busy == false)
            {
                flag_search_busy = true;
                cam_list.Clear();
                ipcamlist.Items.Clear();

                IntPtr cmd_m = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("search");
                IntPtr empty = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("");
                Module1.open_socket();
                Module1.send_cmd_brd(Module1.snd_sock, Module1.snd_addr, (sbyte*)cmd_m.ToPointer(), (sbyte*)empty.ToPointer(), (sbyte*)empty.ToPointer());
                // Every answer is one camera. cam_list and the list box get them in the same
                // order, as ipcamlist_Click needs.
                cam_inf cam;
                while ((cam = Module1.recv_cam_inf(Module1.rcv_sock)) != null)
                {
                    cam_list.Add(cam);
                    ipcamlist.Items.Add(cam.ip_add + "  " + cam.cam_name);
                }
                // Sockets are closed and memory freed only after the last reply, and the busy flag
                // is cleared last.
                Module1.closesocket(Module1.snd_sock);
                Module1.closesocket(Module1.rcv_sock);
                Module1.WSACleanup();
                System.Runtime.InteropServices.Marshal.FreeHGlobal(cmd_m);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(empty);
                flag_search_busy = false;
            }
        }

        private void buttonsrch_MouseEnter(object sender, EventArgs e)
        {
        }

        private void timer_btn_Tick(object sender, EventArgs e)
        {
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ends the UI thread's message loop.
            Application.ExitThread();
        }

        private void ipcamlist_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (mode_flag == 0x14)
            {
                string url;
                cam_inf cam;
                int index = ipcamlist.SelectedIndex;
                Process ps = new Process();
                l_camn.Text = index.ToString();

                url = "http://";
                if (ipcamlist.SelectedIndex != -1)
			    {
				    cam = cam_list[ipcamlist.SelectedIndex];

                    IPAddress cam_addr;
                    int cam_port = 80;
                    // Rejects an address that does not parse, or a port that is present but not a
                    // number from 1 to 65535 (for example "70000"), before anything is started.
                    if (!IPAddress.TryParse(cam.ip_add, out cam_addr)
                        || (!string.IsNullOrEmpty(cam.http_port)
                            && (!int.TryParse(cam.http_port, out cam_port) || cam_port < 1 || cam_port > 65535)))
                    {
                        MessageBox.Show("Open Explorer failed!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    url = url + cam_addr.ToString();
                    url = url + ":" + cam_port.ToString();
                    ps.StartInfo.FileName = url;

                    try
                    {
                        // Any exception from Start shows the same message as an invalid address or
                        // port.
                        ps.Start();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Open Explorer failed!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        private void ipcamlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reuses the click handler so that keyboard selection refreshes the details and
            // buttons. That handler does not read its arguments, so passing null works.
            ipcamlist_Click(null, null);
        }

        private void ipcamlist_KeyPress(object sender, KeyPressEventArgs e)
        {
            // When mode_flag is 0x14, any key pressed in the list opens the page. The double-click
            // handler does not read its arguments.
            if (mode_flag == 0x14)
            {
                ipcamlist_MouseDoubleClick(null, null);
            }
        }

        /// <summary>
        /// A call without disposing skips the components. Disposing releases them first, and the
        /// finally block makes base.Dispose(true) run even if that release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposing)
			{
				base.Dispose(false);
				return;
			}
			try
			{
				this.ReleaseComponents();
			}
			finally
			{
				base.Dispose(true);
			}
		}
        
		private void ReleaseComponents()
		{
			// Disposes the container that owns timer_btn.
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}



	}
}
