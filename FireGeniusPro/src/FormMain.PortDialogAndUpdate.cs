/*
 * Holds two handlers. A one-shot timer tick stops its timer, shows the FormSeriali port dialog,
 * then copies a value from _Ram_Globale into _Comm's channel. The update menu item shows
 * FormUpdate and then calls rebootEDRV2000.
 */
using System;
using System.Windows.Forms;


using FireGeniusPro;












namespace FireGeniusPro
{
    public partial class FormMain
    {

        private void timer1Wellavex_Tick(object sender, EventArgs e)
        {
            timer1Wellavex.Enabled = false;
            timer1Wellavex.Stop();

            FormMain f3 = (FormMain)this;

            FormSeriali f1 = new FormSeriali(ref _Ram_Globale, 1, f3);

   
            f1.ShowDialog();

            _Comm._myCanale.SerialeLocale.NumPorta = _Ram_Globale.LanCluster[0].CanaleNodo[1].IPAddress;
        }

        private void tsUpdateWELLAVEX2000_Click(object sender, EventArgs e)
        {

            FormUpdate f = new FormUpdate();
            f.ShowDialog();

            rebootEDRV2000();

        }




    }
}
