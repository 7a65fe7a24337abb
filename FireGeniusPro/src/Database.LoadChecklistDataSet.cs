/*
 * Loads LISTACONTROLLOINIZIALE rows matching the solution ID in RamGlobale and the given cluster
 * and node into a DataSet table named "Tabella".
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data;

namespace FireGeniusPro
{
	internal partial class Database
	{
        
		public static DataSet LoadLISTACONTROLLOINIZIALE_DATASET( ref Tag_RAM_Globale RamGlobale, int ID_CLUSTER, int ID_NODO, OleDbConnection miaConn )
		{			
			OleDbCommand cmd;
			OleDbDataAdapter da;
			DataSet ds = new DataSet();
			string q;			
			
			try
			{

				ds = new DataSet( "Tabella" );
				
				q = "";			
				q = q + "SELECT * FROM LISTACONTROLLOINIZIALE ";
				q = q + " WHERE ";
				// The three filters are joined with AND, so a row must match all of them.
				q = q + " ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE;
				q = q + " AND ID_CLUSTER=" + ID_CLUSTER;
				q = q + " AND ID_NODO=" + ID_NODO;
				cmd = new OleDbCommand( q, miaConn );
				da = new OleDbDataAdapter( cmd );
				OleDbCommandBuilder cb = new OleDbCommandBuilder( da );				
                // Loading the schema first brings in key and column constraints before Fill adds
                // the rows.
                da.FillSchema( ds, SchemaType.Source, "Tabella" );			                
                da.Fill( ds, "Tabella" );
				da =  null;
				cmd = null;
				return ds;				
			}
			catch(Exception ex)
			{
				// Errors are shown rather than thrown, so callers may receive an empty DataSet.
				MessageBox.Show( ex.Message );
				return ds;
			}
		}
	
	} // fine classe
} // fine namespace
