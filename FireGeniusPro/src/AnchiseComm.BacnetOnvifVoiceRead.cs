/*
 * Loads per-panel configuration into the shared RAM image at
 * _RamGlobale.LanCluster[Cluster].Nodo[Panel]: fixed-size BACnet records from binary files, ONVIF
 * camera definitions from an XML DataSet, and voice-message headers and bodies from panel memory.
 * Each BACnet loader clears its list and rebuilds it from 26-byte records, reading the label with
 * LeggiStringa. ONVIF cameras round-trip through one "camera" table: CreaFileOnvif writes it,
 * using AggiungiCredenzialiURL for the credential-bearing URI columns, and CaricaFileONVIF reads
 * back the credential-free URIs and presets. LeggiMessaggiVocaliHeader reads a block of 10-byte
 * headers, then each body from consecutive offsets after that block.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace FireGeniusPro
{
    public partial class AnchiseComm
    {

        #region Funzioni di Caricamento su File - BACNET

        /// <summary>
        /// Rebuilds Bacnet_bi from 26-byte records: bytes 0-1 are the little-endian index, byte 2
        /// Type, byte 3 Counter, byte 4 Panel, and the label starts at byte 5. Every exception is
        /// swallowed, so a failure partway through leaves the list holding only the records decoded
        /// before the failure.
        /// </summary>
        private void CaricaFileBacnetBI(ref AnchiseGeneral.Tag_RAM_Globale _RamGlobale, string inputFilename, globaldatatype DatiGlobali, Byte Cluster, Byte Panel)
        {
            try
            {
                // The file is read before Clear, so a file that cannot be opened throws here and
                // leaves the previous list untouched.
                byte[] inputFile = System.IO.File.ReadAllBytes(inputFilename);
                _RamGlobale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi.Clear();
                int IndByte = 0;
                // filebyte and IndByte advance together by 26 per record (25 added in the body
                // plus the loop's own increment). For example, a 52-byte file yields records at
                // offsets 0 and 26, and the loop ends when filebyte reaches 52.
                for (int filebyte = 0; filebyte < inputFile.Length; filebyte++)
                {
                    AnchiseGeneral.T_Bacnet_bi bi = new AnchiseGeneral.T_Bacnet_bi();
                    // Low byte first: the bytes 0x34, 0x12 give 0x34 + 0x12 * 256 = 0x1234.
                    bi.index = (UInt16)(inputFile[IndByte + 0] + inputFile[IndByte + 1] * 256);
                    bi.Type = (byte)(inputFile[IndByte + 2]);
                    bi.Counter = (byte)(inputFile[IndByte + 3]);
                    bi.Panel = (byte)(inputFile[IndByte + 4]);
                    // The label begins at offset 5 of the current record, and LeggiStringa writes
                    // into bi.Label through the ref parameter.
                    LeggiStringa(ref bi.Label, inputFile, IndByte + 5);
                    _RamGlobale.LanCluster[Cluster].Nodo[Panel].Bacnet_bi.Add(bi);

                    IndByte = IndByte + 26;
                    filebyte = filebyte + 25; // ogni prog occupa 26 bytes!
                }
                //caricati tutti
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same 26-byte record layout and same error handling as CaricaFileBacnetBI, but it fills
        /// Bacnet_bo.
        /// </summary>
        private void CaricaFileBacnetBO(ref AnchiseGeneral.Tag_RAM_Globale _RamGlobale, string inputFilename, globaldatatype DatiGlobali, Byte Cluster, Byte Panel)
        {
            try
            {
                byte[] inputFile = System.IO.File.ReadAllBytes(inputFilename);
                _RamGlobale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo.Clear();
                int IndByte = 0;
                for (int filebyte = 0; filebyte < inputFile.Length; filebyte++)
                {
                    AnchiseGeneral.T_Bacnet_bo bo = new AnchiseGeneral.T_Bacnet_bo();

                    bo.index = (UInt16)(inputFile[IndByte + 0] + inputFile[IndByte + 1] * 256);
                    bo.Type = (byte)(inputFile[IndByte + 2]);
                    bo.Counter = (byte)(inputFile[IndByte + 3]);
                    bo.Panel = (byte)(inputFile[IndByte + 4]);
                    LeggiStringa(ref bo.Label, inputFile, IndByte + 5);
                    _RamGlobale.LanCluster[Cluster].Nodo[Panel].Bacnet_bo.Add(bo);

                    IndByte = IndByte + 26;
                    filebyte = filebyte + 25; // ogni prog occupa 26 bytes!
                }
                //caricati tutti
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Uses the same 26-byte stride as the other BACnet loaders, but bytes 2-3 hold a 16-bit
        /// little-endian Zona where the other record types have Type and Counter.
        /// </summary>
        private void CaricaFileBacnetLSZ(ref AnchiseGeneral.Tag_RAM_Globale _RamGlobale, string inputFilename, globaldatatype DatiGlobali, Byte Cluster, Byte Panel)
        {
            try
            {
                byte[] inputFile = System.IO.File.ReadAllBytes(inputFilename);
                _RamGlobale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz.Clear();
                int IndByte = 0;
                for (int filebyte = 0; filebyte < inputFile.Length; filebyte++)
                {
                    AnchiseGeneral.T_Bacnet_lsz lsz = new AnchiseGeneral.T_Bacnet_lsz();
                    lsz.index = (UInt16)(inputFile[IndByte + 0] + inputFile[IndByte + 1] * 256);
                    // For example, the bytes 0x05, 0x01 give a Zona of 5 + 1 * 256 = 261.
                    lsz.Zona = (UInt16)(inputFile[IndByte + 2] + inputFile[IndByte + 3] * 256);
                    lsz.Panel = (byte)(inputFile[IndByte + 4]);
                    LeggiStringa(ref lsz.Label, inputFile, IndByte + 5);
                    _RamGlobale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsz.Add(lsz);

                    IndByte = IndByte + 26;
                    filebyte = filebyte + 25; // ogni prog occupa 26 bytes!
                }
                //caricati tutti
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same layout and error handling as CaricaFileBacnetBI, applied to Bacnet_lsp.
        /// </summary>
        private void CaricaFileBacnetLSP(ref AnchiseGeneral.Tag_RAM_Globale _RamGlobale, string inputFilename, globaldatatype DatiGlobali, Byte Cluster, Byte Panel)
        {
            try
            {
                byte[] inputFile = System.IO.File.ReadAllBytes(inputFilename);
                _RamGlobale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp.Clear();
                int IndByte = 0;
                for (int filebyte = 0; filebyte < inputFile.Length; filebyte++)
                {
                    AnchiseGeneral.T_Bacnet_lsp lsp = new AnchiseGeneral.T_Bacnet_lsp();

                    lsp.index = (UInt16)(inputFile[IndByte + 0] + inputFile[IndByte + 1] * 256);
                    lsp.Type = (byte)(inputFile[IndByte + 2]);
                    lsp.Counter = (byte)(inputFile[IndByte + 3]);
                    lsp.Panel = (byte)(inputFile[IndByte + 4]);
                    LeggiStringa(ref lsp.Label, inputFile, IndByte + 5);
                    _RamGlobale.LanCluster[Cluster].Nodo[Panel].Bacnet_lsp.Add(lsp);

                    IndByte = IndByte + 26;
                    filebyte = filebyte + 25; // ogni prog occupa 26 bytes!
                }
                //caricati tutti
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Funzioni di Caricamento da File - ONVIF



        /// <summary>
        /// Resets the array's elements in place to zero, empty string or false without replacing
        /// the array; a null array is ignored.
        /// </summary>
        private void PulisciInfoOnvif(AnchiseGeneral.t_telecamere_onvif[] TelecamereOnvif)
        {
            if (TelecamereOnvif != null)
            {
                for (int i = 0; i < TelecamereOnvif.Length; i++)
                {
                    TelecamereOnvif[i].id = 0;
                    TelecamereOnvif[i].descrizione = "";
                    TelecamereOnvif[i].ip = "";
                    TelecamereOnvif[i].porta = 0;
                    TelecamereOnvif[i].username = "";
                    TelecamereOnvif[i].password = "";
                    TelecamereOnvif[i].profile_token = "";
                    TelecamereOnvif[i].profile_name = "";
                    TelecamereOnvif[i].freq = 0;
                    TelecamereOnvif[i].pre = 0;
                    TelecamereOnvif[i].post = 0;
                    TelecamereOnvif[i].snapshot_uri = "";
                    TelecamereOnvif[i].stream_uri = "";
                    TelecamereOnvif[i].isSSL = false;
                    TelecamereOnvif[i].sProfiliLetti = "";
                }
            }
        }

        /// <summary>
        /// Replaces the panel's camera array with one element per "camera" row of the XML, in row
        /// order. It returns false on any exception, such as a missing column or a non-numeric id,
        /// port, freq, pre or post; the array then stays null or partly filled. It returns true
        /// with a null array when the file has no camera table.
        /// </summary>
        private bool CaricaFileONVIF(ref AnchiseGeneral.Tag_RAM_Globale _RamGlobale, string xmlFilename, globaldatatype DatiGlobali, Byte Cluster, Byte Panel)
        {
            // Wrapped in an array because string.Split only takes multi-character separators as a
            // string array.
            string[] stringseparatorstring2 = { Separatore2 };
            string[] stringa1 = null, stringa2 = null;
            
            DataSet ds;
            try
            {
                // Nulling the array first means a read that fails early leaves no stale cameras
                // from an earlier load.
                _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif = null;
                ds = new DataSet();
                ds.ReadXml(xmlFilename);
                // DataSet.ReadXml infers one table per repeated element, so a file without camera
                // elements has no such table.
                if (ds.Tables["camera"] != null)
                {
                    // Elements are indexed by row position, not by the camera id, which is stored
                    // separately in the id field.
                    _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif = new AnchiseGeneral.t_telecamere_onvif[ds.Tables["camera"].Rows.Count];
                    for (Int32 riga = 0; riga < ds.Tables["camera"].Rows.Count; riga++)
                    {
                        Int32 nCamera = Convert.ToInt32(ds.Tables["camera"].Rows[riga]["id"]);
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].id = nCamera;
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].descrizione = ds.Tables["camera"].Rows[riga]["name"].ToString();
                        // Trimmed so the bracket test below looks at the real first and last
                        // characters.
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].ip = ds.Tables["camera"].Rows[riga]["ip"].ToString().Trim();
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].porta = Convert.ToInt32(ds.Tables["camera"].Rows[riga]["port"]);
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].username = ds.Tables["camera"].Rows[riga]["user"].ToString();
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].password = ds.Tables["camera"].Rows[riga]["pass"].ToString();
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].profile_token = ds.Tables["camera"].Rows[riga]["profile_token"].ToString();
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].profile_name = ds.Tables["camera"].Rows[riga]["profile"].ToString();
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].freq = Convert.ToInt32(ds.Tables["camera"].Rows[riga]["freq"]);
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].pre = Convert.ToInt32(ds.Tables["camera"].Rows[riga]["pre"]);
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].post = Convert.ToInt32(ds.Tables["camera"].Rows[riga]["post"]);
                        // Only the credential-free URI columns are read; CreaFileOnvif also writes
                        // the credential-bearing forms, but those are not loaded back.
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].snapshot_uri = ds.Tables["camera"].Rows[riga]["snapshot_uri_nousername"].ToString();
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].stream_uri = ds.Tables["camera"].Rows[riga]["stream_uri_nousername"].ToString();
                        // Only the exact text "1" sets SSL, which matches the "1"/"0" that
                        // CreaFileOnvif writes.
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].isSSL = ((ds.Tables["camera"].Rows[riga]["ssl"].ToString() == "1") ? true : false);
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].ptz = ds.Tables["camera"].Rows[riga]["ptz"].ToString();
                        _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].sProfiliLetti = ds.Tables["camera"].Rows[riga]["profililetti"].ToString();

                        // controllo se ipvers = 4 o 6 - controllo se ip contiene "[" primo carattere e "]" ultimo carattere
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].ip.Length > 1)
                        {
                            // Tipo becomes 1 only when the address both starts with "[" and ends
                            // with "]", as an IPv6 literal in brackets would. Otherwise it becomes
                            // 0, and so does an address of length 0 or 1 through the outer else.
                            if ((_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].ip.Substring(0, 1) == "[") && (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].ip.Substring(_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].ip.Length - 1, 1) == "]")) _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].Tipo = 1; else _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].Tipo = 0;
                        }
                        else _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].Tipo = 0;

                        // faccio vedere i preset memorizzati
                        // leggendo la stringa ricevuta su Lan
                        try
                        {
                            // If the preset column is missing, ToString throws and the empty catch
                            // skips this block.
                            string sStringaLan = ds.Tables["camera"].Rows[riga]["preset"].ToString();
                            // Split never returns null; an empty preset string yields a
                            // one-element array holding "".
                            stringa1 = sStringaLan.Split(stringseparatorstring2, StringSplitOptions.None);
                            if (stringa1 != null)
                            {
                                // A fresh array is built each time, so presets are not shared
                                // between cameras.
                                _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].ListaPreset = new string[stringa1.Length];
                                for (int pr = 0; pr < stringa1.Length; pr++)
                                {
                                    _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].ListaPreset[pr] = stringa1[pr];
                                }
                            }
                        }
                        catch
                        {
                        }
                        // stringa1 is declared outside the row loop and Split never returns null,
                        // so this fallback runs only while no row has read a preset column
                        // successfully.
                        if (stringa1 == null)
                        {
                            //prendo le info dai programmi
                            string memorizzo = "";
                            // Scans every action program for those aimed at this camera id;
                            // LanActionPrg must be non-null or the outer catch returns false.
                            for (int i = 0; i < _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg.Length; i++)
                            {
                                if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.camera == _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].id)
                                {
                                    // A preset number of 0 means the program sets no preset, so it
                                    // adds nothing.
                                    if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset1 != 0)
                                    {
                                        // Each entry has the form number, Separatore1, a localized
                                        // text from CercaStringa, ": ", number, Separatore2. The
                                        // Contains test keeps a preset used by several programs
                                        // from being listed twice.
                                        if (!memorizzo.Contains(_RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset1 + Separatore1 + StringheFunct.CercaStringa(201, DatiGlobali.StringheGlobali, 127, true) + ": " + _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset1 + Separatore2))
                                        {
                                            memorizzo = memorizzo + _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset1 + Separatore1 + StringheFunct.CercaStringa(9867, DatiGlobali.StringheGlobali, 127, true) + ": " + _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset1 + Separatore2;
                                        }
                                    }
                                    // preset2 is handled the same way as preset1, in the same
                                    // memorizzo string.
                                    if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset2 != 0)
                                    {
                                        if (!memorizzo.Contains(_RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset2 + Separatore1 + StringheFunct.CercaStringa(201, DatiGlobali.StringheGlobali, 127, true) + ": " + _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset2 + Separatore2))
                                        {
                                            memorizzo = memorizzo + _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset2 + Separatore1 + StringheFunct.CercaStringa(201, DatiGlobali.StringheGlobali, 127, true) + ": " + _RamGlobale.LanCluster[Cluster].Nodo[Panel].Lan.LanActionPrg[i].Camera.preset2 + Separatore2;
                                        }
                                    }
                                }
                            }
                            // Every entry ends with Separatore2, so the split leaves an empty last
                            // element. Two presets give three elements, and no match at all gives
                            // a single "".
                            stringa2 = memorizzo.Split(stringseparatorstring2, StringSplitOptions.None);
                            // Clone gives the camera its own copy of the split result.
                            _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[riga].ListaPreset = (string[])stringa2.Clone();
                        }
                    }
                }
                // Reached whether or not the camera table existed.
                return true;
            }
            catch
            {
                // Any failure, including a missing required column, is reported only through this
                // false.
                return false;
            }
        }

        private string AggiungiCredenzialiURL(string uri, string username, string password)
        {
            string creduri = uri;
            string[] campiscomponiuri;
            if (uri != null)
            {
                // Splitting on "://" gives the scheme in element 0 and the rest in element 1
                // whenever the separator is present.
                campiscomponiuri = uri.Split(new[] { "://" }, StringSplitOptions.None);
                if (uri != "")
                {
                    if (campiscomponiuri.Length > 1)
                    {
                        creduri = campiscomponiuri[0] + "://" + username + ":" + password + "@" + campiscomponiuri[1];
                    }
                }
            }
            else creduri = "";
            return creduri;
        }

        /// <summary>
        /// Writes the panel's cameras to FileNameInfo as a DataSet named "onvif" with one "camera"
        /// table of string columns, one row per camera. The column names are the ones
        /// CaricaFileONVIF reads back. It returns false on any exception; when there are no cameras
        /// it deletes the file instead of writing an empty table.
        /// </summary>
        private bool CreaFileOnvif(AnchiseGeneral.Tag_RAM_Globale _RamGlobale, string FileNameInfo, Byte Cluster, Byte Panel)
        {
            DataColumn dcid;
            DataColumn dcip;
            DataColumn dcport;
            DataColumn dcuser;
            DataColumn dcpass;
            DataColumn dcssl;
            DataColumn dcfreq;
            DataColumn dcpre;
            DataColumn dcpost;
            DataColumn dcname;
            DataColumn dcprofile_token;
            DataColumn dcprofile;
            DataColumn dcsnapshot_uri;
            DataColumn dcsnapshot_uri_nousername;
            DataColumn dcstream_uri;
            DataColumn dcstream_uri_nousername;
            DataColumn dcprofililetti;
            DataColumn dcptz;
            DataColumn dcpreset;

            try
            {
                // The DataSet name becomes the XML root element and the table name the repeated
                // row element that CaricaFileONVIF looks up.
                DataSet output = new DataSet("onvif");
                output.Tables.Add("camera");

                dcid = new DataColumn("id", Type.GetType("System.String"));
                dcip = new DataColumn("ip", Type.GetType("System.String"));
                dcport = new DataColumn("port", Type.GetType("System.String"));
                dcuser = new DataColumn("user", Type.GetType("System.String"));
                dcpass = new DataColumn("pass", Type.GetType("System.String"));
                dcssl = new DataColumn("ssl", Type.GetType("System.String"));
                dcfreq = new DataColumn("freq", Type.GetType("System.String"));
                dcpre = new DataColumn("pre", Type.GetType("System.String"));
                dcpost = new DataColumn("post", Type.GetType("System.String"));
                dcname = new DataColumn("name", Type.GetType("System.String"));
                dcprofile_token = new DataColumn("profile_token", Type.GetType("System.String"));
                dcprofile = new DataColumn("profile", Type.GetType("System.String"));
                dcsnapshot_uri = new DataColumn("snapshot_uri", Type.GetType("System.String"));
                dcsnapshot_uri_nousername = new DataColumn("snapshot_uri_nousername", Type.GetType("System.String"));
                dcstream_uri = new DataColumn("stream_uri", Type.GetType("System.String"));
                dcstream_uri_nousername = new DataColumn("stream_uri_nousername", Type.GetType("System.String"));
                dcprofililetti = new DataColumn("profililetti", Type.GetType("System.String"));
                dcptz = new DataColumn("ptz", Type.GetType("System.String"));
                dcpreset = new DataColumn("preset", Type.GetType("System.String"));

                // The order of these Add calls fixes the column positions that the indexes of the
                // object array below must follow.
                output.Tables["camera"].Columns.Add(dcid);
                output.Tables["camera"].Columns.Add(dcip);
                output.Tables["camera"].Columns.Add(dcport);
                output.Tables["camera"].Columns.Add(dcuser);
                output.Tables["camera"].Columns.Add(dcpass);
                output.Tables["camera"].Columns.Add(dcssl);
                output.Tables["camera"].Columns.Add(dcfreq);
                output.Tables["camera"].Columns.Add(dcpre);
                output.Tables["camera"].Columns.Add(dcpost);
                output.Tables["camera"].Columns.Add(dcname);
                output.Tables["camera"].Columns.Add(dcprofile_token);
                output.Tables["camera"].Columns.Add(dcprofile);
                output.Tables["camera"].Columns.Add(dcsnapshot_uri);
                output.Tables["camera"].Columns.Add(dcsnapshot_uri_nousername);
                output.Tables["camera"].Columns.Add(dcstream_uri);
                output.Tables["camera"].Columns.Add(dcstream_uri_nousername);
                output.Tables["camera"].Columns.Add(dcprofililetti);
                output.Tables["camera"].Columns.Add(dcptz);
                output.Tables["camera"].Columns.Add(dcpreset);

                if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif != null)
                {
                    for (int i = 0; i < _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif.Length; i++)
                    {

                        // One slot per column, in the same order as the Add calls: 0 id through 18
                        // preset.
                        object[] nuovo = new object[19];
                        nuovo[0] = "";
                        nuovo[0] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].id;
                        nuovo[1] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].ip != null) nuovo[1] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].ip;
                        nuovo[2] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].porta.ToString() != null) nuovo[2] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].porta.ToString();
                        nuovo[3] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].username != null) nuovo[3] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].username;
                        nuovo[4] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].password != null) nuovo[4] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].password;
                        nuovo[5] = "";
                        // SSL is written as "1" or "0", the form that CaricaFileONVIF tests for.
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].isSSL.ToString() != null) nuovo[5] = (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].isSSL == true) ? "1" : "0";
                        nuovo[6] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].freq.ToString() != null) nuovo[6] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].freq.ToString();
                        nuovo[7] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].pre.ToString() != null) nuovo[7] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].pre.ToString();
                        nuovo[8] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].post.ToString() != null) nuovo[8] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].post.ToString();
                        nuovo[9] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].descrizione != null) nuovo[9] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].descrizione;
                        nuovo[10] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].profile_token != null) nuovo[10] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].profile_token;
                        nuovo[11] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].profile_name != null) nuovo[11] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].profile_name;
                        // Column 12 holds the snapshot URI with credentials embedded; column 13
                        // holds the stored credential-free form, which is the one read back on
                        // load.
                        nuovo[12] = AggiungiCredenzialiURL(_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].snapshot_uri, _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].username, _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].password);
                        nuovo[13] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].snapshot_uri != null) nuovo[13] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].snapshot_uri;
                        // The stream URI gets the same treatment: column 14 with credentials,
                        // column 15 without.
                        nuovo[14] = AggiungiCredenzialiURL(_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].stream_uri, _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].username, _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].password);
                        nuovo[15] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].stream_uri != null) nuovo[15] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].stream_uri;
                        nuovo[16] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].sProfiliLetti != null) nuovo[16] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].sProfiliLetti;
                        nuovo[17] = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].ptz != null) nuovo[17] = _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].ptz;
                        nuovo[18] = "";
                        string camposcorri = "";
                        if (_RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].ListaPreset != null)
                        {
                            for (int pr = 0; pr < _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].ListaPreset.Length; pr++)
                            {
                                // Joins the presets with Separatore2 after each one, so the
                                // trailing separator has to be removed afterwards.
                                camposcorri = camposcorri + _RamGlobale.LanCluster[Cluster].Nodo[Panel].TelecamereOnvif[i].ListaPreset[pr] + Separatore2;
                            }
                        }
                        // Strips the final separator. Using S for Separatore2, {"a","b"} gives
                        // "aSbS" and then "aSb". A single empty preset leaves just "S"; that
                        // string is no longer than the separator, so it stays as it is.
                        if (camposcorri.Length > Separatore2.Length) camposcorri = camposcorri.Substring(0, (camposcorri.Length - Separatore2.Length));
                        nuovo[18] = camposcorri;

                        // DataRowCollection.Add with an object array fills the columns by
                        // position.
                        output.Tables["camera"].Rows.Add(nuovo);
                    }
                }
                // An empty camera list produces no XML, so CaricaFileONVIF later finds no file
                // data rather than an empty table.
                if (output.Tables["camera"].Rows.Count > 0)
                {
                    output.WriteXml(FileNameInfo);
                }
                else
                {
                    // File.Delete does not throw when the file is absent, but it does throw for an
                    // invalid or missing directory, and that failure ends up in the catch.
                    System.IO.File.Delete(FileNameInfo);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Caricamento File Messaggi VOCALI da SP

        /// <summary>
        /// Points the channel at the target cluster and panel, reads a 1000-byte header block
        /// through LeggiPacketStructMessaggiVocali, and decodes 10-byte headers into Message_Head.
        /// It then reads each message body, sized by its header, from consecutive offsets after the
        /// block. It returns false when a read returns 0 or less, and shows the message and returns
        /// false on an exception.
        /// </summary>
        public bool LeggiMessaggiVocaliHeader(ref AnchiseGeneral.Tag_RAM_Globale _SP_RAM, Byte FromPanel, Byte HowManyPanel, Byte Cluster,Byte Panel, bool CambiaClusterCanele, bool DaHornetGateway, Byte HornetGateway)
        {
            try
            {
                AssegnaLabel(0, 29);

                bool risultato = true;
                // A HowManyPanel of 0 is treated as 1, so at least one header slot is attempted.
                bool esegui = (HowManyPanel == 0) ? false : true;
                HowManyPanel = (HowManyPanel == 0) ? (Byte)1 : HowManyPanel;

                // The buffer matches the 1000-byte header read, which fits 100 headers of 10
                // bytes.
                byte[] appoggio = new byte[1000];
                ASCIIEncoding myASCII = new ASCIIEncoding();
                Byte MaxPanel = 0;
                // When the flag is false, the channel keeps whatever cluster it already had.
                if (CambiaClusterCanele)
                    _myCanale.Cluster = Cluster;

               if (DaHornetGateway)
               {
                   // Through a Hornet gateway the channel addresses the gateway's Hornet address,
                   // truncated to a byte; otherwise it uses panel 0.
                   _myCanale.Panel = (Byte)_SP_RAM.LanCluster[Cluster].Nodo[Panel].Hornet.Address;
               }
               else
               {
                   _myCanale.Panel = 0;
               }

                // 255 is a special count that limits decoding to slot 0, so with FromPanel above 0
                // the header loop does nothing.
                if (HowManyPanel == 255)
                {
                    MaxPanel = 1;
                }
                else
                {
                    // The byte cast wraps: FromPanel 2 with HowManyPanel 3 gives slots 2 to 4, but
                    // 200 + 100 = 300 becomes 44.
                    MaxPanel = (Byte)(FromPanel + HowManyPanel);
                }

                uint offset = 0;
                int readed = 0;

                int Ind = 0;

                offset = 0x0F0000;

                // The whole header block is fetched once; its result is checked inside the loop,
                // so a failed read returns false only if at least one slot is decoded.
                readed = LeggiPacketStructMessaggiVocali(ref appoggio, offset, 1000);

                for (int i = FromPanel; i < MaxPanel; i++)
                {
                    if (readed > 0)
                    {
                        // 32-bit little-endian start address: the bytes 01 00 02 00 give 1 + 2 *
                        // 65536 = 131073.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_inizio = (UInt32)(Convert.ToUInt32(appoggio[Ind + 3]) * 256 * 256 * 256 + appoggio[Ind + 2] * 256 * 256 + appoggio[Ind + 1] * 256 + appoggio[Ind + 0]);
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_fine = (UInt32)(Convert.ToUInt32(appoggio[Ind + 7]) * 256 * 256 * 256 + appoggio[Ind + 6] * 256 * 256 + appoggio[Ind + 5] * 256 + appoggio[Ind + 4]);
                        // 16-bit little-endian encoding code taken from bytes 8-9 of the header.
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].codifica = (UInt16)(appoggio[Ind + 8] + appoggio[Ind + 9] * 256);
                        // Ind starts at 0 regardless of FromPanel, so slot i is decoded from
                        // buffer offset (i - FromPanel) * 10.
                        Ind = Ind + 10;
                    }
                    else
                    {
                        return false;
                    }
                }

                // Bodies start right after the 1000-byte header block.
                offset = offset + 1000;

                // This loop starts at slot 0, so slots below FromPanel use whatever headers
                // Message_Head already held.
                for (int i = 0; i < MaxPanel; i++)
                {
                    uint size = 0;
                    // A body is read only when its end address is greater than its start. For
                    // example, a start of 100 and an end of 612 give 512 bytes; equal or reversed
                    // addresses give size 0 and a null body.
                    if (_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_inizio < _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_fine)
                    {
                        size = System.Convert.ToUInt32(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_fine - _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Head[i].addr_inizio);
                        // The buffer is sized exactly to the body, and that length is passed as
                        // the read size below.
                        appoggio = new byte[size];
                    }
                    if (size != 0)
                    {
                        // The read offset comes from the running total, not from addr_inizio, so
                        // the bodies are taken as packed one after another in slot order.
                        readed = LeggiPacketStructMessaggiVocali(ref appoggio, offset, System.Convert.ToUInt32(appoggio.Length));
                        if (readed > 0)
                        {
                            // The body gets its own array because appoggio is replaced for the
                            // next slot.
                            _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Body[i].body = new byte[appoggio.Length];
                            appoggio.CopyTo(_SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Body[i].body, 0);
                        }
                        else
                        {
                            return false;
                        }
                        // The offset advances only for non-empty bodies; a slot of size 0 takes up
                        // no space.
                        offset = offset + System.Convert.ToUInt32(appoggio.Length);
                    }
                    else
                        _SP_RAM.LanCluster[Cluster].Nodo[Panel].Dialer.Message_Body[i].body = null;
                }

                return risultato;

            }
            catch (Exception ex)
            {
                // Exceptions such as a header slot past the buffer or a Message_Head index out of
                // range are shown to the user, and the method reports failure.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        #endregion
    }
}
