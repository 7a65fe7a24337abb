/*
 * Edits the logical address of one device in a loop of the in-memory configuration, reached
 * through _Ram_Globale and the index path in _A. On loops of type 3 that hold a type 20 device, it
 * also lets the user pick that device's parent. On load the address combo is filled and
 * preselected with the current address, and each committed choice shows whether the target slot is
 * free or occupied. OK either moves the device to a free slot or swaps it with the occupant, using
 * slot 0 as scratch, and in both cases carries each enrolled child's Father link along. Results
 * are left in the public fields LogicAdd, address, setLogicAdd, setLogicFather and cmbFather.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FireGeniusPro
{
    public partial class FormPhisical : Form
    {
        /// <summary>
        /// String tables read by ImpostaLingua and by the message and tooltip lookups.
        /// </summary>
        private globaldatatype _DatiGlobali;
        /// <summary>
        /// Configuration that every read and write here goes through; the edited loop's devices sit
        /// at LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device.
        /// </summary>
        private DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale;
        /// <summary>
        /// Index path into _Ram_Globale; elements 0, 1, 3 and 4 are read here, and 0, 1 and 4 are
        /// converted to byte for the DrasaliaComm calls, so they must fit in 0 to 255.
        /// </summary>
        public int[] _A;
        /// <summary>
        /// Written only by OK when the address changes: {new} after a move to a free slot, {new,
        /// old} after a swap; stays null on cancel or when the selection is unchanged.
        /// </summary>
        public byte[] address;


        /// <summary>
        /// Current logical address of the edited device; set by the constructor and replaced by the
        /// chosen address after a successful OK.
        /// </summary>
        public byte LogicAdd = 255;
        /// <summary>
        /// Raised after an address change only when the loop's Type is 4.
        /// </summary>
        public bool setLogicAdd = false;
        /// <summary>
        /// Raised when a choice is committed in cmbFather; the chosen parent itself is not written
        /// to any device here.
        /// </summary>
        public bool setLogicFather = false;

        /// <summary>
        /// Only stores references and the address; the configuration is first read in Load, so _A
        /// must point at an existing loop by then.
        /// </summary>
        public FormPhisical(ref DrasaliaGeneral.Tag_RAM_Globale SP_RAMGlobale, globaldatatype DatiGlobali, int[] A, byte _LogicAdd)
        {
            InitializeComponent();

            _DatiGlobali = DatiGlobali;
            _Ram_Globale = SP_RAMGlobale;
            _A = A;
            LogicAdd = _LogicAdd;
        }

        /// <summary>
        /// Lets through only digits, the letters a to f in either case, and backspace (char 8); any
        /// other key is marked handled and discarded.
        /// </summary>
        private void txtFisico_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !(char.IsDigit(e.KeyChar) || e.KeyChar == 8 || e.KeyChar == 'a' || e.KeyChar == 'b' || e.KeyChar == 'c' || e.KeyChar == 'd' || e.KeyChar == 'e' || e.KeyChar == 'f' || e.KeyChar == 'A' || e.KeyChar == 'B' || e.KeyChar == 'C' || e.KeyChar == 'D' || e.KeyChar == 'E' || e.KeyChar == 'F');
        }

        /// <summary>
        /// Does nothing to the configuration when the chosen address equals LogicAdd; in every case
        /// the form closes, with btnOk's designer DialogResult of OK.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            if (Convert.ToByte(cmbLogico.SelectedValue) != LogicAdd)
            {
                // Free target: a plain move of the device from LogicAdd to the chosen slot.
                if (IsFree(Convert.ToByte(cmbLogico.SelectedValue)))
                {
                    address = new byte[1];
                    // Keeps the source address, because LogicAdd is overwritten before the source
                    // slot is reset.
                    byte _old = LogicAdd;
                    AggiornaStruct(LogicAdd, Convert.ToByte(cmbLogico.SelectedValue));

                    // 0 frees the source and 16 occupies the target; IsFree and trovaFigli only
                    // test Enrolled against zero.
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].CommonLinePrg.Flags.Enrolled = 0;
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[Convert.ToByte(cmbLogico.SelectedValue)].CommonLinePrg.Flags.Enrolled = 16;

                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[Convert.ToByte(cmbLogico.SelectedValue)].CommonLinePrg.SWAP_LOGICO = 1;

                    List<int> figli = new List<int>();
                    // Children are matched by Father equal to the old address, and each is pointed
                    // at the new one.
                    trovaFigli(LogicAdd, ref figli);
                    foreach (int figlio in figli)
                    {
                        int _figlio = figlio;
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[_figlio].Father = Convert.ToByte(cmbLogico.SelectedValue);
                    }

                    LogicAdd = Convert.ToByte(cmbLogico.SelectedValue);
                    address[0] = LogicAdd;

                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Type == 4)
                    {
                        setLogicAdd = true;
                    }

                    // The source slot is reset to a fresh default record with an empty label.
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[_old] = new DrasaliaGeneral.T_LoopDevPrg();
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[_old].CommonLinePrg.Label = "";
                }
                else
                {
                    // Occupied target: a three-step swap through slot 0. With LogicAdd 5 and
                    // target 12, device 12 goes to 0 and its children point to 0, then 5 goes to
                    // 12 and its children point to 12, then 0 goes to 5 and its children point to
                    // 5; LogicAdd becomes 12 and address is {12, 5}.
                    address = new byte[2];
                    address[0] = Convert.ToByte(cmbLogico.SelectedValue);
                    address[1] = LogicAdd;
                    byte _new = Convert.ToByte(cmbLogico.SelectedValue);

                    // Step one: park the occupant in slot 0.
                    AggiornaStruct(_new, 0);
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[_new].CommonLinePrg.Flags.Enrolled = 0;
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[0].CommonLinePrg.Flags.Enrolled = 16;

                    List<int> figli = new List<int>();
                    trovaFigli(_new, ref figli);
                    foreach (int figlio in figli)
                    {
                        int _figlio = figlio;
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[_figlio].Father = 0;
                    }

                    // Step two: LogicAdd still holds the old address here, so the edited device
                    // moves into the target slot.
                    AggiornaStruct(LogicAdd, Convert.ToByte(cmbLogico.SelectedValue));
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].CommonLinePrg.Flags.Enrolled = 0;
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[Convert.ToByte(cmbLogico.SelectedValue)].CommonLinePrg.Flags.Enrolled = 16;
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[Convert.ToByte(cmbLogico.SelectedValue)].CommonLinePrg.SWAP_LOGICO = 1;

                    // trovaFigli clears the list before refilling it, so reusing figli carries
                    // nothing over from step one.
                    trovaFigli(LogicAdd, ref figli);
                    foreach (int figlio in figli)
                    {
                        int _figlio = figlio;
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[_figlio].Father = Convert.ToByte(cmbLogico.SelectedValue);
                    }

                    // Step three: move the parked device from slot 0 into the old address.
                    AggiornaStruct(0, LogicAdd);
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[0].CommonLinePrg.Flags.Enrolled = 0;
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].CommonLinePrg.Flags.Enrolled = 16;
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].CommonLinePrg.SWAP_LOGICO = 1;

                    // The children found under 0 include those re-pointed there in step one.
                    trovaFigli(0, ref figli);
                    foreach (int figlio in figli)
                    {
                        int _figlio = figlio;
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[_figlio].Father = LogicAdd;
                    }

                    LogicAdd = Convert.ToByte(cmbLogico.SelectedValue);

                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Type == 4)
                    {
                        setLogicAdd = true;
                    }

                    // Slot 0 is reset to a default record once the swap is done.
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[0] = new DrasaliaGeneral.T_LoopDevPrg();
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[0].CommonLinePrg.Label = "";
                }
            }

            Close();
        }

        /// <summary>
        /// A slot counts as free when its Enrolled flag is zero, whatever else the record holds.
        /// </summary>
        private bool IsFree(byte p)
        {
            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[p].CommonLinePrg.Flags.Enrolled == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Clears figli, then adds in ascending order each slot from 0 to 240 that is enrolled and
        /// whose Father equals Padre.
        /// </summary>
        public void trovaFigli(int Padre, ref List<int> figli)
        {
            figli.Clear();
            for (int x = 0; x < 241; x++)
            {
                if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[x].CommonLinePrg.Flags.Enrolled != 0)
                {
                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[x].Father == Padre)
                    {
                        figli.Add(x);
                    }
                }
            }
        }

        /// <summary>
        /// Copies one device record from slot LogicAdd (the parameter, hiding the field) to slot
        /// logicNew. ScriviDevice writes the source into tx, i is rewound to 0, and leggiCOMMONLINE
        /// reads the same buffer back into the destination; Disegnato, X and Y are then copied
        /// directly. The source is not cleared here. The end index LogicAdd + 1 goes through
        /// Convert.ToByte, so a source of 255 throws OverflowException.
        /// </summary>
        public void AggiornaStruct(byte LogicAdd, byte logicNew)
        {
            // Only Disegnato, X and Y of this temporary record are used.
            DrasaliaGeneral.T_LoopDevPrg tempSPLoopDevPrg = new DrasaliaGeneral.T_LoopDevPrg();

            tempSPLoopDevPrg.CommonLinePrg = new DrasaliaGeneral.T_CommonLinePrg();
            tempSPLoopDevPrg.MainSensitivity = new DrasaliaGeneral.T_MainSensitivity();
            tempSPLoopDevPrg.SecondSensitivity = new DrasaliaGeneral.T_SecondSensitivity();
            tempSPLoopDevPrg.Options = new DrasaliaGeneral.T_OptionsLoopDevPrg();

            tempSPLoopDevPrg.Disegnato = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].Disegnato;
            tempSPLoopDevPrg.X = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].X;
            tempSPLoopDevPrg.Y = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].Y;

            // Shared buffer: ScriviDevice fills it from index 0 and leggiCOMMONLINE consumes it
            // from index 0.
            byte[] tx = new byte[100];
            int i = 0;
            DrasaliaComm.ScriviDevice(ref _Ram_Globale, ref tx, ref i, 0, LogicAdd, Convert.ToByte(LogicAdd+1), _A[3], Convert.ToByte(_A[4]), Convert.ToByte(_A[0]), Convert.ToByte(_A[1]));

            i = 0;
            DrasaliaComm.leggiCOMMONLINE(ref _Ram_Globale, tx, ref i, 0, logicNew, Convert.ToByte(logicNew + 1), _A[3], Convert.ToByte(_A[4]), Convert.ToByte(_A[0]), Convert.ToByte(_A[1]));

            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[logicNew].Disegnato = tempSPLoopDevPrg.Disegnato;
            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[logicNew].X = tempSPLoopDevPrg.X;
            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[logicNew].Y = tempSPLoopDevPrg.Y;
        }

        private void FormPhisical_Load(object sender, EventArgs e)
        {
            ImpostaLingua();
            riempiComboLogici(ref cmbLogico);
            // Cast to int so the value matches the Int32 ID column of the combo's table.
            cmbLogico.SelectedValue = (int)LogicAdd;

            // The parent combo is shown only on loops of Type 3 that hold at least one enrolled
            // device of Type 20.
            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Type == 3)
            {
                bool Trovato = false;
                for (byte i = 0; i < 241; i++)
                {
                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Flags.Enrolled != 0 &&
                            _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Type == 20)
                    {
                        Trovato = true;
                        break;
                    }
                }

                if (Trovato)
                {
                    riempiComboFather3IO(ref cmbFather);
                    cmbFather.Visible = true;
                    lblFather.Visible = true;
                }
            }
        }

        /// <summary>
        /// Each caption is looked up by numeric ids in StringheGlobali.
        /// </summary>
        private void ImpostaLingua()
        {
            btnOk.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 117, true);
            lblLogic.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 100, true);
            btnCancel.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 118, true);
            lblFather.Text = StringheFunct.CercaStringa(101, _DatiGlobali.StringheGlobali, 101, true);
        }

        /// <summary>
        /// The first row is the current address, then rows 1 to 240 follow, shown with three digits
        /// (7 becomes "007"). An address in 1 to 240 therefore appears twice. Slot 0 is offered
        /// only when it is the current address.
        /// </summary>
        public void riempiComboLogici(ref ComboBox cmb)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add();

            DataColumn c1 = new DataColumn("ID", Type.GetType("System.Int32"));
            DataColumn c2 = new DataColumn("Logico", Type.GetType("System.String"));
            ds.Tables[0].Columns.Add(c1);
            ds.Tables[0].Columns.Add(c2);

            DataRow r = ds.Tables[0].NewRow();
            r[0] = LogicAdd;
            r[1] = LogicAdd.ToString("000");
            ds.Tables[0].Rows.Add(r);

            for (byte i = 1; i < 241; i++)
            {
                object[] valori = new object[2];
                valori[0] = i;
                valori[1] = i.ToString("000");
                ds.Tables[0].Rows.Add(valori);
            }

            cmb.DataSource = ds.Tables[0];
            cmb.DisplayMember = "Logico";
            cmb.ValueMember = "ID";
        }

        /// <summary>
        /// Option 1 means the chosen slot is enrolled and differs from the current address, which
        /// means a swap. Option 2 means it is not enrolled, which means a move. Option 0 means it
        /// is the current address.
        /// </summary>
        private void cmbLogico_SelectionChangeCommitted(object sender, EventArgs e)
        {
            int option = 0;
            if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[Convert.ToByte(cmbLogico.SelectedValue)].CommonLinePrg.Flags.Enrolled != 0)
            {
                if (Convert.ToByte(cmbLogico.SelectedValue) != LogicAdd)
                {
                    option = 1;
                }
                else
                    option = 0;
            }
            else
                option = 2;

            switch (option)
            {
                case 1:
                    // Tag records the option so the hover handler can show the same message as a
                    // tooltip.
                    pictureBox1.Image = imageList1.Images[1];
                    pictureBox1.Tag = 1;
                    lblMsg.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 115, true);
                    break;
                case 2:
                    pictureBox1.Image = imageList1.Images[0];
                    pictureBox1.Tag = 2;
                    lblMsg.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 116, true);
                    break;
                default:
                    pictureBox1.Image = null;
                    pictureBox1.Tag = 0;
                    lblMsg.Text = "";
                    break;
            }
        }

        /// <summary>
        /// Tag holds a boxed int, so it is compared through ToString; with Tag 0 no tooltip is set
        /// here.
        /// </summary>
        private void pictureBox1_MouseHover(object sender, EventArgs e)
        {
            if (pictureBox1.Tag != null)
            {
                if (pictureBox1.Tag.ToString() == "1")
                {
                    toolTip1.SetToolTip(pictureBox1, StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 115, true));
                }
                else if (pictureBox1.Tag.ToString() == "2")
                {
                    toolTip1.SetToolTip(pictureBox1, StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 116, true));
                }
            }
        }

        /// <summary>
        /// Closes with btnCancel's designer DialogResult of Cancel; the configuration is left
        /// untouched.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Lists the type 20 devices that the edited device may take as parent. A candidate is
        /// hidden when it is already the Father of another device of the same type as the edited
        /// one, 32 or 33, unless it is the edited device's own Father. The result is that each
        /// candidate parents at most one type 32 and one type 33 device.
        /// </summary>
        public void riempiComboFather3IO(ref ComboBox cmb)
        {
            List<byte> ctz3 = new List<byte>();
            List<byte> face3 = new List<byte>();
            List<byte> face6 = new List<byte>();

            // Collects the candidate parents: enrolled devices of Type 20.
            for (byte i = 0; i < 241; i++)
            {
                if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Flags.Enrolled != 0 &&
                _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Type == 20)
                {
                    ctz3.Add(i);
                }
            }

            // Collects the addresses already used as Father by enrolled Type 32 and Type 33
            // devices; 255 is skipped, as it marks no parent.
            for (byte i = 0; i < 241; i++)
            {
                if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Flags.Enrolled != 0)
                {
                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Type == 32 &&
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].Father != 255)
                    {
                        face3.Add(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].Father);
                    }

                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.Type == 33 &&
                        _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].Father != 255)
                    {
                        face6.Add(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[i].Father);
                    }
                }
            }

            DataSet ds = new DataSet();
            ds.Tables.Add();

            DataColumn c1 = new DataColumn("ID", Type.GetType("System.Int32"));
            DataColumn c2 = new DataColumn("Logico", Type.GetType("System.String"));
            ds.Tables[0].Columns.Add(c1);
            ds.Tables[0].Columns.Add(c2);

            // Row with ID 255, the no-parent value, whose text comes from formatting LogicAdd with
            // a format string taken from the string table.
            DataRow r = ds.Tables[0].NewRow();
            r[0] = 255;
            r[1] = LogicAdd.ToString(StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 132, true));
            ds.Tables[0].Rows.Add(r);

            foreach (byte tmpCtz3 in ctz3)
            {
                bool face3x = true;
                bool face6x = true;
                foreach (byte tmpF3 in face3)
                {
                    if (tmpCtz3 == tmpF3)
                    {
                        face3x = false;
                        break;
                    }
                }
                foreach (byte tmpF6 in face6)
                {
                    if (tmpCtz3 == tmpF6)
                    {
                        face6x = false;
                        break;
                    }
                }

                // Example: candidates 10 and 20, and device 30 of Type 32 has Father 10. Editing
                // another Type 32 device lists only 20, while editing device 30 lists both. An
                // edited device of neither type gets only the 255 row.
                if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].CommonLinePrg.Type == 32 && (face3x || tmpCtz3 == _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].Father))
                {
                    object[] valori = new object[2];
                    valori[0] = tmpCtz3;
                    valori[1] = tmpCtz3.ToString("000");
                    ds.Tables[0].Rows.Add(valori);
                }
                else if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].CommonLinePrg.Type == 33 && (face6x || tmpCtz3 == _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].Father))
                {
                    object[] valori = new object[2];
                    valori[0] = tmpCtz3;
                    valori[1] = tmpCtz3.ToString("000");
                    ds.Tables[0].Rows.Add(valori);
                }
            }

            cmb.DataSource = ds.Tables[0];
            cmb.DisplayMember = "Logico";
            cmb.ValueMember = "ID";

            // Preselects the device's current Father; 255 selects the no-parent row.
            cmb.SelectedValue = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[_A[4]].Device[LogicAdd].Father;
        }

        /// <summary>
        /// Only flags that a choice was made; the selection stays readable through the public
        /// cmbFather.
        /// </summary>
        private void cmbFather_SelectionChangeCommitted(object sender, EventArgs e)
        {
            setLogicFather = true;
        }
    }
}
