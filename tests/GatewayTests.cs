/*
 * Tests the gateway program end to end through its real forms, sockets and list file, reaching
 * private members by reflection. Each test starts from an empty static gateway list and a freshly
 * set-up PlcScan, then builds gateways from the program's own defaults, either by opening the main
 * window or with Start on a port of its own. Requests go out over loopback TCP as hex bytes or
 * text, and replies are compared byte for byte. UI tests pump the message loop until the window
 * shows the expected state, and they answer modal dialogs from a timer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Galvefen.Scada;
using Gateway;
using NetTools;
using NetTools.Cryptography;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share static state (arrayItems, PlcScan, the default ports), so test parallelization is
/// turned off for the assembly.
/// </summary>
public class GatewayTests
{
    const string sListFile = @"C:\Gateway\Project\Gateway.lstx";

    /// <summary>
    /// Each test starts in a fresh folder, since the list file is saved relative to it.
    /// </summary>
    public GatewayTests()
    {
        // xUnit builds a new instance for each test, so this runs before every test; clearing
        // arrayItems and calling PlcScan.Init keeps gateways and PLC words from leaking between
        // tests.
        Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
        FormMainGateway.arrayItems.Clear();
        PlcScan.Init(PlcScan.nMaxPorts);
    }

    /// <summary>
    /// Reads a private instance field, such as a designer control, that the tests cannot reach
    /// otherwise.
    /// </summary>
    static T Get<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    static void Run(object o, string name)
    {
        o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
    }

    /// <summary>
    /// Waits at most 500 rounds of 20 ms, about ten seconds, while still handling window messages;
    /// it returns the final check so the caller can assert on it.
    /// </summary>
    static bool Pump(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return done();
    }

    /// <summary>
    /// Runs act on the next modal dialog, from a timer, while the caller's click waits for it.
    /// </summary>
    static void Answer(Action<Form> act)
    {
        // A WinForms timer ticks on the UI thread, so it still fires inside the modal loop of a
        // dialog that a PerformClick is blocked on; Answer must therefore be called before the
        // click.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 };
        timer.Tick += delegate
        {
            // The last open modal form is taken as the dialog just shown; the tick returns until
            // one exists.
            Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (dlg == null) return;
            // Stopping before act means the handler runs once, even if act opens another modal
            // form.
            timer.Stop();
            act(dlg);
        };
        timer.Start();
    }

    static FormMainGateway Open()
    {
        FormMainGateway frm = new FormMainGateway();
        frm.Show();
        ListView lists = Get<ListView>(frm, "listViewLists");
        // The fourth column of the last row holds its status; once that cell is filled, every
        // gateway row has been started and shown.
        Pump(() => lists.Items.Count > 0 && lists.Items[lists.Items.Count - 1].SubItems[3].Text != "");
        return frm;
    }

    /// <summary>
    /// Default gateway i, as the program makes it, started on another port.
    /// </summary>
    static GatewayItem Start(int i, int port, ClassCrypto cc = null)
    {
        // MakeDefaultLists fills the static arrayItems, so a throwaway form is enough; callers
        // must call UnInitDevice, because the gateway keeps its port open.
        Run(new FormMainGateway(), "MakeDefaultLists");
        GatewayItem gi = FormMainGateway.arrayItems[i];
        // A port of the test's own keeps this gateway apart from the default ports 502, 7516 and
        // 7517; a null cipher means plain traffic.
        gi.nTcpPort = port;
        gi.pCC = cc;
        gi.InitDevice();
        return gi;
    }

    /// <summary>
    /// Counts saved gateways: each record in the decrypted list file opens with this line.
    /// </summary>
    static int Records()
    {
        CryptoTextReader ctr = new CryptoTextReader(sListFile);
        int n = 0;
        for (string s = ctr.ReadLine(); s != null; s = ctr.ReadLine())
            if (s == "GatewayItem,BEGIN") n++;
        return n;
    }

    static byte[] Exchange(int port, byte[] data)
    {
        using (TcpClient client = new TcpClient("127.0.0.1", port))
        {
            client.GetStream().Write(data, 0, data.Length);
            byte[] buffer = new byte[4096];
            // A single read is taken as the whole reply, up to 4096 bytes; if the server closes
            // without answering, the result is empty.
            int n = client.GetStream().Read(buffer, 0, buffer.Length);
            return buffer.Take(n).ToArray();
        }
    }

    static string Hex(int port, string request)
    {
        // Two hex digits per byte, so "0a12" becomes { 0x0a, 0x12 }; the reply comes back as
        // lowercase hex with no dashes.
        byte[] data = Enumerable.Range(0, request.Length / 2).Select(i => Convert.ToByte(request.Substring(i * 2, 2), 16)).ToArray();
        return BitConverter.ToString(Exchange(port, data)).Replace("-", "").ToLower();
    }

    static string Text(int port, string request)
    {
        return Encoding.UTF8.GetString(Exchange(port, Encoding.UTF8.GetBytes(request)));
    }

    [Fact]
    public void MainWindowStartsWithDefaultGatewaysAndExitStopsThem()
    {
        FormMainGateway frm = Open();
        ListView lists = Get<ListView>(frm, "listViewLists");
        string[] rows = lists.Items.Cast<ListViewItem>().Select(r => string.Join("|", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        // The columns are name, connection, client count and status, joined with "|".
        Assert.Equal(new[] { "MODBUS|TCP/IP,502|0|Running", "AOB|TCP/IP,7516|0|Running", "UserProtocol|TCP/IP,7517|0|Running" }, rows);
        // The title shows that no license was loaded.
        Assert.Equal("Gateway (No license)", frm.Text);
        Assert.True(Get<ListView>(frm, "listViewItems").Top > lists.Bottom);

        frm.ClientSize = new Size(800, 500);
        // After a resize, the Modify button still sits 92 pixels from the right edge.
        Assert.Equal(800 - 80 - 12, Get<Button>(frm, "buttonModify").Left);

        Get<ToolStripMenuItem>(frm, "exitToolStripMenuItem").PerformClick();
        Assert.True(frm.IsDisposed);
        // Exit disposes the window and stops every gateway.
        Assert.All(FormMainGateway.arrayItems, gi => Assert.Equal("Stopped", gi.GetStatusMessage()));
    }

    [Fact]
    public void ListIsSavedEncryptedAndLoadedBack()
    {
        FormMainGateway frm = new FormMainGateway();
        Run(frm, "MakeDefaultLists");
        GatewayItem gi = FormMainGateway.arrayItems[1];
        gi.nDeviceType = 1;
        gi.sSerialPort = "ttyS9";
        gi.nSerialBaud = 19200;
        gi.nSerialParity = 2;
        gi.nSerialData = 7;
        gi.nSerialStop = 2;
        // A key holding a comma checks that it survives the comma-separated records of the list
        // file.
        gi.pCC = new ClassCrypto() { bUseEncryption = true, sKey = "a,key" };
        Run(frm, "SaveLists");

        string text = Encoding.UTF8.GetString(File.ReadAllBytes(sListFile));
        // Neither the record tag nor the serial port name appears in the raw bytes, so the file is
        // stored encrypted.
        Assert.DoesNotContain("GatewayItem", text);
        Assert.DoesNotContain("ttyS9", text);

        GatewayItem[] saved = FormMainGateway.arrayItems.ToArray();
        FormMainGateway.arrayItems.Clear();
        Run(frm, "LoadLists");
        Assert.Equal(saved.Length, FormMainGateway.arrayItems.Count);
        for (int i = 0; i < saved.Length; i++)
        {
            // All public value-type and string fields must round-trip; the cipher is a reference,
            // so it is compared field by field below.
            foreach (FieldInfo fi in typeof(GatewayItem).GetFields().Where(f => f.FieldType.IsValueType || f.FieldType == typeof(string)))
                Assert.Equal(fi.GetValue(saved[i]), fi.GetValue(FormMainGateway.arrayItems[i]));
        }
        ClassCrypto cc = FormMainGateway.arrayItems[1].pCC;
        Assert.Equal(new object[] { true, "AES", "a,key" }, new object[] { cc.bUseEncryption, cc.sEngine, cc.sKey });
        // A gateway saved without a cipher loads back with none.
        Assert.Null(FormMainGateway.arrayItems[0].pCC);
    }

    [Fact]
    public void ListWithoutRecordGivesDefaults()
    {
        // A list file that decrypts properly but holds no GatewayItem record.
        CryptoTextWriter ctw = new CryptoTextWriter(sListFile);
        ctw.WriteLine("Other,1");
        ctw.Close();

        Run(new FormMainGateway(), "LoadLists");
        // With no record loaded, the default ports are used.
        Assert.Equal(new[] { 502, 7516, 7517 }, FormMainGateway.arrayItems.Select(gi => gi.nTcpPort));
    }

    [Fact]
    public void RaisedReinitRestartsPlcScanOnNextTick()
    {
        FormMainGateway frm = Open();
        try
        {
            // Puts 42 into word 5 of PLC 1, so the restart can be seen when that word clears.
            PlcScan.AnalogOutputToPlcScan("", 1, 0, 5, "", 0, 42);
            // Writing 1 as the first byte of the shared status file raises PlcScan_REINIT, as the
            // next assert confirms.
            using (FileStream fs = new FileStream(Path.Combine(Path.GetTempPath(), "SystemStatusMemory.bin"), FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                fs.WriteByte(1);
            Assert.Equal(1, SystemStatusMemory.GetDI(SSMDI.PlcScan_REINIT));

            // The main window's timer sees the flag, restarts PlcScan and lowers the flag again.
            Assert.True(Pump(() => SystemStatusMemory.GetDI(SSMDI.PlcScan_REINIT) == 0));
            ushort value;
            Assert.True(PlcScan.GetWORD(1, 5, out value));
            Assert.Equal(0, value);
        }
        finally
        {
            frm.Close();
        }
    }

    [Fact]
    public void ModbusScriptWritesReadsAndAnswersExceptions()
    {
        GatewayItem gi = Start(0, 15020);
        try
        {
            // Modbus TCP: 0001 is the transaction, 0006 the byte count and 01 the unit; function
            // 06 writes 0x1234 to register 0x0a, and the reply echoes the request.
            Assert.Equal("0001000000060106000a1234", Hex(15020, "0001000000060106000a1234"));
            // Function 0x10 writes two registers at 0x14 with the values 0001 and 0002; the reply
            // carries the address and the count.
            Assert.Equal("000200000006011000140002", Hex(15020, "00020000000b0110001400020400010002"));
            // Function 05 with ff00 turns on coil 0x21.
            Assert.Equal("00030000000601050021ff00", Hex(15020, "00030000000601050021ff00"));
            // Function 03 reads one register at 0x0a and gets back 0x1234, written above.
            Assert.Equal("0004000000050103021234", Hex(15020, "0004000000060103000a0001"));
            // Function 04 reads input registers 0x14 and 0x15 and gets back the values written by
            // function 0x10, so both register kinds share the same words.
            Assert.Equal("00050000000701040400010002", Hex(15020, "000500000006010400140002"));
            // Function 01 reads eight coils from 0x20; coil 0x21 is bit 1, so the data byte is 02.
            Assert.Equal("00060000000401010102", Hex(15020, "000600000006010100200008"));
            // Function 07 is not handled: 0x87 means exception, and 01 is the code for an illegal
            // function.
            Assert.Equal("000700000003018701", Hex(15020, "000700000006010700000000"));
            // Unit 0x63 (99) gets exception 0x83 with code 02, the code for an illegal data
            // address.
            Assert.Equal("000800000003638302", Hex(15020, "000800000006630300000001"));
        }
        finally
        {
            gi.UnInitDevice();
        }
    }

    [Fact]
    public void AobScriptReadsEachType()
    {
        GatewayItem gi = Start(1, 15021);
        try
        {
            // Puts the words 0x4241 and 0x0043 at address 10 of PLC 1, so byte by byte the text is
            // 41 42 43 and then zeros.
            PlcScan.BlockOutputToPlcScan("", 1, 0, 10, "", 0, new ushort[] { 0x4241, 0x0043, 0, 0 }, 4);
            // Each request is a type byte t from 1 to 7 followed by 01000a.
            string[] replies = Enumerable.Range(1, 7).Select(t => Hex(15021, t.ToString("x2") + "01000a")).ToArray();
            Assert.Equal(new[] { "014142", "0141424300", "0141424300", "014142430000000000", "014142430000000000", "01414243", "010100" }, replies);
            Assert.Equal("00", Hex(15021, "0163000a"));
        }
        finally
        {
            gi.UnInitDevice();
        }
    }

    [Fact]
    public void UserSampleWritesReadsAndRefusesUnknownCommands()
    {
        GatewayItem gi = Start(2, 15022);
        try
        {
            Assert.Equal("OK\r\n", Text(15022, "WRITE 1 5 42\r\n"));
            Assert.Equal("42\r\n", Text(15022, "READ 1 5\r\n"));
            // PLC 99 gets NG rather than a value.
            Assert.Equal("NG\r\n", Text(15022, "READ 99 5\r\n"));
            Assert.Equal("ERROR\r\n", Text(15022, "HELLO\r\n"));

            // Text longer than 65536 bytes in UTF-8 converts whole.
            object[] args = { null, null, new object[] { new string('\u00e9', 40000) } };
            // The arguments are the data stack, the out return value and the script's own
            // arguments; args[1] receives the byte array.
            Assert.True((bool)typeof(GatewayItem).Assembly.GetType("Gateway.PrepareLibraryConvertString").GetMethod("StringToUtf8Bytes", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args));
            Assert.Equal(80000, ((byte[])args[1]).Length);
        }
        finally
        {
            gi.UnInitDevice();
        }
    }

    [Fact]
    public void ScriptThatDoesNotCompileShowsItsErrorAndServesNothing()
    {
        GatewayItem gi = new GatewayItem() { nTcpPort = 15023, sSourceCode = "byte[] Receive(byte[] buffer, int count)\n{\n    return buffer\n}" };
        gi.InitDevice();
        Assert.StartsWith("Script line 4", gi.GetStatusMessage());
        // A script that does not compile opens no listener.
        Assert.Null(gi.myTcpListner);
    }

    [Fact]
    public void ConnectedClientShowsInTheListsUntilItLeaves()
    {
        FormMainGateway frm = Open();
        try
        {
            ListView lists = Get<ListView>(frm, "listViewLists");
            ListView items = Get<ListView>(frm, "listViewItems");
            using (TcpClient client = new TcpClient("127.0.0.1", 502))
            {
                // A Modbus read of one register at address 0, 12 bytes long; its reply is 7 header
                // bytes plus function, byte count and 2 data bytes, 11 in all.
                byte[] request = { 0, 1, 0, 0, 0, 6, 1, 3, 0, 0, 0, 1 };
                client.GetStream().Write(request, 0, request.Length);
                client.GetStream().Read(new byte[64], 0, 64);

                // The client count becomes 1, and the client row shows the 11 bytes sent.
                Assert.True(Pump(() => lists.Items[0].SubItems[2].Text == "1" && items.Items.Count == 1 && items.Items[0].SubItems[2].Text == "11"));
                string[] cells = items.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
                Assert.Equal(client.Client.LocalEndPoint.ToString(), cells[0]);
                // 12 is the byte count received from this client.
                Assert.Equal("12", cells[1]);
                Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", cells[3]);
            }
            // Once the client is disposed, the count goes back to 0 and its row is removed.
            Assert.True(Pump(() => lists.Items[0].SubItems[2].Text == "0" && items.Items.Count == 0));
        }
        finally
        {
            frm.Close();
        }
    }

    [Fact]
    public void PortInUseAndSerialLineThatCannotOpenShowTheirErrors()
    {
        // Holds the port first, so the gateway cannot bind to it.
        TcpListener other = new TcpListener(IPAddress.Any, 15024);
        other.Start();
        try
        {
            GatewayItem gi = Start(2, 15024);
            Assert.NotEqual("Running", gi.GetStatusMessage());
            // The status carries the bind error rather than being blank.
            Assert.NotEqual("", gi.GetStatusMessage());
            Assert.Null(gi.myTcpListner);
        }
        finally
        {
            other.Stop();
        }

        GatewayItem serial = FormMainGateway.arrayItems[2];
        serial.nDeviceType = 1;
        // A serial line that cannot exist, so opening it fails.
        serial.sSerialPort = "/dev/no-such-line";
        serial.InitDevice();
        Assert.NotEqual("Running", serial.GetStatusMessage());
        Assert.Null(serial.mySerial);
    }

    [Fact]
    public void EncryptedRequestGetsEncryptedAnswer()
    {
        ClassCrypto cc = new ClassCrypto() { bUseEncryption = true, sKey = "secret" };
        GatewayItem gi = Start(2, 15025, cc);
        try
        {
            // The whole request is encrypted with the gateway's key; the text has no line end and
            // still gets an answer.
            byte[] reply = Exchange(15025, cc.Encrypt(Encoding.UTF8.GetBytes("WRITE 1 6 7")));
            Assert.Equal("OK\r\n", Encoding.UTF8.GetString(cc.Decrypt(reply)));
        }
        finally
        {
            gi.UnInitDevice();
        }
    }

    [Fact]
    public void AddModifyAndDeleteThroughTheButtons()
    {
        FormMainGateway frm = Open();
        try
        {
            ListView lists = Get<ListView>(frm, "listViewLists");
            string caption = null;
            // With nothing selected, Modify must refuse with a message box.
            foreach (ListViewItem row in lists.Items) row.Selected = false;
            Answer(dlg => { caption = dlg.Text; dlg.DialogResult = DialogResult.OK; });
            Get<Button>(frm, "buttonModify").PerformClick();
            Assert.Equal("Selection error", caption);

            // The add dialog is filled with port 15030 and confirmed.
            Answer(dlg => { dlg.Controls.Find("textBoxTcpPort", true)[0].Text = "15030"; ((Button)dlg.Controls.Find("buttonOK", true)[0]).PerformClick(); });
            Get<Button>(frm, "buttonAdd").PerformClick();
            Assert.Equal(4, lists.Items.Count);
            Assert.True(lists.Items[3].Selected);
            GatewayItem gi = FormMainGateway.arrayItems[3];
            // The new gateway is of the AOB type, is started at once, and the list file is saved
            // with four records.
            Assert.Equal(EnumProtocolType.AOB, gi.eProtocolType);
            Assert.Equal("Running", gi.GetStatusMessage());
            Assert.Equal(4, Records());

            Answer(dlg => { dlg.Controls.Find("textBoxTcpPort", true)[0].Text = "15031"; ((Button)dlg.Controls.Find("buttonOK", true)[0]).PerformClick(); });
            Get<Button>(frm, "buttonModify").PerformClick();
            Assert.Equal("TCP/IP,15031", lists.Items[3].SubItems[1].Text);
            // An AOB request answered on 15031 shows the modified gateway restarted on its new
            // port.
            Assert.Equal("010100", Hex(15031, "0701000a"));

            // Yes confirms the delete, which stops the gateway and saves the list again.
            Answer(dlg => dlg.DialogResult = DialogResult.Yes);
            Get<Button>(frm, "buttonDelete").PerformClick();
            Assert.Equal(3, lists.Items.Count);
            Assert.Equal("Stopped", gi.GetStatusMessage());
            Assert.Equal(3, Records());
        }
        finally
        {
            frm.Close();
        }
    }

    [Fact]
    public void AddDialogRefusesBadAndUsedPorts()
    {
        Run(new FormMainGateway(), "MakeDefaultLists");
        FormGatewayAdd frm = new FormGatewayAdd();
        frm.Show();
        Control port = frm.Controls.Find("textBoxTcpPort", true)[0];
        Button ok = (Button)frm.Controls.Find("buttonOK", true)[0];

        frm.Set(new GatewayItem(), -1);
        // A port that is not a number, 0, 65536 (above 65535) and 7516 (used by the default AOB
        // gateway) are each refused.
        foreach (string refused in new[] { "abc", "0", "65536", "7516" })
        {
            port.Text = refused;
            int shown = 0;
            Answer(dlg => { shown++; dlg.DialogResult = DialogResult.OK; });
            ok.PerformClick();
            // Exactly one message box is shown, and the dialog does not close with OK.
            Assert.Equal(1, shown);
            Assert.NotEqual(DialogResult.OK, frm.DialogResult);
        }

        // Editing gateway 1 at its own port 7516 is accepted, so a gateway's own port does not
        // count as in use.
        frm.Set(FormMainGateway.arrayItems[1], 1);
        ok.PerformClick();
        Assert.Equal(DialogResult.OK, frm.DialogResult);
        frm.Dispose();
    }

    [Fact]
    public void DialogGroupFrameIsDrawnBySunkenGroupBox()
    {
        FormGatewayAdd frm = new FormGatewayAdd();
        Control group = Get<Control>(frm, "groupBoxConnection");
        Bitmap bmp = new Bitmap(group.Width, group.Height);
        group.DrawToBitmap(bmp, new Rectangle(0, 0, group.Width, group.Height));

        // The sunken frame draws a dark gray line with a white one just inside it on the left
        // edge.
        Assert.Equal(Color.DarkGray.ToArgb(), bmp.GetPixel(0, group.Height / 2).ToArgb());
        Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(1, group.Height / 2).ToArgb());
        // Some dark pixel in the top row, between x 8 and 47, shows that the caption text is
        // drawn.
        Assert.Contains(Enumerable.Range(8, 40), x => bmp.GetPixel(x, 6).GetBrightness() < 0.3);
        frm.Dispose();
    }

    [Fact]
    public void LicenceIsRefusedWithAndWithoutKeyFile()
    {
        Type license = typeof(FormMainGateway).Assembly.GetType("Gateway.License");
        string key = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gateway.key");
        // Without Gateway.key beside the program, bLicense stays false.
        File.Delete(key);
        license.GetMethod("LoadLicense").Invoke(null, null);
        Assert.False((bool)license.GetField("bLicense").GetValue(null));

        // A key file with a key that does not match is refused too.
        File.WriteAllText(key, "0000-0000");
        try
        {
            license.GetMethod("LoadLicense").Invoke(null, null);
            Assert.False((bool)license.GetField("bLicense").GetValue(null));
        }
        finally
        {
            File.Delete(key);
        }
    }
}
