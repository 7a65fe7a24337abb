using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace FireGeniusPro
{
    /// <summary>
    /// Project export for FormProgetto.btnExport_Click: the program's database file is copied to
    /// the chosen .loop file, and in the copy every other project is deleted the way
    /// FormProgetto.btnElimina_Click deletes one, so the file holds that project and the
    /// built-in archives. Compact then shrinks the file (the database is SQLite behind the
    /// OleDb stand-in, so VACUUM does what Jet's CompactDatabase did).
    /// </summary>
    public class AccessUtility
    {
        public void Export(string srcMdb, string destFile, int idProgetto)
        {
            File.Copy(srcMdb, destFile, true);

            OleDbConnection miaConn = new OleDbConnection();
            if (Database.ApriChiudiConnessione(ref miaConn, "", "", destFile, true))
            {
                OleDbCommand comandoSQL = new OleDbCommand("SELECT ID_PROGETTO FROM TBL_PROGETTI WHERE ID_PROGETTO<>?", miaConn);
                comandoSQL.Parameters.AddWithValue("?", idProgetto);
                DataSet ds = new DataSet();
                new OleDbDataAdapter(comandoSQL).Fill(ds);

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    int id = Convert.ToInt32(r["ID_PROGETTO"]);
                    Database.ElminaProgetto(id, miaConn);

                    Database.EliminaFileSystemProgetto(id, miaConn);
                }

                // DEVICE and COMMONLINE rows of solutions that have no project row.
                Database.EliminaTutteSOLUZIONI(idProgetto, miaConn);
                miaConn.Close();
            }
        }

        public void Compact(string file)
        {
            OleDbConnection miaConn = new OleDbConnection();
            if (Database.ApriChiudiConnessione(ref miaConn, "", "", file, true))
            {
                OleDbCommand comandoSQL = new OleDbCommand("VACUUM", miaConn);
                comandoSQL.ExecuteNonQuery();
                miaConn.Close();
            }
        }
    }
}
