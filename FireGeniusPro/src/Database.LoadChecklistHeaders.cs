/*
 * Reads the header rows (list ID, start date and intervention date) of the initial checklist for
 * the current solution, cluster and node into a table named "Tabella" inside a new DataSet. If
 * anything fails, the exception message appears in a message box and null is returned, so callers
 * must check for null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;


namespace FireGeniusPro
{
    internal partial class Database
    {

        public static DataSet LoadLISTACONTROLLOINIZIALE_TESTATA(ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn)
        {
            OleDbCommand myComm = null;
            OleDbDataAdapter myAdapter = null;
            string sqlstr = null;
            DataSet ds = new DataSet();
            try
            {
                ds = new DataSet("Tabella");
                sqlstr = "";
                sqlstr = sqlstr + "SELECT ID_LISTA, DATADA, DATAINTERVENTO  ";
                sqlstr = sqlstr + "FROM LISTACONTROLLOINIZIALE  ";
                sqlstr = sqlstr + "WHERE ID_SOLUZIONE=?";
                sqlstr = sqlstr + " AND ID_CLUSTER=?";
                sqlstr = sqlstr + " AND ID_NODO=?";

                myComm = new OleDbCommand(sqlstr, miaConn);
                // OleDb binds the ? placeholders by position, not by name, so these three
                // parameters must be added in the same order as the WHERE clause.
                myComm.Parameters.AddWithValue("@ID_SOLUZIONE", RamGlobale.Soluzione.ID_SOLUZIONE);
                myComm.Parameters.AddWithValue("@ID_CLUSTER", ID_CLUSTER);
                myComm.Parameters.AddWithValue("@ID_NODO", ID_NODO);
                myAdapter = new OleDbDataAdapter(myComm);
                OleDbCommandBuilder conbuilder = new OleDbCommandBuilder(myAdapter);

                myAdapter.Fill(ds, "Tabella");
                myAdapter = null;
                myComm = null;

                return ds;
            }
            catch (Exception exp)
            {
                ds = null;

                System.Windows.Forms.MessageBox.Show(exp.Message);
                return ds;
            }
        }
    }
}
