/*
 * Sends panel commands and runs the periodic test polling of loop devices. tsPilotaggio_Click
 * copies the selected node's channel settings into _Comm's channel, turns the clicked item's Tag
 * into a command byte, updates the toolbar button, and sends the command over an opened
 * connection. timerTest_Tick stops its own timer, reads device data through LeggiWELLAVEX
 * according to TipoPolling and the view named by pnlMain.Tag, then restarts the timer unless
 * TipoPolling is negative. FormMain_FormClosed sets TipoPolling to -1 so the timer stays stopped.
 * setLogici_Click sends a command to each device flagged for a logical-address change and marks
 * its label when the command succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using FireGeniusPro;










using System.Threading;



namespace FireGeniusPro
{
    public partial class FormMain
    {

        private void tsPilotaggio_Click(object sender, EventArgs e)
        {


            // AssegnaSeriale runs before the channel fields are overwritten below, so the values
            // copied from the node entry are the ones in effect for the send.
            AssegnaSeriale();

          

            #region ASSEGNO SO QUALE PORTA Ã¨ COLLEGATO TOOL
            //Quindi prendo il canale e lo modifico quello scelto con la tendina
                    _Comm._myCanale.IPAddress = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].IPAddress;
      // Every connection field comes from the same CanaleNodo entry, picked by A[0] and A[1]. The
      // Pilotaggio call below uses those same two indexes.
      _Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale.NumPorta;
      _Comm._myCanale.hornetGateway = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].hornetGateway;
      _Comm._myCanale.TipoComm = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].TipoComm;
      _Comm._myCanale.SerialeLocale = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].SerialeLocale;
      _Comm._myCanale.FirmwareVer = _Ram_Globale.LanCluster[A[0]].CanaleNodo[A[1]].FirmwareVer;
      _Comm._myCanale.MaxTent = 3;
   #endregion

      

            ToolStripItem item = (ToolStripItem)sender;

            // cmd stays 0 if the Tag is not one of "0" to "3". In that case the button keeps its
            // image and text, but a command is still sent. The sender must be a ToolStripItem with
            // a non-null Tag, or the cast or ToString throws.
            byte cmd = 0;
            // The mapping is cmd = 16 plus the tag's value, with the image index equal to the tag.
            // For example, Tag "1" gives cmd 17 and image 1, and Tag "3" gives cmd 19 and image 3.
            if (item.Tag.ToString() == "1")
            {
                cmd = 17;
                this.tsPilotaggio.Image = this.imageList1.Images[1];
                this.tsPilotaggio.Text = StringheFunct.CercaStringa(100, this._DatiGlobali.StringheGlobali, 116, true);
            }
            else if (item.Tag.ToString() == "0")
            {
                cmd = 16;
                this.tsPilotaggio.Image = this.imageList1.Images[0];
                this.tsPilotaggio.Text = StringheFunct.CercaStringa(100, this._DatiGlobali.StringheGlobali, 115, true);
            }
            else if (item.Tag.ToString() == "2")
            {
                cmd = 18;
                this.tsPilotaggio.Image = this.imageList1.Images[2];
                this.tsPilotaggio.Text = StringheFunct.CercaStringa(100, this._DatiGlobali.StringheGlobali, 117, true);
            }
            else if (item.Tag.ToString() == "3")
            {
                cmd = 19;
                this.tsPilotaggio.Image = this.imageList1.Images[3];
                this.tsPilotaggio.Text = StringheFunct.CercaStringa(100, this._DatiGlobali.StringheGlobali, 118, true);
            }

                    
            // Refresh repaints the strip immediately, so the new image and text appear before the
            // send below, which can block.
            this.tsMain.Refresh();


            // The command is sent only when open returns zero or more. close is called on both
            // paths.
            if (_Comm.open() >= 0)
            {
                //Mi collego all'IP del pannello selezionato.
                bool success = _Comm.Pilotaggio(ref _Ram_Globale, 0, 0xFF, Convert.ToByte(A[0]), Convert.ToByte(A[1]), false, false, 0, cmd);


                TimeSpan timeElapesed;
                // The elapsed time is measured from the node's stored LastCommand after the send.
                // If more than 300 s (5 * 60) have passed, the time is reset to now and the thread
                // waits. For example, a last command 10 minutes ago gives 600 s, so the method
                // stamps and sleeps. A second click within 5 minutes skips the wait.
                timeElapesed = DateTime.Now - _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand;

                if (timeElapesed.TotalSeconds > 5 * 60)
                {
                    _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].Panel.LastCommand = DateTime.Now;

                 

                    // Sleeps the UI thread for 6000 ms, so the form does not respond during this
                    // wait.
                    Thread.Sleep(6000);
                }

            }
            _Comm.close();


        }



     

      

        public void timerTest_Tick(object sender, EventArgs e)
        {
       




            timerTest.Enabled = false; //Evita che scada - ripassi di qua.
            timerTest.Stop();

            // Pumps pending UI messages before the reads, so a click that changes TipoPolling can
            // take effect before polling starts.
            Application.DoEvents();


        
            // targetAddress starts as four 0xFF bytes. Only byte 0 is changed below, to 0xFF, 0 or
            // 128, depending on the read.
            byte[] targetAddress = new byte[4];
            for (byte i = 0; i < targetAddress.Length; i++) targetAddress[i] = 0xff;

            // TipoPolling 0 scans the whole loop, and 1 reads only the device at LogicAdd. Any
            // other non-negative value reads nothing but still restarts the timer at the end.
            if (this.TipoPolling == 0)
            {
                // pnlMain.Tag is read only when the panel has a control, and that control's view
                // must have set a Tag, or ToString throws.
                if (this.pnlMain.Controls.Count > 0)
                {
                    // The device view gets extra reads first: 101, then 102, then 103 twice, with
                    // targetAddress[0] set to 0 and then 128. After those comes the per-device
                    // scan. The loop map view gets only the scan.
                    if (pnlMain.Tag.ToString() == "ucDispositivi")
                    {
                        targetAddress[0] = 0xff;

                        this.LeggiWELLAVEX(101, 0, 0, 0, targetAddress, 0);

                        this.LeggiWELLAVEX(102, 0, 0, 0, targetAddress, 0);

                        targetAddress[0] = 0;
                        this.LeggiWELLAVEX(103, 0, 0xff, 0, targetAddress, 0);
                        targetAddress[0] = 128;
                        this.LeggiWELLAVEX(103, 0, 0xff, 0, targetAddress, 0);
                        // j runs from 0 to 240, so 241 device slots are visited. The scan stops as
                        // soon as TipoPolling is no longer 0, for example after
                        // FormMain_FormClosed sets it to -1.
                        for (byte j = 0; j < 241; j++)
                        {
                            if (this.TipoPolling != 0)
                            {
                                break;
                            }
                            // Only slots whose Enrolled flag is non-zero are read, using the
                            // current cmd and the slot number j.
                            if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].CommonLinePrg.Flags.Enrolled != 0)
                            {

                                targetAddress[0] = 0xff;
                                this.LeggiWELLAVEX((ushort)this.cmd, 0, j, 1, targetAddress, 0);

                                // After each read, the first two data bytes of the module's
                                // PassingCmd entry are copied into this device. The entry is
                                // indexed by A[4] and not by j, so every device shares it, and the
                                // copy must happen before the next read.
                                byte A1 = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByMemory.Data[0];
                                byte A2 = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByMemory.Data[1];

                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].Byte0 = A1;
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].Byte1 = A2;

                            }
                        }
                    }
                    else if (pnlMain.Tag.ToString() == "ucLoopMap")
                    {
                        // Same slot scan as the device view, without the preliminary reads.
                        for (byte j = 0; j < 241; j++)
                        {
                            if (this.TipoPolling != 0)
                            {
                                break;
                            }
                            if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].CommonLinePrg.Flags.Enrolled != 0)
                            {

                                targetAddress[0] = 0xff;
                                this.LeggiWELLAVEX((ushort)this.cmd, 0, j, 1, targetAddress, 0);

                                byte A1 = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByMemory.Data[0];
                                byte A2 = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].PassingCmd[A[4]].Bytes.ByMemory.Data[1];

                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].Byte0 = A1;
                                _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[j].Byte1 = A2;

                            }
                        }
                        
                    }
                }
            }
            else if (this.TipoPolling == 1)
            {


                    // Reads only the device at LogicAdd with the current cmd. Convert.ToByte
                    // throws if LogicAdd is outside 0 to 255.
                    this.LeggiWELLAVEX((ushort)this.cmd, 0, Convert.ToByte(this.LogicAdd), 1, targetAddress, 0);

                // The device's Type chooses the extra reads. Type 1 or 3 adds read 101, and type 3
                // also adds read 7 at the same address. So type 3 triggers three reads, and type 2
                // triggers only the first.
                byte TipoDevice = _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[this.LogicAdd].CommonLinePrg.Type;

                if (TipoDevice == 1 || TipoDevice == 3)
                this.LeggiWELLAVEX(101, 0, 0, 0, targetAddress, 0);

                if (TipoDevice == 3)
                this.LeggiWELLAVEX(7, 0, Convert.ToByte(this.LogicAdd), 1, targetAddress, 0);
            }


 
            // This check is the only way the timer comes back. A negative TipoPolling leaves it
            // stopped after this tick.
            if (this.TipoPolling >= 0)
            {

                timerTest.Enabled = true; //Evita che scada - ripassi di qua.
                timerTest.Start();


            }

        }


        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {

       

            // -1 is the value that keeps timerTest_Tick from restarting the timer, and it also
            // ends a running slot scan at its next check.
            this.TipoPolling = -1;
            this.tsOnOffTest.Tag = "0";

            // The test toggle is reset to Tag "0" and to pictureBox1's image, so the test shows as
            // off.
            this.tsOnOffTest.Image = pictureBox1.Image;


            timerTest.Enabled = false; //Evita che scada - ripassi di qua.
            timerTest.Stop();


            //Spengo tutto.
            this.AvviaStopTest(0);


        }



        private void tsButtonLeggi_Click(object sender, EventArgs e)
        {


        }

        private void btnLeggiLoop_Click(object sender, EventArgs e)
        {

            this.LeggiLoop(2);

        }

        private void btnLeggiLista_Click(object sender, EventArgs e)
        {
        }

        private void tsScrivi_Click(object sender, EventArgs e)
        {


        
        
        }

        /// <summary>
        /// Visits the same 241 slots. A slot qualifies only when bit 4 of Enrolled is set and
        /// SWAP_LOGICO is non-zero.
        /// </summary>
        private void setLogici_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 241; i++)
            {
                if (DrasaliaFunction.IsBitSet(_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].CommonLinePrg.Flags.Enrolled, 4))
                {
                    if (_Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].CommonLinePrg.SWAP_LOGICO != 0)
                    {

                        byte[] Multicst = new byte[4];

                        // The target address is built from the device's serial number, not the
                        // 0xFF address used by polling, and the last argument to LeggiWELLAVEX is
                        // 1 here instead of 0.
                        DrasaliaFunction.AddressUiToByte(ref Multicst, _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].SerialNumber);



                         
                        byte tipocmd = 0x01;
                        bool result = this.LeggiWELLAVEX(tipocmd, 0, Convert.ToByte(i), 1, Multicst, 1);


                        // SWAP_LOGICO is cleared only when the command returns true. Devices that
                        // fail stay flagged and are sent again on the next click.
                        if (result == true)
                        {
                            _Ram_Globale.LanCluster[A[0]].Nodo[A[1]].LoopModulePrg[A[3]].LoopPrg[A[4]].Device[i].CommonLinePrg.SWAP_LOGICO = 0;


                            // Labels are found by the name "btDevice" plus the slot number, so
                            // slot 12 gives btDevice12. If no such control exists, the colour
                            // change is skipped.
                            if (this.Controls.Find("btDevice" + i.ToString(), true).Length > 0)
                            {
                                Label label = this.Controls.Find("btDevice" + i.ToString(), true)[0] as Label;

                                label.BackColor = Color.LimeGreen;
                                label.BorderStyle = BorderStyle.FixedSingle;
                            }
                        }
                    }
                }

           
           
            
            }



        }



    }
}
