/*
 * Part of the main form that polls the loop devices of the node picked by A[0]/A[1], prints their
 * report and saves projects. backgroundWorker1 calls Polla over and over while TipoPolling is 0 or
 * more, and its completion handler starts it again, so polling stops only when TipoPolling goes
 * negative (as tsHush_Click sets it) or a cancel is requested. Polla sends LeggiWELLAVEX reads
 * and, through AggiornaVAlori, copies the PassingCmd reply buffers of loop A[3]/A[4] into the
 * devices held in _Ram_Globale. RiempiDataSource later reads those same device fields and buffers
 * to build the rows that tsStampa_Click prints. The other handlers switch language, open the user
 * and project dialogs, send a reboot through _Comm and swap the view in pnlMain, whose Tag names
 * the current view and steers both polling and toolbar state.
 */
using System;

using System.IO;

using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Data.OleDb;
using System.Data;
using System.Drawing;
using System.Resources;



using CrystalDecisions.CrystalReports;
using NAudio.Wave;
using NAudio.CoreAudioApi;
using NAudio;


using CrystalDecisions.Shared;

namespace FireGeniusPro
{
    public partial class FormMain : Form
    {

        /// <summary>
        /// Sends a reboot to node A[0]/A[1] and checks it, blocking the calling thread for at least
        /// 3 seconds, and 9 seconds when the node's last command is older than 5 minutes.
        /// </summary>
        private void rebootEDRV2000()
        {
            

            // The channel settings of node A[0]/A[1] are copied into _Comm._myCanale after
            // AssegnaSeriale, so open() below uses this node's IP, port, gateway, link type and
            // firmware.
            AssegnaSeriale();

            _Comm._myCanale.IPAddress = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress;
            _Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale.NumPorta;
            _Comm._myCanale.hornetGateway = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].hornetGateway;
            _Comm._myCanale.TipoComm = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].TipoComm;
            _Comm._myCanale.SerialeLocale = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale;
            _Comm._myCanale.FirmwareVer = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].FirmwareVer;
            

            // Up to 3 attempts per command; the 250 timeout is passed only to the Pilotaggio call.
            _Comm._myCanale.MaxTent = 3;
            byte TimeOut = 0;

            TimeOut = 250;

            // Repaints the toolbar before the communication and the sleeps below hold the thread.
            tsMain.Refresh();
            // A negative result from open() skips the whole exchange, but close() at the end still
            // runs.
            if (_Comm.open() >= 0)
            {
                
                const byte dimensione_lum = 4;
                byte[] Peak_Lamp = new byte[dimensione_lum];
                byte t = 0;
                for (t = 0; t < Peak_Lamp.Length; t++)
                    Peak_Lamp[t] = 0xFF;

                // Order matters: the reboot write goes first, then Pilotaggio, then a 3 second
                // pause so the node has time to restart before VerificaReboot asks for it. The
                // result of Pilotaggio is stored but not tested.
                _Comm.scriviWELLAVEX200reboot(  ref _Ram_Globale,
                                            0, 255,
                                            Convert.ToByte(A[0]), Convert.ToByte(A[1]),
                                            false, false, 0, 1);

                bool risultato = _Comm.Pilotaggio(      ref _Ram_Globale,
                                                        0, 255,
                                                        Convert.ToByte(A[0]), Convert.ToByte(A[1]),
                                                        false, false, 0, TimeOut);

                System.Threading.Thread.Sleep(3000);

                
                // A failed check shows message 141 as an error; message 142 is shown after it in
                // either case.
                if (!_Comm.VerificaReboot(ref _Ram_Globale,
                                       0, 255,
                                        Convert.ToByte(A[0]), Convert.ToByte(A[1]),
                                        false, false, 0))
                {

                    MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 141, true), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 142, true), "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                TimeSpan ts = new TimeSpan();
                // Example: a last command 400 seconds ago gives TotalSeconds 400 > 300, so the
                // stamp is reset to now and the thread waits a further 6 seconds; 100 seconds ago
                // skips both.
                ts = DateTime.Now - _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand;
                if (ts.TotalSeconds > 300)
                {
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand = DateTime.Now;

                    
                    System.Threading.Thread.Sleep(6000);
                }


            }
            // Runs whether or not open() succeeded.
            _Comm.close();
        }


        

        /// <summary>
        /// Runs on the worker thread, so every Polla call here touches _Ram_Globale and pnlMain off
        /// the UI thread. Each pass polls once and then checks for a cancel, so a cancel takes
        /// effect only after the current Polla returns.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            while(TipoPolling >= 0)
            {
                Polla();
                if (backgroundWorker1.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
            }

            // The loop can also end because TipoPolling went negative; a cancel pending at that
            // point still marks the run as cancelled, which stops the completion handler from
            // restarting it.
            if (TipoPolling < 0)
            {
                if (backgroundWorker1.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
        }



        /// <summary>
        /// Zeroes Byte0 and Byte1 of the 241 devices (indexes 0 to 240) of loop A[3]/A[4] whose
        /// Enrolled flags are nonzero; other devices and the Allarme text keep their values.
        /// </summary>
        public void ClearBYte()
        {
            
            for (byte i = 0; i < 241; i++)
            {
                if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].CommonLinePrg.Flags.Enrolled != 0)
                {
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Byte0 = 0;
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Byte1 = 0;
                    
                }
            }
        }




        /// <summary>
        /// Copies one kind of value from the last poll response into every device of loop
        /// A[3]/A[4]. 1 = voltage, 2 = alarm counter, 3 = dirty level, 4 = alarm timestamp. It must
        /// run after the LeggiWELLAVEX call that fills the matching buffer. Any other value does
        /// nothing.
        /// </summary>
        public void AggiornaVAlori( int val)
        {
            for (int i = 0; i < 241; i++)
            {
                // Only devices for which IsBitSet reports true with argument 4 are updated, a
                // different test from the Enrolled != 0 used by Polla and ClearBYte. The buffers
                // are indexed by device, so Data[i] belongs to device i.
                if (DrasaliaFunction.IsBitSet(  _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].CommonLinePrg.Flags.Enrolled,4))
                {
                    if (val == 1)
                    {
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Tensione  = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByPower.Data[i];
                    }
                    else if (val == 2)
                    {
                        _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].ALARM_COUNTER = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByALARM_COUNTER.Data[i];
                    }
                    else if (val == 3)
                    {
                        // Only devices of type 1 or 3 take a dirty value; others keep what they
                        // had.
                        if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].CommonLinePrg.Type == 1
                            || _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].CommonLinePrg.Type == 3)
                            _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Dirty = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByDirty.Data[i];
                        
                        
                    }
                    else if (val == 4)
                    {

                        // Null is turned into "" so the empty test below works on devices never
                        // stamped before.
                        if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Allarme == null)
                            _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Allarme = "";

                        if ((_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Byte0 & 4) != 0)
                        {
                            // The stamp is written only while Allarme is empty, so the first time
                            // bit value 4 was seen in Byte0 is kept on later polls; nothing here
                            // clears it again.
                            if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Allarme == "")
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Allarme = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();


                            const byte dimensione_lum = 4;
                            byte j = 8;
                            byte[] intensita = new byte[dimensione_lum];
                            byte s = 0;
                            for (s = 0; s < intensita.Length; s++)
                                intensita[s] = 0xFF;
                            // For each device with that bit set, one more read with command 8 is
                            // sent to address i, using a four-byte 0xFF buffer.
                            LeggiWELLAVEX( j, 0x00, Convert.ToByte(i), 0x01, intensita);
                            
                        }

                        
                    }


                }



            }





        }
        /// <summary>
        /// Runs one polling pass. With TipoPolling 0 the work depends on the view named by
        /// pnlMain.Tag; with 1 it reads one device; any other value does nothing.
        /// </summary>
        public void Polla()
        {

            // Four-byte buffer passed to every LeggiWELLAVEX call in this pass; only its first
            // byte is changed between calls.
            byte[] AdresseeTempByte = new byte[4];

            for (byte i = 0; i < AdresseeTempByte.Length; i++)
                AdresseeTempByte[i] = 0xFF;
            if (TipoPolling == 0)
            {

               
                // An empty panel, or a view other than ucDispositivi or ucLoopMap, skips this
                // pass.
                if (pnlMain.Controls.Count > 0)
                {
                    if (pnlMain.Tag.ToString() == "ucDispositivi")
                    {
                        //=============== LAMPS
                        byte j = 0;
                        // Each read is followed by the AggiornaVAlori call for the buffer it
                        // fills: 101 for the alarm counters (2), then 102 for the voltages (1).
                        AdresseeTempByte[0] = 0xFF;
                        LeggiWELLAVEX(101, 0, 0, 0, AdresseeTempByte);
                        AggiornaVAlori(2);
                        LeggiWELLAVEX(102, 0, 0, 0, AdresseeTempByte);
                        AggiornaVAlori(1);

                        // Command 103 is sent twice, first with 0x00 and then with 0x80 as the
                        // first byte, before the dirty values are copied with AggiornaVAlori(3).
                        AdresseeTempByte[0] = 0x00;
                        LeggiWELLAVEX(103, 0, 0xFF, 0, AdresseeTempByte);

                        AdresseeTempByte[0] = 0x80;
                        LeggiWELLAVEX(103, 0, 0xFF, 0, AdresseeTempByte);
                        AggiornaVAlori(3);
                        Byte lamp, intensita1;
                        for (j = 0; j < 241; j++)
                        {
                            // Changing TipoPolling from the UI stops the device scan at the next
                            // device instead of at the end of all 241.
                            if (TipoPolling != 0)
                                break;

                            if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].CommonLinePrg.Flags.Enrolled != 0)
                            {

                                AdresseeTempByte[0] = 0xFF;
                                // Reads device j with command 128 and stores the first two bytes
                                // of the ByMemory reply in Byte0 and Byte1 of that device.
                                LeggiWELLAVEX(128, 0, j, 1, AdresseeTempByte);
                                lamp = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByMemory.Data[0];
                                intensita1 = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByMemory.Data[1];
                                
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].Byte0 = lamp;
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].Byte1 = intensita1;

                                
                            }
                        }
                        // Must come after the scan above, because AggiornaVAlori(4) tests Byte0
                        // that the scan just filled.
                        AggiornaVAlori(4);

                    }
                    else if (pnlMain.Tag.ToString() == "ucLoopMap")
                    {
                        // The loop map view needs only Byte0 and Byte1, so it runs the per-device
                        // 128 reads without the counter, voltage and dirty reads.
                        Byte lamp, intensita1;
                        for (byte j = 0; j < 241; j++)
                        {
                            if (TipoPolling != 0)
                                break;

                            if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].CommonLinePrg.Flags.Enrolled != 0)
                            {

                                AdresseeTempByte[0] = 0xFF;
                                LeggiWELLAVEX(128, 0, j, 1, AdresseeTempByte);
                                lamp = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByMemory.Data[0];
                                intensita1 = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByMemory.Data[1];

                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].Byte0 = lamp;
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].Byte1 = intensita1;
                                
                            }
                        }
                    }
                }

            }
            else if (TipoPolling == 1)
            {
                // Reads only the device at LogicAdd; the reply is not copied into any Device here.
                LeggiWELLAVEX(128, 0, Convert.ToByte(LogicAdd), 1, AdresseeTempByte);

            }

        }



        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // backWorker is cleared and the worker is not restarted when polling has been stopped
            // or cancelled. Otherwise the worker is restarted straight away, so polling loops for
            // as long as TipoPolling stays at 0 or above.
            if (TipoPolling < 0 || e.Cancelled)
            {
                backWorker = false;
                return;
            }
            // BackgroundWorker throws InvalidOperationException if RunWorkerAsync is called while
            // it is busy, so in that case a cancel is requested instead of a restart.
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();
            }
            else
            {
                backgroundWorker1.RunWorkerAsync();
            }
        }





        /// <summary>
        /// Opens FormSeriali in mode 2 and, when it returns a different language file, saves it,
        /// reloads the strings and reapplies them to the current view and toolbar.
        /// </summary>
        private void tsLingua_Click(object sender, EventArgs e)
        {
            FormMain Temp_Parent = this;
            FormSeriali Sample = new FormSeriali(ref _Ram_Globale, 2, Temp_Parent);
            Sample.ShowDialog();

            if (FileLingua != Sample.FileLingua)
            {
                FileLingua = Sample.FileLingua;
                OleDbConnection myConn = new OleDbConnection();

                // If the database cannot be opened, the new language is still used for this
                // session but not stored.
                if (Database.ApriChiudiConnessione(ref myConn, "", "", DrasaliaGeneral.PathDataDB(), true))
                {
                    Database.UpdateLanguage(FileLingua, myConn);
                    myConn.Close();
                }
                CaricaFileLingua();
                ImpostaLingua(pnlMain.Tag.ToString());
                AbilitaToolbar(pnlMain.Tag.ToString());
                // The siren view is rebuilt through its toolbar handler so its texts pick up the
                // new language.
                if(pnlMain.Tag.ToString() == "ucSirene" )
                    toolStripButton3_Click(tsSirena, EventArgs.Empty);

                if (pnlMain.Tag.ToString() == "ucHush")
                {
                    // The hush view is found by the name held in pnlMain.Tag and gets the updated
                    // _DatiGlobali before relabelling itself.
                    ucHush Sample1 = (ucHush)pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];
                    Sample1._DatiGlobali = this._DatiGlobali;
                    Sample1.ImpostaLingua();
                }
            }
        }



        /// <summary>
        /// Hosts a ucUsers control, given this form and _Ram_Globale by reference, in a modal
        /// FormUser.
        /// </summary>
        private void tsUsers_Click(object sender, EventArgs e)
        {
            FormMain Temp_Parent = new FormMain();
            Temp_Parent = this;
            ucUsers Sample = new ucUsers(ref Temp_Parent, ref _Ram_Globale, A);
            FormUser FS = new FormUser();
            FS.Controls.Add(Sample);
            FS.ShowDialog();
        }



        /// <summary>
        /// Optionally edits and saves the report header, then prints the device report of loop
        /// A[3]/A[4] through FormStampe.
        /// </summary>
        private void tsStampa_Click(object sender, EventArgs e)
        {
            String Titolo;
            // Default title, used as is when the user declines to edit the header.
            Titolo = tsDispositivi.Text.ToUpper();

            if (DialogResult.Yes == MessageBox.Show(StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 132, true), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                // The header dialog is filled with the current logo, title and the five Report_Int
                // texts, and after it closes the edited values are copied back.
                FormIntReport Form1 = new FormIntReport();
                Form1.btnLoad.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 133, true);
                Form1.btnOk.Text = StringheFunct.CercaStringa(123, _DatiGlobali.StringheGlobali, 101, true);

                
                Form1.pictureBox2.Image = pictureBox2.Image;
                Form1.txtTitolo.Text = Titolo;

                Form1.textBox1.Text = _Ram_Globale.Report_Int.Int1;
                Form1.textBox2.Text = _Ram_Globale.Report_Int.Int2;
                Form1.textBox3.Text = _Ram_Globale.Report_Int.Int3;
                Form1.textBox4.Text = _Ram_Globale.Report_Int.Int4;
                Form1.textBox5.Text = _Ram_Globale.Report_Int.Int5;

                Form1.ShowDialog();

                pictureBox2.Image = Form1.pictureBox2.Image;
                Titolo = Form1.txtTitolo.Text;
                _Ram_Globale.Report_Int.Int1 = Form1.textBox1.Text;
                _Ram_Globale.Report_Int.Int2 = Form1.textBox2.Text;
                _Ram_Globale.Report_Int.Int3 = Form1.textBox3.Text;
                _Ram_Globale.Report_Int.Int4 = Form1.textBox4.Text;
                _Ram_Globale.Report_Int.Int5 = Form1.textBox5.Text;








                // The logo is stored as BMP bytes in Report_Int.File, so a null image in
                // pictureBox2 would throw here.
                MemoryStream Ms = new MemoryStream();
                Image img = pictureBox2.Image;
                img.Save(Ms, System.Drawing.Imaging.ImageFormat.Bmp);
                
                Byte[] BitMap = Ms.ToArray();
                _Ram_Globale.Report_Int.File = BitMap;


                
                OleDbConnection myConn = new OleDbConnection();
                // Report_Int is written with SaveReportInt and argument 1 only if the connection
                // opens; otherwise the edits stay in memory only.
                if (Database.ApriChiudiConnessione(ref myConn, "", "", DrasaliaGeneral.PathDataDB(), true))
                {
                    Database.SaveReportInt(ref _Ram_Globale, myConn, 1);
                    myConn.Close();
                }


                
            }

            

            // Runs whether or not the header was edited. The current view must be a ucDispositivi
            // named as pnlMain.Tag, otherwise the index or the cast throws.
            ucDispositivi userControl3 = (ucDispositivi)pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];

            
            FormStampe Sample1 = new FormStampe(_Ram_Globale,_DatiGlobali);


            DataSet DataFromDGV = new DataSet();
            
            DataTable Table = new DataTable("DataFromDGV");
            DataFromDGV.Tables.Add(Table);
                        
            foreach (DataGridViewColumn Col in userControl3.dgLoop.Columns)
                Table.Columns.Add(Col.Name, Type.GetType("System.String"));

            foreach (DataGridViewRow Row in userControl3.dgLoop.Rows)
            {
                Object[] Values = new Object[Row.Cells.Count];

                foreach (DataGridViewCell Cell in Row.Cells)
                {
                    
                    Values[Cell.ColumnIndex] = Cell.Value;
                }
                Table.Rows.Add(Values);

            }            

            // The printed data comes from RiempiDataSource, built from _Ram_Globale and the poll
            // buffers.
            Sample1.dsMain = RiempiDataSource();

            Sample1.tipo = 13;
            Sample1.Titolo = Titolo;
            Sample1.ShowDialog();

            
            
            
        }


        /// <summary>
        /// Looks up string 100 + tipo in section 110; the sum is an int, so tipo 5 gives 105 and
        /// tipo 255 gives 355 without wrapping.
        /// </summary>
        public string TipoToStringaInim(byte tipo)
        {
            string Final = "";
            Final = StringheFunct.CercaStringa(110, _DatiGlobali.StringheGlobali, 100 + tipo, true);
            return Final;
        }




        /// <summary>
        /// Builds one table "DataFromDGV" with 25 string columns and one row per device of loop
        /// A[3]/A[4] that passes the IsBitSet test with argument 4.
        /// </summary>
        public System.Data.DataSet RiempiDataSource()
        {

            System.Data.DataSet DevInfo = new System.Data.DataSet();
            
            try
            {
                // LM_I and LM_F are one past LP_I and LP_F, so each loop below runs once: p is
                // A[3] and np is A[4]. With A[3] at 255, Convert.ToByte(256) throws before any
                // table is added.
                byte LP_I, LP_F, LM_I, LM_F;
                LP_I = Convert.ToByte(A[3]);
                LP_F = Convert.ToByte(A[4]);
                LM_I = Convert.ToByte(LP_I + 1);
                LM_F = Convert.ToByte(LP_F + 1);
                // Column order matters: the Riga array below fills these columns by position, 0 to
                // 24.
                DevInfo.Tables.Add("DataFromDGV");
                DataColumn ColAddress = new DataColumn("Address", Type.GetType("System.String"));
                DataColumn ColLoop = new DataColumn("Loop", Type.GetType("System.String"));
                DataColumn ColLoop_Address = new DataColumn("Loop/Address", Type.GetType("System.String"));
                DataColumn ColSerialNumber = new DataColumn("SerialNumber", Type.GetType("System.String"));
                DataColumn ColLabel = new DataColumn("Label", Type.GetType("System.String"));
                DataColumn ColFunzione = new DataColumn("Funzione", Type.GetType("System.String"));
                DataColumn ColTipo = new DataColumn("Tipo", Type.GetType("System.String"));
                DataColumn ColDiagnosi = new DataColumn("Diagnosi", Type.GetType("System.String"));
                DataColumn ColDevTipologiaZona = new DataColumn("Zona", Type.GetType("System.String"));
                DataColumn ColDataServizio = new DataColumn("DataServizio", Type.GetType("System.String"));
                DataColumn ColDataLastFunTest = new DataColumn("DataLastFunTest", Type.GetType("System.String"));
                DataColumn ColDataLastAutTest = new DataColumn("DataLastAutTest", Type.GetType("System.String"));
                DataColumn ColDataLastAut = new DataColumn("LastAuto", Type.GetType("System.String"));
                DataColumn ColSorveglianza = new DataColumn("Sorveglianza", Type.GetType("System.String"));
                DataColumn ColAnomalie = new DataColumn("Anomalie", Type.GetType("System.String"));
                DataColumn ColAzioni = new DataColumn("Azioni", Type.GetType("System.String"));
                DataColumn ColDataNext = new DataColumn("DataNext", Type.GetType("System.String"));
                DataColumn ColRepairPart = new DataColumn("RepairPart", Type.GetType("System.String"));
                DataColumn ColSoftwareVer = new DataColumn("Firma", Type.GetType("System.String"));
               DataColumn ColAnni = new DataColumn("DataNow", Type.GetType("System.String"));
                DataColumn ColTestAlarm = new DataColumn("ContaAllarmi", Type.GetType("System.String"));
                DataColumn ColTestDirty = new DataColumn("Contaminazione", Type.GetType("System.String"));
                DataColumn ColnLoop = new DataColumn("NLoop", Type.GetType("System.String"));
                DataColumn ColnModule = new DataColumn("NModule", Type.GetType("System.String"));
                DataColumn colSel = new DataColumn("Sel", Type.GetType("System.String"));

                DevInfo.Tables[0].Columns.Add(ColAddress);
                DevInfo.Tables[0].Columns.Add(ColLoop);
                DevInfo.Tables[0].Columns.Add(ColLoop_Address);
                DevInfo.Tables[0].Columns.Add(ColSerialNumber);
                DevInfo.Tables[0].Columns.Add(ColLabel);
                DevInfo.Tables[0].Columns.Add(ColFunzione);
                DevInfo.Tables[0].Columns.Add(ColTipo);
                DevInfo.Tables[0].Columns.Add(ColDiagnosi);
                DevInfo.Tables[0].Columns.Add(ColDevTipologiaZona);
                DevInfo.Tables[0].Columns.Add(ColDataServizio);
                DevInfo.Tables[0].Columns.Add(ColDataLastFunTest);
                DevInfo.Tables[0].Columns.Add(ColDataLastAutTest);
                DevInfo.Tables[0].Columns.Add(ColDataLastAut);
                DevInfo.Tables[0].Columns.Add(ColSorveglianza);
                DevInfo.Tables[0].Columns.Add(ColAnomalie);
                DevInfo.Tables[0].Columns.Add(ColAzioni);
                DevInfo.Tables[0].Columns.Add(ColDataNext);
                DevInfo.Tables[0].Columns.Add(ColRepairPart);
                DevInfo.Tables[0].Columns.Add(ColSoftwareVer);
                DevInfo.Tables[0].Columns.Add(ColAnni);
                DevInfo.Tables[0].Columns.Add(ColTestAlarm);
                DevInfo.Tables[0].Columns.Add(ColTestDirty);
                DevInfo.Tables[0].Columns.Add(ColnLoop);
                DevInfo.Tables[0].Columns.Add(ColnModule);

                DevInfo.Tables[0].Columns.Add(colSel);


                object[] Riga;
                for (int p = LP_I; p < LM_I; p++)
                {
                    for (int np = LP_F; np < LM_F; np++)
                    {

                        for (int i = 0; i < 241; i++)
                        {
                            if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Flags.Enrolled, 4))
                            {
                                Riga = new object[25];

                                // Example: device 7 with A[4] = 0 gives Address "007" and
                                // Loop/Address "1/007". The serial number is passed to
                                // ConvertAny2Any with 10 and 16.
                                Riga[0] = i.ToString("000");
                                Riga[1] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Label;
                                Riga[2] = (LP_F + 1).ToString() + "/" + i.ToString("000");
                                Riga[3] = DrasaliaFunction.ConvertAny2Any(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].SerialNumber.ToString(), 10, 16);
                                Riga[4] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Label;
                                Riga[5] = "";
                                Riga[6] = "0";

                                // Loop types 2 and 3 share one label and 1 has its own; type 4
                                // ends with the TipoToStringaInim text. Other types keep "0".
                                switch (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Type)
                                {
                                    case 2:
                                    case 3:

                                        Riga[6] = StringheFunct.CercaStringa(111, _DatiGlobali.StringheGlobali, 103, true) + " (" + _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Type.ToString("000") + ")";
                                        break;
                                    case 1:
                                        Riga[6] = StringheFunct.CercaStringa(111, _DatiGlobali.StringheGlobali, 101, true) + " (" + _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Type.ToString("000") + ")";
                                        break;
                                    case 4:
                                        Riga[6] = StringheFunct.CercaStringa(111, _DatiGlobali.StringheGlobali, 104, true) + " (" + _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Type.ToString("000") + ")";
                                        Riga[6] = TipoToStringaInim(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Type);

                                        break;

                                }

                                Riga[7] = StringheFunct.CercaStringa(240, _DatiGlobali.StringheGlobali, 155, true);

                                // Zone numbers above 1000 are not looked up, leaving the Zona
                                // column empty.
                                if ( _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Zona <= 1000)
                                    Riga[8] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Zone[_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Zona].Label;


                                if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].DeviceInfoBackup[np].Lamp[i].DeployDateTime != 0)
                                {
                                    Riga[9] = DrasaliaFunction.SecondsToDateTime(1, _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].DeviceInfoBackup[np].Lamp[i].DeployDateTime).ToShortDateString();
                                    Riga[9] = Riga[9] + " " + DrasaliaFunction.SecondsToDateTime(1, _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].DeviceInfoBackup[np].Lamp[i].DeployDateTime).ToString("t");

                                }

                                Riga[10] = DrasaliaFunction.SecondsToDateTime(1, _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[LP_I].DeviceInfoBackup[np].Lamp[i].FunctionalDateTime).ToShortDateString();
                                Riga[10] = Riga[10] + " " + DrasaliaFunction.SecondsToDateTime(1, _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].DeviceInfoBackup[np].Lamp[i].FunctionalDateTime).ToString("t");

                                Riga[11] = DrasaliaFunction.SecondsToDateTime(1, _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].DeviceInfoBackup[np].Lamp[i].AutonomyDateTime).ToShortDateString();
                                Riga[11] = Riga[11] + " " + DrasaliaFunction.SecondsToDateTime(1, _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].DeviceInfoBackup[np].Lamp[i].AutonomyDateTime).ToString("t");

                                Riga[12] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].DeviceInfoBackup[np].Lamp[i].Autonomy;

                                Riga[16] = DateTime.Now.ToShortDateString();
                                Riga[19] = DateTime.Now.ToShortDateString();

                                Riga[20] = "0";
                                Riga[21] = "0";
                                Riga[22] = np;
                                Riga[23] = p;
                                Riga[24] = "1";

                                // These columns come from the live values polling stored for loop
                                // A[3]/A[4]: column 9 ends up holding the first alarm timestamp
                                // from AggiornaVAlori(4), column 20 the raw alarm counter, and
                                // column 21 the dirty value only for device types 1 and 3.
                                Riga[9] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].Allarme;
                                Riga[20] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByALARM_COUNTER.Data[i];
                                if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Type == 1
                                    || _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[p].LoopPrg[np].Device[i].CommonLinePrg.Type == 3)
                                    Riga[21] = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByDirty.Data[i];
                                else
                                    Riga[21] = "-";

                                // Raw power byte scaled as 3.3 × raw × 11 / 255: raw 255 gives
                                // "36.30", raw 100 gives 14.235… shown as "14.24", and raw 0 gives
                                // ".00" with this format.
                                Double Volt = ((((double)3.3) * ((double)_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByPower.Data[i]) * 11) / 255);
                                Riga[18] = Volt.ToString("#.00");


                               

                                DevInfo.Tables[0].Rows.Add(Riga);

                            }



                        }
                    }
                }
            }

            catch(Exception)
            {

            }
             
        // If anything throws, the exception is dropped and the DataSet is returned with the rows
        // added so far.
        return DevInfo;
        }
        

        

        /// <summary>
        /// Sets ID_SOLUZIONE to -1 before saving, unlike tsSaveSirena_Click, then shows string 136
        /// plus the solution description in tsSolution.
        /// </summary>
        private void tsSaveName_Click(object sender, EventArgs e)
        {


           
                _Ram_Globale.Soluzione.ID_SOLUZIONE = -1;
                SalvApROGETTO();
                tsSolution.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 136, true) + _Ram_Globale.Soluzione.DESCRIZIONE;
            

        }




        /// <summary>
        /// Saves with the current ID_SOLUZIONE and refreshes the solution label the same way.
        /// </summary>
        private void tsSaveSirena_Click(object sender, EventArgs e)
        {
            SalvApROGETTO();
            tsSolution.Text = StringheFunct.CercaStringa(100, _DatiGlobali.StringheGlobali, 136, true) + _Ram_Globale.Soluzione.DESCRIZIONE;

        }




        /// <summary>
        /// Does nothing when pnlMain is empty; otherwise opens FormProgetto with the project type
        /// of the current view.
        /// </summary>
        public void SalvApROGETTO()
        {
            if (pnlMain.Controls.Count > 0)
            {
                FormMain Temp_Parent = this;
                FormProgetto Sample = new FormProgetto(ref Temp_Parent, ref _Ram_Globale, A, 0);
                

                // Loop map and devices views both save as type 1, sirens as 2 and hush as 3; any
                // other tag creates the dialog without showing it.
                switch (pnlMain.Tag.ToString())
                {

                    case "ucLoopMap":

                        Sample.ID_TIPO_progetto = 1;
                        Sample.ShowDialog();
                        break;


                    case "ucDispositivi":
                        Sample.ID_TIPO_progetto = 1;
                        Sample.ShowDialog();
                        break;

                    case "ucSirene":
                        Sample.ID_TIPO_progetto = 2;
                        Sample.ShowDialog();
                        break;

                    case "ucHush":
                        Sample.ID_TIPO_progetto = 3;
                        Sample.ShowDialog();
                        break;
                }

            }

        }







        /// <summary>
        /// Switches to the hush view after stopping polling and the running test.
        /// </summary>
        private void tsHush_Click(object sender, EventArgs e)
        {
            tsMappa.Checked = false;
            tsDispositivi.Checked = false;
            tsSirena.Checked = false;
            tsHush.Checked = true;
            // Setting TipoPolling to a negative value and cancelling bgw end the worker loop
            // before the view is replaced.
            TipoPolling = -1;
            if (bgw != null) bgw.CancelAsync();
            // Resets the test button to its off state and stops timerTest before calling
            // AvviaStopTest(0).
            tsOnOffTest.Tag = "0";
            tsOnOffTest.Image = pictureBox1.Image;
            timerTest.Enabled = false;
            timerTest.Stop();
            AvviaStopTest(0);
            FormMain Temp_Parent = this;
            SvuotaPannello();
            // With LoadFileSystemHUSH at -1 the user must pick an archive entry first; a negative
            // _ID returns here, leaving the panel empty because SvuotaPannello has already run.
            if (LoadFileSystemHUSH == -1)
            {
                FormArchivio Sample1 = new FormArchivio(Temp_Parent, 2);
                Sample1.ShowDialog();
                if (Sample1._ID >= 0)
                    _Ram_Globale.Soluzione.FILESYSTEM_Id = Sample1._ID;
                else
                    return;
                Sample1.Dispose();
            }
            ucHush Sample = new ucHush(ref Temp_Parent, ref _Ram_Globale, A);
            Sample.Dock = DockStyle.Fill;
            Sample.Height = pnlMain.Height;
            Sample.Width = pnlMain.Width;
            Sample.Refresh();
            pnlMain.Controls.Add(Sample);
            pnlMain.Tag = "ucHush";
            AbilitaToolbar("ucHush");

        }


        /// <summary>
        /// Hiding the progress bar enables the four view buttons again and resets the toolbar for
        /// the current view.
        /// </summary>
        private void tsPB_VisibleChanged(object sender, EventArgs e)
        {

            if (!tsPB.Visible)
            {
                tsMappa.Enabled = true;
                tsDispositivi.Enabled = true;
                tsSirena.Enabled = true;
                tsHush.Enabled = true;
                AbilitaToolbar(pnlMain.Tag.ToString());
            }

        }


    }
}
