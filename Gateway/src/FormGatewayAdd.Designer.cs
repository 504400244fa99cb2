namespace Gateway
{
    partial class FormGatewayAdd
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBoxProtocol = new System.Windows.Forms.GroupBox();
            this.comboBoxProtocol = new System.Windows.Forms.ComboBox();
            this.groupBoxEncryption = new System.Windows.Forms.GroupBox();
            this.checkBoxEncryption = new System.Windows.Forms.CheckBox();
            this.comboBoxEngine = new System.Windows.Forms.ComboBox();
            this.labelKey = new System.Windows.Forms.Label();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.groupBoxConnection = new System.Windows.Forms.GroupBox();
            this.radioButtonTcp = new System.Windows.Forms.RadioButton();
            this.textBoxTcpPort = new System.Windows.Forms.TextBox();
            this.radioButtonSerial = new System.Windows.Forms.RadioButton();
            this.comboBoxSerialPort = new System.Windows.Forms.ComboBox();
            this.comboBoxBaud = new System.Windows.Forms.ComboBox();
            this.comboBoxParity = new System.Windows.Forms.ComboBox();
            this.comboBoxData = new System.Windows.Forms.ComboBox();
            this.comboBoxStop = new System.Windows.Forms.ComboBox();
            this.groupBoxScript = new System.Windows.Forms.GroupBox();
            this.textBoxSource = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.groupBoxProtocol.Controls.Add(this.comboBoxProtocol);
            this.groupBoxProtocol.Location = new System.Drawing.Point(12, 12);
            this.groupBoxProtocol.Name = "groupBoxProtocol";
            this.groupBoxProtocol.Size = new System.Drawing.Size(170, 52);
            this.groupBoxProtocol.Text = "Protocol";
            this.comboBoxProtocol.Location = new System.Drawing.Point(10, 20);
            this.comboBoxProtocol.Name = "comboBoxProtocol";
            this.comboBoxProtocol.Size = new System.Drawing.Size(150, 21);
            this.comboBoxProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProtocol.SelectedIndexChanged += new System.EventHandler(this.comboBoxProtocol_SelectedIndexChanged);
            this.groupBoxEncryption.Controls.Add(this.checkBoxEncryption);
            this.groupBoxEncryption.Controls.Add(this.comboBoxEngine);
            this.groupBoxEncryption.Controls.Add(this.labelKey);
            this.groupBoxEncryption.Controls.Add(this.textBoxKey);
            this.groupBoxEncryption.Location = new System.Drawing.Point(194, 12);
            this.groupBoxEncryption.Name = "groupBoxEncryption";
            this.groupBoxEncryption.Size = new System.Drawing.Size(354, 52);
            this.groupBoxEncryption.Text = "Encryption";
            this.checkBoxEncryption.Location = new System.Drawing.Point(10, 20);
            this.checkBoxEncryption.Name = "checkBoxEncryption";
            this.checkBoxEncryption.Size = new System.Drawing.Size(60, 21);
            this.checkBoxEncryption.Text = "Use";
            this.comboBoxEngine.Location = new System.Drawing.Point(80, 20);
            this.comboBoxEngine.Name = "comboBoxEngine";
            this.comboBoxEngine.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEngine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEngine.Items.AddRange(new object[] {
            "AES"});
            this.labelKey.Location = new System.Drawing.Point(170, 23);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new System.Drawing.Size(34, 18);
            this.labelKey.Text = "Key";
            this.textBoxKey.Location = new System.Drawing.Point(204, 20);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new System.Drawing.Size(140, 21);
            this.groupBoxConnection.Controls.Add(this.radioButtonTcp);
            this.groupBoxConnection.Controls.Add(this.textBoxTcpPort);
            this.groupBoxConnection.Controls.Add(this.radioButtonSerial);
            this.groupBoxConnection.Controls.Add(this.comboBoxSerialPort);
            this.groupBoxConnection.Controls.Add(this.comboBoxBaud);
            this.groupBoxConnection.Controls.Add(this.comboBoxParity);
            this.groupBoxConnection.Controls.Add(this.comboBoxData);
            this.groupBoxConnection.Controls.Add(this.comboBoxStop);
            this.groupBoxConnection.Location = new System.Drawing.Point(12, 72);
            this.groupBoxConnection.Name = "groupBoxConnection";
            this.groupBoxConnection.Size = new System.Drawing.Size(536, 80);
            this.groupBoxConnection.Text = "Connection";
            this.radioButtonTcp.Location = new System.Drawing.Point(10, 20);
            this.radioButtonTcp.Name = "radioButtonTcp";
            this.radioButtonTcp.Size = new System.Drawing.Size(80, 21);
            this.radioButtonTcp.Text = "TCP/IP";
            this.textBoxTcpPort.Location = new System.Drawing.Point(100, 20);
            this.textBoxTcpPort.Name = "textBoxTcpPort";
            this.textBoxTcpPort.Size = new System.Drawing.Size(80, 21);
            this.radioButtonSerial.Location = new System.Drawing.Point(10, 48);
            this.radioButtonSerial.Name = "radioButtonSerial";
            this.radioButtonSerial.Size = new System.Drawing.Size(80, 21);
            this.radioButtonSerial.Text = "Serial";
            this.comboBoxSerialPort.Location = new System.Drawing.Point(100, 48);
            this.comboBoxSerialPort.Name = "comboBoxSerialPort";
            this.comboBoxSerialPort.Size = new System.Drawing.Size(80, 21);
            this.comboBoxBaud.Location = new System.Drawing.Point(190, 48);
            this.comboBoxBaud.Name = "comboBoxBaud";
            this.comboBoxBaud.Size = new System.Drawing.Size(80, 21);
            this.comboBoxBaud.Items.AddRange(new object[] {
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.comboBoxParity.Location = new System.Drawing.Point(280, 48);
            this.comboBoxParity.Name = "comboBoxParity";
            this.comboBoxParity.Size = new System.Drawing.Size(80, 21);
            this.comboBoxParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxData.Location = new System.Drawing.Point(370, 48);
            this.comboBoxData.Name = "comboBoxData";
            this.comboBoxData.Size = new System.Drawing.Size(60, 21);
            this.comboBoxData.Items.AddRange(new object[] {
            "7",
            "8"});
            this.comboBoxStop.Location = new System.Drawing.Point(440, 48);
            this.comboBoxStop.Name = "comboBoxStop";
            this.comboBoxStop.Size = new System.Drawing.Size(86, 21);
            this.comboBoxStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupBoxScript.Controls.Add(this.textBoxSource);
            this.groupBoxScript.Location = new System.Drawing.Point(12, 160);
            this.groupBoxScript.Name = "groupBoxScript";
            this.groupBoxScript.Size = new System.Drawing.Size(536, 268);
            this.groupBoxScript.Text = "Script";
            this.textBoxSource.Location = new System.Drawing.Point(10, 20);
            this.textBoxSource.Name = "textBoxSource";
            this.textBoxSource.Size = new System.Drawing.Size(516, 238);
            this.textBoxSource.Multiline = true;
            this.textBoxSource.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxSource.WordWrap = false;
            this.buttonOK.Location = new System.Drawing.Point(392, 440);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 24);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonCancel.Location = new System.Drawing.Point(473, 440);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 24);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Text = "Cancel";
            // 
            // FormGatewayAdd
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(560, 476);
            this.Controls.Add(this.groupBoxProtocol);
            this.Controls.Add(this.groupBoxEncryption);
            this.Controls.Add(this.groupBoxConnection);
            this.Controls.Add(this.groupBoxScript);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGatewayAdd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gateway";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBoxProtocol;
        private System.Windows.Forms.ComboBox comboBoxProtocol;
        private System.Windows.Forms.GroupBox groupBoxEncryption;
        private System.Windows.Forms.CheckBox checkBoxEncryption;
        private System.Windows.Forms.ComboBox comboBoxEngine;
        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.TextBox textBoxKey;
        private System.Windows.Forms.GroupBox groupBoxConnection;
        private System.Windows.Forms.RadioButton radioButtonTcp;
        private System.Windows.Forms.TextBox textBoxTcpPort;
        private System.Windows.Forms.RadioButton radioButtonSerial;
        private System.Windows.Forms.ComboBox comboBoxSerialPort;
        private System.Windows.Forms.ComboBox comboBoxBaud;
        private System.Windows.Forms.ComboBox comboBoxParity;
        private System.Windows.Forms.ComboBox comboBoxData;
        private System.Windows.Forms.ComboBox comboBoxStop;
        private System.Windows.Forms.GroupBox groupBoxScript;
        private System.Windows.Forms.TextBox textBoxSource;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
