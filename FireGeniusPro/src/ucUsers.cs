/*
 * Lists the active users in a grid and lets the operator add, change or delete them. Each button
 * checks the fields, calls one of the static helpers and then reloads the grid with CaricaUtenti,
 * so the view always shows what the store holds. Selecting a row copies its name and decrypted
 * level into the edit fields and clears password and PIN, so both must be typed again. A stored
 * value can only be encrypted once its IDUSER is known, which is why adding reads the next id
 * before writing the row.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// User management shown inside FormUser (FormMain.tsUsers_Click): the active USERS rows,
    /// and add, change and delete through Database.InserisciUtente, UpdateUtente and
    /// EliminaUtente. The values are stored as FormLogin checks them:
    /// EncryptString(IDUSER as "000" + value).
    /// </summary>
    public partial class ucUsers : UserControl
    {
        public FormMain _Main;
        public DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale;
        public globaldatatype _DatiGlobali = new globaldatatype();
        public int[] _A;

        public ucUsers(ref FormMain Main, ref DrasaliaGeneral.Tag_RAM_Globale Ram_Globale, int[] A)
        {
            InitializeComponent();

            _Main = Main;
            // Replaces the instance made by the field initializer, so this control and the main
            // form share one global data object.
            _DatiGlobali = _Main._DatiGlobali;
            _Ram_Globale = Ram_Globale;
            _A = A;
            this.Dock = DockStyle.Fill;
        }

        private void ucUsers_Load(object sender, EventArgs e)
        {
            CaricaUtenti();
        }

        /// <summary>
        /// Fills the grid with id (hidden), name and level of every active user.
        /// </summary>
        public void CaricaUtenti()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("IDUSER", typeof(int));
            dt.Columns.Add("Utente", typeof(string));
            dt.Columns.Add("Livello", typeof(string));

            // When the dataset is null or has no tables, the grid still gets the empty
            // three-column table.
            DataSet ds = Database.CaricaDatasetUtente("");
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    int IDUser = Convert.ToInt32(r["IDUSER"]);
                    // Levels are decrypted with the row's own IDUSER; a null result is shown as an
                    // empty level.
                    dt.Rows.Add(IDUser, r["USERNAME"].ToString(), FormLogin.Decifra(r["LVLUSER"], IDUser) ?? "");
                }
            }
            dgUtenti.DataSource = dt;
            // The column order IDUSER, Utente, Livello must stay as built above, because
            // UtenteSelezionato and dgUtenti_SelectionChanged read cells by index 0, 1 and 2.
            dgUtenti.Columns[0].Visible = false;
            dgUtenti.Columns[1].Width = 200;
        }

        /// <summary>
        /// The new user gets the next IDUSER, the same one InserisciUtente takes from GetMaxID, so
        /// the values can be encrypted with it beforehand.
        /// </summary>
        public static bool AggiungiUtente(string utente, string password, string livello, string pin)
        {
            int IDUser = -1;
            OleDbConnection miaConn = new OleDbConnection();
            if (Database.ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathData(), true))
            {
                IDUser = Database.GetMaxID(miaConn, "[USERS]", "IDUSER");
                miaConn.Close();
            }
            // When the connection cannot be opened, IDUser stays -1 and nothing is inserted.
            if (IDUser < 0) return false;

            // The id is zero-padded to at least three digits: 7 gives "007", so a password "abc"
            // is encrypted as "007abc"; 1234 stays "1234".
            string p = IDUser.ToString("000");
            return Database.InserisciUtente(utente,
                                            DrasaliaFunction.EncryptString(p + password),
                                            DrasaliaFunction.EncryptString(p + livello),
                                            DrasaliaFunction.EncryptString(p + pin));
        }

        public static bool ModificaUtente(int IDUser, string utente, string password, string livello)
        {
            // Only password and level are re-encrypted here; the PIN is not passed to
            // UpdateUtente.
            string p = IDUser.ToString("000");
            return Database.UpdateUtente(utente,
                                         DrasaliaFunction.EncryptString(p + password),
                                         DrasaliaFunction.EncryptString(p + livello),
                                         IDUser);
        }

        public static bool EliminaUtente(int IDUser, string utente)
        {
            return Database.EliminaUtente(utente, IDUser);
        }

        /// <summary>
        /// Id and name of the selected row, or -1 when nothing is selected.
        /// </summary>
        private int UtenteSelezionato(out string utente)
        {
            utente = "";
            // CurrentRow is null when the grid is empty, and the -1 then blocks change and delete.
            if (dgUtenti.CurrentRow == null) return -1;
            utente = dgUtenti.CurrentRow.Cells[1].Value.ToString();
            return Convert.ToInt32(dgUtenti.CurrentRow.Cells[0].Value);
        }

        private void dgUtenti_SelectionChanged(object sender, EventArgs e)
        {
            // CurrentRow can be null while the grid is being rebound or is empty.
            if (dgUtenti.CurrentRow == null) return;
            txtUtente.Text = dgUtenti.CurrentRow.Cells[1].Value.ToString();
            cmbLivello.Text = dgUtenti.CurrentRow.Cells[2].Value.ToString();
            txtPassword.Text = "";
            txtPin.Text = "";
        }

        private void btnAggiungi_Click(object sender, EventArgs e)
        {
            // Level and PIN may be left empty; only name and password are required.
            if (txtUtente.Text == "" || txtPassword.Text == "")
            {
                MessageBox.Show("Inserire utente e password", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The result is not checked; the grid is reloaded either way.
            AggiungiUtente(txtUtente.Text, txtPassword.Text, cmbLivello.Text, txtPin.Text);
            CaricaUtenti();
        }

        private void btnModifica_Click(object sender, EventArgs e)
        {
            string utente;
            int IDUser = UtenteSelezionato(out utente);
            if (IDUser < 0 || txtPassword.Text == "")
            {
                MessageBox.Show("Selezionare un utente e inserire la password", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ModificaUtente(IDUser, utente, txtPassword.Text, cmbLivello.Text);
            CaricaUtenti();
        }

        private void btnElimina_Click(object sender, EventArgs e)
        {
            string utente;
            int IDUser = UtenteSelezionato(out utente);
            if (IDUser < 0) return;
            // The user is deleted only when the operator confirms with Yes.
            if (DialogResult.Yes == MessageBox.Show("Eliminare l'utente " + utente + "?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                EliminaUtente(IDUser, utente);
                CaricaUtenti();
            }
        }
    }
}
