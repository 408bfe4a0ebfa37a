using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using setupcom;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Drives Form1 as a user does, against the camera stand-in started for each test.
    /// </summary>
    public class FormTests : IDisposable
    {
        readonly Form1 form = new Form1();
        readonly StringBuilder printed = new StringBuilder();
        readonly Process cameras;

        public FormTests()
        {
            cameras = Start("camera.exe", true);
            cameras.OutputDataReceived += (s, e) =>
            {
                lock (printed)
                {
                    printed.AppendLine(e.Data);
                }
            };
            cameras.BeginOutputReadLine();
            for (int i = 0; i < 50 && !Printed().Contains("answering"); i++)
            {
            }
            form.Show();
        }

        public void Dispose()
        {
            cameras.Kill();
            cameras.WaitForExit();
            form.Dispose();
        }

        /// <summary>Starts camera.exe with mono, and setupcom.exe as the README does.</summary>
        static Process Start(string exe, bool read)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo start = new ProcessStartInfo(exe == "setupcom.exe" ? Path.Combine(dir, "setupcom") : "mono", "\"" + Path.Combine(dir, exe) + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = read;
            return Process.Start(start);
        }

        T Get<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Types the text into the box and leaves it, as Tab does.</summary>
        void Type(string box, string text)
        {
            form.ActiveControl = Get<Control>(box);
            Get<Control>(box).Text = text;
            form.ActiveControl = Get<Control>("ipcamlist");
        }

        /// <summary>Clicks the button; the next dialog that opens is handed to answer.</summary>
        void Click(string button, Action<Form> answer = null)
        {
            Answering(answer, Get<Button>(button).PerformClick);
        }

        void Answering(Action<Form> answer, Action click)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != form && answer != null)
                    {
                        timer.Stop();
                        answer(open);
                        return;
                    }
                }
            };
            timer.Start();
            click();
            timer.Stop();
        }

        static void Press(Form dialog, string text)
        {
            foreach (Control control in dialog.Controls)
            {
                if (control is Button && control.Text == text)
                {
                    ((Button)control).PerformClick();
                    return;
                }
            }
        }

        string Printed()
        {
            Thread.Sleep(200);
            lock (printed)
            {
                return printed.ToString();
            }
        }

        /// <summary>Searches, selects the camera and leaves a valid ID and password.</summary>
        void SelectAndLogIn(int index, string id, string pass)
        {
            Click("buttonsrch");
            Get<ListBox>("ipcamlist").SelectedIndex = index;
            Type("tb_id", id);
            Type("tb_pass", pass);
        }

        [Fact]
        public void Start_LoadHidesTheMaintenanceControlsAndPlacesProgramUpdateUnderReboot()
        {
            Assert.Equal("setupcom", form.Text);
            Assert.Equal(Get<Button>("btn_reboot").Left, Get<Button>("btn_pupdate").Left);
            Assert.Equal(Get<Button>("btn_reboot").Top + 40, Get<Button>("btn_pupdate").Top);
            foreach (string hidden in new[] { "btn_set_maint", "btn_set_user", "btn_sys_init", "btn_sys_init_comp", "btn_update_cmp", "label_msg" })
            {
                Assert.False(Get<Control>(hidden).Visible, hidden);
            }
            Assert.False(Get<ToolStripMenuItem>("settingToolStripMenuItem").Visible);
            Assert.False(Get<Button>("btn_reboot").Enabled);
        }

        [Fact]
        public void Start_ASecondStartOpensNoSecondWindowAndEnds()
        {
            using (Process first = Start("setupcom.exe", false))
            {
                Thread.Sleep(3000);
                using (Process second = Start("setupcom.exe", false))
                {
                    Assert.True(second.WaitForExit(10000), "the second start did not end");
                }
                Assert.False(first.HasExited, "the first start did not stay open");
                first.Kill();
            }
        }

        [Fact]
        public void AboutVersion_ShowsTheVersionAndOkClosesIt()
        {
            string shown = null;
            Answering(dialog =>
            {
                shown = dialog.Controls[0].Text;
                Press(dialog, "OK");
            }, Get<ToolStripMenuItem>("versionvToolStripMenuItem").PerformClick);
            Assert.Contains("setupcom", shown);
            Assert.Contains(typeof(Form1).Assembly.GetName().Version.ToString(), shown);
        }

        [Fact]
        public void FileExit_EndsTheProgram()
        {
            Form1 running = null;
            Thread program = new Thread(() =>
            {
                running = new Form1();
                Application.Run(running);
            });
            program.Start();
            while (running == null || !running.IsHandleCreated)
            {
                Thread.Sleep(100);
            }
            running.Invoke((Action)(() => ((ToolStripMenuItem)typeof(Form1).GetField("exitToolStripMenuItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(running)).PerformClick()));
            Assert.True(program.Join(10000));
        }

        [Fact]
        public void Search_ListsEveryCameraWithItsFields()
        {
            Click("buttonsrch");
            ListBox list = Get<ListBox>("ipcamlist");
            Assert.Equal(new object[] { "192.168.0.201  cam-a", "192.168.0.202  cam-b", "192.168.0.203  cam-c" }, list.Items.Cast<object>());
            cam_inf cam = form.cam_list[2];
            Assert.Equal(new[] { "cam-c", "00:80:45:01:02:0c", "NC-200", "B0001", "192.168.0.203", "255.255.0.0", "STATIC", "2.10", "80" },
                new[] { cam.cam_name, cam.macadd, cam.m_name, cam.s_num, cam.ip_add, cam.sub_net, cam.net_mode, cam.soft_ver, cam.http_port });
            // A second search lists the cameras once, not twice.
            Click("buttonsrch");
            Assert.Equal(3, list.Items.Count);
            Assert.Equal(3, form.cam_list.Count);
        }

        [Fact]
        public void Selecting_ShowsTheCamerasFieldsAndAValidUserTurnsTheCommandsOn()
        {
            SelectAndLogIn(1, "admin", "camb99");
            Assert.Equal("cam-b", Get<Label>("l_camn").Text);
            Assert.Equal("00:80:45:01:02:0b", Get<Label>("l_macadd").Text);
            Assert.Equal("A0002", Get<Label>("l_snum").Text);
            Assert.Equal("192.168.0.202", Get<Label>("l_ipadd").Text);
            Assert.Equal("DHCP", Get<Label>("l_netmode").Text);
            Assert.Equal("8080", Get<Label>("l_httpport").Text);
            Assert.True(Get<Button>("btn_reboot").Enabled);
            Assert.True(Get<Button>("btn_pupdate").Enabled);
        }

        [Fact]
        public void User_AShortIdOrAPasswordWithACapitalLeavesTheCommandsOff()
        {
            SelectAndLogIn(0, "ad", "pass123");
            Assert.False(Get<Button>("btn_reboot").Enabled);
            Type("tb_id", "admin");
            Assert.True(Get<Button>("btn_reboot").Enabled);
            Type("tb_pass", "Pass123");
            Assert.False(Get<Button>("btn_reboot").Enabled);
            Type("tb_pass", "pass123456");
            Assert.False(Get<Button>("btn_reboot").Enabled);
        }

        [Fact]
        public void Reboot_AfterOkReachesTheCameraWhichChecksThePassword()
        {
            SelectAndLogIn(1, "admin", "camb99");
            Click("btn_reboot", dialog => Press(dialog, "Cancel"));
            Assert.DoesNotContain("reboot", Printed());
            Click("btn_reboot", dialog => Press(dialog, "OK"));
            Assert.Contains("cam-b: reboot done", Printed());
            Assert.Equal("", Get<Label>("l_camn").Text);

            Type("tb_pass", "wrong12");
            Click("btn_reboot", dialog => Press(dialog, "OK"));
            Assert.Contains("cam-b: reboot refused: ID or password", Printed());
        }

        [Fact]
        public void SetIPJudge_OnlyDottedAddressesTurnStaticSetOn()
        {
            SelectAndLogIn(0, "admin", "pass123");
            Get<RadioButton>("rb_static").PerformClick();
            Type("tb_ipadd", "192.168.0.77");
            Type("tb_sbmsk", "255.255.255.0");
            Type("tb_gw", "192.168.0.1");
            Assert.True(Get<Button>("btn_setipadd").Enabled);
            foreach (string wrong in new[] { "192.168.0.256", "192.168.0", "192.168.0.1.2", "192.168.a.1", "192.168..1", "-1.168.0.1" })
            {
                Type("tb_ipadd", wrong);
                Assert.False(Get<Button>("btn_setipadd").Enabled, wrong);
            }
        }

        [Fact]
        public void SetStatic_GivesTheCameraTheNewAddressAsTheNextSearchShows()
        {
            SelectAndLogIn(0, "admin", "pass123");
            Get<RadioButton>("rb_static").PerformClick();
            Type("tb_ipadd", "192.168.0.77");
            Type("tb_sbmsk", "255.255.0.0");
            Type("tb_gw", "192.168.0.1");
            Click("btn_setipadd");
            Assert.Contains("cam-a: set_static done", Printed());
            Click("buttonsrch");
            Assert.Equal("192.168.0.77", form.cam_list[0].ip_add);
            Assert.Equal("255.255.0.0", form.cam_list[0].sub_net);
            Assert.Equal("STATIC", form.cam_list[0].net_mode);
        }

        [Fact]
        public void SetDhcp_ChangesTheCamerasNetworkMode()
        {
            SelectAndLogIn(2, "root", "secret1");
            Get<RadioButton>("rb_dhcp").PerformClick();
            Click("btn_setipadd");
            Assert.Contains("cam-c: set_dhcp done", Printed());
            Click("buttonsrch");
            Assert.Equal("DHCP", form.cam_list[2].net_mode);
        }

        [Fact]
        public void ProgramUpdate_ReachesTheSelectedCamera()
        {
            SelectAndLogIn(2, "root", "secret1");
            Click("btn_pupdate");
            Assert.Contains("cam-c: pupdate done", Printed());
            Assert.DoesNotContain("cam-a", Printed());
        }
    }
}
