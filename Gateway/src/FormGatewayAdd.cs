using System;
using System.IO.Ports;
using System.Windows.Forms;
using NetTools.Cryptography;

namespace Gateway
{
    public partial class FormGatewayAdd : Form
    {
        /// <summary>
        /// Row of the item being modified, or -1 for a new item.
        /// </summary>
        int nPos = -1;

        public FormGatewayAdd()
        {
            InitializeComponent();

            comboBoxProtocol.Items.AddRange(new object[] { EnumProtocolType.AOB, EnumProtocolType.MODBUS, EnumProtocolType.UserProtocol });
            comboBoxSerialPort.Items.AddRange(SerialPort.GetPortNames());
            // Listed in enum order, so an index is the Parity or StopBits value.
            comboBoxParity.Items.AddRange(Enum.GetNames(typeof(Parity)));
            comboBoxStop.Items.AddRange(Enum.GetNames(typeof(StopBits)));
        }

        public void Set(GatewayItem gi, int pos)
        {
            nPos = pos;

            // Choosing a protocol loads its script; an item's own script then replaces it.
            comboBoxProtocol.SelectedItem = gi.eProtocolType;
            if (comboBoxProtocol.SelectedIndex < 0) comboBoxProtocol.SelectedIndex = 0;
            else textBoxSource.Text = gi.sSourceCode;

            radioButtonTcp.Checked = gi.nDeviceType != 1;
            radioButtonSerial.Checked = gi.nDeviceType == 1;
            textBoxTcpPort.Text = gi.nTcpPort.ToString();
            comboBoxSerialPort.Text = gi.sSerialPort;
            comboBoxBaud.Text = gi.nSerialBaud.ToString();
            comboBoxParity.SelectedIndex = gi.nSerialParity;
            comboBoxData.Text = gi.nSerialData.ToString();
            comboBoxStop.SelectedIndex = gi.nSerialStop;

            ClassCrypto cc = gi.pCC ?? new ClassCrypto();
            checkBoxEncryption.Checked = cc.bUseEncryption;
            comboBoxEngine.SelectedItem = cc.sEngine;
            textBoxKey.Text = cc.sKey;
        }

        public void Get(GatewayItem gi)
        {
            gi.eProtocolType = (EnumProtocolType)comboBoxProtocol.SelectedItem;
            gi.sSourceCode = textBoxSource.Text;

            gi.nDeviceType = radioButtonSerial.Checked ? 1 : 0;
            int.TryParse(textBoxTcpPort.Text, out gi.nTcpPort);
            gi.sSerialPort = comboBoxSerialPort.Text;
            int.TryParse(comboBoxBaud.Text, out gi.nSerialBaud);
            gi.nSerialParity = comboBoxParity.SelectedIndex;
            int.TryParse(comboBoxData.Text, out gi.nSerialData);
            gi.nSerialStop = comboBoxStop.SelectedIndex;

            gi.pCC = new ClassCrypto();
            gi.pCC.bUseEncryption = checkBoxEncryption.Checked;
            gi.pCC.sEngine = comboBoxEngine.Text;
            gi.pCC.sKey = textBoxKey.Text;
        }

        private void comboBoxProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch ((EnumProtocolType)comboBoxProtocol.SelectedItem)
            {
                case EnumProtocolType.AOB: textBoxSource.Text = Resource1.AOB_AOB; break;
                case EnumProtocolType.MODBUS: textBoxSource.Text = Resource1.MODBUS_MODBUS; break;
                default: textBoxSource.Text = Resource1.USER_Sample; break;
            }
        }

        /// <summary>
        /// A TCP gateway needs a port from 1 to 65535 that no other TCP row uses.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (radioButtonTcp.Checked)
            {
                int port;
                if (!int.TryParse(textBoxTcpPort.Text, out port) || port < 1 || port > 65535)
                {
                    MessageBox.Show("Enter a TCP port from 1 to 65535.", "Port error");
                    return;
                }
                for (int i = 0; i < FormMainGateway.arrayItems.Count; i++)
                {
                    GatewayItem gi = FormMainGateway.arrayItems[i];
                    if (i != nPos && gi.nDeviceType != 1 && gi.nTcpPort == port)
                    {
                        MessageBox.Show("The TCP port is used by another gateway.", "Port error");
                        return;
                    }
                }
            }

            DialogResult = DialogResult.OK;
        }
    }
}
