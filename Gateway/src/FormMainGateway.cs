/*
 * Runs the gateway's main window. It keeps a list of gateway entries, each pairing a protocol with
 * a serial or TCP device and script source, loads that list from an encrypted file at start and
 * saves the whole list after every add, delete or modify. On load it starts the shared status
 * memory, PLC scan, tag sharing and each entry's device; a timer then refreshes the entry table,
 * the connection table for the selected entry and a PLC scan restart flag. Row i of the entry
 * table is rebuilt to match arrayItems[i], and the timer and button handlers rely on that when
 * they index one by the other. Closing stops the timer first and shuts everything down in reverse
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using Galvefen.Comm;
using Galvefen.Scada;
using NetTools;
using NetTools.Cryptography;

using DialogCommon;

using ScriptLibRun;

namespace Gateway
{
    public partial class FormMainGateway : System.Windows.Forms.Form
    {
        /// <summary>
        /// Gateway entries in display order. The list is public and static, so every instance of
        /// the form shares it and other classes can reach it. Each add, delete or modify rebuilds
        /// listViewLists from it so the indices stay aligned.
        /// </summary>
        public static List<GatewayItem> arrayItems = new List<GatewayItem>();

        /// <summary>
        /// Row index selected in listViewLists, or -1 when nothing is selected; the timer reads it
        /// to pick which entry's connections to show. It starts at 0, matching the first row that
        /// ReLoadGatewayLists(EnumReLoad.First) selects on load.
        /// </summary>
        int nSelectedPos = 0;

        public FormMainGateway()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the window caption from License.bLicense; the language branches give the same
        /// licensed caption and differ only in the unlicensed text.
        /// </summary>
        private void SetTitle()
        {
            if(License.bLicense)
            {
                if (Tools.IsLangKorean()) this.Text = "Gateway";
                else this.Text = "Gateway";
            }
            else
            {
                if (Tools.IsLangKorean()) this.Text = "Gateway (라이선스 없음)";
                else this.Text = "Gateway (No license)";
            }
        }
        
        private void FormMainGateway_Load(object sender, EventArgs e)
        {
            // Status memory comes first because the next line clears the PlcScan re-initialise
            // flag in it, so the first timer tick does not act on an old request.
            SystemStatusMemory.Init();
            SystemStatusMemory.SetDI(SSMDI.PlcScan_REINIT, 0);

            PlcScan.Init(PlcScan.nMaxPorts);

            ShareTagClient.Init();

            // Entries are loaded before their devices start, and devices before the table is
            // built. First selects row 0, which exists because LoadLists falls back to defaults.
            LoadLists();
            InitDeviceAll();
            ReLoadGatewayLists(EnumReLoad.First);

            // The license is read before SetTitle so the caption reflects it.
            License.LoadLicense();

            SetTitle();

            // The timer starts last, after every list it reads is filled.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Seeds three default entries, used when no saved list exists or it holds no items: MODBUS
        /// on TCP port 502, AOB on 7516 and a user protocol on 7517, each with script source from
        /// the embedded resources.
        /// </summary>
        void MakeDefaultLists()
        {
            GatewayItem gi;

            gi = new GatewayItem();
            gi.eProtocolType = EnumProtocolType.MODBUS;
            gi.nTcpPort = 502;
            gi.sSourceCode = Resource1.MODBUS_MODBUS;
            arrayItems.Add(gi);

            gi = new GatewayItem();
            gi.eProtocolType = EnumProtocolType.AOB;
            gi.nTcpPort = 7516;
            gi.sSourceCode = Resource1.AOB_AOB;
            arrayItems.Add(gi);

            gi = new GatewayItem();
            gi.eProtocolType = EnumProtocolType.UserProtocol;
            gi.nTcpPort = 7517;
            gi.sSourceCode = Resource1.USER_Sample;
            arrayItems.Add(gi);
        }

        /// <summary>
        /// Fixed folder for the saved entry list; LoadLists and SaveLists both build the file path
        /// from it.
        /// </summary>
        string GetProjectFolder()
        {
            return @"C:\Gateway\Project";
        }

        /// <summary>
        /// Reads the encrypted list file line by line. Each 'GatewayItem,BEGIN' line hands the same
        /// reader to a new GatewayItem, whose Load consumes that entry's lines; any other line is
        /// skipped. Entries are appended to arrayItems rather than replacing it.
        /// </summary>
        void LoadLists()
        {
            string file = GetProjectFolder() + @"\" + @"Gateway.lstx";
            if(!File.Exists(file))
            {
                MakeDefaultLists();
                return;
            }

            CryptoTextReader ctr = new CryptoTextReader(file);
            for (; ; )
            {
                string s = ctr.ReadLine();
                if (s == null) break;

                if(s == "GatewayItem,BEGIN")
                {
                    GatewayItem gi = new GatewayItem();
                    gi.Load(ctr);

                    arrayItems.Add(gi);
                }
            }

            // A file with no entries is treated like a missing one, so the list is not empty after
            // loading.
            if (arrayItems.Count == 0) MakeDefaultLists();
        }

        /// <summary>
        /// Rewrites the whole list file, creating the folder when needed, with entries in list
        /// order so the next LoadLists restores the same order.
        /// </summary>
        void SaveLists()
        {
            string folder = GetProjectFolder();
            string file = folder + @"\" + @"Gateway.lstx";

            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);

            CryptoTextWriter ctw = new CryptoTextWriter(file);
            for (int i = 0; i < arrayItems.Count; i++)
            {
                GatewayItem gi = arrayItems[i];
                gi.Save(ctw);
            }
            ctw.Close();
        }

        /// <summary>
        /// Starts each entry's device; Add and Modify do the same for a single entry.
        /// </summary>
        void InitDeviceAll()
        {
            for (int i = 0; i < arrayItems.Count; i++)
            {
                arrayItems[i].InitDevice();
            }
        }

        void UnInitDeviceAll()
        {
            for (int i = 0; i < arrayItems.Count; i++)
            {
                arrayItems[i].UnInitDevice();
            }
        }
        
        /// <summary>
        /// The timer is stopped before devices go down so no tick reads a listener being torn down.
        /// The shared services are then released in the reverse of the order FormMainGateway_Load
        /// started them.
        /// </summary>
        private void FormMainGateway_FormClosed(object sender, FormClosedEventArgs e)
        {
            timer1.Enabled = false;
            UnInitDeviceAll();

            ShareTagClient.UnInit();
            PlcScan.UnInit();
            SystemStatusMemory.UnInit();
        }

        /// <summary>
        /// Which row to select after a rebuild: None selects nothing, Same the index selected
        /// before, Last the final row, First row 0.
        /// </summary>
        enum EnumReLoad { None, Same, Last, First };
        /// <summary>
        /// Rebuilds listViewLists with one row per entry in arrayItems order: the protocol name,
        /// the connection text, then two blank cells that TimerServerLists fills with the client
        /// count and status. The previous selection index is read before Items.Clear drops it. Last
        /// and First expect at least one row.
        /// </summary>
        void ReLoadGatewayLists(EnumReLoad ereload)
        {
            int nSelected = -1;
            if (listViewLists.SelectedIndices.Count > 0)
            {
                nSelected = listViewLists.SelectedIndices[0];
            }

            listViewLists.Items.Clear();
            for (int i = 0; i < arrayItems.Count; i++)
            {
                ListViewItem item;
                item = new ListViewItem(arrayItems[i].eProtocolType.ToString());

                string s;
                GatewayItem gi = arrayItems[i];
                // Device type 1 shows serial settings; for example port COM1 at 9600 with parity
                // 0, 8 data bits and 1 stop bit gives 'COM1,9600,0,8,1'. Any other type shows the
                // TCP port, e.g. 'TCP/IP,502'.
                if (gi.nDeviceType == 1)
                {
                    s = string.Format("{0},{1},{2},{3},{4}", 
                        gi.sSerialPort, 
                        gi.nSerialBaud, gi.nSerialParity, gi.nSerialData, gi.nSerialStop);
                }
                else
                {
                    s = string.Format("TCP/IP,{0}", arrayItems[i].nTcpPort);
                }

                // With encryption on, the engine name is appended after a space, so engine X on
                // port 502 reads 'TCP/IP,502 X'.
                if(gi.pCC != null && gi.pCC.bUseEncryption)
                {
                    s += string.Format(" {0}", gi.pCC.sEngine);
                }

                item.SubItems.Add(s);
                item.SubItems.Add("");
                item.SubItems.Add("");
                listViewLists.Items.Add(item);

                // For Same after a delete, the old index now points at the entry that followed the
                // removed one; if the removed row was the last, no row is selected.
                if (ereload == EnumReLoad.Same)
                {
                    if (nSelected == i) item.Selected = true;
                }
            }

            if (ereload == EnumReLoad.Last)
            {
                listViewLists.Items[listViewLists.Items.Count - 1].Selected = true;
            }
            else if (ereload == EnumReLoad.First)
            {
                listViewLists.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Rebuilds the connection table for one entry as blank rows for TimerSocketList to fill.
        /// There is one row per device in the TCP listener's arrayDevice, a single row for a serial
        /// device, and none if the entry has neither.
        /// </summary>
        void ReLoadSocketList(GatewayItem gi)
        {
            listViewItems.Items.Clear();

            if (gi.myTcpListner != null)
            {
                for (int i = 0; i < gi.myTcpListner.arrayDevice.Count; i++)
                {
                    DeviceCommon dc = gi.myTcpListner.arrayDevice[i];
                    ListViewItem item;

                    item = new ListViewItem("");
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    listViewItems.Items.Add(item);
                }
            }
            else if (gi.mySerial != null)
            {
                ListViewItem item;

                item = new ListViewItem("");
                item.SubItems.Add("");
                item.SubItems.Add("");
                item.SubItems.Add("");
                listViewItems.Items.Add(item);
            }
        }

        /// <summary>
        /// Refreshes the connection table for the entry at nSelectedPos; the bounds check against
        /// the row count also covers -1 when nothing is selected.
        /// </summary>
        void TimerSocketList()
        {
            if (nSelectedPos < 0 || nSelectedPos >= listViewLists.Items.Count) return;

            GatewayItem gi = arrayItems[nSelectedPos];

            if (gi.myTcpListner != null)
            {
                // The lock spans the count check, the rebuild and the loop, so rows and devices
                // are matched by index under one hold of the lock.
                lock (gi.myTcpListner.arrayDevice)
                {
                    if (listViewItems.Items.Count
                        != gi.myTcpListner.arrayDevice.Count)
                    {
                        ReLoadSocketList(gi);
                    }

                    for (int i = 0; i < listViewItems.Items.Count; i++)
                    {
                        DeviceCommon dc = gi.myTcpListner.arrayDevice[i];
                        ListViewItem item = listViewItems.Items[i];

                        string s;

                        s = dc.GetInfoString();
                        // Each cell is written only when its text differs, so unchanged cells are
                        // not reassigned every tick.
                        if (item.SubItems[0].Text != s)
                            item.SubItems[0].Text = s;

                        s = dc.nRecvBytes.ToString();
                        if (item.SubItems[1].Text != s)
                            item.SubItems[1].Text = s;

                        s = dc.nSendBytes.ToString();
                        if (item.SubItems[2].Text != s)
                            item.SubItems[2].Text = s;

                        DateTime t = dc.tConnected;
                        // Connection time as zero-padded year-month-day hour:minute:second.
                        s = string.Format("{0}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}",
                            t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
                        if (item.SubItems[3].Text != s)
                            item.SubItems[3].Text = s;
                    }
                }
            }

            // A serial entry shows exactly one row, with an empty info cell, the port's byte
            // counters and its connect time.
            if (gi.mySerial != null)
            {
                if (listViewItems.Items.Count != 1)
                {
                    ReLoadSocketList(gi);
                }

                ListViewItem item = listViewItems.Items[0];

                string s;

                s = "";
                if (item.SubItems[0].Text != s)
                    item.SubItems[0].Text = s;

                s = gi.mySerial.nRecvBytes.ToString();
                if (item.SubItems[1].Text != s)
                    item.SubItems[1].Text = s;

                s = gi.mySerial.nSendBytes.ToString();
                if (item.SubItems[2].Text != s)
                    item.SubItems[2].Text = s;

                DateTime t = gi.mySerial.tConnected;
                s = string.Format("{0}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}",
                    t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
                if (item.SubItems[3].Text != s)
                    item.SubItems[3].Text = s;
            }
        }

        /// <summary>
        /// Updates the client count and status cells of each entry row, reading arrayItems[i] for
        /// row i. Entries without a TCP listener show a single space in the count cell.
        /// </summary>
        void TimerServerLists()
        {
            ListViewItem item;
            string s;

            for (int i = 0; i < listViewLists.Items.Count; i++)
            {
                item = listViewLists.Items[i];

                if(arrayItems[i].myTcpListner != null)
                    s = arrayItems[i].myTcpListner.arrayDevice.Count.ToString();
                else
                    s = " ";
                if (item.SubItems[2].Text != s)
                    item.SubItems[2].Text = s;

                s = arrayItems[i].GetStatusMessage();
                if (item.SubItems[3].Text != s)
                    item.SubItems[3].Text = s;
            }
        }

        /// <summary>
        /// Restarts PlcScan when the PlcScan_REINIT flag in status memory reads 1. The flag is
        /// cleared before the restart, so a request raised during it is seen on the next tick.
        /// </summary>
        void TimerCheckPlcScanEvent()
        {
            if (1 != SystemStatusMemory.GetDI(SSMDI.PlcScan_REINIT))
            {
                return;
            }

            SystemStatusMemory.SetDI(SSMDI.PlcScan_REINIT, 0);
            PlcScan.UnInit();
            PlcScan.Init(PlcScan.nMaxPorts);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is paused while the refresh runs and restarted afterwards, so the next
            // interval counts from the end of this work.
            timer1.Enabled = false;

            TimerServerLists();
            TimerSocketList();
            TimerCheckPlcScanEvent();
            ShareTagClient.Check();

            timer1.Enabled = true;
        }

        /// <summary>
        /// Tracks the first selected row for TimerSocketList, or -1 when the selection is empty.
        /// </summary>
        private void listViewLists_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewLists.SelectedIndices.Count == 0)
            {
                nSelectedPos = -1;
                return;
            }
            nSelectedPos = listViewLists.SelectedIndices[0];
        }

        /// <summary>
        /// Edits a fresh entry in FormGatewayAdd, passing -1 as the position where Modify passes
        /// the row index. Only on OK is the entry appended, its device started, the last row
        /// selected and the list saved; the dialog is disposed either way.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            FormGatewayAdd frm = new FormGatewayAdd();
            GatewayItem gi = new GatewayItem();

            frm.Set(gi, -1);

            if(frm.ShowDialog() == DialogResult.OK)
            {
                frm.Get(gi);
                arrayItems.Add(gi);
                gi.InitDevice();

                ReLoadGatewayLists(EnumReLoad.Last);

                SaveLists();
            }

            frm.Dispose();
        }

        /// <summary>
        /// Needs a selected row. It asks for confirmation with the protocol name as caption, stops
        /// the entry's device before removing it, reselects by the old index and saves.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (listViewLists.SelectedIndices.Count == 0)
            {
                MessageBox.Show("Select a item to delete.", "Selection error");
                return;
            }

            int pos = listViewLists.SelectedIndices[0];
            GatewayItem gi = arrayItems[pos];

            if (DialogResult.Yes != MessageBox.Show(
                "Delete a selected item?",
                gi.eProtocolType.ToString(),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1
                )) return;

            gi.UnInitDevice();
            arrayItems.RemoveAt(pos);
            ReLoadGatewayLists(EnumReLoad.Same);

            SaveLists();
        }

        /// <summary>
        /// Shared by the Modify button and a double-click on the entry table.
        /// </summary>
        void Modify()
        {
            if (listViewLists.SelectedIndices.Count == 0)
            {
                MessageBox.Show("Select a item to modify.", "Selection error");
                return;
            }

            int pos = listViewLists.SelectedIndices[0];
            GatewayItem gi = arrayItems[pos];

            FormGatewayAdd frm = new FormGatewayAdd();
            frm.Set(gi, pos);

            if (DialogResult.OK == frm.ShowDialog())
            {
                // The device is stopped before Get copies in the edited settings and restarted
                // afterwards, so it reopens with the new settings.
                gi.UnInitDevice();
                frm.Get(gi);
                gi.InitDevice();

                ReLoadGatewayLists(EnumReLoad.Same);

                SaveLists();
            }

            frm.Dispose();
        }

        private void buttonModify_Click(object sender, EventArgs e)
        {
            Modify();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void listViewLists_DoubleClick(object sender, EventArgs e)
        {
            Modify();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormAbout dlg = new FormAbout();
            dlg.ProgramIcon = this.Icon;
            dlg.ShowDialog();

            // The caption is recomputed from License.bLicense after the dialog closes.
            SetTitle();
        }

        /// <summary>
        /// Keeps the buttons right-aligned with the same margin x as the entry table's left edge
        /// and stretches both tables. For example, with client width 800, x 12 and button width
        /// 100, the buttons sit at Left 688. The entry table is 800-100-34 = 666 wide and ends at
        /// 678, 10 pixels short of the buttons. The connection table is 776 wide and reaches to 12
        /// pixels above the bottom.
        /// </summary>
        private void FormMainGateway_SizeChanged(object sender, EventArgs e)
        {
            int x = listViewLists.Location.X;

            buttonAdd.Left = this.ClientRectangle.Width - buttonAdd.Width - x;
            buttonDelete.Left = this.ClientRectangle.Width - buttonDelete.Width - x;
            buttonModify.Left = this.ClientRectangle.Width - buttonModify.Width - x;

            listViewLists.Width = this.ClientRectangle.Width - buttonAdd.Width - (x * 2 + 10);

            listViewItems.Width = this.ClientRectangle.Width - x * 2;
            listViewItems.Height = this.ClientRectangle.Height - listViewItems.Location.Y - 12;
        }
    }
}
