/*
 * Draws one loop's enrolled devices as a parent–child tree inside a scrollable panel, and lets the
 * user open, select or colour them. On Load, riempiStrutPaintLoop lays device numbers out in a 241
 * by 241 grid from each device's Father link, where rows are depth and columns are branches.
 * disegnaLoopInim2 then places any device still unplaced and calls creaNodo for every occupied
 * cell, which builds the icon label, text label and connector pictures at pixel positions taken
 * from row, column and _zoom. The grid, IndColonna and the Figli list are shared between these
 * methods, and trovaFigli overwrites Figli on every call, so each caller reads it before the next
 * call. While testOn is 1, timerTest keeps recolouring the labels, which it finds by name, from
 * device status bits through AggiornaStato.
 */
namespace FireGeniusPro
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.Contracts;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    /// <summary>
    /// The Load handler indexes _A, so the control needs the four-argument constructor before it is
    /// shown.
    /// </summary>
    public class ucLoopMap : UserControl
    {
        /// <summary>
        /// Layout of one loop: Griglia[row, column] holds a device number from 0 to 240, or -1 for
        /// an empty cell. riempiStrutPaintLoop sizes it 241 by 241.
        /// </summary>
        public struct GrigliaLoop
        {
            public int[,] Griglia;
        }

        /// <summary>
        /// Grid set for one centrale index, with one GrigliaLoop per loop number.
        /// riempiStrutPaintLoop allocates 16 of them.
        /// </summary>
        public struct centrali
        {
            public GrigliaLoop[] GrigliaLoops;
        }

        /// <summary>
        /// Read by timerTest_Tick: the timer is armed again after a refresh only while this equals
        /// 1.
        /// </summary>
        public int testOn = 0;

        /// <summary>
        /// Scale used by creaNodo to size cells. The full constructor adds _Main._zoom to this base
        /// of 0.25.
        /// </summary>
        public double _zoom = 0.25;

        public FormMain _Main;

        public DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale;

        /// <summary>
        /// Index path into _Ram_Globale: elements 0, 1, 3 and 4 select LanCluster, Nodo,
        /// LoopModulePrg and LoopPrg. Element 1 also selects the CentraliGrigliaLoops slot, and
        /// element 4 selects the loop drawn on Load.
        /// </summary>
        public int[] _A;

        public int curentIndex;

        private IContainer components = null;

        /// <summary>
        /// Replaced by _Main._DatiGlobali in the full constructor. creaNodo uses its
        /// StringheGlobali for the device type text.
        /// </summary>
        public globaldatatype _DatiGlobali = new globaldatatype();

        /// <summary>
        /// 48 slots indexed by the centrale byte. A slot's GrigliaLoops stays null until
        /// riempiStrutPaintLoop runs for it, so trovaInGriglia2, insertGriglia, disegnaLoopInim2
        /// and creaLoopZone need that call first.
        /// </summary>
        public centrali[] CentraliGrigliaLoops = new centrali[48 ];

        private ImageList imgCabinet;

        public Panel panelLoop;

        private PictureBox pbLineT;

        private PictureBox pbLineFiglio;

        private PictureBox pbLineO;

        private PictureBox pbLinePadre;

        private PictureBox pbLineV;

        private Button btPadre;

        private ImageList imageListConnect;

        private ImageList imageList1;

        private Timer timer1;

        private ImageList imgTest;

        public int IndiceColonna = 0;

        /// <summary>
        /// Next column to use, per [centrale, loop]. riempiStrutPaintLoop resets it to 0 and
        /// advances it once per chain it starts. disegnaLoopInim2 can raise it past the columns of
        /// existing children.
        /// </summary>
        public int[,] IndColonna = new int[48, 16];

        /// <summary>
        /// Device number that disegnaLoopInim2 uses as parent for newly placed devices, or -1 when
        /// none is chosen. A button whose number matches gets a red border.
        /// </summary>
        public int SelectFather = -1;

        /// <summary>
        /// Result buffer of trovaFigli, cleared and refilled on every call. Read it before
        /// trovaFigli runs again, including indirectly through creaNodo or insertRicorsivoDecr.
        /// </summary>
        public List<int> Figli = new List<int>();

        /// <summary>
        /// Device highlighted by SelectPadreZone. It is -1 until the first selection.
        /// </summary>
        public int SelectNodoZone = -1;

        private ImageList imgLST_Inim_H;

        private ImageList imgLST_Inim_H_Remote;

        private ImageList imgLST_Inim;

        private ImageList imageList2;

        public Timer timerTest;

        /// <summary>
        /// Constructor for the designer only: _A, _Main and _Ram_Globale stay null.
        /// </summary>
        public ucLoopMap()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A must have at least five elements, because indices 0, 1, 3 and 4 are read throughout.
        /// </summary>
        public ucLoopMap(ref FormMain Main, ref DrasaliaGeneral.Tag_RAM_Globale Ram_Globale, int[] A)
        {
            InitializeComponent();
            _Main = Main;
            _Ram_Globale = Ram_Globale;
            _A = A;
            // Adds to the zoom rather than replacing it: with a _Main._zoom of 0.5 the drawing
            // scale becomes 0.75.
            _zoom += _Main._zoom;
            _DatiGlobali = _Main._DatiGlobali;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            FormToStruct();
            base.OnHandleDestroyed(e);
        }

        public void FormToStruct()
        {
        }

        private void ucLoopMap_Load(object sender, EventArgs e)
        {
            StructToForm();
        }

        /// <summary>
        /// Both steps take _A[4] as the loop and _A[1] as the centrale. riempiStrutPaintLoop takes
        /// (loop, centrale), while disegnaLoopInim2 takes (centrale, loop). The grid must be built
        /// first, because drawing only adds devices not yet marked Disegnato. Convert.ToByte throws
        /// OverflowException for values above 255.
        /// </summary>
        private void StructToForm()
        {
            riempiStrutPaintLoop(Convert.ToByte(_A[4]), Convert.ToByte(_A[1]));
            disegnaLoopInim2(Convert.ToByte(_A[1]), Convert.ToByte(_A[4]));
        }

        /// <summary>
        /// Click handler for zone-panel labels, which creaNodo names btDeZone plus the device
        /// number. The eight-character prefix is cut off to get the number, so btDeZone12 gives 12.
        /// </summary>
        private void SelectPadreZone(object sender, EventArgs e)
        {
            Label c = (Label)sender;
            int d = Convert.ToInt32(c.Name.Substring(8, c.Name.Length - 8));

            // Clicking the current selection only turns it white. SelectNodoZone keeps its value.
            if (this.SelectNodoZone == d)
            {
                c.BackColor = Color.White;
            }
            else
            {
                // First selection: nothing else is highlighted yet, so no reset pass is needed.
                if (this.SelectNodoZone == -1)
                {
                    this.SelectNodoZone = d;
                    c.BackColor = Color.DodgerBlue;
                }
                else
                {
                    // Before a new device is highlighted, every visible label in panelLoop is
                    // reset to white.
                    for (int i = 0; i < this.panelLoop.Controls.Count; i++)
                    {
                        if (this.panelLoop.Controls[i].Visible == true)
                        {
                            if (this.panelLoop.Controls[i] is Label)

                            {
                                Label h = (Label)this.panelLoop.Controls[i];
                                h.BackColor = Color.White;
                            }
                        }
                    }

                    this.SelectNodoZone = d;
                    c.BackColor = Color.DodgerBlue;
                }
            }
        }

        private void AprideviceMDBC(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Wired only for labels in panels other than panelZoneLoop. DeviceLeave restores the
        /// default cursor.
        /// </summary>
        private void DeviceHover(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Hand;
        }

        private void DeviceLeave(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Opens the modal device dialog for the number after the eight-character btDevice prefix.
        /// creaNodo and StopTest attach it to both Click and DoubleClick, and AggiornaStato
        /// detaches it.
        /// </summary>
        private void AprideviceDBC(object sender, EventArgs e)
        {
            Label c = (Label)sender;
            int g = Convert.ToInt32(c.Name.Substring(8, c.Name.Length - 8));
            // FormDevice receives the same references and index path as this control.
            FormDevice f = new FormDevice(ref _Main, ref _Ram_Globale, _A);
            f.LogicAdd = g;
            f.ShowDialog();
            // Forces a full collection once the dialog has closed.
            GC.Collect();
        }

        /// <summary>
        /// Returns true only when Padre is not 255 and the device at that index on the given loop
        /// is enrolled. The value 255 marks a root. Any exception while indexing also yields false,
        /// and the caller then treats the child as a root.
        /// </summary>
        public bool  trovaPadre(int Padre, byte Loop, byte centrale)
        {
            try
            {
                if (Padre != 255)
                {

                    // Looks the parent up on the same cluster, node and module as the child.
                    if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[Loop].Device[Padre].CommonLinePrg.Flags.Enrolled > 0)
                        return true;
                    else
                        return false;

                }


                else
                    return false;

            }
            catch (Exception riempiStrutPaint)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds one loop's grid from the Father links. Pass one empties the grid and clears
        /// Disegnato. Pass two turns every device whose parent is missing or not enrolled into a
        /// root, writing Father = 255 back, and counts enrolled devices. Pass three places chains
        /// until that count reaches zero or the sweep gives up. Example: with device 1 a root and
        /// devices 2 and 3 its children, the chain 1→2 fills cells (0,0) and (1,0), and the sweep
        /// then puts 3 at (1,1).
        /// </summary>
        private void riempiStrutPaintLoop(byte LoopNum, byte _NumCentrale)
        {
            List<int> nodi = new List<int>();
            int nnodi = 0;
            // A new array of 16 grids replaces the slot, so grids built earlier for other loops of
            // this centrale are dropped.
            this.CentraliGrigliaLoops[_NumCentrale].GrigliaLoops = new GrigliaLoop[16];
            this.CentraliGrigliaLoops[_NumCentrale].GrigliaLoops[LoopNum].Griglia = new int[241, 241];

            // Marks every cell empty (-1) and every device from 0 to 240 as not drawn.
            for (int j = 0; j < 241; j++)
            {
                for (int i = 0; i < 241; i++)
                {
                    _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[i].Disegnato = false;
                    this.CentraliGrigliaLoops[_NumCentrale].GrigliaLoops[LoopNum].Griglia[i, j] = -1;

                }
            }

            for (int i = 0; i < 241; i++)
            {
                if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[i].CommonLinePrg.Flags.Enrolled > 0)
                {

                    // Orphans become roots, so the layout never waits on a parent that cannot be
                    // drawn.
                    if (!trovaPadre(this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[i].Father, LoopNum, _NumCentrale))
                        this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[i].Father = 255;
                    if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[i].Father == 255)
                    {
                        nodi.Add(i);
                    }

                    // Counts every enrolled device, roots and children alike. insertRicorsivoDecr
                    // decrements it once per placed device, and the while loop runs until it
                    // reaches zero.
                    nnodi++;
                }
            }

            int nn = 0;
            int k = 0;
            // The column counter restarts for this loop. Each root and each later chain start
            // takes the next column.
            this.IndColonna[_NumCentrale, LoopNum] = 0;

            // k counts complete sweeps of nn over 0..240. After the fourth wrap k is 4 and the
            // method returns. Devices still unplaced at that point, such as two devices naming
            // each other as Father, are left for disegnaLoopInim2.
            while (nnodi != 0)
            {
                if (k > 3)
                    return;

                // Taken on the first iteration only. Each root starts its own column and its
                // first-child chain is placed at once. nodi is then cleared, so later iterations
                // take the sweep branch.
                if (nodi.Count > 0)
                {
                    for (int i = 0; i < nodi.Count; i++)
                    {
                        if (nodi[i] != -1)
                        {
                            insertRicorsivoDecr(Convert.ToByte(nodi[i]), LoopNum, _NumCentrale, 0, 0, ref nnodi);
                            nodi[i] = -1;

                            this.IndColonna[_NumCentrale, LoopNum]++;
                        }
                    }

                    nodi.Clear();
                }
                else
                {
                    // Sweep step: a device is placed once its parent is drawn. insertRicorsivoDecr
                    // follows only the first child, so second and later siblings are picked up
                    // here, each in a new column.
                    if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[nn].CommonLinePrg.Flags.Enrolled > 0)
                    {
                        if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nn].Disegnato == false)
                        {
                            if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[Convert.ToInt32(this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nn].Father)].Disegnato == true)
                            {
                                insertRicorsivoDecr(Convert.ToByte(nn), LoopNum, _NumCentrale, 0, 0, ref nnodi);

                                this.IndColonna[_NumCentrale, LoopNum]++;
                            }
                        }
                    }
                }

                // nn advances on every iteration, including the first one that placed the roots.
                // The first sweep therefore begins at device 1, and device 0 is reached after the
                // wrap.
                nn++;
                if (nn >= 241)
                {
                    nn = 0;
                    k++;
                }
            }
        }

        /// <summary>
        /// Places nodo one row below its parent in column IndColonna, or in row 0 when the parent
        /// is not in the grid. It marks nodo drawn, decrements numnodi, then recurses into nodo's
        /// first child only, so one call lays down a vertical chain. Every path returns 0, and
        /// exceptions end the chain quietly.
        /// </summary>
        public int insertRicorsivoDecr(byte nodo, byte LoopNum, byte nCent, int riga, int colonna, ref int numnodi)
        {
            try
            {
                if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo].CommonLinePrg.Flags.Enrolled > 0)
                {

                    if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo].Disegnato == false)
                    {
                        int[] app = new int[2];


                        trovaInGriglia2(Convert.ToInt32(this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[nodo].Father), ref app, LoopNum, nCent);
                        // trovaInGriglia2 reports (-1,-1) when the parent is not found. Grid cells
                        // hold only 0..240 or -1, so a root's Father of 255 always lands here.
                        if ((app[0] == -1) && (app[1] == -1))
                        {
                            insertGriglia(nodo, 0, this.IndColonna[nCent, LoopNum], LoopNum, nCent);
                            this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[nodo].Disegnato = true;
                            numnodi--;
                        }
                        else
                        {
                            // insertGriglia moves further down if the cell is taken. For example,
                            // a parent at (2,0) with (3,1) occupied sends the node to (4,1).
                            insertGriglia(nodo, app[0] + 1, this.IndColonna[nCent, LoopNum], LoopNum, nCent);
                            this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[nodo].Disegnato = true;
                            numnodi--;
                        }

                        trovaFigli(nodo, LoopNum, nCent);
                        // Only Figli[0] continues the chain. If it is already drawn, the method
                        // ends without trying the other children.
                        if (Figli.Count > 0)
                        {
                            if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[Figli[0]].Disegnato == false)
                            {
                                return insertRicorsivoDecr(Convert.ToByte(Figli[0]), LoopNum, nCent, 0, 0, ref numnodi);
                            }
                        }
                        else
                            return 0;
                    }
                }

                return 0;
            }
            catch (Exception insertRicorsivoDecr)
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes nodo into the first empty cell of column colonna at or below row riga, so a
        /// placement never overwrites another. For example, riga 1 with rows 1 and 2 filled stores
        /// it at row 3.
        /// </summary>
        private void insertGriglia(int nodo, int riga, int colonna, byte nLoop, byte nCent)
        {
            bool stop = false;
            int start = riga;
            while (!stop)
            {
                if (this.CentraliGrigliaLoops[nCent].GrigliaLoops[nLoop].Griglia[start, colonna] == -1)
                {
                    this.CentraliGrigliaLoops[nCent].GrigliaLoops[nLoop].Griglia[start, colonna] = nodo;
                    stop = true;
                }
                else
                    start++;
            }
        }

        /// <summary>
        /// Completes and renders the grid. With exactly one enrolled device, only that device is
        /// drawn, at the origin. Otherwise every enrolled device not yet drawn is placed: under
        /// SelectFather when one is chosen, or else at the bottom of column 0 as a child of the
        /// device above it. The new Father is written back to _Ram_Globale. The panel is then
        /// rebuilt cell by cell through creaNodo, and any exception stops drawing without a
        /// message.
        /// </summary>
        public void disegnaLoopInim2(byte nCent, byte LoopNum)
        {
            try
            {
                panelLoop.Controls.Clear();
                byte padre = 0;
                byte padre_Eff = 0;
                byte figlio_Eff = 255;
                for (int i = 0; i < 241; i++)
                {
                    if (this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[i].CommonLinePrg.Flags.Enrolled > 0)
                    {
                        // padre ends as the highest enrolled index. With 241 slots the byte count
                        // cannot wrap.
                        padre_Eff++;
                        padre = (byte)i;
                    }
                }

                if (padre_Eff == 1)
                {
                    // The single device goes to the first free row of column 0 of the grid built
                    // by riempiStrutPaintLoop.
                    insertGriglia(padre, 0, 0, LoopNum, nCent);


                    // Walks the chain from the root. It finds a device whose Father equals
                    // figlio_Eff (255 at the start), stops when that device has no children, and
                    // otherwise moves figlio_Eff to it. Figli is left from the last trovaFigli
                    // call and decides haFigli below.
                    for (int i = 0; i < 241; i++)
                    {
                        if (this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[i].CommonLinePrg.Flags.Enrolled > 0)
                        {
                            if (this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[i].Father == figlio_Eff)
                            {
                                trovaFigli((int)i, LoopNum, nCent);
                                if (Figli.Count == 0)
                                {
                                    break;
                                }

                                figlio_Eff = Convert.ToByte(i);
                            }
                        }
                    }

                    // The lone device is forced to be a drawn root, with stored X and Y of 50.
                    this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[padre].Father = 255;
                    this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[padre].Disegnato = true;
                    this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[padre].X = 50;
                    this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[padre].Y = 50;

                    bool haFigli;

                    if (Figli.Count > 0)
                    {
                        haFigli = true;
                    }
                    else
                    {
                        haFigli = false;

                    }

                    // Uses a base gap of 30 here, where the normal path below uses 50. The origin
                    // is 160, 50 in both paths.
                    creaNodo(padre, 30, 0, 0, true, 160, 50, haFigli, ref panelLoop, LoopNum, nCent);
                    return;
                }

                for (int i = 0; i < 241; i++)
                {
                    if (this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[i].Disegnato == false)
                    {
                        if (this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[i].CommonLinePrg.Flags.Enrolled > 0)
                        {
                            int[] app = new int[2];

                            // With a parent selected: if the parent already has children, the
                            // device opens a column to the right of its last child in index order,
                            // on that child's row. If the parent has no children, the device goes
                            // directly below the parent in the parent's column.
                            if (SelectFather != -1)
                            {
                                trovaInGriglia2(SelectFather, ref app, LoopNum, nCent);
                                trovaFigli(SelectFather, LoopNum, nCent);
                                if (Figli.Count > 0)
                                {

                                    // Example: IndColonna 2 and a last child at (3,4) raise
                                    // IndColonna to 5, so the device lands at (3,5) or further
                                    // down.
                                    trovaInGriglia2(Figli[Figli.Count - 1], ref app, LoopNum, nCent);
                                    if (app[1] >= this.IndColonna[nCent , LoopNum])
                                    {
                                        this.IndColonna[nCent, LoopNum] = app[1] + 1;
                                    }

                                    if (app[0] != -1)
                                    {
                                        insertGriglia(i, app[0], this.IndColonna[nCent, LoopNum], LoopNum, nCent);
                                    }
                                    else
                                    {
                                        insertGriglia(i, 0, this.IndColonna[nCent, LoopNum], LoopNum, nCent);
                                    }
                                }
                                else
                                {
                                    // No children: app still holds the parent's cell, so a parent
                                    // at (2,1) puts the device at (3,1) or lower.
                                    insertGriglia(i, app[0] + 1, app[1], LoopNum, nCent);
                                }

                                this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[i].Father = Convert.ToByte(SelectFather);
                            }
                            else
                            {
                                // No selection: riga becomes the last filled row of column 0,
                                // which is the first empty row minus one. It becomes 0 when column
                                // 0 is empty or has no empty row.
                                int riga = 0;
                                for (int rr = 0; rr < 241; rr++)
                                {
                                    if (this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[rr, 0] == -1)
                                    {
                                        riga = rr - 1;
                                        break;
                                    }
                                }

                                if (riga == -1) riga = 0;

                                // Example: column 0 holds devices in rows 0 to 2, with device 7 in
                                // row 2. riga is 2, device i gets Father 7, and it lands at (3,0).
                                trovaInGriglia2(this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[riga, 0], ref app, LoopNum, nCent);



                                byte n = 0;
                                // A cell value of -1 does not parse as a byte, so the device
                                // becomes a root with Father 255.
                                if (byte.TryParse(this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[riga, 0].ToString(), out n))
                                    this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[i].Father = Convert.ToByte(this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[riga, 0]);
                                else
                                    this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[i].Father = 255;

                                this.insertGriglia(i, app[0] + 1, 0, LoopNum, nCent);

                            }

                            // Marked drawn, so this placement loop skips the device until
                            // riempiStrutPaintLoop clears the flags again.
                            this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[i].Disegnato = true;
                        }
                    }
                }

                // Rendering pass: every occupied cell whose device is enrolled becomes a node at
                // its grid row and column.
                panelLoop.Controls.Clear();
                for (int r = 0; r < 241; r++)
                {
                    for (int c = 0; c < 241; c++)
                    {
                        if (this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[r, c] != -1)
                        {
                            int nn = this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[r, c];

                            if (this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[nn].CommonLinePrg.Flags.Enrolled > 0)
                            {
                                // haFigli is passed as disegnaConnettore. creaNodo calls
                                // trovaFigli again on its own.
                                trovaFigli(this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[r, c], LoopNum, nCent);

                                bool haFigli;

                                if (Figli.Count > 0)
                                {
                                    haFigli = true;
                                }
                                else
                                {
                                    haFigli = false;

                                }
                                // The base gap of 50 spaces these nodes wider than creaLoopZone's
                                // 30.
                                creaNodo(nn, 50, r, c, true, 160, 50, haFigli, ref panelLoop, LoopNum, nCent);
                            }
                        }
                    }
                }

                // Buttons whose name, after an eight-character prefix, holds the SelectFather
                // number get a red one-pixel flat border.
                for (int i = 0; i < panelLoop.Controls.Count; i++)
                {
                    if (panelLoop.Controls[i].Visible == true)
                    {
                        if (panelLoop.Controls[i] is Button)

                        {
                            Button h = (Button)panelLoop.Controls[i];
                            int deviceN = Convert.ToInt32(h.Name.Substring(8, h.Name.Length - 8));
                            if (this.SelectFather == deviceN)
                            {
                                h.FlatAppearance.BorderSize = 1;
                                h.FlatAppearance.BorderColor = Color.Red;
                            }
                        }
                    }
                }
            }
            catch (Exception drawCircuit)
            {
            }
        }

        /// <summary>
        /// Redraws the stored grid into another panel with a base gap of 30, after disposing the
        /// panel's controls. It does not rebuild the grid, so riempiStrutPaintLoop must already
        /// have run for the same centrale and loop. When the panel is named panelZoneLoop, creaNodo
        /// wires clicks to SelectPadreZone and names labels btDeZone plus the number. A cell is
        /// drawn when the device at its value, or at its row or column index, is enrolled.
        /// </summary>
        public void creaLoopZone(ref Panel pannello, byte LoopNum, byte nCent)
        {
            int c = pannello.Controls.Count;//ciclo n volte perchè ogni dispose mi riordinano gli oggetti nel controls
            int gapObj = 30;
            for (int i = 0; i < c; i++)
            {
                pannello.Controls[0].Dispose();

            }

            GC.Collect();
            for (int r = 0; r < 241; r++)
            {
                for (int z = 0; z < 241; z++)
                {
                    if (this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[r, z] != -1)
                    {
                        if (_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[z].CommonLinePrg.Flags.Enrolled > 0 || _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[r].CommonLinePrg.Flags.Enrolled > 0 || _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].LoopModulePrg[_A[3]].LoopPrg[LoopNum].Device[this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[r, z]].CommonLinePrg.Flags.Enrolled > 0)
                        {
                            trovaFigli(this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[r, z], LoopNum, nCent);

                            bool haFigli = false;

                            if (Figli.Count > 0)
                            {
                                haFigli = true;
                            }
                            else
                            {
                                haFigli = false;

                            }
                            creaNodo(this.CentraliGrigliaLoops[nCent].GrigliaLoops[LoopNum].Griglia[r, z], gapObj, r, z, true, 160, 50, haFigli, ref pannello, LoopNum, nCent);
                            GC.Collect();
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Fills Figli with the enrolled devices whose Father equals Padre, in ascending device
        /// order. Padre 255 yields the roots, and a Padre above 255 matches nothing because Father
        /// is a byte.
        /// </summary>
        public void trovaFigli(int Padre, byte Loop, byte centrale)
        {
            Figli.Clear();
            for (int i = 0; i < 241; i++)
            {
                if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[Loop].Device[i].CommonLinePrg.Flags.Enrolled > 0)
                {
                    if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[Loop].Device[i].Father == Padre)
                    {
                        Figli.Add(i);
                    }
                }
            }
        }
        /// <summary>
        /// Scans the grid row by row. cordinate receives the (row, column) of the first cell equal
        /// to nodo, or (-1,-1) if none matches. Searching for -1 therefore returns the first empty
        /// cell.
        /// </summary>
        public void trovaInGriglia2(int nodo, ref int[] cordinate, byte nLoop, byte nCent)
        {
            // Reset first, so a miss reads (-1,-1) whatever the buffer held before.
            cordinate[0] = -1;
            cordinate[1] = -1;

            for (int i = 0; i < 241; i++)
            {
                for (int j = 0; j < 241; j++)
                {
                    if (this.CentraliGrigliaLoops[nCent].GrigliaLoops[nLoop].Griglia[i, j] == nodo)
                    {
                        cordinate[0] = i;
                        cordinate[1] = j;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the same Font when font is null or already at fontSize. Otherwise it returns a
        /// new Font with name, style, unit, charset and vertical flag copied and only the size
        /// changed. The old instance is not disposed here.
        /// </summary>
        public static Font ChangeFontSize(Font font, float fontSize)
        {
            if (font != null)
            {
                float oldSize = font.Size;
                if (oldSize != fontSize)
                {
                    font = new Font(font.Name, fontSize, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
                }
            }

            return font;
        }
        /// <summary>
        /// Double-click handler for a text label. The label's Tag holds the device number as three
        /// digits, so "007" is read as 7.
        /// </summary>
        private void infoLabel(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            byte logicadd = Convert.ToByte(lbl.Tag.ToString());
            FormPhisical f = new FormPhisical(ref this._Ram_Globale, _DatiGlobali, this._A, logicadd);
            f.ShowDialog();
            if (f.setLogicAdd)
            {
                StructToForm();
                // StructToForm has already rebuilt and drawn the grid, so this call draws it a
                // second time.
                disegnaLoopInim2(Convert.ToByte(_A[1]), Convert.ToByte(_A[4]));
               
            }
        }
        /// <summary>
        /// Adds one device to pannello: an icon label, a three-line text label to its left and,
        /// when the device has children, a vertical stub below it plus horizontal pieces that reach
        /// each child's column. Cells are two gaps apart, where the gap is gapObj scaled by _zoom
        /// plus 40. startX is the grid row and sets Top, and startY is the column and sets Left. oo
        /// records the last step reached, so the error box shows where an exception happened.
        /// </summary>
        public void creaNodo(int nodo, int gapObj, int startX, int startY, bool Online, int xRadice, int yRadice, bool disegnaConnettore, ref Panel pannello, byte LoopNum, byte nCent)
        {
            int oo = 0;
            try
            {

                // Example: gapObj 50 and _zoom 0.25 give Convert.ToInt32(12.5) = 12 (rounding half
                // to even), and adding 40 gives 52.
                gapObj = Convert.ToInt32(gapObj * _zoom);
                gapObj += 20;
                gapObj += 20;
                Label bt = new Label();

                PictureBox im = new PictureBox();
                Label lb = new Label();
                lb.AutoSize = false;
                lb.Font = ChangeFontSize(lb.Font, 6f);
                lb.Width = 130;
                lb.Height = 50;
                lb.TextAlign = ContentAlignment.TopRight;
                ToolTip tt = new ToolTip();
                ToolTip tBt = new ToolTip();
                tt.AutoPopDelay = 5000;
                tt.InitialDelay = 1000;
                tt.ReshowDelay = 500;
                tt.ShowAlways = true;
                tBt = tt;// Tool Tip specifico per il bottone, evita tooltip simultanei dei due controlli

                oo = 20;
                //inserisco l'icona del tipo device
                bt.Tag = nodo.ToString("000");
                lb.Text += nodo.ToString("000");
                lb.Text += Environment.NewLine;
                // The serial is shown in base 16, padded to eight characters. The third line is a
                // string looked up with 100 plus the device type.
                lb.Text += DrasaliaFunction.ConvertAny2Any(this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo].SerialNumber.ToString(), 10, 16).ToString().PadLeft(8, '0');
                lb.Text += Environment.NewLine;
                lb.Text += StringheFunct.CercaStringa(110, this._DatiGlobali.StringheGlobali, 100 + this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo].CommonLinePrg.Type, true);
                lb.Tag = nodo.ToString("000");
                lb.DoubleClick += infoLabel;
                tt.SetToolTip(bt, lb.Text);
                tBt.SetToolTip(lb, lb.Text);
                // With a gap of 52 and root 160, 50, row 1 and column 2 give Top 1*104+50 = 154
                // and Left 2*104+160 = 368.
                bt.Top = startX * (gapObj * 2) + yRadice;
                bt.Left = startY * (gapObj * 2) + xRadice;

                // Loop type 4 uses imgLST_Inim indexed by device type minus 1, or index 14 for
                // multi-modules. It switches to imageList2 for device types below 4 that have
                // MoreInfo bit 4 set, keeping the same index. Other loop types take the index from
                // DeterminaClasse minus 1 in imageList1.
                if (_Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Type == 4)
                {
                    bt.ImageIndex = _Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo].CommonLinePrg.Type - 1;
                   
                    if (this._Ram_Globale.LanCluster[this._A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo].CommonLinePrg.Flags.IsMultiModule == 1)
                        bt.ImageIndex = 14;

                    bt.ImageList = imgLST_Inim;

                    if (_Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo].CommonLinePrg.Type < 4)
                    {

                        if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo].CommonLinePrg.Flags.MoreInfo, 4))
                        {
                            //  Secondo byte Flags: bit 0 (MoreInfo3), bit1(MoreInfo2), bit2(MoreInfo1), bit3(MoreInfo) Solo per rivelatori
                            bt.ImageList = imageList2;
                        }
                    }
                }
                else
                {
                    bt.ImageList = imageList1;
                    bt.ImageIndex = DrasaliaGeneral.DeterminaClasse(_Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo], _Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Type) - 1;
                }

                  // SWAP_LOGICO equal to 1 gives the node a red background and a border.
                  // CambioLogico applies the same look later.
                  if (_Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[LoopNum].Device[nodo].CommonLinePrg.SWAP_LOGICO == 1)
                  {
                        bt.BackColor = Color.Red;
                        bt.BorderStyle = BorderStyle.FixedSingle;
                  }

                oo = 30;
                bt.Width = gapObj;
                bt.Height = gapObj;

                // The vertical stub sits one gap below the icon, between the icon row and the row
                // where the children's connectors run.
                im.Height = gapObj;
                im.Width = gapObj;
                im.Top = bt.Top + gapObj;
                im.Left = bt.Left;
                im.Name = "imgNodoV" + nodo;
                im.Tag = "Tipo=V";
                bt.FlatStyle = this.btPadre.FlatStyle;


                // The panel's name picks the behaviour: in the zone panel a click selects the
                // device, and in other panels it opens the device dialog.
                if (pannello.Name == "panelZoneLoop")
                {
                    bt.Click += SelectPadreZone;
                }
                else
                {
                    bt.Click += AprideviceDBC;
                    bt.MouseDoubleClick += AprideviceMDBC;
                    bt.DoubleClick += AprideviceDBC;
                    bt.MouseHover += DeviceHover;
                    bt.MouseLeave += DeviceLeave;
                }

                oo = 1;
                System.Drawing.Bitmap replace = new Bitmap(pbLineV.Image);
                replace.MakeTransparent(Color.FromArgb(255, 255, 255));
                im.Image = replace;
                im.BringToFront();
                im.Refresh();
                im.BringToFront();
                im.Image = pbLineV.Image;
                im.SizeMode = pbLineV.SizeMode;

                oo = 4;
                // The text label is placed 135 pixels left of the icon, and its width of 130
                // leaves a 5-pixel gap.
                pannello.Controls.Add(bt);
                lb.Top = bt.Top;
                lb.Left = bt.Left - 135;
                pannello.Controls.Add(lb);

                oo = 7;
                // Figli now holds this node's children, and the stub and connectors below depend
                // on it.
                trovaFigli(nodo, LoopNum, nCent);
                if (Figli.Count > 0)
                {

                    im.BringToFront();

                    pannello.Controls.Add(im);

                    // Disegno linea di attacco dal padre

                    if (Figli.Count > 1)
                    {
                        // With two or more children, a bracket piece two gaps tall starts right of
                        // the icon. gap then tracks the x position for the next horizontal piece,
                        // starting two gaps right of the icon.
                        PictureBox bt1 = new PictureBox();
                        bt1.Name = "btImageSN" + nodo;
                        bt1.Height = gapObj * 2;
                        bt1.Width = gapObj;

                        Bitmap replace1 = new Bitmap(pbLinePadre.Image);
                        replace.MakeTransparent(Color.FromArgb(255, 255, 255));
                        bt1.Image = replace1;
                        bt1.SendToBack();

                        bt1.Image = pbLinePadre.Image;
                        bt1.Image = pbLinePadre.Image;
                        bt1.SizeMode = pbLinePadre.SizeMode;
                        bt1.Top = bt.Top;
                        bt1.Left = bt.Left + gapObj;
                        pannello.Controls.Add(bt1);

                        oo = 2;
                        int nodoPrec = Figli[0];
                        int nodo1 = 0;

                        int gap = bt1.Left + gapObj;

                        // Each step compares the columns of consecutive children in index order.
                        // num 1 means adjacent columns, and any other value needs a stretched
                        // horizontal piece. The last child ends with a pbLineFiglio piece, and
                        // earlier children get a pbLineT junction.
                        for (int i = 1; i < Figli.Count; i++)
                        {
                            int[] app = new int[2];
                            int[] app1 = new int[2];
                            nodo1 = Figli[i];

                            trovaInGriglia2(nodoPrec, ref app, LoopNum, nCent);
                            trovaInGriglia2(nodo1, ref app1, LoopNum, nCent);

                            int num = app1[1] - app[1];

                            if (num == 1)
                            {
                                if (i == Figli.Count - 1)
                                {
                                    if (i != 1)
                                    {
                                        PictureBox bt12 = new PictureBox();
                                        bt12.Name = "btGiunto" + nodo;
                                        bt12.Height = gapObj;
                                        bt12.Width = gapObj;

                                        Bitmap replace2 = new Bitmap(pbLineO.Image);
                                        replace2.MakeTransparent(Color.FromArgb(255, 255, 255));
                                        bt12.Image = replace2;
                                        bt12.SendToBack();

                                        bt12.SizeMode = pbLinePadre.SizeMode;
                                        bt12.Top = bt.Top + gapObj;
                                        bt12.Left = gap;
                                        gap += gapObj;
                                        pannello.Controls.Add(bt12);

                                        PictureBox bt122 = new PictureBox();
                                        bt122.Name = "btUltimoF" + nodo;
                                        im.Tag = "Tipo=V";
                                        bt122.Height = gapObj;
                                        bt122.Width = gapObj;

                                        Bitmap replace22 = new Bitmap(pbLineFiglio.Image);
                                        replace22.MakeTransparent(Color.FromArgb(255, 255, 255));
                                        bt122.Image = replace22;
                                        bt122.SendToBack();

                                        bt122.SizeMode = pbLinePadre.SizeMode;
                                        bt122.Top = bt.Top + gapObj;
                                        bt122.Left = gap;
                                        gap += gapObj;
                                        pannello.Controls.Add(bt122);
                                    }
                                    else
                                    {
                                        PictureBox bt122 = new PictureBox();
                                        bt122.Name = "btUltimoF" + nodo;
                                        bt122.Height = gapObj;
                                        bt122.Width = gapObj;

                                        Bitmap replace22 = new Bitmap(pbLineFiglio.Image);
                                        replace22.MakeTransparent(Color.FromArgb(255, 255, 255));
                                        bt122.Image = replace22;
                                        bt122.SendToBack();

                                        bt122.SizeMode = pbLinePadre.SizeMode;
                                        bt122.Top = bt.Top + gapObj;
                                        // Only two children: the end piece goes two gaps right of
                                        // the icon, since i+1 is 2.
                                        bt122.Left = bt.Left + (i + 1) * gapObj;
                                        pannello.Controls.Add(bt122);
                                    }
                                }
                                else
                                {
                                    if (i == 1)
                                    {
                                        PictureBox bt122 = new PictureBox();
                                        bt122.Name = "btUltimoF" + nodo;
                                        bt122.Height = gapObj;
                                        bt122.Width = gapObj;

                                        Bitmap replace22 = new Bitmap(pbLineT.Image);
                                        replace22.MakeTransparent(Color.FromArgb(255, 255, 255));
                                        bt122.Image = replace22;
                                        bt122.SendToBack();

                                        bt122.SizeMode = pbLinePadre.SizeMode;
                                        bt122.Top = bt.Top + gapObj;
                                        bt122.Left = gap;
                                        gap += gapObj;
                                        pannello.Controls.Add(bt122);
                                    }
                                    else
                                    {
                                        PictureBox bt12 = new PictureBox();
                                        bt12.Name = "btGiunto" + nodo;
                                        bt12.Height = gapObj;
                                        bt12.Width = gapObj;

                                        Bitmap replace2 = new Bitmap(pbLineO.Image);
                                        replace2.MakeTransparent(Color.FromArgb(255, 255, 255));
                                        bt12.Image = replace2;
                                        bt12.SendToBack();

                                        bt12.SizeMode = pbLinePadre.SizeMode;
                                        bt12.Top = bt.Top + gapObj;
                                        bt12.Left = gap;
                                        gap += gapObj;
                                        pannello.Controls.Add(bt12);

                                        PictureBox bt122 = new PictureBox();
                                        bt122.Name = "btUltimoF" + nodo;
                                        bt122.Height = gapObj;
                                        bt122.Width = gapObj;

                                        Bitmap replace22 = new Bitmap(pbLineT.Image);
                                        replace22.MakeTransparent(Color.FromArgb(255, 255, 255));
                                        bt122.Image = replace22;
                                        bt122.SendToBack();

                                        bt122.SizeMode = pbLinePadre.SizeMode;
                                        bt122.Top = bt.Top + gapObj;
                                        bt122.Left = gap;
                                        gap += gapObj;
                                        pannello.Controls.Add(bt122);
                                    }
                                }
                            }
                            else
                            {
                                if (i == Figli.Count - 1)
                                {
                                    PictureBox bt12 = new PictureBox();
                                    bt12.Name = "btGiunto" + nodo;
                                    bt12.Height = gapObj;
                                    // Stretched width is gap*(2*num-2): num 3 with a gap of 52
                                    // gives 208. A negative result, as with num 0, is made
                                    // positive.
                                    bt12.Width = (gapObj * num) + gapObj * (num - 2);
                                    if (bt12.Width < 0) bt12.Width = bt12.Width * -1;
                                    Bitmap replace2 = new Bitmap(pbLineO.Image);
                                    replace2.MakeTransparent(Color.FromArgb(255, 255, 255));
                                    bt12.Image = replace2;
                                    bt12.SendToBack();

                                    bt12.SizeMode = pbLinePadre.SizeMode;
                                    bt12.Top = bt.Top + gapObj;
                                    bt12.Left = gap;
                                    gap += bt12.Width;
                                    pannello.Controls.Add(bt12);


                                    oo = 2;
                                    PictureBox bt122 = new PictureBox();
                                    bt122.Name = "btUltimoF" + nodo;
                                    bt122.Height = gapObj;
                                    bt122.Width = gapObj;

                                    Bitmap replace22 = new Bitmap(pbLineFiglio.Image);
                                    replace22.MakeTransparent(Color.FromArgb(255, 255, 255));
                                    bt122.Image = replace22;
                                    bt122.SendToBack();
                                    bt122.SizeMode = pbLinePadre.SizeMode;
                                    bt122.Top = bt.Top + gapObj;
                                    bt122.Left = bt12.Left + bt12.Width;
                                    bt122.Left = gap;
                                    gap += bt12.Width;
                                    pannello.Controls.Add(bt122);
                                }
                                else
                                {
                                    PictureBox bt12 = new PictureBox();
                                    bt12.Name = "btImageO" + nodo;
                                    bt12.Height = gapObj;
                                    bt12.Width = (gapObj * num) + gapObj * (num - 2);
                                    if (bt12.Width < 0) bt12.Width = bt12.Width * -1;
                                    Bitmap replace2 = new Bitmap(pbLineO.Image);
                                    replace2.MakeTransparent(Color.FromArgb(255, 255, 255));
                                    bt12.Image = replace2;
                                    bt12.SendToBack();

                                    bt12.SizeMode = pbLinePadre.SizeMode;
                                    bt12.Top = bt.Top + gapObj;
                                    bt12.Left = bt.Left + gapObj;
                                    bt12.Left = gap;
                                    gap += bt12.Width;
                                    pannello.Controls.Add(bt12);

                                    PictureBox bt122 = new PictureBox();
                                    bt122.Name = "btUltimoF" + nodo;
                                    bt122.Height = gapObj;
                                    bt122.Width = gapObj;

                                    Bitmap replace22 = new Bitmap(pbLineT.Image);
                                    replace22.MakeTransparent(Color.FromArgb(255, 255, 255));
                                    bt122.Image = replace22;
                                    bt122.SendToBack();

                                    bt122.SizeMode = pbLinePadre.SizeMode;
                                    bt122.Top = bt.Top + gapObj;
                                    bt122.Left = gap;
                                    gap += gapObj;
                                    pannello.Controls.Add(bt122);
                                }
                            }

                            // nodoPrec moves on, so the next comparison is between neighbours in
                            // index order.
                            nodoPrec = Figli[i];
                        }
                    }
                }
                else
                {
                    // A leaf node gets its stub only when the caller asks for it.
                    if (disegnaConnettore) pannello.Controls.Add(im);

                    oo = 5;
                }

                // The name is set last. CambioLogico, StopTest and AggiornaStato look labels up as
                // btDevice plus the unpadded number, and the click handlers cut the
                // eight-character prefix off it.
                if (pannello.Name == "panelZoneLoop")
                {
                    bt.Name = "btDeZone" + nodo;
                }
                else
                {
                    bt.Name = "btDevice" + nodo;
                }
            }
            catch (Exception e)
            {
                // On failure the message shows oo and the error text. Controls already added stay
                // in the panel.
                MessageBox.Show("creaNodo " + oo.ToString() + " " + e.Message);
            }
        }

        private void pbLinePadre_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles each 5000 ms tick of timerTest and arms it again only while testOn is 1.
        /// </summary>
        private void timerTest_Tick(object sender, EventArgs e)
        {
            timerTest.Enabled = false;
            timerTest.Stop();
            // The timer is already off, so the pending messages that DoEvents runs cannot start a
            // nested Tick before the refresh.
            Application.DoEvents();
            AggiornaStato();
            if (testOn == 1)
            {
                timerTest.Enabled = true;
                timerTest.Start();
            }
            
        }

        /// <summary>
        /// For each device whose Enrolled value passes IsBitSet at 4, finds the label named
        /// btDevice plus its number anywhere under this control. Find matches the whole name, so
        /// btDevice1 does not match btDevice12. The label turns red when SWAP_LOGICO is 1. It reads
        /// loop _A[4] and leaves labels unchanged when the flag is not 1.
        /// </summary>
        public void CambioLogico()
      {
          
          for (int i = 0; i < 241; i++)
          {
              if ( DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[this._A[4]].Device[i].CommonLinePrg.Flags.Enrolled  ,  4))
              {
                  if ( this.Controls.Find("btDevice" + i.ToString(), true).Length > 0 )
                  {
                      Label lbl = (this.Controls.Find("btDevice" + i.ToString(), true)[0]) as Label;

                      if (this._Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[_A[4]].Device[i].CommonLinePrg.SWAP_LOGICO == 1)
                      {
                          lbl.BackColor = Color.Red;
                          lbl.BorderStyle = BorderStyle.FixedSingle;
                          lbl.Refresh();
                      }
                  }
              }
          }
        }
        /// <summary>
        /// Turns the labels white again and re-attaches the click and double-click handlers that
        /// AggiornaStato detaches. Each call adds one subscription, so the handlers stay single
        /// only when calls to the two methods alternate.
        /// </summary>
        public void StopTest()
        {
            for (int i = 0; i < 241; i++)
            {
                if ( DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[this._A[4]].Device[i].CommonLinePrg.Flags.Enrolled  ,  4))
                {
                    if (this.Controls.Find("btDevice" + i.ToString(), true).Length > 0)
                    {
                        Label lbl = (this.Controls.Find("btDevice" + i.ToString(), true)[0]) as Label;
                        lbl.BackColor = Color.White;
                        lbl.Click += AprideviceDBC;
                        lbl.MouseDoubleClick += AprideviceMDBC;
                        lbl.DoubleClick += AprideviceDBC;
                    }
                }
            }
        }
        /// <summary>
        /// Detaches the device-dialog handlers, so clicks do nothing while colours update; removing
        /// a handler that is not attached has no effect. The colour comes from Byte0, and later
        /// checks win. Precedence is red (bits 2 and 3), then orange (bit 1), then yellow (bits 5
        /// and 7), then LimeGreen or LightGray depending on bit 0. Example: Byte0 0x83 sets green,
        /// then yellow, then orange.
        /// </summary>
        public void AggiornaStato()
      {
          
          for (int i = 0; i < 241; i++)
          {
              if ( DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[this._A[4]].Device[i].CommonLinePrg.Flags.Enrolled  ,  4))
              {
                  if ( this.Controls.Find("btDevice" + i.ToString(), true).Length > 0 )
                  {
                      Label lbl = (this.Controls.Find("btDevice" + i.ToString(), true)[0]) as Label;

                      lbl.Click -= AprideviceDBC;
                      lbl.MouseDoubleClick -= AprideviceMDBC;
                      lbl.DoubleClick -= AprideviceDBC;

                      byte Logic = _Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[this._A[4]].Device[i].Byte0;
                      byte tecno = _Ram_Globale.LanCluster[_A[0]].Nodo[this._A[1]].LoopModulePrg[this._A[3]].LoopPrg[this._A[4]].Device[i].Byte1;

                      lbl.BackColor = Color.White;

                      if ((Logic & 1) != 0)
                      {
                          lbl.BackColor = Color.LimeGreen;
                      }
                      else
                      {
                          lbl.BackColor = Color.LightGray;
                      }

                      if ((Logic & 128) != 0)
                      {
                          lbl.BackColor = Color.Yellow;
                      }

                      if ((Logic & 32) != 0)
                      {
                          lbl.BackColor = Color.Yellow;
                      }

                      if ((Logic & 2) != 0)
                      {
                          lbl.BackColor = Color.Orange;
                      }

                      if ((Logic & 4) != 0)
                      {
                          lbl.BackColor = Color.Red;
                      }

                      if ((Logic & 8) != 0)
                      {
                          lbl.BackColor = Color.Red;
                      }
                  }
              }
          }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns imgLST_Inim, imageList2 and timerTest, so disposing it releases them
            // with the control.
            if ( disposing  &&  components != null )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
        /// il contenuto del metodo utilizzando l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucLoopMap));
          this.panelLoop = new System.Windows.Forms.Panel();
          this.pbLineT = new System.Windows.Forms.PictureBox();
          this.pbLineFiglio = new System.Windows.Forms.PictureBox();
          this.pbLineO = new System.Windows.Forms.PictureBox();
          this.pbLinePadre = new System.Windows.Forms.PictureBox();
          this.pbLineV = new System.Windows.Forms.PictureBox();
          this.btPadre = new System.Windows.Forms.Button();
          this.imgLST_Inim = new System.Windows.Forms.ImageList(this.components);
          this.imageList2 = new System.Windows.Forms.ImageList(this.components);
          this.timerTest = new System.Windows.Forms.Timer(this.components);
          this.panelLoop.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.pbLineT)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.pbLineFiglio)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.pbLineO)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.pbLinePadre)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.pbLineV)).BeginInit();
          this.SuspendLayout();
          // 
          // panelLoop
          // 
          this.panelLoop.AutoScroll = true;
          this.panelLoop.BackColor = System.Drawing.Color.White;
          this.panelLoop.Controls.Add(this.pbLineT);
          this.panelLoop.Controls.Add(this.pbLineFiglio);
          this.panelLoop.Controls.Add(this.pbLineO);
          this.panelLoop.Controls.Add(this.pbLinePadre);
          this.panelLoop.Controls.Add(this.pbLineV);
          this.panelLoop.Controls.Add(this.btPadre);
          this.panelLoop.Dock = System.Windows.Forms.DockStyle.Fill;
          this.panelLoop.Location = new System.Drawing.Point(0, 0);
          this.panelLoop.Name = "panelLoop";
          this.panelLoop.Size = new System.Drawing.Size(300, 529);
          this.panelLoop.TabIndex = 0;
          // 
          // pbLineT
          // 
          this.pbLineT.BackColor = System.Drawing.Color.White;
          this.pbLineT.Image = global::FireGeniusPro.Properties.Resources.LineT2;
          this.pbLineT.Location = new System.Drawing.Point(149, 279);
          this.pbLineT.Name = "pbLineT";
          this.pbLineT.Size = new System.Drawing.Size(50, 50);
          this.pbLineT.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.pbLineT.TabIndex = 29;
          this.pbLineT.TabStop = false;
          this.pbLineT.Visible = false;
          // 
          // pbLineFiglio
          // 
          this.pbLineFiglio.BackColor = System.Drawing.Color.White;
          this.pbLineFiglio.Image = global::FireGeniusPro.Properties.Resources.AttaccoPadre1;
          this.pbLineFiglio.Location = new System.Drawing.Point(149, 335);
          this.pbLineFiglio.Name = "pbLineFiglio";
          this.pbLineFiglio.Size = new System.Drawing.Size(50, 50);
          this.pbLineFiglio.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.pbLineFiglio.TabIndex = 28;
          this.pbLineFiglio.TabStop = false;
          this.pbLineFiglio.Visible = false;
          // 
          // pbLineO
          // 
          this.pbLineO.Image = global::FireGeniusPro.Properties.Resources.LineO2;
          this.pbLineO.Location = new System.Drawing.Point(149, 213);
          this.pbLineO.Name = "pbLineO";
          this.pbLineO.Size = new System.Drawing.Size(50, 50);
          this.pbLineO.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.pbLineO.TabIndex = 27;
          this.pbLineO.TabStop = false;
          this.pbLineO.Visible = false;
          // 
          // pbLinePadre
          // 
          this.pbLinePadre.BackColor = System.Drawing.Color.White;
          this.pbLinePadre.Image = global::FireGeniusPro.Properties.Resources.AttaccoPadreFigli2;
          this.pbLinePadre.Location = new System.Drawing.Point(89, 285);
          this.pbLinePadre.Name = "pbLinePadre";
          this.pbLinePadre.Size = new System.Drawing.Size(50, 100);
          this.pbLinePadre.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.pbLinePadre.TabIndex = 26;
          this.pbLinePadre.TabStop = false;
          this.pbLinePadre.Visible = false;
          this.pbLinePadre.Click += new System.EventHandler(this.pbLinePadre_Click);
          // 
          // pbLineV
          // 
          this.pbLineV.BackColor = System.Drawing.Color.White;
          this.pbLineV.Image = global::FireGeniusPro.Properties.Resources.LineV3;
          this.pbLineV.Location = new System.Drawing.Point(89, 229);
          this.pbLineV.Name = "pbLineV";
          this.pbLineV.Size = new System.Drawing.Size(50, 50);
          this.pbLineV.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.pbLineV.TabIndex = 25;
          this.pbLineV.TabStop = false;
          this.pbLineV.Visible = false;
          // 
          // btPadre
          // 
          this.btPadre.BackColor = System.Drawing.Color.White;
          this.btPadre.FlatAppearance.BorderColor = System.Drawing.Color.DodgerBlue;
          this.btPadre.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
          this.btPadre.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
          this.btPadre.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
          this.btPadre.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.btPadre.Location = new System.Drawing.Point(89, 198);
          this.btPadre.Name = "btPadre";
          this.btPadre.Size = new System.Drawing.Size(25, 25);
          this.btPadre.TabIndex = 24;
          this.btPadre.Text = "Device";
          this.btPadre.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
          this.btPadre.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
          this.btPadre.UseVisualStyleBackColor = false;
          this.btPadre.Visible = false;
          // 
          // imgLST_Inim
          // 
          this.imgLST_Inim.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLST_Inim.ImageStream")));
          this.imgLST_Inim.TransparentColor = System.Drawing.Color.Transparent;
          this.imgLST_Inim.Images.SetKeyName(0, "sens_ott.gif");
          this.imgLST_Inim.Images.SetKeyName(1, "sens_term.gif");
          this.imgLST_Inim.Images.SetKeyName(2, "sens_ott_term.gif");
          this.imgLST_Inim.Images.SetKeyName(3, "callpoint_stby.gif");
          this.imgLST_Inim.Images.SetKeyName(4, "modulo_IN_stby.gif");
          this.imgLST_Inim.Images.SetKeyName(5, "modulo_OUT_stby.gif");
          this.imgLST_Inim.Images.SetKeyName(6, "sirena_incendio_stdby-01Pic.gif");
          this.imgLST_Inim.Images.SetKeyName(7, "modulo_INOUT_stby.gif");
          this.imgLST_Inim.Images.SetKeyName(8, "micro_stby.gif");
          this.imgLST_Inim.Images.SetKeyName(9, "modulo_IN_conv_stby.gif");
          this.imgLST_Inim.Images.SetKeyName(10, "SensoreGas.png");
          this.imgLST_Inim.Images.SetKeyName(11, "PSU_unit32.gif");
          this.imgLST_Inim.Images.SetKeyName(12, "lamp-em.gif");
          this.imgLST_Inim.Images.SetKeyName(13, "MIMIC.gif");
          this.imgLST_Inim.Images.SetKeyName(14, "Multi_modulo32.png");
          this.imgLST_Inim.Images.SetKeyName(15, "NoImage.gif");
          // 
          // imageList2
          // 
          this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
          this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
          this.imageList2.Images.SetKeyName(0, "sens_ott.gif");
          this.imageList2.Images.SetKeyName(1, "sens_term.gif");
          this.imageList2.Images.SetKeyName(2, "sens_ott_term.gif");
          this.imageList2.Images.SetKeyName(3, "callpoint_stby.gif");
          this.imageList2.Images.SetKeyName(4, "modulo_IN_stby.gif");
          this.imageList2.Images.SetKeyName(5, "modulo_OUT_stby.gif");
          this.imageList2.Images.SetKeyName(6, "sirena_incendio_stdby-01Pic.gif");
          this.imageList2.Images.SetKeyName(7, "modulo_INOUT_stby.gif");
          this.imageList2.Images.SetKeyName(8, "micro_stby.gif");
          this.imageList2.Images.SetKeyName(9, "modulo_IN_conv_stby.gif");
          this.imageList2.Images.SetKeyName(10, "SensoreGas.png");
          this.imageList2.Images.SetKeyName(11, "PSU_unit32.gif");
          this.imageList2.Images.SetKeyName(12, "lamp-em.gif");
          this.imageList2.Images.SetKeyName(13, "Multi_modulo32.png");
          this.imageList2.Images.SetKeyName(14, "NoImage.gif");
          // 
          // timerTest
          // 
          this.timerTest.Interval = 5000;
          this.timerTest.Tick += new System.EventHandler(this.timerTest_Tick);
          // 
          // ucLoopMap
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.AutoScroll = true;
          this.BackColor = System.Drawing.Color.DimGray;
          this.Controls.Add(this.panelLoop);
          this.Font = new System.Drawing.Font("Segoe UI", 9F);
          this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
          this.Name = "ucLoopMap";
          this.Size = new System.Drawing.Size(300, 529);
          this.Load += new System.EventHandler(this.ucLoopMap_Load);
          this.panelLoop.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.pbLineT)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.pbLineFiglio)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.pbLineO)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.pbLinePadre)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.pbLineV)).EndInit();
          this.ResumeLayout(false);
    }

        #endregion
    }
}
