using System;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// Device dialog of the loop map (ucLoopMap.AprideviceDBC), for the device at LogicAdd of the
    /// loop in _A ([0] cluster, [1] node, [3] loop module, [4] loop). It shows the device, lets
    /// its label and zone be changed in memory (saved with the project), and sends the two
    /// single-device commands the main window uses for a whole loop: status read (128, as Polla)
    /// and reset (8, as ucDispositivi.btnReset_Click).
    /// </summary>
    public partial class FormDevice : Form
    {
        public FormMain _Main;
        public DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale;
        public globaldatatype _DatiGlobali = new globaldatatype();
        public int[] _A;

        /// <summary>
        /// Device index 0..240, set by the caller before ShowDialog.
        /// </summary>
        public int LogicAdd = -1;

        public FormDevice(ref FormMain Main, ref DrasaliaGeneral.Tag_RAM_Globale Ram_Globale, int[] A)
        {
            InitializeComponent();

            _Main = Main;
            _DatiGlobali = _Main._DatiGlobali;
            _Ram_Globale = Ram_Globale;
            _A = A;

            btnOk.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 117, true);
            btnAnnulla.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 118, true);
        }

        private void FormDevice_Load(object sender, EventArgs e)
        {
            DrasaliaGeneral.T_LoopDevPrg dev = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd];

            this.Text = "Dispositivo " + LogicAdd.ToString("000");
            txtIndirizzo.Text = LogicAdd.ToString("000");
            txtSeriale.Text = DrasaliaFunction.ConvertAny2Any(dev.SerialNumber.ToString(), 10, 16).ToString().PadLeft(8, '0');
            txtTipo.Text = StringheFunct.CercaStringa(110, _DatiGlobali.StringheGlobali, 100 + dev.CommonLinePrg.Type, true) + " (" + dev.CommonLinePrg.Type.ToString("000") + ")";
            // 255 marks a device with no parent.
            txtPadre.Text = dev.Father == 255 ? "-" : dev.Father.ToString("000");
            txtEtichetta.Text = dev.CommonLinePrg.Label;
            numZona.Value = Math.Max(numZona.Minimum, Math.Min(numZona.Maximum, dev.CommonLinePrg.Zona));
            MostraStato();
        }

        private void MostraStato()
        {
            DrasaliaGeneral.T_LoopDevPrg dev = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd];
            txtStato.Text = dev.Byte0.ToString("X2") + " " + dev.Byte1.ToString("X2");
        }

        /// <summary>
        /// Command 128 to this device; the two status bytes come back in the passing-command
        /// buffer and are kept in Byte0/Byte1, as Polla does for every device.
        /// </summary>
        private void btnLeggi_Click(object sender, EventArgs e)
        {
            byte[] Adressee = new byte[4];
            for (byte i = 0; i < Adressee.Length; i++) Adressee[i] = 0xFF;

            this.Cursor = Cursors.WaitCursor;
            if (_Main.LeggiWELLAVEX(128, 0, Convert.ToByte(LogicAdd), 1, Adressee, 0))
            {
                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].Byte0 = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].PassingCmd[_A[4]].Bytes.ByMemory.Data[0];
                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].Byte1 = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].PassingCmd[_A[4]].Bytes.ByMemory.Data[1];
            }
            MostraStato();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Command 8 with value 1 to this device only.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            byte[] _Param = new byte[4];
            for (byte x = 0; x < _Param.Length; x++) _Param[x] = 0xFF;

            this.Cursor = Cursors.WaitCursor;
            _Main.LeggiWELLAVEX(0x08, 0, Convert.ToByte(LogicAdd), 0x0001, _Param, 0);
            this.Cursor = Cursors.Default;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].CommonLinePrg.Label = txtEtichetta.Text;
            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].CommonLinePrg.Zona = Convert.ToUInt16(numZona.Value);
            Close();
        }

        private void btnAnnulla_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
