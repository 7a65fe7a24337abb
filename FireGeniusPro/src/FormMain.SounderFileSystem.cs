/*
 * Builds and stores the sounder file-system data for a project. createFileSystemDB defines an
 * in-memory DataSet of five tables whose columns map to XML attributes, then fills them from the
 * database through Database.LoadSIRENA_FS over one connection. CreateXmlSettings walks a DataSet
 * with FILESYSTEM, FILE, SEQUENCE, SEQUENCE_SLOT, TONE and TONE_SLOT tables and writes them as
 * nested elements to Work\sirena_default.xml under the startup folder. SaveFileBinDEFAULT stores
 * each FileBIN\FILE_n.bin that exists, for n from 0 to 249, into the database under the solution's
 * FILESYSTEM_Id.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using FireGeniusPro;







using System.IO;



using System.Data.OleDb;
using System.Xml;

namespace FireGeniusPro
{
    public partial class FormMain : Form
    {


        /// <summary>
        /// The DataSet always comes back with the full schema. If the database cannot be reached,
        /// its tables are simply empty.
        /// </summary>
        public DataSet createFileSystemDB(Int32 ID_PROGETTO, Int32 FILESYSTEM_Id)
        {
            DataSet ds = new DataSet();



            // The table names are the keys used throughout the method. CreateXmlSettings also uses
            // TableName as the XML element name.
            DataTable dt_filesystem = new DataTable("FILESYSTEM");
            DataTable dt_file = new DataTable("FILE");
            DataTable dt_tone_slot = new DataTable("TONE_SLOT");
            DataTable dt_sequence_slot = new DataTable("SEQUENCE_SLOT");
            DataTable dt_file_bin = new DataTable("FILE_BIN");

            ds.Tables.Add(dt_filesystem);
            ds.Tables.Add(dt_file);
            ds.Tables.Add(dt_tone_slot);
            ds.Tables.Add(dt_sequence_slot);
            ds.Tables.Add(dt_file_bin);


            // Column order matters. The fill loops below copy source values by position, so source
            // column i lands in target column i.
            DataColumn columnidp1 = new DataColumn("ID_PROGETTO", global::System.Type.GetType("System.Int32"));
            DataColumn columnidfs = new DataColumn("FS_ID", global::System.Type.GetType("System.Int32"));
            DataColumn columncode = new DataColumn("FS_CODE", global::System.Type.GetType("System.String"));
            DataColumn columnrevmaj = new DataColumn("FS_REV_MAJ", global::System.Type.GetType("System.String"));
            DataColumn columnrevmin = new DataColumn("FS_REV_MIN", global::System.Type.GetType("System.String"));
            DataColumn columntype = new DataColumn("TYPE", global::System.Type.GetType("System.String"));

            ds.Tables["FILESYSTEM"].Columns.Add(columnidp1);
            ds.Tables["FILESYSTEM"].Columns.Add(columnidfs);
            ds.Tables["FILESYSTEM"].Columns.Add(columncode);
            ds.Tables["FILESYSTEM"].Columns.Add(columnrevmaj);
            ds.Tables["FILESYSTEM"].Columns.Add(columnrevmin);
            ds.Tables["FILESYSTEM"].Columns.Add(columntype);




            // Attribute mapping makes the DataSet's own XML output write each column as an
            // attribute of its row element rather than as a child element. The same is done for
            // every table below.
            foreach (DataColumn column in ds.Tables["FILESYSTEM"].Columns)
            {
                column.ColumnMapping = MappingType.Attribute;
            }


            // FILE has seven columns: three ids, START_ADDRESS and END_ADDRESS as Int32, then TYPE
            // and LABEL as strings.
            DataColumn columnidp2 = new DataColumn("ID_PROGETTO", global::System.Type.GetType("System.Int32"));
            DataColumn columnid = new DataColumn("FILE_ID", global::System.Type.GetType("System.Int32"));
            DataColumn columnidfs2 = new DataColumn("FS_ID", global::System.Type.GetType("System.Int32"));


            DataColumn columnstartaddr = new DataColumn("START_ADDRESS", global::System.Type.GetType("System.Int32"));
            DataColumn columnendaddr = new DataColumn("END_ADDRESS", global::System.Type.GetType("System.Int32"));

            DataColumn columntype2 = new DataColumn("TYPE", global::System.Type.GetType("System.String"));

            DataColumn columnlab2 = new DataColumn("LABEL", global::System.Type.GetType("System.String"));

            ds.Tables["FILE"].Columns.Add(columnidp2);
            ds.Tables["FILE"].Columns.Add(columnid);
            ds.Tables["FILE"].Columns.Add(columnidfs2);
            ds.Tables["FILE"].Columns.Add(columnstartaddr);
            ds.Tables["FILE"].Columns.Add(columnendaddr);
            ds.Tables["FILE"].Columns.Add(columntype2);
            ds.Tables["FILE"].Columns.Add(columnlab2);


            foreach (DataColumn column in ds.Tables["FILE"].Columns)
            {
                column.ColumnMapping = MappingType.Attribute;
            }


            DataColumn columnidp3 = new DataColumn("ID_PROGETTO", global::System.Type.GetType("System.Int32"));
            DataColumn columnid3 = new DataColumn("FILE_ID", global::System.Type.GetType("System.Int32"));
            DataColumn columnidfs3 = new DataColumn("FS_ID", global::System.Type.GetType("System.Int32"));
            DataColumn _type3 = new DataColumn("TYPE", global::System.Type.GetType("System.String"));


            // SEQUENCE_SLOT has nine columns in total, so the fill loop below sizes its row array
            // to 9.
            DataColumn columnslotindex = new DataColumn("SLOT_INDEX", global::System.Type.GetType("System.Int32"));
            DataColumn columnresource = new DataColumn("RESOURCE_ID", global::System.Type.GetType("System.Int32"));
            DataColumn columnticks = new DataColumn("TICKS", global::System.Type.GetType("System.Int32"));
            // DURATION is Double, while TICKS and REPETITIONS are Int32. Source values must
            // convert to these types, or Rows.Add throws.
            DataColumn columnduration = new DataColumn("DURATION", global::System.Type.GetType("System.Double"));
            DataColumn columnrepet = new DataColumn("REPETITIONS", global::System.Type.GetType("System.Int32"));

            ds.Tables["SEQUENCE_SLOT"].Columns.Add(columnidp3);
            ds.Tables["SEQUENCE_SLOT"].Columns.Add(columnid3);
            ds.Tables["SEQUENCE_SLOT"].Columns.Add(columnidfs3);
            ds.Tables["SEQUENCE_SLOT"].Columns.Add(_type3);
            ds.Tables["SEQUENCE_SLOT"].Columns.Add(columnslotindex);
            ds.Tables["SEQUENCE_SLOT"].Columns.Add(columnresource);
            ds.Tables["SEQUENCE_SLOT"].Columns.Add(columnticks);
            ds.Tables["SEQUENCE_SLOT"].Columns.Add(columnduration);
            ds.Tables["SEQUENCE_SLOT"].Columns.Add(columnrepet);


            foreach (DataColumn column in ds.Tables["SEQUENCE_SLOT"].Columns)
            {
                column.ColumnMapping = MappingType.Attribute;
            }


            DataColumn columnidp4 = new DataColumn("ID_PROGETTO", global::System.Type.GetType("System.Int32"));
            DataColumn columnid4 = new DataColumn("FILE_ID", global::System.Type.GetType("System.Int32"));
            DataColumn columnidfs4 = new DataColumn("FS_ID", global::System.Type.GetType("System.Int32"));


            // TONE_SLOT has eight columns, with duration and both frequencies held as Double.
            DataColumn columntoneindex = new DataColumn("TONE_INDEX", global::System.Type.GetType("System.Int32"));
            DataColumn columntype4 = new DataColumn("TYPE", global::System.Type.GetType("System.String"));


            DataColumn columndur4 = new DataColumn("DURATION", global::System.Type.GetType("System.Double"));
            DataColumn columnstartfreq4 = new DataColumn("START_FREQ", global::System.Type.GetType("System.Double"));
            DataColumn columnendfreq4 = new DataColumn("END_FREQ", global::System.Type.GetType("System.Double"));

            ds.Tables["TONE_SLOT"].Columns.Add(columnidp4);
            ds.Tables["TONE_SLOT"].Columns.Add(columnid4);
            ds.Tables["TONE_SLOT"].Columns.Add(columnidfs4);
            ds.Tables["TONE_SLOT"].Columns.Add(columntoneindex);
            ds.Tables["TONE_SLOT"].Columns.Add(columntype4);


            ds.Tables["TONE_SLOT"].Columns.Add(columndur4);
            ds.Tables["TONE_SLOT"].Columns.Add(columnstartfreq4);
            ds.Tables["TONE_SLOT"].Columns.Add(columnendfreq4);




            foreach (DataColumn column in ds.Tables["TONE_SLOT"].Columns)
            {
                column.ColumnMapping = MappingType.Attribute;
            }





            DataColumn columnidp5 = new DataColumn("ID_PROGETTO", global::System.Type.GetType("System.Int32"));
            DataColumn columnid5 = new DataColumn("FILE_ID", global::System.Type.GetType("System.Int32"));
            DataColumn columnidfs5 = new DataColumn("FS_ID", global::System.Type.GetType("System.Int32"));
            // FILE_BIN holds the raw file contents as a Byte[] column, alongside the same three
            // ids as the other tables.
            DataColumn columnfilebin = new DataColumn("FILE_BIN", global::System.Type.GetType("System.Byte[]"));
            
            ds.Tables["FILE_BIN"].Columns.Add(columnidp5);
            ds.Tables["FILE_BIN"].Columns.Add(columnid5);
            ds.Tables["FILE_BIN"].Columns.Add(columnidfs5);
            ds.Tables["FILE_BIN"].Columns.Add(columnfilebin);


            foreach (DataColumn column in ds.Tables["FILE_BIN"].Columns)
            {
                column.ColumnMapping = MappingType.Attribute;
            }







            OleDbConnection cnn = new OleDbConnection();
            // The tables are loaded only when Database.ApriChiudiConnessione returns true for the
            // path from DrasaliaGeneral.PathDataDB. The same cnn serves all five loads and is
            // closed after them.
            if (Database.ApriChiudiConnessione(ref cnn, "", "", DrasaliaGeneral.PathDataDB(), true))
            {

                // Each load is filtered by project id and file-system id, and only its first table
                // is read.
                DataSet dsMyDBSOL = Database.LoadSIRENA_FS(ID_PROGETTO, "FILESYSTEM", cnn,FILESYSTEM_Id);

                foreach (DataRow xDr in dsMyDBSOL.Tables[0].Rows)
                {
                    object[] row = new object[6];
                    for (int i = 0; i < 5; i++)
                    {
                        row[i] = xDr[i];
                    }
                    ds.Tables["FILESYSTEM"].Rows.Add(row);
                }


                dsMyDBSOL = Database.LoadSIRENA_FS(ID_PROGETTO, "FILE", cnn, FILESYSTEM_Id);
                foreach (DataRow xDr in dsMyDBSOL.Tables[0].Rows)
                {
                    // Each row array matches its target table's column count, here 7. The copy
                    // runs over every source column: a source row with more than 7 columns throws
                    // IndexOutOfRangeException, and one with fewer leaves the trailing values
                    // null, stored as DBNull.
                    object[] row = new object[7];
                    for (int i = 0; i < xDr.ItemArray.Length; i++)
                    {
                        row[i] = xDr[i];
                    }
                    ds.Tables["FILE"].Rows.Add(row);
                }

                dsMyDBSOL = Database.LoadSIRENA_FS(ID_PROGETTO, "SEQUENCE_SLOT", cnn, FILESYSTEM_Id);
                foreach (DataRow xDr in dsMyDBSOL.Tables[0].Rows)
                {
                    // Same positional copy into the nine SEQUENCE_SLOT columns.
                    object[] row = new object[9];
                    for (int i = 0; i < xDr.ItemArray.Length; i++)
                    {
                        row[i] = xDr[i];
                    }
                    ds.Tables["SEQUENCE_SLOT"].Rows.Add(row);
                }


                dsMyDBSOL = Database.LoadSIRENA_FS(ID_PROGETTO, "TONE_SLOT", cnn, FILESYSTEM_Id);
                foreach (DataRow xDr in dsMyDBSOL.Tables[0].Rows)
                {
                    // Same positional copy into the eight TONE_SLOT columns.
                    object[] row = new object[8];
                    for (int i = 0; i < xDr.ItemArray.Length; i++)
                    {
                        row[i] = xDr[i];
                    }
                    ds.Tables["TONE_SLOT"].Rows.Add(row);
                }



                dsMyDBSOL = Database.LoadSIRENA_FS(ID_PROGETTO, "FILE_BIN", cnn, FILESYSTEM_Id);
                foreach (DataRow xDr in dsMyDBSOL.Tables[0].Rows)
                {
                    object[] row = new object[4];
                    for (int i = 1; i < xDr.ItemArray.Length; i++)
                    {
                        row[i] = xDr[i];
                    }
                    ds.Tables["FILE_BIN"].Rows.Add(row);
                }





                // Closed only inside the success branch, after the last of the five loads.
                cnn.Close();
            }

            // Marks every loaded row Unchanged, so later change tracking, such as GetChanges, sees
            // no pending inserts from this load.
            ds.AcceptChanges();



            return ds;
        }


        /// <summary>
        /// Rewrites the same fixed file on every call. XmlDocument.Save throws if the Work folder
        /// does not exist.
        /// </summary>
        public void CreateXmlSettings(DataSet ds)
        {
            String path = System.Windows.Forms.Application.StartupPath + "\\Work\\sirena_default.xml";

            // Creo un nuovo documento XML
            XmlDocument xmlDoc = new XmlDocument();

            // Definisco la versioni e l’encoding
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);

            // Aggiungo le dichiarazioni al documento xml
            xmlDoc.AppendChild(docNode);

            // The FILESYSTEM element is the document root, so the file holds one file system,
            // built from row 0 only. An empty FILESYSTEM table throws at Rows[0].
            XmlNode filesystemNode = xmlDoc.CreateElement(ds.Tables["FILESYSTEM"].TableName);
            xmlDoc.AppendChild(filesystemNode);

            // Attribute names are taken from the FILESYSTEM columns by position, and each value
            // comes from the same position in row 0. Attributes appear in append order, column 0
            // first.
            XmlAttribute attnumb = xmlDoc.CreateAttribute(ds.Tables["FILESYSTEM"].Columns[0].ColumnName);
            XmlAttribute attcode = xmlDoc.CreateAttribute(ds.Tables["FILESYSTEM"].Columns[1].ColumnName);
            XmlAttribute attdescr = xmlDoc.CreateAttribute(ds.Tables["FILESYSTEM"].Columns[2].ColumnName);
            XmlAttribute attmaj = xmlDoc.CreateAttribute(ds.Tables["FILESYSTEM"].Columns[3].ColumnName);
            XmlAttribute attmin = xmlDoc.CreateAttribute(ds.Tables["FILESYSTEM"].Columns[4].ColumnName);
            XmlAttribute atttype = xmlDoc.CreateAttribute(ds.Tables["FILESYSTEM"].Columns[5].ColumnName);


            filesystemNode.Attributes.Append(attnumb);
            attnumb.Value = ds.Tables["FILESYSTEM"].Rows[0][0].ToString();

            filesystemNode.Attributes.Append(attcode);
            filesystemNode.Attributes.Append(attdescr);
            filesystemNode.Attributes.Append(attmaj);
            filesystemNode.Attributes.Append(attmin);
            filesystemNode.Attributes.Append(atttype);


            attcode.Value = ds.Tables["FILESYSTEM"].Rows[0][1].ToString();
            attdescr.Value = ds.Tables["FILESYSTEM"].Rows[0][2].ToString();
            attmaj.Value = ds.Tables["FILESYSTEM"].Rows[0][3].ToString();
            attmin.Value = ds.Tables["FILESYSTEM"].Rows[0][4].ToString();
            atttype.Value = ds.Tables["FILESYSTEM"].Rows[0][5].ToString();



            // One FILE element is added under the root per FILE row. Its attributes are named
            // after the FILE columns by position and hold that row's values.
            for (int i = 0; i < ds.Tables["FILE"].Rows.Count; i++)
            {
                XmlNode fileNode = xmlDoc.CreateElement(ds.Tables["FILE"].TableName);

                XmlAttribute attfid= xmlDoc.CreateAttribute(ds.Tables["FILE"].Columns[0].ColumnName);
                XmlAttribute attfsid = xmlDoc.CreateAttribute(ds.Tables["FILE"].Columns[1].ColumnName);
                XmlAttribute attfsid2 = xmlDoc.CreateAttribute(ds.Tables["FILE"].Columns[2].ColumnName);
                XmlAttribute attfstart= xmlDoc.CreateAttribute(ds.Tables["FILE"].Columns[3].ColumnName);
                XmlAttribute attfend = xmlDoc.CreateAttribute(ds.Tables["FILE"].Columns[4].ColumnName);
                XmlAttribute attftype= xmlDoc.CreateAttribute(ds.Tables["FILE"].Columns[5].ColumnName);
                XmlAttribute attflab= xmlDoc.CreateAttribute(ds.Tables["FILE"].Columns[6].ColumnName);
                XmlAttribute attfsize= xmlDoc.CreateAttribute(ds.Tables["FILE"].Columns[7].ColumnName);


                attfid.Value = ds.Tables["FILE"].Rows[i][0].ToString();
                attfsid.Value = ds.Tables["FILE"].Rows[i][1].ToString();
                attfsid2.Value = ds.Tables["FILE"].Rows[i][2].ToString();
                attfstart.Value = ds.Tables["FILE"].Rows[i][3].ToString();
                attfend.Value = ds.Tables["FILE"].Rows[i][4].ToString();
                attftype.Value = ds.Tables["FILE"].Rows[i][5].ToString();
                attflab.Value = ds.Tables["FILE"].Rows[i][6].ToString();
                attfsize.Value = ds.Tables["FILE"].Rows[i][7].ToString();


                //AGGIUGO
                fileNode.Attributes.Append(attfid);
                fileNode.Attributes.Append(attfsid);
                fileNode.Attributes.Append(attfsid2);
                fileNode.Attributes.Append(attfstart);
                fileNode.Attributes.Append(attfend);
                fileNode.Attributes.Append(attftype);
                fileNode.Attributes.Append(attflab);
                fileNode.Attributes.Append(attfsize);

                filesystemNode.AppendChild(fileNode);






                // Child rows are picked with a DataTable.Select filter built by concatenation from
                // the FILE row's first column. For example, value 3 gives the expression
                // FILE_Id=3, so the value must be numeric text for the filter to parse.
                DataRow[] ff = ds.Tables["SEQUENCE"].Select("FILE_Id=" + ds.Tables["FILE"].Rows[i][0].ToString());
                foreach (DataRow r in ff) 
                {
                    DataRow rsequence = r;
                    XmlNode sequenceNode = xmlDoc.CreateElement(ds.Tables["SEQUENCE"].TableName);
                    int j=0;
                    // Every SEQUENCE column becomes an attribute. j tracks the column index, so
                    // each value is read by position alongside its name.
                    foreach (DataColumn column in ds.Tables["SEQUENCE"].Columns)
                    {
                        XmlAttribute att = xmlDoc.CreateAttribute(column.ColumnName);
                        att.Value = rsequence[j].ToString();
                        j++;
                        sequenceNode.Attributes.Append(att);
                    }


                                   
                // Slots are nested under the sequence that owns them, matched on the sequence
                // row's first column with the same kind of string filter.
                DataRow[] ff2 = ds.Tables["SEQUENCE_SLOT"].Select("SEQUENCE_Id=" + rsequence[0].ToString());
                foreach (DataRow r2 in ff2)
                    {
                        DataRow rsequenceslot = r2;
                        XmlNode sequenceSlotNode = xmlDoc.CreateElement(ds.Tables["SEQUENCE_SLOT"].TableName);
                        int k = 0;
                        foreach (DataColumn column in ds.Tables["SEQUENCE_SLOT"].Columns)
                        {
                            XmlAttribute att = xmlDoc.CreateAttribute(column.ColumnName);
                            att.Value = rsequenceslot[k].ToString();
                            k++;

                            sequenceSlotNode.Attributes.Append(att);
                        }

                        sequenceNode.AppendChild(sequenceSlotNode);
                    }


                    

                    fileNode.AppendChild(sequenceNode);

                }






                // Tones are appended after all sequences of the file, so in the output a FILE
                // element lists its sequence children before its tone children.
                DataRow[] ff3 = ds.Tables["TONE"].Select("FILE_Id=" + ds.Tables["FILE"].Rows[i][0].ToString());
                foreach (DataRow r in ff3)
                {
                    DataRow rtone= r;
                    XmlNode toneNode = xmlDoc.CreateElement(ds.Tables["TONE"].TableName);
                    int j = 0;
                    foreach (DataColumn column in ds.Tables["TONE"].Columns)
                    {
                        XmlAttribute att= xmlDoc.CreateAttribute(column.ColumnName);
                        att.Value = rtone[j].ToString();
                        j++;

                        toneNode.Attributes.Append(att);

                    }


                    // Tone slots are matched on the tone row's first column and nested under that
                    // tone element.
                    DataRow[] ff4 = ds.Tables["TONE_SLOT"].Select("TONE_Id=" + rtone[0].ToString());
                    foreach (DataRow r2 in ff4)
                    {
                        DataRow rtoneslot = r2;
                        XmlNode toneSlotNode = xmlDoc.CreateElement(ds.Tables["TONE_SLOT"].TableName);

                        int k = 0;
                        foreach (DataColumn column in ds.Tables["TONE_SLOT"].Columns)
                        {
                            XmlAttribute att = xmlDoc.CreateAttribute(column.ColumnName);
                            att.Value = rtoneslot[k].ToString();
                            k++;

                            toneSlotNode.Attributes.Append(att);
                        }

                        toneNode.AppendChild(toneSlotNode);
                    }



                    fileNode.AppendChild(toneNode);
                }




            }

            // Nothing is written until the whole tree is built, so an exception anywhere above
            // leaves the previous file untouched.
            xmlDoc.Save(path);

        }






        /// <summary>
        /// Files are probed by name, FILE_0.bin to FILE_249.bin, and missing numbers are skipped.
        /// Each file's number i is passed to Database.SaveFILEBIN with its bytes, so FILE_7.bin is
        /// stored with 7, and 0 is always the first argument.
        /// </summary>
        public void SaveFileBinDEFAULT()
        {
            String path = System.Windows.Forms.Application.StartupPath + "\\FileBIN";

        

            OleDbConnection cnn = new OleDbConnection();
            if (Database.ApriChiudiConnessione(ref cnn, "", "", DrasaliaGeneral.PathDataDB(), true))
            {

                for (int i = 0; i < 250; i++)
                {
                    String Filename = path + "\\FILE_" + i.ToString() + ".bin";

                    if (System.IO.File.Exists(Filename) == true)
                    {
                        // Loads the whole file into memory. A file removed between the Exists
                        // check and this read throws.
                        byte[] FILEBIN = System.IO.File.ReadAllBytes(Filename);

                        Database.SaveFILEBIN(0, i, cnn, FILEBIN, this._Ram_Globale.Soluzione.FILESYSTEM_Id);


                    }
                }

                // The connection is closed only after all 250 names have been checked.
                cnn.Close();

            }








        }





    }
}
