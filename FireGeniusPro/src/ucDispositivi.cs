/*
 * Shows the devices of one loop in a grid and lets the user refresh their readings, send them a
 * reset request and clear their alarm texts. All device data is read from the shared _Ram_Globale
 * tree through the index array _A, and all visible text comes from _DatiGlobali through
 * CercaStringa. On load, RiempiLoop2 builds one grid row for each device slot whose Enrolled flag
 * has bit 4 set, and the loop's voltage, current and resistance fill the text boxes. After that,
 * timerTest_Tick calls AggiornaVAlori to rewrite the changing cells in place, and the buttons send
 * requests through FormMain.LeggiWELLAVEX or clear the alarm texts. The grid must be built before
 * any of these update paths runs, because they all write into existing rows by column index.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FireGeniusPro
{
    public partial class ucDispositivi : UserControl
    {
        /// <summary>
        /// Owner form. It supplies _DatiGlobali in the constructor and LeggiWELLAVEX for the button
        /// requests.
        /// </summary>
        public FormMain _Main;
        public DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale;
        /// <summary>
        /// Path into _Ram_Globale: _A[0] picks the LanCluster, _A[1] the Nodo, _A[3] the
        /// LoopModulePrg, and _A[4] the LoopPrg and PassingCmd entry of the loop shown here.
        /// </summary>
        public int[] _A;
        /// <summary>
        /// When this is 1, timerTest_Tick re-arms the timer after each refresh. Any other value
        /// stops polling after the current tick.
        /// </summary>
        public int testOn = 0;
        /// <summary>
        /// The instance created here is replaced in the constructor by the one held by _Main, so
        /// every string lookup uses the main form's table.
        /// </summary>
        public globaldatatype _DatiGlobali = new globaldatatype();
        public bool onLoad = true;

        public ucDispositivi(ref FormMain Main,ref DrasaliaGeneral.Tag_RAM_Globale Ram_Globale, int[] A)
        {
            // The Load handler, which reads the fields set below, fires only when the control is
            // first shown, so they are assigned by then.
            InitializeComponent();
            _Main = Main;
            _Ram_Globale = Ram_Globale;
            _A = A;
            _DatiGlobali = _Main._DatiGlobali;
        }

        /// <summary>
        /// Refreshes the voltage, alarm counter, contamination and alarm cells on rows already
        /// built by RiempiLoop2. Rows are matched by the logical number in column 0, so the grid
        /// may be sorted in any order.
        /// </summary>
        public void AggiornaVAlori(ref System.Windows.Forms.DataGridView dg)
        {
            int indx = 0;
            // There are 241 device slots (0..240). Only devices whose Enrolled flag has bit 4 set
            // get a row, and indx is the row whose column 0 holds that device's logical number.
            for (int f = 0; f < 241; f++)
            {
                if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[f].CommonLinePrg.Flags.Enrolled, 4))
                {
                    // Scales the raw byte with 3.3 × 11 / 255. For example, 255 gives 36.3, shown
                    // as "36.30", and 100 gives about 14.235, shown as "14.24". A raw 0 shows
                    // ".00" because "#" drops the leading zero.
                    double tens = 3.3 * _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[f].Tensione * 11 / 255;
                    string key = f.ToString("000");
                    // Linear search for the row whose column 0 holds the same "000" key. If no row
                    // matches, for example for a device enrolled after the grid was built, the
                    // device is skipped.
                    for (indx = 0; indx < dg.Rows.Count; indx++)
                        if (Convert.ToString(dg.Rows[indx].Cells[0].Value) == key) break;
                    if (indx == dg.Rows.Count) continue;
                    dg.Rows[indx].Cells[4].Value = tens.ToString("#.00");
                    
                    // These values come from the Device fields, while RiempiLoop2 takes its first
                    // values from the PassingCmd byte arrays.
                    dg.Rows[indx].Cells[5].Value = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[f].ALARM_COUNTER;

                    // Contamination is shown only for types 1 and 3. Every other type gets "-",
                    // which matches what RiempiLoop2 writes.
                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[f].CommonLinePrg.Type == 1 || _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[f].CommonLinePrg.Type == 3)
                    {
                        dg.Rows[indx].Cells[6].Value = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[f].Dirty;

                    }
                    else
                        dg.Rows[indx].Cells[6].Value = "-";

                    // When Allarme is empty, the cell is left as it is. Earlier alarm text stays
                    // until btnResetColunm clears it, and the red colour is not reapplied here.
                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[f].Allarme != "")
                    {
                        dg.Rows[indx].Cells[8].Value = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[f].Allarme;

                    }
                }
            }

        }
        /// <summary>
        /// Builds a new nine-column string table from the enrolled device slots, binds it to dg,
        /// then sets widths, read-only flags, localized headers and sorting. When Multi is 1, the
        /// selection is cleared. Exceptions are caught with no further action.
        /// </summary>
        public void RiempiLoop2(ref System.Windows.Forms.DataGridView dg, int Multi)
        {
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                ds.Tables.Add();
                // The order in which these columns are added fixes the cell indexes that
                // AggiornaVAlori and the buttons use: 0 is the logical number, 4 the voltage, 5
                // the alarm counter, 6 contamination and 8 the alarm text.
                System.Data.DataColumn dcLogico = new System.Data.DataColumn("Logico", System.Type.GetType("System.String"));
                System.Data.DataColumn dcFisico = new System.Data.DataColumn("Fisico", System.Type.GetType("System.String"));
                System.Data.DataColumn dcTipo = new System.Data.DataColumn("Tipo", System.Type.GetType("System.String"));
                System.Data.DataColumn dcDescrizione = new System.Data.DataColumn("Descrizione", System.Type.GetType("System.String"));
                System.Data.DataColumn dcTensioneLoop = new System.Data.DataColumn("Tensione_Loop", System.Type.GetType("System.String"));
                System.Data.DataColumn dcContatoreAllarmi = new System.Data.DataColumn("Contatore_Allarmi", System.Type.GetType("System.String"));
                System.Data.DataColumn dcContaminazione = new System.Data.DataColumn("Contaminazione", System.Type.GetType("System.String"));
                System.Data.DataColumn dcErroriComunicazione = new System.Data.DataColumn("Errori_comunicazione", System.Type.GetType("System.String"));
                System.Data.DataColumn dcAllarme = new System.Data.DataColumn("Allarme", System.Type.GetType("System.String"));

                ds.Tables[0].Columns.Add(dcLogico);
                ds.Tables[0].Columns.Add(dcFisico);
                ds.Tables[0].Columns.Add(dcTipo);
                ds.Tables[0].Columns.Add(dcDescrizione);
                ds.Tables[0].Columns.Add(dcTensioneLoop);
                ds.Tables[0].Columns.Add(dcContatoreAllarmi);
                ds.Tables[0].Columns.Add(dcContaminazione);
                ds.Tables[0].Columns.Add(dcErroriComunicazione);
                ds.Tables[0].Columns.Add(dcAllarme);

                for (int i = 0; i < 241; i++)
                {
                    if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Flags.Enrolled, 4))
                    {
                        object[] r = new object[9];
                        // The "000" format turns slot 7 into "007". This is the key AggiornaVAlori
                        // matches and btnReset_Click converts back to a byte.
                        r[0] = i.ToString("000");
                        // The serial number string goes through ConvertAny2Any with 10 and 16, and
                        // the result is left-padded with zeros to eight characters.
                        r[1] = (DrasaliaFunction.ConvertAny2Any(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].SerialNumber.ToString(), 10, 16)).ToString().PadLeft(8, '0');

                        byte dtype = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Type;

                        // When IsMultiModule is 1, dtype is replaced with 15 before the
                        // description and the contamination test. Such a device therefore shows
                        // "(015)" and "-" for contamination.
                        if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Flags.IsMultiModule == 0)
                        {
                            // The description key is 100 + dtype in group 110. For example, dtype
                            // 3 looks up key 103 and appends " (003)".
                            r[2] = StringheFunct.CercaStringa(110, _DatiGlobali.StringheGlobali, (100 + dtype), true) + " (" + dtype.ToString("000") + ")";
                        }
                        else if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Flags.IsMultiModule == 1)
                        {
                            dtype = 15;
                            r[2] = StringheFunct.CercaStringa(110, _DatiGlobali.StringheGlobali, (100 + dtype), true) + " (" + dtype.ToString("000") + ")";
                        }

                        r[3] = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Label;
                        r[3] = StringheFunct.CercaStringa(110, _DatiGlobali.StringheGlobali, (100 + dtype), true);
                        r[4] = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].PassingCmd[_A[4]].Bytes.ByPower.Data[i];
                        // Uses the same scaling as AggiornaVAlori, but reads the PassingCmd
                        // ByPower byte. This string replaces the raw value stored in r[4] just
                        // above.
                        double tens = 3.3 * _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].PassingCmd[_A[4]].Bytes.ByPower.Data[i] * 11 / 255;
                        r[4] = tens.ToString("#.00");
                        r[5] = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].PassingCmd[_A[4]].Bytes.ByALARM_COUNTER.Data[i];
                        if (dtype == 1 || dtype == 3)
                            r[6] = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].PassingCmd[_A[4]].Bytes.ByDirty.Data[i];
                        else
                            r[6] = "-";

                        // Column 7 is always 0 and is hidden further down.
                        r[7] = 0;
                        r[8] = "";
                        if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].Allarme != "")
                        {
                            r[8] = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].Allarme;
                        }
                        ds.Tables[0].Rows.Add(r);
                    }
                }
                dg.DataSource = ds.Tables[0];

                for (int i = 0; i < dg.RowCount; i++)
                {
                    // r[8] is always set to a string, so Value is not null here. Rows that carry
                    // alarm text get a red cell 8.
                    if (dg.Rows[i].Cells[8].Value.ToString() != "")
                    {
                        dg.Rows[i].Cells[8].Style.BackColor = System.Drawing.Color.Red;
                    }
                }

                dg.Columns[0].Width = 80;
                dg.Columns[1].Width = 80;
                dg.Columns[2].Width = 100;
                dg.Columns[3].Width = 200;
                dg.Columns[4].Width = 80;
                dg.Columns[8].Width = 200;

                dg.Columns[0].ReadOnly = true;
                dg.Columns[0].DefaultCellStyle.BackColor = System.Drawing.Color.LightSteelBlue;
                dg.Columns[2].ReadOnly = true;
                dg.Columns[2].DefaultCellStyle.BackColor = System.Drawing.Color.LightSteelBlue;
                dg.Columns[3].ReadOnly = true;
                dg.Columns[4].ReadOnly = true;
                dg.Columns[3].DefaultCellStyle.BackColor = System.Drawing.Color.LightSteelBlue;

                dg.AllowUserToDeleteRows = false;
                dg.AllowUserToResizeRows = false;

                // The header keys in group 122 do not follow the column order. Column 1 uses 104
                // and column 3 uses 101.
                dg.Columns[0].HeaderText = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 0), true);
                dg.Columns[1].HeaderText = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 4), true);
                dg.Columns[2].HeaderText = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 3), true);
                dg.Columns[3].HeaderText = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 1), true);
                dg.Columns[4].HeaderText = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 5), true);
                dg.Columns[5].HeaderText = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 6), true);
                dg.Columns[6].HeaderText = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 7), true);
                dg.Columns[7].HeaderText = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 8), true);
                dg.Columns[8].HeaderText = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 9), true);

                dg.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;
                dg.Columns[1].SortMode = DataGridViewColumnSortMode.Automatic;
                dg.Columns[2].SortMode = DataGridViewColumnSortMode.Automatic;
                dg.Columns[3].SortMode = DataGridViewColumnSortMode.Automatic;
                dg.Columns[4].SortMode = DataGridViewColumnSortMode.Automatic;

                dg.Columns[7].Visible = false;

                if (testOn == 1)
                {
                    dg.Columns[8].Visible = true;
                    btnReset.Visible = true;
                }
                else
                {
                    dg.Columns[8].Visible = true;
                    btnReset.Visible = true;
                }

                dg.RowsDefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
                dg.RowsDefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
                // The Load handler passes 0, so this block runs only for callers that pass 1.
                if (Multi == 1)
                {
                    dg.ClearSelection();
                    for (int i = 0; i < dg.Rows.Count; i++)
                    {
                        dg.Rows[i].Selected = false;
                        dg.ClearSelection();
                        dg.Refresh();
                    }
                }
            }
            catch (Exception) { }
        }
        private void ucDispositivi_Load(object sender, EventArgs e)
        {
            RiempiLoop2(ref dgLoop, 0);
            // Voltage is divided by 10 before it is shown. Current and resistance are shown as
            // stored.
            txtTensione.Text = Convert.ToDecimal((_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].Voltage / (10))).ToString();
            txtConsumo.Text = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].Current.ToString();
            txtResistenzaCavo.Text = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].Resistence.ToString();
            // testo dei messaggi secondo lingua
            btnReset.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 10), true);
            lblTensioneLoop.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 11), true);
            lblConsumo.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 12), true);
            lblResistenzaCavo.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 13), true);
            btnResistenza.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 14), true);

            // This key 120 text replaces the key 110 text set above, so btnReset ends up showing
            // key 120.
            btnReset.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 20), true);
            btnResetColunm.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, (100 + 21), true);
        }

        /// <summary>
        /// Fires every 5000 ms while enabled. The timer is stopped before DoEvents, so no tick
        /// raised during message processing can start a second AggiornaVAlori while one is running.
        /// </summary>
        private void timerTest_Tick(object sender, EventArgs e)
        {
            timerTest.Enabled = false;
            timerTest.Stop();
            System.Windows.Forms.Application.DoEvents();
            AggiornaVAlori(ref dgLoop);
            // Polling continues only while testOn is 1. Any other value leaves the timer stopped
            // after this refresh.
            if (testOn == 1)
            {
                timerTest.Enabled = true;
                timerTest.Start();
            }

        }

        /// <summary>
        /// Asks the panel for the loop's electrical values with read type 7 and four 0xFF
        /// parameters. The text boxes are then reread from _Ram_Globale, so they show new values
        /// only if LeggiWELLAVEX stored them there. Otherwise they repeat the previous ones.
        /// </summary>
        private void btnResistenza_Click(object sender, EventArgs e)
        {
            byte _ReadType = 7;
            byte[] _Param = new byte[4];
            for (byte i = 0; i < _Param.Length; i++) _Param[i] = 0xFF;
            bool Ok = _Main.LeggiWELLAVEX(_ReadType, 0, 0, 0, _Param, 0);
            txtTensione.Text = Convert.ToDecimal((_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].Voltage / (10))).ToString();
            txtConsumo.Text = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].Current.ToString();
            txtResistenzaCavo.Text = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].Resistence.ToString();

        }

        /// <summary>
        /// Sends read type 0x08 with value 0x0001 to each enrolled device. The device number is
        /// taken back from column 0 of the matching row, so "007" becomes 7. Rows are matched by
        /// position. Each call runs in turn on the UI thread under a wait
        /// cursor.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            int ind = 0;
            for (int i = 0; i < 241; i++)
            {
                if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Flags.Enrolled, 4))
                {
                    // ind counts enrolled slots. This needs dgLoop to hold one row for each
                    // enrolled device, in the order RiempiLoop2 added them.
                    byte chh = Convert.ToByte(dgLoop.Rows[ind].Cells[0].Value.ToString());

                    byte[] _Param = new byte[4];
                    for (byte x = 0; x < _Param.Length; x++) _Param[x] = 0xFF;

                    byte _ReadType = 0x08;
                    _Main.LeggiWELLAVEX(_ReadType, 0, Convert.ToByte(chh), 0x0001, _Param, 0);

                    ind++;

                }
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Clears the alarm text of every enrolled device, both in _Ram_Globale and in column 8.
        /// Later AggiornaVAlori ticks then keep the cell empty until a new Allarme text arrives.
        /// </summary>
        private void btnResetColunm_Click(object sender, EventArgs e)
        {
            int ind = 0;
            for (int i = 0; i < 241; i++)
            {
                // Rows are addressed by position through ind, so the nth enrolled slot maps to row
                // n only while the grid keeps the order RiempiLoop2 built.
                if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Flags.Enrolled, 4))
                {
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].Allarme = "";
                    // Only the value is cleared. The red back colour set by RiempiLoop2 stays on
                    // the cell.
                    dgLoop.Rows[ind].Cells[8].Value = "";
                    ind++;
                }
            }
        }
    }
}
