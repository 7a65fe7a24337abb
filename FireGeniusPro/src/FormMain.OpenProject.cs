/*
 * Clears the current solution shown in the status strip, then, if a view is loaded in pnlMain,
 * opens a FormProgetto dialog whose project type depends on the view named by pnlMain.Tag. For the
 * loop map and device views it calls initVarius and initDevice, shows the dialog, then replaces
 * the panel contents with a new control of the same kind. For the sounder view it passes the
 * dialog's DataSet to the existing control, and for ucHush it only shows the dialog. The status
 * text is then rebuilt from a lookup string plus _Ram_Globale.Soluzione.DESCRIZIONE, which was
 * blanked at the start, so any text it shows was set by the calls in between.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;



namespace FireGeniusPro
{
    public partial class FormMain
    {


        private void tsApriProgettoToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The solution is cleared before anything else, so an ID of -1 and an empty
            // description remain even when the method returns early below.
            _Ram_Globale.Soluzione.ID_SOLUZIONE = -1;
            _Ram_Globale.Soluzione.DESCRIZIONE = "";
            this.tsSolution.Text = StringheFunct.CercaStringa(100,  this._DatiGlobali.StringheGlobali, 135, true);




            // With no control in pnlMain there is no view to reopen, so the method ends here with
            // the solution still cleared and the "no solution" text in tsSolution.
            if (this.pnlMain.Controls.Count <= 0)
            {
                return;
            }

            {
                FormMain f3 = (FormMain)this;
                // The dialog is built once, before the switch, with 2 as its last argument. Each
                // case only sets ID_TIPO_progetto (1, 1, 2 or 3) before showing it.
                FormProgetto f = new FormProgetto(ref f3, ref _Ram_Globale, A, 2);
    
                if (pnlMain.Tag != null && f3 != null)    
                {
                // The tag is the view name written when a control was put in the panel. A tag
                // matching no case shows no dialog, but the status text below is still rebuilt.
                switch (pnlMain.Tag.ToString())
                    {
                        case "ucLoopMap":

                            initVarius();
                            initDevice();

                            f.ID_TIPO_progetto = 1;
                            // The loop map is rebuilt after ShowDialog whatever DialogResult the
                            // dialog returns.
                            f.ShowDialog();



                            this.tsMappa.Checked = true;
                            SvuotaPannello();
                            ucLoopMap loopmap = new ucLoopMap(ref f3, ref _Ram_Globale, A);
                            loopmap.Dock = DockStyle.Fill;
                            loopmap.Height = pnlMain.Height;
                            loopmap.Width = pnlMain.Width;

                            loopmap.Refresh();


                            pnlMain.Controls.Add(loopmap);

                            // The tag is written again so later handlers can tell which view is
                            // loaded, for example timerTest_Tick, which chooses its reads from it.
                            pnlMain.Tag = "ucLoopMap";


                            break;
                        case "ucDispositivi":
                            initVarius();
                            initDevice();

                            f.ID_TIPO_progetto = 1;
                            f.ShowDialog();





                            SvuotaPannello();
                            // Forces a full collection and blocks until pending finalizers have
                            // run, after the old control is removed and before the new device view
                            // is created.
                            GC.Collect();
                            GC.WaitForPendingFinalizers();

                            ucDispositivi uc = new ucDispositivi(ref f3, ref _Ram_Globale, A);
                            uc.Dock = DockStyle.Fill;
                            uc.Height = pnlMain.Height;
                            uc.Width = pnlMain.Width;


                            uc.Refresh();


                            pnlMain.Controls.Add(uc);

                            pnlMain.Tag = "ucDispositivi";
                            break;
                        case "ucSirene":
                            
                            {
                                f.ID_TIPO_progetto = 2;
                                f.ShowDialog();
                                // Looks up the existing control by the name stored in the tag. The
                                // sounder control must carry the Name "ucSirene", otherwise Find
                                // returns an empty array and [0] throws.
                                ucSirene sirene = (ucSirene)pnlMain.Controls.Find(pnlMain.Tag.ToString(), true)[0];


                                // The DataSet reaches the sounder view only on OK and only if it
                                // holds at least one table; otherwise the view keeps what it
                                // already shows.
                                if (f.DialogResult == DialogResult.OK)
                                {
                                    if (f.ds.Tables.Count > 0)
                                    {
                                        DataSet ds2 = f.ds;
                                        sirene.NewFileSystem(ds2);
                                    }
                                }


                            }
                            break;
                        case "ucHush":

                            f.ID_TIPO_progetto = 3;
                            f.ShowDialog();


                            break;

                    }
                

                                // The status text is rebuilt in every case that passed the Tag
                                // check, including an unmatched tag.
                                this.tsSolution.Text = StringheFunct.CercaStringa(100, this._DatiGlobali.StringheGlobali, 136, true) + _Ram_Globale.Soluzione.DESCRIZIONE;



                }



            }






        }




    }
}
