/*
 * Builds loop data from a panel's scan, reads a loop and shows its map, loads the interface
 * language, and runs the startup and login sequence of the main form. FormMain_Load loads the
 * language strings, labels the toolbar, and opens the login dialog. Only after a successful login
 * does it update the database, show the loop map and start the background worker. The string
 * tables in _DatiGlobali and the device tree in _Ram_Globale are shared by every method here.
 * pnlMain.Tag names the view currently hosted in the panel, and the toolbar, siren and hush
 * handlers all branch on it.
 */
using System;
using Microsoft.Win32;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Media;
using System.Net.Sockets;
using System.Resources;
using System.Windows.Forms;
using System.Data.Common;
using System.Data.OleDb;
using System.Net.NetworkInformation;
using SounderSequenceManager;


namespace FireGeniusPro
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Rebuilds the loop program tree of all 8 loop modules at the selected node, with 2 loops
        /// and 241 devices each, and discards whatever the modules held before. It then copies the
        /// scanned points of module A[3] into loop 0 of that module. Loop 1 and the other modules
        /// keep only their default labels and initial values.
        /// </summary>
        public void VariusToDevice()
        {
            int i, j;
            for (i = 0; i < 8; i++)
            {
                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].LoopPrg = new DrasaliaGeneral.T_LoopPrg[2];
                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].DeviceInfoBackup = new DrasaliaGeneral.T_DeviceInfoBackup[2];
                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].PassingCmd = new DrasaliaGeneral.T_PassingCmd[2];
                for (j = 0; j < 2; j++)
                {
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].LoopPrg[j] = new DrasaliaGeneral.T_LoopPrg();
                    // Default loop labels are numbered from 1, so j = 0 gives the loop string
                    // followed by " 1".
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].LoopPrg[j].Label = StringheFunct.CercaStringa(244, _DatiGlobali.StringheGlobali, STRINGA_DEVICE.MSG_Loop, true) + " " + (j + 1).ToString();
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].LoopPrg[j].Device = new DrasaliaGeneral.T_LoopDevPrg[241];
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].DeviceInfoBackup[j].Lamp = new DrasaliaGeneral.T_Lamp[241];
                    int d;
                    // Device slots run from 0 to 240, and slot 0 is also allocated and labelled,
                    // as in the string for point followed by " 0".
                    for (d = 0; d < 241; d++)
                    {
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].LoopPrg[j].Device[d] = new DrasaliaGeneral.T_LoopDevPrg();
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].LoopPrg[j].Device[d].CommonLinePrg = new DrasaliaGeneral.T_CommonLinePrg();
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].LoopPrg[j].Device[d].CommonLinePrg.Label = StringheFunct.CercaStringa(244, _DatiGlobali.StringheGlobali, STRINGA_DEVICE.MSG_Punto, true) + " " + d.ToString();
                        DrasaliaGeneral.inizializzaDeviceLoop(ref _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].LoopPrg[j].Device[d], 4);
                    }
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].PassingCmd[j].PassingOptions = new DrasaliaGeneral.T_PassingOptions();
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].PassingCmd[j].Address = new byte[4];
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].PassingCmd[j].Bytes.ByLoopCmd.Data = new byte[4];
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].PassingCmd[j].Bytes.ByMemory.Data = new byte[128];
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].PassingCmd[j].Bytes.ByDirty.Data = new ushort[256];
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].PassingCmd[j].Bytes.ByPower.Data = new ushort[256];
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[i].PassingCmd[j].Bytes.ByALARM_COUNTER.Data = new ushort[256];
                }
            }

            // Only loop 0 of the scanned module receives a type and devices. Loop 1 is left as
            // allocated above.
            _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Type = 4;
            // Walks the 240 scanned points, TpPoint[0] to TpPoint[239]. A serial number of 0 or
            // 0xFFFFFFFF counts as an empty point and is skipped.
            for (int kk = 1; kk < 241; kk++)
            {
                if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].Various[0].TpPoint[kk - 1].SerialNumeber != 0 && _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].Various[0].TpPoint[kk - 1].SerialNumeber != 0xFFFFFFFF)
                {
                    // The target slot is the point's own Logical value, not its position in
                    // TpPoint. That value must stay within 0..240 to fit the Device array.
                    int Logical = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].Various[0].TpPoint[kk - 1].Logical;
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].SerialNumber = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].Various[0].TpPoint[kk - 1].SerialNumeber;
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Type = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].Various[0].TpPoint[kk - 1].Type;
                    // The label is looked up in table 110 under id 100 plus the device type, and
                    // the logical address follows with three digits. Logical 7 gives "... 007".
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Label = StringheFunct.CercaStringa(110, _DatiGlobali.StringheGlobali, 100 + _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Type, true) + " " + Logical.ToString("000");
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Flags.Enrolled = 0x10;
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].Father = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].Various[0].TpPoint[kk - 1].Father;
                    // The info byte is kept in padding1 and decoded in place. A zero byte leaves
                    // IsConventional, IsMultiModule and MoreInfo as set by inizializzaDeviceLoop.
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.padding1 = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].Various[0].TpPoint[kk - 1].Info.byByte;
                    if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.padding1 != 0)
                    {
                        if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.padding1, 1))
                            _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.IsConventional = 2;

                        if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Type == 5 ||
                            _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Type == 6 ||
                            _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Type == 8 ||
                            _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Type == 11)
                        {
                            // Only device types 5, 6, 8 and 11 take IsMultiModule from bit index 0
                            // of the info byte. The bool from IsBitSet is stored as the byte 0 or
                            // 1.
                            _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Flags.IsMultiModule = System.Convert.ToByte(DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.padding1, 0));
                        }
                        // MoreInfo keeps the upper six bits of the info byte: 0x0D masked with
                        // 0xFC gives 0x0C, and shifting right by 2 gives 3.
                        byte NumeroModuli = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.padding1;
                        NumeroModuli = (byte)(NumeroModuli & 0xFC);
                        NumeroModuli = (byte)(NumeroModuli >> 2);
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[0].Device[Logical].CommonLinePrg.Flags.MoreInfo = NumeroModuli;
                    }
                }
            }
        }
        /// <summary>
        /// Runs the read with command 3 only after the user answers Yes to the confirmation string.
        /// </summary>
        private void leggiLoopDaLoopDriverEdOrdina_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 125, true), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                LeggiLoop(3);
        }
        /// <summary>
        /// Sends CMD to the panel and, when the scan reports any enrolled point, issues four more
        /// reads. The map view is then rebuilt so it shows the result.
        /// </summary>
        public void LeggiLoop(ushort CMD)
        {
            // The serial port has to be assigned before the first LeggiWELLAVEX call.
            AssegnaSeriale();
            // All four data bytes start at 0xFF. The two calls with command 103 later overwrite
            // only data[0].
            byte[] data = new byte[4];
            for (byte i = 0; i < data.Length; i++)
                data[i] = 0xFF;

            LeggiWELLAVEX(CMD, 0x00, 0x00, 0x00, data, 0x00);

            bool LoopHaDispositivi = false;

            // Uses the same empty-point test as VariusToDevice. The loop stops at the first point
            // with a real serial number.
            for (int kk = 1; kk < 241; kk++)
            {
                if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].Various[0].TpPoint[kk - 1].SerialNumeber != 0 &&
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].Various[0].TpPoint[kk - 1].SerialNumeber != 0xFFFFFFFF)
                {
                    LoopHaDispositivi = true;
                    break;
                }
            }

            if (LoopHaDispositivi == true)
            {
                // The follow-up commands are sent in a fixed order: 101, then 102, then 103 with
                // data[0] = 0x00, then 103 again with data[0] = 0x80. Each 103 call passes 0xFF in
                // its third argument.
                LeggiWELLAVEX(101, 0x00, 0x00, 0x00, data, 0x00);
                LeggiWELLAVEX(102, 0x00, 0x00, 0x00, data, 0x00);
                data[0] = 0x00;
                LeggiWELLAVEX(103, 0x00, 0xFF, 0x00, data, 0x00);
                data[0] = 0x80;
                LeggiWELLAVEX(103, 0x00, 0xFF, 0x00, data, 0x00);
            }

            // The map button is checked and the device and siren buttons are cleared, so the
            // toolbar matches the view built below.
            tsMappa.Checked = true;
            tsDispositivi.Checked = false;
            tsSirena.Checked = false;

            FormMain f = this;

            // The panel is emptied before the new map control is added, so pnlMain hosts a single
            // view.
            SvuotaPannello();

            ucLoopMap ucMappa = new ucLoopMap(ref f, ref _Ram_Globale, A);
            ucMappa.Dock = DockStyle.Fill;
            ucMappa.Height = pnlMain.Height;
            ucMappa.Width = pnlMain.Width;
            ucMappa.Refresh();
            pnlMain.Controls.Add(ucMappa);
            // Other handlers search the panel for a control named after this tag. The tag
            // therefore has to match the name of the hosted control.
            pnlMain.Tag = "ucLoopMap";
        }
        /// <summary>
        /// Reads the siren only when the panel hosts the siren view. With any other tag the handler
        /// ends after assigning the serial port.
        /// </summary>
        private void tsReadSirena_Click(object sender, EventArgs e)
        {
            AssegnaSeriale();
            if (pnlMain.Controls.Count > 0)
            {
                ucSirene ucSir;
                switch (pnlMain.Tag.ToString())
                {
                    case "ucSirene":
                        // Controls.Find searches by control name, and index 0 requires that a
                        // control with that name exists.
                        ucSir = (ucSirene)pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];
                        ucSir.LeggiSirena();
                        break;
                }
            }
        }
        /// <summary>
        /// Replaces _DatiGlobali with a new instance, so every earlier string table is dropped
        /// before the language file is loaded.
        /// </summary>
        public void CaricaFileLingua()
        {
            try
            {
                _DatiGlobali = new globaldatatype();

                OleDbConnection connDB = new OleDbConnection();
                if (Database.ApriChiudiConnessione(ref connDB, "", "", DrasaliaGeneral.PathDataDB(), true))
                {
                    Database.LoadLanguage(ref FileLingua, connDB);
                }
                connDB.Close();
                // With no language stored in the database, the choice follows the current input
                // language. A culture name containing "Italian" or "Italy" selects italiano.str,
                // and any other name selects English.str. The choice is then written back so later
                // starts reuse it.
                if (FileLingua == "")
                {
                    if (InputLanguage.CurrentInputLanguage.Culture.EnglishName.Contains("Italian") || InputLanguage.CurrentInputLanguage.Culture.EnglishName.Contains("Italy"))
                    {
                        FileLingua = "italiano.str";
                    }
                    else
                    {
                        FileLingua = "English.str";
                    }
                    connDB = new OleDbConnection();
                    if (Database.ApriChiudiConnessione(ref connDB, "", "", DrasaliaGeneral.PathDataDB(), true))
                    {
                        Database.UpdateLanguage(FileLingua, connDB);
                    }
                    connDB.Close();
                }

                // A stored name whose file is missing from the Language folder is cleared here.
                // The database entry keeps the old name.
                if (!File.Exists(Application.StartupPath + "\\Language\\" + FileLingua)) FileLingua = "";

                if (FileLingua != "")
                {
                    StringheFunct.LoadStringheInd(Application.StartupPath + "\\Language\\" + FileLingua, 0, 9999999, ref _DatiGlobali.StringheGlobali);
                }
                else
                {
                    // Falls back to italiano.str whenever no usable language file name remains.
                    StringheFunct.LoadStringheInd(Application.StartupPath + "\\Language\\" + "italiano.str", 0, 9999999, ref _DatiGlobali.StringheGlobali);
                }
            }
            catch (Exception Ex)
            {
            }
        }
        /// <summary>
        /// Sets every toolbar caption from the loaded string tables, so CaricaFileLingua has to run
        /// first. ucControl only changes the captions of the open and save-solution buttons.
        /// </summary>
        public void ImpostaLingua(string ucControl)
        {
            try
            {
                tsButtonNew.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 102, true);
                tsButtonApri.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 103, true);
                tsApriProgetto.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 104, true);
                tsButtonSalva.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 126, true);
                // This button shares string 104 with tsApriProgetto, and tsButtonLeggi and
                // btnLeggiLoop both show string 100.
                tsSaveSolution.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 104, true);
                tsButtonLeggi.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 100, true);
                btnLeggiOrdina.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 106, true);
                btnLeggiLoop.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 100, true);
                tsButtonScrivi.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 101, true);
                tsWriteSirena.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 105, true);
                tsOnOffTest.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 108, true);
                tsButtonSetting.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 110, true);
                tsButtonPorteSeriali.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 111, true);
                tsButtonLogici.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 112, true);
                tsUpdateWELLAVEX2000.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 113, true);
                tsPilotaggio.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 114, true);
                tsPilotaOUT.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 115, true);
                tsPilotaIN.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 116, true);
                tsPilotaINOUT.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 117, true);
                tsNoPilotaggio.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 118, true);
                tsButtonEsci.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 119, true);
                tsMappa.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 120, true);
                tsDispositivi.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 121, true);
                tsSirena.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 122, true);
                tsHush.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 140, true);
                tsLingua.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 129, true);
                tsUsers.Text = StringheFunct.CercaStringa(119, _DatiGlobali.StringheGlobali, 111, true);
                tsStampa.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 130, true);
                tsSolution.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 135, true);

                // An ID_SOLUZIONE of -1 is the value FormMain_Load sets when no solution is open.
                // In that case the button keeps the plain caption 135 instead of showing string
                // 136 followed by the solution description.
                if (_Ram_Globale.Soluzione.ID_SOLUZIONE != -1)
                {
                    tsSolution.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 136, true) + _Ram_Globale.Soluzione.DESCRIZIONE;
                }

                tsSaveName.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 137, true);
                // In the siren and hush views, both project buttons show string 105 in place of
                // 104.
                if (ucControl == "ucSirene" || ucControl == "ucHush")
                {
                    tsApriProgetto.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 105, true);
                    tsSaveSolution.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 105, true);
                }
            }
            catch (Exception Ex)
            {
            }
        }
        /// <summary>
        /// The language has to be loaded and the captions set before the login dialog opens,
        /// because FormLogin receives _DatiGlobali.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            try
            {
                _Ram_Globale.Soluzione.ID_SOLUZIONE = -1;
                CaricaFileLingua();                                             // CARICO FILE LINGUA

                ImpostaLingua("ucLoopMap");                                     // IMPOSTO LINGUA

                FormLogin formLogin = new FormLogin(ref _Ram_Globale, _DatiGlobali);  // APRO IN FROM DI LOGIN
                formLogin.ShowDialog();                                         // ASPETTO CHIUSURA
                // The rest of startup runs only for a logged-in user. Otherwise the form is
                // closed.
                if (formLogin.log == true)                                      // LOG = TRUE -> ALLORA L'UTENTE SI E' LOGGATO
                {
                    OleDbConnection connDB = new OleDbConnection();
                    if (Database.ApriChiudiConnessione(ref connDB, "", "", DrasaliaGeneral.PathDataDB(), true))
                    {
                        // The database work runs only if the connection opens. It updates the
                        // schema to "1.03", loads the report data, and then records the current
                        // user's LSTL and RQP values.
                        Database.UpdateDatabase("1.03", connDB);
                        Database.LoadReportInt(ref _Ram_Globale, 1, connDB);

                        Database.UpdateLSTL(_Ram_Globale.CurrentUser.IDUser, connDB);
                        Database.UpdateUSER_RQP(_Ram_Globale.CurrentUser.RQP, _Ram_Globale.CurrentUser.IDUser, connDB);
                    }
                    connDB.Close();
                    _Ram_Globale.Soluzione.ID_SOLUZIONE = -1;
                    _Ram_Globale.Soluzione.DESCRIZIONE = "";
                    // pictureBox2's image is saved as BMP bytes into Report_Int.File, which
                    // replaces any file content set by LoadReportInt above.
                    MemoryStream ms = new MemoryStream();
                    Image im = pictureBox2.Image;
                    im.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);

                    Byte[] bytes = ms.ToArray();

                    _Ram_Globale.Report_Int.File = bytes;
                    // The siren and hush views are shown only to users whose level is exactly
                    // "AM".
                    if (_Ram_Globale.CurrentUser.LVLUSER != "AM")
                    {
                        tsSirena.Visible = false;
                        tsHush.Visible = false;
                    }
                    else
                    {
                        tsSirena.Visible = true;
                        tsHush.Visible = true;
                    }

                    // LoginOk is set before the map view is opened, so an exception after this
                    // point shows its message but no longer closes the form.
                    LoginOk = true;
                    tsMappa_Click_1(sender, EventArgs.Empty);
                    // pnlMain.Tag must already be set by tsMappa_Click_1 at this point, because
                    // ToString is called on it.
                    AbilitaToolbar(pnlMain.Tag.ToString());
                    tsWELLAVEX.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 124, true);
                    tsWELLAVEX.ForeColor = Color.Red;
                    // A new worker is created on each successful load, with cancellation allowed.
                    // Its DoWork and completion handlers are attached before RunWorkerAsync starts
                    // it.
                    bgw = new BackgroundWorker();
                    bgw.WorkerSupportsCancellation = true;
                    bgw.DoWork += new DoWorkEventHandler(bgw_DoWorkWellavex);
                    bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_CompleteWellavex);
                    bgw.RunWorkerAsync();
                }
                // Closed once the load has returned: Mono disposes a form closed inside its Load,
                // and Application.Run then fails to show it.
                else BeginInvoke(new MethodInvoker(Close));             // ALTRIMENTI CHIUDE IL PROGRAMMA
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                // A start that fails before the login has succeeded closes the program too.
                if (!LoginOk) BeginInvoke(new MethodInvoker(Close));
            }
        }
        /// <summary>
        /// Relabels the toolbar for view p and then enables the buttons that apply to that view. An
        /// unknown tag only relabels the toolbar, leaving every Enabled state as it was.
        /// </summary>
        public void AbilitaToolbar(string p)
        {
            ImpostaLingua(p);
            switch (p)
            {
                case "ucLoopMap":
                    // A TipoPolling of 0 disables the file, read, settings, piloting and tab
                    // buttons, and leaves tsOnOffTest enabled. In both the map and device views,
                    // tsButtonScrivi stays disabled whatever TipoPolling is.
                    if (TipoPolling == 0)
                    {
                        tsButtonNew.Enabled = false;
                        tsButtonApri.Enabled = false;
                        tsButtonSalva.Enabled = false;
                        tsButtonLeggi.Enabled = false;
                        tsButtonScrivi.Enabled = false;
                        tsOnOffTest.Enabled = true;
                        tsButtonSetting.Enabled = false;
                        tsPilotaggio.Enabled = false;
                        tsTab.Enabled = false;
                        tsStampa.Enabled = false;
                    }
                    else
                    {
                        tsButtonNew.Enabled = true;
                        tsButtonApri.Enabled = true;
                        tsButtonSalva.Enabled = true;
                        tsButtonLeggi.Enabled = true;
                        tsButtonScrivi.Enabled = false;
                        tsOnOffTest.Enabled = true;
                        tsButtonSetting.Enabled = true;
                        tsPilotaggio.Enabled = true;
                        tsTab.Enabled = true;
                        tsStampa.Enabled = false;
                    }
                    break;
                case "ucDispositivi":
                    if (TipoPolling == 0)
                    {
                        tsButtonNew.Enabled = false;
                        tsButtonApri.Enabled = false;
                        tsButtonSalva.Enabled = false;
                        tsButtonLeggi.Enabled = false;
                        tsButtonScrivi.Enabled = false;
                        tsOnOffTest.Enabled = true;
                        tsButtonSetting.Enabled = false;
                        tsPilotaggio.Enabled = false;
                        tsTab.Enabled = false;
                        // Printing is enabled only in the device view.
                        tsStampa.Enabled = true;
                    }
                    else
                    {
                        tsButtonNew.Enabled = true;
                        tsButtonApri.Enabled = true;
                        tsButtonSalva.Enabled = true;
                        tsButtonLeggi.Enabled = true;
                        tsButtonScrivi.Enabled = false;
                        tsOnOffTest.Enabled = true;
                        tsButtonSetting.Enabled = true;
                        tsPilotaggio.Enabled = true;
                        tsTab.Enabled = true;
                        tsStampa.Enabled = true;
                    }
                    break;
                // The siren and hush views set the same states and do not touch tsTab, which keeps
                // whatever state the previous view left.
                case "ucSirene":
                    tsButtonNew.Enabled = true;
                    tsButtonApri.Enabled = true;
                    tsButtonSalva.Enabled = true;
                    tsButtonLeggi.Enabled = false;
                    tsButtonScrivi.Enabled = true;
                    tsOnOffTest.Enabled = false;
                    tsButtonSetting.Enabled = true;
                    tsPilotaggio.Enabled = false;
                    tsStampa.Enabled = false;
                    break;
                case "ucHush":
                    tsButtonNew.Enabled = true;
                    tsButtonApri.Enabled = true;
                    tsButtonSalva.Enabled = true;
                    tsButtonLeggi.Enabled = false;
                    tsButtonScrivi.Enabled = true;
                    tsOnOffTest.Enabled = false;
                    tsButtonSetting.Enabled = true;
                    tsPilotaggio.Enabled = false;
                    tsStampa.Enabled = false;
                    break;
            }
        }
        private void tsFileSystemDB_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Recreates the Work folder empty and writes each stored binary file of the project and
        /// file system into it. It tries slots 0 to 249 and names each written file FILE_ followed
        /// by the slot number and ".bin".
        /// </summary>
        public void LoadFileBin(int ID_PROGETTO, int FILESYSTEM_Id)
        {
            string FolderPAthWork = Application.StartupPath + "\\Work";
            //prima di scrivere il database vado a svuotare la cartella work e scrivo un nuovo data base

            if (Directory.Exists(FolderPAthWork))
            {
                // Only files directly inside Work are deleted before the folder itself is removed.
                DirectoryInfo folder = new DirectoryInfo(@FolderPAthWork);
                FileInfo[] move_files = folder.GetFiles();
                foreach (FileInfo move_file in move_files)
                {
                    move_file.Delete();
                }
                Directory.Delete(FolderPAthWork);
            }
            Directory.CreateDirectory(FolderPAthWork);

            OleDbConnection connDB = new OleDbConnection();
            if (Database.ApriChiudiConnessione(ref connDB, "", "", DrasaliaGeneral.PathDataDB(), true))
            {
                for (int i = 0; i < 250; i++)
                {
                    // Starts as a one-byte array, and the data is written only when LoadFILEBIN
                    // leaves it non-null and longer than one byte. Slots holding a single byte or
                    // nothing produce no file.
                    byte[] DatiBinary = new byte[1];
                    Database.LoadFILEBIN(ID_PROGETTO, i, connDB, ref DatiBinary, FILESYSTEM_Id);
                    if (DatiBinary != null)
                    {
                        if (DatiBinary.Length > 1)
                        {
                            string path = FolderPAthWork + "\\FILE_" + i.ToString() + ".bin";
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                            using (BinaryWriter Writer = new BinaryWriter(File.Open(path, FileMode.Create)))
                            {
                                Writer.Write(DatiBinary, 0, (int)DatiBinary.Length);
                            }
                        }
                    }
                }
                // The connection is closed only on the path where it was opened.
                connDB.Close();
            }
        }
        /// <summary>
        /// Requires the panel to host the hush view under its tag. Any other hosted view makes the
        /// cast or the Find lookup throw. The project id is forwarded to that control's file-system
        /// loader.
        /// </summary>
        public void createFileSystemDB_HUSH(int ID_PROGETTO, int FILESYSTEM_Id)
        {

            ucHush ucHsh;
            ucHsh = (ucHush)pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];
            ucHsh.CaricaFILE_SYSTEM_DB(ID_PROGETTO);
        }
        
    }
}
