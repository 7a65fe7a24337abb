/*
 * Upgrades an Access database by copying preset rows from update .mdb files kept under the
 * application's Data folder, and it reads and writes the USERS table. Each Aggiorna method
 * connects to one update file with ApriChiudiConnessione and reads fixed-key rows from several
 * tables into separate DataSets. Then, for each matching table on the caller's connection, it
 * loads the target table, appends copies of those rows and writes them back through an
 * OleDbCommandBuilder. AggiornaDa1_01_A_1_02 creates its six _HS tables before copying into them,
 * so those steps must stay in that order. The user methods load active users, insert a single user
 * with positional parameters, or rebuild the whole USERS table from RamGlobale.User inside one
 * transaction.
 */
namespace FireGeniusPro
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using SounderSequenceManager;
    using System.Windows.Forms;
    partial class Database
    {
        /// <summary>
        /// Creates the six _HS tables on miaConn and seeds them with the ID_FS = 1 rows from
        /// Update_1_0_2.mdb. All six source tables are read before anything is written. The method
        /// returns nothing, and any exception ends up in a message box, so the caller cannot tell
        /// success from failure.
        /// </summary>
        private static void AggiornaDa1_01_A_1_02(OleDbConnection miaConn)
        {
            try
            {
                // The tables must exist before the target phase below runs SELECT * against them,
                // because that query gives the DataTable its columns. If the tables are missing,
                // the first target Fill throws and the catch shows the message.
                CreateTable_FILE_HS(miaConn);
                CreateTable_FILESYSTEM_HS(miaConn);
                CreateTable_RESOURCE_HS(miaConn);
                CreateTable_SEQ_SLOT_HS(miaConn);
                CreateTable_SEQUENCE_HS(miaConn);
                CreateTable_LANGUAGE_HS(miaConn);

                OleDbConnection tempConn = new OleDbConnection();
                string pathDB;
                // The update file is found through Application.StartupPath. Moving the executable
                // without its Data folder makes the connection attempt below fail.
                pathDB = Application.StartupPath + "\\Data\\Update_1_0_2.mdb";
                // When ApriChiudiConnessione returns false, the whole copy step is skipped without
                // any message, and only the empty tables created above remain.
                if (ApriChiudiConnessione(ref tempConn, "", "", pathDB, true))
                {
                    OleDbCommand comandoSQL;
                    OleDbDataAdapter dataAdapter;
                    // Each source table gets its own DataSet, because every one of them must still
                    // be in memory when the write-back phase runs further down.
                    System.Data.DataSet dataSetTempFILE = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempFILESYSTEM = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempRESOURCE = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempSEQ_SLOT = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempSEQUENCE = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempLANGUAGE = new System.Data.DataSet();
                    string mioSQL = "";

                    //FILE_HS
                    mioSQL = mioSQL + "SELECT * FROM FILE_HS  WHERE [ID_FS]=" + 1;
                    // Every read in this phase goes to tempConn, the update file, and not to
                    // miaConn.
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    // Fill without a table name puts the result in the DataSet's only table, so
                    // the loop later reaches it as Tables[0]. If no row has ID_FS = 1, the table
                    // is empty and nothing is copied for FILE_HS.
                    dataAdapter.Fill(dataSetTempFILE);
                    comandoSQL = null; dataAdapter = null;

                    //FILESYSTEM_HS
                    mioSQL = "";
                    // Uses the same ID_FS = 1 filter as FILE_HS, so only that key's rows are
                    // carried over for each table.
                    mioSQL = mioSQL + "SELECT * FROM FILESYSTEM_HS  WHERE [ID_FS]=" + 1;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempFILESYSTEM);
                    comandoSQL = null; dataAdapter = null;


                    //RESOURCE_HS
                    mioSQL = "";
                    // RESOURCE_HS is written in brackets here and in the target query, and both
                    // queries use it the same way.
                    mioSQL = mioSQL + "SELECT * FROM [RESOURCE_HS]  WHERE [ID_FS]=" + 1;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempRESOURCE);
                    comandoSQL = null; dataAdapter = null;


                    //SEQ_SLOT_HS
                    mioSQL = "";
                    // Reads the SEQ_SLOT_HS rows that are copied in the fourth write-back block.
                    mioSQL = mioSQL + "SELECT * FROM SEQ_SLOT_HS  WHERE [ID_FS]=" + 1;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempSEQ_SLOT);
                    comandoSQL = null; dataAdapter = null;


                    //SEQUENCE_HS
                    mioSQL = "";
                    // Reads the SEQUENCE_HS rows that are copied in the fifth write-back block.
                    mioSQL = mioSQL + "SELECT * FROM SEQUENCE_HS  WHERE [ID_FS]=" + 1;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempSEQUENCE);
                    comandoSQL = null; dataAdapter = null;


                    comandoSQL = null; dataAdapter = null;
                    //LANGUAGE_HS
                    mioSQL = "";
                    // This is the last source read. Its adapter is replaced, not cleared, when the
                    // target phase starts.
                    mioSQL = mioSQL + "SELECT * FROM LANGUAGE_HS  WHERE [ID_FS]=" + 1;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempLANGUAGE);

                    // From here on every query runs on miaConn, the database being upgraded.
                    System.Data.DataSet dataSetFILE_HS = new System.Data.DataSet();
                    mioSQL = "";
                    mioSQL += "SELECT * FROM FILE_HS  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    // The builder attaches itself to this adapter and produces the INSERT command
                    // that Update needs, since the adapter only has a SELECT.
                    OleDbCommandBuilder commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    // Filling the target first gives the DataTable the target's column schema,
                    // which NewRow needs. Rows already in the table load as Unchanged and are not
                    // sent back by Update.
                    dataAdapter.Fill(dataSetFILE_HS, "Tabella");
                    DataRow VecchieRighe;
                    DataRow NuovaRigaOra;
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempFILE.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILE_HS.Tables[0].NewRow();
                        // ItemArray copies values by position, so source and target columns must
                        // line up in order and type. For example, a source row (5, "x") lands in
                        // the first and second target columns. The Clone keeps the new row from
                        // sharing the source's array.
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        // Adding the row marks it as Added, which is the only state that Update
                        // turns into an INSERT.
                        dataSetFILE_HS.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    // Update then runs against a new adapter that has its own command builder on
                    // the same SELECT.
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    // Only the rows added above are inserted. Each Update commits by itself, so if
                    // a later table throws, for example on a duplicate key, the rows already
                    // written to earlier tables stay.
                    dataAdapter.Update(dataSetFILE_HS, "Tabella");
                    comandoSQL = null;
                    dataSetFILE_HS = null;
                    dataAdapter = null;

                    mioSQL = "";
                    mioSQL = mioSQL + "SELECT * FROM [FILESYSTEM_HS]  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    // The same DataSet variable is reused for each table, with a new DataSet each
                    // time, so rows from the previous table never mix in.
                    dataSetFILE_HS = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILE_HS, "Tabella");
                    // Appends the FILESYSTEM_HS rows read from the update file.
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempFILESYSTEM.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILE_HS.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILE_HS.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILE_HS, "Tabella");
                    comandoSQL = null;
                    dataSetFILE_HS = null;
                    dataAdapter = null;


                    mioSQL = "";
                    mioSQL = mioSQL + "SELECT * FROM [RESOURCE_HS]  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILE_HS = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILE_HS, "Tabella");
                    // Appends the RESOURCE_HS rows read from the update file.
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempRESOURCE.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILE_HS.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILE_HS.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILE_HS, "Tabella");
                    comandoSQL = null;
                    dataSetFILE_HS = null;
                    dataAdapter = null;


                    mioSQL = "";
                    mioSQL = mioSQL + "SELECT * FROM SEQ_SLOT_HS  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILE_HS = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILE_HS, "Tabella");
                    // Appends the SEQ_SLOT_HS rows read from the update file.
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempSEQ_SLOT.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILE_HS.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILE_HS.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILE_HS, "Tabella");
                    comandoSQL = null;
                    dataSetFILE_HS = null;
                    dataAdapter = null;


                    mioSQL = "";
                    mioSQL = mioSQL + "SELECT * FROM SEQUENCE_HS  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILE_HS = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILE_HS, "Tabella");
                    // Appends the SEQUENCE_HS rows read from the update file.
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempSEQUENCE.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILE_HS.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILE_HS.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILE_HS, "Tabella");
                    comandoSQL = null;
                    dataSetFILE_HS = null;
                    dataAdapter = null;


                    mioSQL = "";
                    mioSQL = mioSQL + "SELECT * FROM LANGUAGE_HS  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILE_HS = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILE_HS, "Tabella");
                    // Appends the LANGUAGE_HS rows read from the update file. This is the last
                    // table, after which the method returns normally.
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempLANGUAGE.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILE_HS.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILE_HS.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILE_HS, "Tabella");
                    comandoSQL = null;
                    dataSetFILE_HS = null;
                    dataAdapter = null;

                }
            }
            catch (Exception ex)
            {
                // Any failure, whether opening, reading, a schema mismatch or an insert conflict,
                // only shows its message here. Nothing is rethrown, and nothing written before the
                // failure is undone.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Seeds FILE_BIN, FILE, FILESYSTEM, SEQUENCE_SLOT and TONE_SLOT on miaConn with the rows
        /// from Update_1_0_1.mdb whose ID_PROGETTO is 0 and FS_ID is 2. Unlike the 1.02 step it
        /// creates no tables, so the targets must already exist. It reads everything first and then
        /// writes each table in turn.
        /// </summary>
        private static void AggiornaDa1_00_A_1_01(OleDbConnection miaConn)
        {
            try
            {
                OleDbConnection tempConn = new OleDbConnection();
                string pathDB;
                // Same layout as the other upgrade steps: one .mdb per version under
                // StartupPath\Data.
                pathDB = Application.StartupPath + "\\Data\\Update_1_0_1.mdb";
                // A false return skips the upgrade quietly.
                if (ApriChiudiConnessione(ref tempConn, "", "", pathDB, true))
                {
                    OleDbCommand comandoSQL;
                    OleDbDataAdapter dataAdapter;
                    System.Data.DataSet dataSetTempFILEBIN = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempFILE = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempFILESYSTEM = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempSEQ_SLOT = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempTONE_SLOT = new System.Data.DataSet();
                    string mioSQL = "";

                    //FILE_BIN
                    mioSQL = "";
                    // Both filter values are fixed, so the same five-table slice is copied
                    // whatever data the target already holds.
                    mioSQL = mioSQL + "SELECT * FROM FILE_BIN  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 2;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    // The result becomes Tables[0] of its own DataSet. An empty result simply
                    // means no FILE_BIN rows are added.
                    dataAdapter.Fill(dataSetTempFILEBIN);
                    comandoSQL = null; dataAdapter = null;

                    //FILE
                    mioSQL = "";
                    // FILE is not bracketed in this source query, while the target query for the
                    // same table uses [FILE].
                    mioSQL = mioSQL + "SELECT * FROM FILE  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 2;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempFILE);
                    comandoSQL = null; dataAdapter = null;

                    //FILESYSTEM
                    mioSQL = "";
                    // FILESYSTEM rows come from the same ID_PROGETTO / FS_ID slice as the other
                    // tables.
                    mioSQL = mioSQL + "SELECT * FROM [FILESYSTEM]  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 2;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempFILESYSTEM);
                    comandoSQL = null; dataAdapter = null;


                    //SEQUENCE_SLOT
                    mioSQL = "";
                    // SEQUENCE_SLOT rows come from the same slice.
                    mioSQL = mioSQL + "SELECT * FROM SEQUENCE_SLOT  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 2;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempSEQ_SLOT);
                    comandoSQL = null; dataAdapter = null;


                    //TONE_SLOT
                    mioSQL = "";
                    // TONE_SLOT rows come from the same slice. This is the last read from the
                    // update file.
                    mioSQL = mioSQL + "SELECT * FROM TONE_SLOT  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 2;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempTONE_SLOT);
                    comandoSQL = null; dataAdapter = null;



                    // Write-back phase on miaConn. FILE_BIN is done first, then FILE, FILESYSTEM,
                    // SEQUENCE_SLOT and TONE_SLOT.
                    System.Data.DataSet dataSetFILEBIN = new System.Data.DataSet();
                    mioSQL = "";
                    mioSQL += "SELECT * FROM FILE_BIN  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    OleDbCommandBuilder commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    // Loads the existing FILE_BIN rows, which gives the schema for NewRow. Those
                    // rows stay Unchanged and are not rewritten.
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    DataRow VecchieRighe;
                    DataRow NuovaRigaOra;
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempFILEBIN.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        // The copy is positional, so the column order of FILE_BIN in
                        // Update_1_0_1.mdb must match the target.
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    // Inserts only the appended rows, using the INSERT produced by the builder
                    // created just above.
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;




                    mioSQL = "";
                    // Copies the FS_ID = 2 FILE rows in the same fill-append-update pattern.
                    mioSQL = mioSQL + "SELECT * FROM [FILE]  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    // A new DataSet is needed each time, because reusing a filled one would add
                    // the next table's rows to the wrong schema.
                    dataSetFILEBIN = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempFILE.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;


                    mioSQL = "";
                    // Copies the FILESYSTEM rows.
                    mioSQL = mioSQL + "SELECT * FROM [FILESYSTEM]  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILEBIN = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempFILESYSTEM.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;


                    mioSQL = "";
                    // Copies the SEQUENCE_SLOT rows.
                    mioSQL = mioSQL + "SELECT * FROM SEQUENCE_SLOT  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILEBIN = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempSEQ_SLOT.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;


                    mioSQL = "";
                    // Copies the TONE_SLOT rows. If earlier tables succeeded and this one fails,
                    // their inserts remain.
                    mioSQL = mioSQL + "SELECT * FROM TONE_SLOT  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILEBIN = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempTONE_SLOT.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;
                }
            }
            catch (Exception ex)
            {
                // Errors are only shown to the user. The caller keeps going as if the step had
                // run.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Seeds the same five tables from Update_1_0_3.mdb, taking the rows with ID_PROGETTO 0 and
        /// FS_ID 8. It matches the 1.01 step in structure and differs only in the file and the
        /// FS_ID value.
        /// </summary>
        private static void AggiornaDa1_02_A_1_03(OleDbConnection miaConn)
        {
            try
            {
                OleDbConnection tempConn = new OleDbConnection();
                string pathDB;
                // Reads from the 1.03 update file.
                pathDB = Application.StartupPath + "\\Data\\Update_1_0_3.mdb";
                // If the connection attempt fails, nothing is copied and no message is shown.
                if (ApriChiudiConnessione(ref tempConn, "", "", pathDB, true))
                {
                    OleDbCommand comandoSQL;
                    OleDbDataAdapter dataAdapter;
                    System.Data.DataSet dataSetTempFILEBIN = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempFILE = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempFILESYSTEM = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempSEQ_SLOT = new System.Data.DataSet();
                    System.Data.DataSet dataSetTempTONE_SLOT = new System.Data.DataSet();
                    string mioSQL = "";

                    //FILE_BIN
                    mioSQL = "";
                    // FS_ID is 8 here, against 2 in the 1.01 step. Only the rows with that key are
                    // carried over.
                    mioSQL = mioSQL + "SELECT * FROM [FILE_BIN]  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 8;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    // Tables[0] of dataSetTempFILEBIN holds these rows until the write phase.
                    dataAdapter.Fill(dataSetTempFILEBIN);
                    comandoSQL = null; dataAdapter = null;

                    //FILE
                    mioSQL = "";
                    // Reads the FILE rows for the same key.
                    mioSQL = mioSQL + "SELECT * FROM [FILE]  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 8;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempFILE);
                    comandoSQL = null; dataAdapter = null;

                    //FILESYSTEM
                    mioSQL = "";
                    // Reads the FILESYSTEM rows for the same key.
                    mioSQL = mioSQL + "SELECT * FROM [FILESYSTEM]  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 8;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempFILESYSTEM);
                    comandoSQL = null; dataAdapter = null;


                    //SEQUENCE_SLOT
                    mioSQL = "";
                    // Reads the SEQUENCE_SLOT rows for the same key.
                    mioSQL = mioSQL + "SELECT * FROM [SEQUENCE_SLOT]  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 8;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempSEQ_SLOT);
                    comandoSQL = null; dataAdapter = null;


                    //TONE_SLOT
                    mioSQL = "";
                    // Reads the TONE_SLOT rows for the same key.
                    mioSQL = mioSQL + "SELECT * FROM [TONE_SLOT]  WHERE ID_PROGETTO=" + 0 + " AND  [FS_ID]=" + 8;
                    comandoSQL = new OleDbCommand(mioSQL, tempConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSetTempTONE_SLOT);
                    comandoSQL = null; dataAdapter = null;



                    // The write phase on miaConn uses the same order and pattern as the 1.01 step.
                    System.Data.DataSet dataSetFILEBIN = new System.Data.DataSet();
                    mioSQL = "";
                    mioSQL += "SELECT * FROM FILE_BIN  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    OleDbCommandBuilder commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    // Fill supplies the target schema. The existing rows are not sent back.
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    DataRow VecchieRighe;
                    DataRow NuovaRigaOra;
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempFILEBIN.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        // Copies the values by column position into the new target row.
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    // Inserts the FS_ID = 8 FILE_BIN rows.
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;




                    mioSQL = "";
                    // Copies the FILE rows.
                    mioSQL = mioSQL + "SELECT * FROM [FILE]  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILEBIN = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempFILE.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;


                    mioSQL = "";
                    // Copies the FILESYSTEM rows.
                    mioSQL = mioSQL + "SELECT * FROM [FILESYSTEM]  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILEBIN = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempFILESYSTEM.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;


                    mioSQL = "";
                    // Copies the SEQUENCE_SLOT rows.
                    mioSQL = mioSQL + "SELECT * FROM SEQUENCE_SLOT  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILEBIN = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempSEQ_SLOT.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;


                    mioSQL = "";
                    // Copies the TONE_SLOT rows, the last table in this step.
                    mioSQL = mioSQL + "SELECT * FROM TONE_SLOT  ";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataSetFILEBIN = new System.Data.DataSet();
                    dataAdapter.Fill(dataSetFILEBIN, "Tabella");
                    foreach (DataRow VecchieRighe_loopVariable in dataSetTempTONE_SLOT.Tables[0].Rows)
                    {
                        VecchieRighe = VecchieRighe_loopVariable;
                        NuovaRigaOra = dataSetFILEBIN.Tables[0].NewRow();
                        NuovaRigaOra.ItemArray = (object[])(VecchieRighe.ItemArray.Clone());
                        dataSetFILEBIN.Tables["Tabella"].Rows.Add(NuovaRigaOra);
                    }
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    commandBuilder1 = new OleDbCommandBuilder(dataAdapter);
                    dataAdapter.Update(dataSetFILEBIN, "Tabella");
                    comandoSQL = null;
                    dataSetFILEBIN = null;
                    dataAdapter = null;
                }
            }
            catch (Exception ex)
            {
                // Failures are only shown in a message box, and earlier inserts are kept.
                MessageBox.Show(ex.Message);
            }
        }

        #region GESTIONE_UTENTI

        /// <summary>
        /// Removes every COMMONLINE and DEVICE row that belongs to any solution other than
        /// ID_SOLUZIONE, so only that solution's lines and devices remain. It returns true when
        /// both deletes run, and false after showing the error.
        /// </summary>
        public static bool EliminaTutteSOLUZIONI(int ID_SOLUZIONE, OleDbConnection miaConn)
        {
            OleDbCommand comandoSQL;
            System.Data.DataSet dataSet = new System.Data.DataSet();
            string mioSQL;
            bool funziona = false;
            try
            {
                mioSQL = "";
                // The filter uses <>, so passing 3 deletes the rows of solutions 1, 2, 4 and so
                // on, and keeps those of 3. Since ID_SOLUZIONE is an int, the text added to the
                // SQL is always digits.
                mioSQL = mioSQL + "DELETE * FROM [COMMONLINE] WHERE [ID_SOLUZIONE]<>" + ID_SOLUZIONE;
                comandoSQL = new OleDbCommand(mioSQL, miaConn);
                // The command runs on the caller's connection. That connection is not opened or
                // closed here, so it must already be open.
                comandoSQL.ExecuteNonQuery();


                mioSQL = "";
                // DEVICE is cleaned with the same filter after COMMONLINE.
                mioSQL = mioSQL + "DELETE * FROM [DEVICE] WHERE [ID_SOLUZIONE]<>" + ID_SOLUZIONE;
                comandoSQL = new OleDbCommand(mioSQL, miaConn);
                comandoSQL.ExecuteNonQuery();


                // Reaching this point means both statements ran without throwing. The number of
                // deleted rows is not checked.
                return true;
            }
            catch (Exception ex)
            {
                // The message is shown before false is returned to the caller.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the active USERS rows (Attivo = 1) in a new DataSet. When username is not empty,
        /// only rows with that Username are returned. It returns null if the connection attempt
        /// fails or anything throws, so callers must check for null before reading Tables[0].
        /// </summary>
        public static System.Data.DataSet CaricaDatasetUtente(string username)
        {
            try
            {
                OleDbConnection miaConn = new OleDbConnection();
                OleDbCommand comandoSQL; OleDbDataAdapter dataAdapter;
                System.Data.DataSet dataSet = new System.Data.DataSet();
                string mioSQL = "";
                // Connects to the file given by DrasaliaGeneral.PathDataDB(). On false the method
                // returns null.
                if (ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathDataDB(), true))
                {
                    // An empty string means all active users. Any other value, including null
                    // (since null != "" is true), selects the username-filtered query.
                    if (username != "") mioSQL = "SELECT  * FROM [USERS] WHERE Username=? AND Attivo=1"; else mioSQL = "SELECT  * FROM [USERS] WHERE Attivo=1";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    // OleDb binds "?" by position, so this single parameter fills Username. A null
                    // username is bound as "" and so matches only an empty Username.
                    if (username != "") comandoSQL.Parameters.AddWithValue("?", username ?? "");
                    dataAdapter = new OleDbDataAdapter(comandoSQL);
                    dataAdapter.Fill(dataSet);
                    comandoSQL = null; dataAdapter = null;
                    // The DataSet stays usable after Close because Fill has already copied the
                    // rows into memory.
                    miaConn.Close();
                    return dataSet;
                }
                else return null;
            }
            catch
            {
                // All exceptions give null, the same result as a failed connection.
                return null;
            }
        }

        /// <summary>
        /// Adds one active user to USERS and returns true on success, or false if the connection
        /// attempt fails or the insert throws. The password, level and PIN are stored exactly as
        /// passed, with no transformation.
        /// </summary>
        public static bool InserisciUtente(string username, string pwd, string LVL, string pin)
        {
            OleDbConnection miaConn = new OleDbConnection();
            OleDbCommand comandoSQL;
            System.Data.DataSet dataSet = new System.Data.DataSet();
            try
            {
                // Connects to the path from DrasaliaGeneral.PathData(), which is not the
                // PathDataDB() used by the other user methods.
                if (ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathData(), true))
                {
                    string mioSQL = "";
                    mioSQL = "";
                    // The enable string written for new users starts with '0' and is followed only
                    // by '1' characters.
                    string Default_Enable = "01111111111111111111111111111111111111111111111111";
                    mioSQL += "INSERT INTO [USERS] VALUES (";
                    // VALUES has no column list, so the eight values must match the USERS column
                    // order. In order these are the value from GetMaxID as IDUSER, username,
                    // password, level, an empty string, the enable string, the PIN and 1.
                    mioSQL += GetMaxID(miaConn, "[USERS]", "IDUSER") + ", ?, ?, ?,'', '" + Default_Enable + "', ?, 1 )";
                    comandoSQL = new OleDbCommand(mioSQL, miaConn);
                    // The parameters are added in the same order as the "?" marks: username,
                    // password, level and finally PIN, which is the fourth "?" and falls after the
                    // two literals.
                    comandoSQL.Parameters.AddWithValue("?", username ?? "");
                    comandoSQL.Parameters.AddWithValue("?", pwd ?? "");
                    comandoSQL.Parameters.AddWithValue("?", LVL ?? "");
                    comandoSQL.Parameters.AddWithValue("?", pin ?? "");
                    // One row is inserted. A duplicate IDUSER or another constraint error throws
                    // and is turned into false.
                    comandoSQL.ExecuteNonQuery();
                    comandoSQL = null; dataSet = null;

                    // Closing happens only on the success path. The catch returns without closing.
                    miaConn.Close();
                    miaConn = null;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // No message is shown, so the caller only sees false.
                return false;
            }
        }

        /// <summary>
        /// Rewrites USERS from RamGlobale.User: it deletes every row, then inserts one row for each
        /// present slot, using the slot index as IDUSER. Everything runs in one transaction, so on
        /// any exception the delete and all inserts are rolled back and false is returned. It
        /// returns true once the transaction commits.
        /// </summary>
        public static bool SalvaUtente(DrasaliaGeneral.Tag_RAM_Globale RamGlobale)
        {
            OleDbConnection miaConn = new OleDbConnection();
            OleDbTransaction transazione = null;
            try
            {
                OleDbCommand comandoSQL; OleDbDataAdapter dataAdapter;
                System.Data.DataSet dataSet = new System.Data.DataSet();
                string mioSQL = "";
                // If the connection attempt fails, no transaction is started and the table is left
                // as it is.
                if (ApriChiudiConnessione(ref miaConn, "", "", DrasaliaGeneral.PathDataDB(), true))
                {
                    mioSQL = "";
                    // With no WHERE clause, every user row is deleted, including users no longer
                    // present in RamGlobale.
                    mioSQL += "DELETE FROM [USERS] ";
                    // The transaction starts before the delete, so an empty table is never
                    // committed unless all the inserts succeed too.
                    transazione = miaConn.BeginTransaction();
                    // Every command on this connection must carry the transaction once one is
                    // open, which is why each INSERT below passes transazione as well.
                    comandoSQL = new OleDbCommand(mioSQL, miaConn, transazione);
                    comandoSQL.ExecuteNonQuery();
                    comandoSQL = null;
                    // Slots 0 to 999 are scanned in order, so RamGlobale.User must have at least
                    // 1000 entries. A shorter array throws here, which rolls everything back.
                    for (int index_User = 0; index_User < 1000; index_User++)
                    {
                        // Slots without isPresent are skipped, leaving gaps in IDUSER. For
                        // example, present slots 0 and 5 give IDUSER values 0 and 5 only.
                        if (RamGlobale.User[index_User].isPresent)
                        {
                            mioSQL = "";
                            string Default_Enable = "00000000000000000000000000000000000000000000000000";
                            // Users whose level is "AM" or "AD" get an all-'1' enable string.
                            // Every other level keeps the all-'0' string.
                            if (RamGlobale.User[index_User].LVLUSER == "AM" || RamGlobale.User[index_User].LVLUSER == "AD")
                            {
                                Default_Enable = "11111111111111111111111111111111111111111111111111";
                            }


                            // Unlike InserisciUtente, this statement names its columns, so it does
                            // not depend on the column order of USERS.
                            mioSQL += "INSERT INTO [USERS] ([IDUSER], [USERNAME], [PWD], [PIN_PANEL], [LVLUSER], [LEVEL_SW], [ATTIVO], [RQP]) values (";
                            // Each stored value goes through DrasaliaFunction.EncryptString after
                            // a three-digit index prefix is added. For slot 7 with password "abc",
                            // the input is "007abc". The same value in two slots therefore
                            // produces different inputs. The result is spliced into the SQL
                            // between single quotes.
                            mioSQL += index_User + ", ?, '" + DrasaliaFunction.EncryptString(index_User.ToString("000") + RamGlobale.User[index_User].Password) + "', '"
                                                         + DrasaliaFunction.EncryptString(index_User.ToString("000") + RamGlobale.User[index_User].Pin_Panel) + "', '"
                                                         + DrasaliaFunction.EncryptString(index_User.ToString("000") + RamGlobale.User[index_User].LVLUSER) + "','"
                                                         + DrasaliaFunction.EncryptString(index_User.ToString("000") + Default_Enable) + "', 1 ";
                            // RQP gets the same index prefix and EncryptString treatment, and the
                            // closing parenthesis ends the VALUES list.
                            mioSQL += ", '" + DrasaliaFunction.EncryptString(index_User.ToString("000") + RamGlobale.User[index_User].RQP) + "')";

                            comandoSQL = new OleDbCommand(mioSQL, miaConn, transazione);
                            // Username is the only "?" parameter, taken as is, with null bound as
                            // "".
                            comandoSQL.Parameters.AddWithValue("?", RamGlobale.User[index_User].Username ?? "");

                            comandoSQL.ExecuteNonQuery();
                            comandoSQL = null;


                        }
                    }

                    comandoSQL = null; dataSet = null;

                    // The delete and the inserts only become visible together, at this commit.
                    transazione.Commit();
                    miaConn.Close();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // transazione is still null if the failure happened before BeginTransaction, for
                // example while opening. Any exception thrown by Rollback itself is swallowed so
                // that false is still returned.
                if (transazione != null)
                {
                    try { transazione.Rollback(); } catch { }
                }
                // On failure the connection is disposed here, while the success path closes it
                // instead.
                miaConn.Dispose();

                return false;
            }
        }
        #endregion
    }

}
