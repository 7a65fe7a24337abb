using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// Login opened modally by FormMain_Load. The typed user and password are checked against the
    /// active USERS rows as Database.SalvaUtente stores them: every field is
    /// EncryptString(IDUSER as "000" + value). On success CurrentUser is filled and log is true.
    /// </summary>
    public partial class FormLogin : Form
    {
        private DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale;
        private globaldatatype _DatiGlobali;

        /// <summary>
        /// Read by FormMain_Load after ShowDialog: false closes the program.
        /// </summary>
        public bool log = false;

        public FormLogin(ref DrasaliaGeneral.Tag_RAM_Globale Ram_Globale, globaldatatype DatiGlobali)
        {
            InitializeComponent();

            _Ram_Globale = Ram_Globale;
            _DatiGlobali = DatiGlobali;

            btnOk.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 117, true);
            btnAnnulla.Text = StringheFunct.CercaStringa(122, _DatiGlobali.StringheGlobali, 118, true);
        }

        /// <summary>
        /// The last user who logged in (ApplicationSetting.LSTL, written by FormMain_Load through
        /// UpdateLSTL) is pre-filled, so only the password is asked.
        /// </summary>
        private void FormLogin_Load(object sender, EventArgs e)
        {
            int IDLast = -1;
            OleDbConnection miaConn = new OleDbConnection();
            if (Database.ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathDataDB(), true))
            {
                Database.LoadLSTL(ref IDLast, miaConn);
                miaConn.Close();
            }

            DataSet ds = Database.CaricaDatasetUtente("");
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    if (Convert.ToInt32(r["IDUSER"]) == IDLast)
                    {
                        txtUtente.Text = r["USERNAME"].ToString();
                        txtPassword.Select();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// True when an active user of that name has that password. Fills CurrentUser from its row.
        /// </summary>
        public bool ControllaUtente(string utente, string password)
        {
            // An empty name would make CaricaDatasetUtente return every active user.
            if (utente == "") return false;

            DataSet ds = Database.CaricaDatasetUtente(utente);
            if (ds == null || ds.Tables.Count == 0) return false;

            foreach (DataRow r in ds.Tables[0].Rows)
            {
                int IDUser = Convert.ToInt32(r["IDUSER"]);
                if (Decifra(r["PWD"], IDUser) == password)
                {
                    _Ram_Globale.CurrentUser.IDUser = IDUser;
                    _Ram_Globale.CurrentUser.Username = r["USERNAME"].ToString();
                    _Ram_Globale.CurrentUser.LVLUSER = Decifra(r["LVLUSER"], IDUser) ?? "";
                    _Ram_Globale.CurrentUser.RQP = Decifra(r["RQP"], IDUser) ?? "";
                    _Ram_Globale.CurrentUser.Pin_Panel = Decifra(r["PIN_PANEL"], IDUser) ?? "";
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The stored value without its "000" id prefix, or null when the field is empty, not
        /// encrypted with the program's key, or belongs to another id.
        /// </summary>
        public static string Decifra(object campo, int IDUser)
        {
            try
            {
                string s = DrasaliaFunction.DecryptString(campo.ToString());
                if (s.StartsWith(IDUser.ToString("000")))
                    return s.Substring(IDUser.ToString("000").Length);
            }
            catch (Exception)
            {
            }
            return null;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            log = ControllaUtente(txtUtente.Text, txtPassword.Text);
            if (log)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("Utente o password errati", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtPassword.Text = "";
                txtPassword.Select();
            }
        }

        private void btnAnnulla_Click(object sender, EventArgs e)
        {
            log = false;
            Close();
        }
    }
}
