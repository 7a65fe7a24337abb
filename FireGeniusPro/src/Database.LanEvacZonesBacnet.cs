/*
 * Saves and loads one node's configuration between the in-memory RamGlobale structure and the OLE
 * DB tables LAN, EVACZONE, BACNET and MODBUSADD, keyed by solution, cluster and node number. Each
 * Save method runs the same steps: it selects the rows for the key, deletes them if any exist,
 * then inserts new rows whose SQL text is built by joining values read from RamGlobale. The Load
 * methods select rows for the key and copy their columns back into RamGlobale arrays. Save methods
 * take the solution number from RamGlobale.Soluzione, while Load methods receive it as a
 * parameter. Every method catches any exception, shows its message in a message box and returns
 * false; otherwise it returns true.
 */
namespace FireGeniusPro
{
  using System;
  using System.Data;
  using System.Data.OleDb;
  using System.Windows.Forms;

  partial class Database
  {
    /// <summary>
    /// Replaces the LAN row for one node with a single row built from
    /// LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan. OleDbDataAdapter.Fill opens a closed connection
    /// itself, but ExecuteNonQuery needs an already open one, so miaConn must be open when this is
    /// called.
    /// </summary>
    public static bool SaveLAN(ref Tag_RAM_Globale RamGlobale,
      int ID_CLUSTER,
      int ID_NODO,
      OleDbConnection miaConn)
    {
      OleDbCommand myCommand;
      OleDbDataAdapter ObleDbDataAdapter;
      DataSet MyDataSet = new DataSet();
      string strSQL;

      // Set from the existence query; only when it is true does the DELETE run before the INSERT.
      bool Esiste = false;

      // ******************************************************************
      try
      {
        // Patch 1.0.0.4
        // verifica se esiste
        strSQL = "";
        // The key values are appended as plain decimal text. For example, solution 3, cluster 0
        // and node 2 give "SELECT * FROM LAN  WHERE ID_SOLUZIONE=3 AND ID_CLUSTER=0 AND
        // ID_NODO=2".
        strSQL = strSQL + "SELECT * FROM LAN" +
            "  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
      " AND ID_CLUSTER=" + ID_CLUSTER +
      " AND ID_NODO=" + ID_NODO;

        myCommand = new OleDbCommand(strSQL, miaConn);
        ObleDbDataAdapter = new OleDbDataAdapter(myCommand);
        // Only the number of rows returned is used. No column value is read here.
        ObleDbDataAdapter.Fill(MyDataSet);
        if (MyDataSet.Tables[0].Rows.Count == 0)
          Esiste = false;
        else
          Esiste = true;

        myCommand = null;
        ObleDbDataAdapter = null;

        if (Esiste)
        {
          strSQL = "";
          // "DELETE * FROM" is the Access (Jet/ACE) form of DELETE, which that provider accepts.
          // It removes every row for this key, so duplicate rows are cleared too.
          strSQL = strSQL + "DELETE * FROM LAN" +
          "  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
        " AND ID_CLUSTER=" + ID_CLUSTER +
        " AND ID_NODO=" + ID_NODO;
          myCommand = new OleDbCommand(strSQL, miaConn);
          // The delete runs as its own command with no transaction around it. If the INSERT later
          // throws, the deleted row is not restored, and the method returns false.
          myCommand.ExecuteNonQuery();
        }

        strSQL = "";
        // The column list and the values appended below are matched by position only. Adding,
        // removing or moving a column means changing the value at the same position in the
        // sequence below.
        strSQL += "INSERT INTO [LAN] (";
        strSQL += "[ID_SOLUZIONE], ";
        strSQL += "[ID_CLUSTER], ";
        strSQL += "[ID_NODO], ";
        strSQL += "[ID_LAN], ";
        strSQL += "[SERILANUMBER], ";
        strSQL += "[SLOT], [POSITION], [ENROLLED], " +
            "[IP], [SUBNETMASK], [GATEWAY], [DNS], [COMPORT], [WEBPORT], [SSLPORT], [REGULATOR], [FLAGS], [MAC1], [MAC2], [MAC3], [MAC4], [MAC5], " +
            "[USERWEB], [PASSWEB], [SMTPORT], [SMTP], [USERSMTP], [PASSSMTP], [SENDER], [SUBJECT], [SSLMODE], [AUTHMODE], " +
            "[REFRESHDNS], [DOMINIODNS], [USERDNS], [PASSDNS],[PROTODNS], " +
            "[REFRESHNTP], [SERVERNTP], " +
            "[SIAFLAGS], [TIMEZONE], " +
            "[MYADDRESS],[PAGEADDRESS],[PORT],[BITRATE],[ISMASTER],[TBD],[DATABIT],[STOP],[HANDSHAKE],[PARITY],[APPENDZONELABEL],[APPENDPANELLABEL], [FUTURE], [DISCARDEVENTLABEL]," +
            "[DEVICENAME], [DEVICEID], [ENDMSGGROUPS], [BACNETPASS]," +
            "[REMOTEEVAC_IP], [REMOTEEVAC_PORT], [REMOTEEVAC_TYPE], [REMOTEEVAC_ZONENUMBER]," +
            "[DUMMY]) " +
            "values (";

        strSQL = strSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
        strSQL = strSQL + ID_CLUSTER + ",";
        strSQL = strSQL + ID_NODO + ",";
        // ID_NODO is written a second time, this time into the ID_LAN column.
        strSQL = strSQL + ID_NODO + ",";

        // Numeric fields are appended unquoted through their default ToString. Text fields are
        // wrapped in single quotes and passed through SqlText first.
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.BoardCfg.SerialNumber + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.BoardCfg.SLot + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.BoardCfg.Position + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.BoardCfg.BoardCfg_Flags.Enrolled + ",";

        // The network addresses and ports are stored as the numeric text of these fields, not as
        // dotted strings, because they go into the SQL without quotes.
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.ip + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.subnet_mask + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.gateway + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.dns + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.com_port + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.web_port + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.ssl_port + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.Regulator + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.Flags + ",";

        // MAC array slots 0 to 4 fill columns MAC1 to MAC5. The array must therefore have at least
        // five entries, or an IndexOutOfRangeException ends the save with false.
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[0] + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[1] + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[2] + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[3] + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanConfig.MAC[4] + ",";

        string fieldText = "";
        // LeggiStringa fills fieldText from the stored field. The 0 and 50 or 100 arguments differ
        // per field and must stay paired with the field they belong to. fieldText is reset before
        // each call so one field's text cannot carry into the next.
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.auth.user, 0, 50);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.auth.pass, 0, 50);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        fieldText = "";
        // The SMTP port is numeric, so it is appended between the quoted text fields without
        // LeggiStringa or quotes. fieldText was already reset above, ready for the SMTP server
        // text.
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.smtp_port + ",";

        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.smtp, 0, 100);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.user, 0, 100);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.pass, 0, 50);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.sender, 0, 100);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.subject, 0, 50);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        fieldText = "";
        // The byte casts make ssl and auth appear in the SQL as numbers. If these fields are
        // enums, leaving out the cast would write the member name instead, which the numeric
        // column would reject.
        strSQL = strSQL + (byte)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.ssl + ",";
        strSQL = strSQL + (byte)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.email.auth + ",";

        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.refresh + ",";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.domain, 0, 100);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.user, 0, 50);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.pass, 0, 50);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        // The protocol is cast to byte and written as a number, in the same way as the SSL and
        // auth modes.
        strSQL = strSQL + (byte)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ddns.proto + ",";

        fieldText = "";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ntp.refresh + ",";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.ntp.server, 0, 100);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";

        // SIA flags are written as one numeric value. The separate bits are not split into
        // columns.
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.LanServices.SIAFlag.SIAFlags + ",";

        fieldText = "";
        LeggiStringa(ref fieldText, RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.TimeZone, 0, 100);
        strSQL = strSQL + "'" + SqlText(fieldText) + "',";


        // MyAddress is cut at its first NUL character. For example, "1234\0\0" becomes "1234", so
        // any padding after the NUL never reaches the database. A null string would throw here and
        // end the save with false.
        string ToAdd = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.MyAddress;
        if (ToAdd.Contains("\0"))
          ToAdd = ToAdd.Substring(0, ToAdd.IndexOf('\0'));
        strSQL = strSQL + "'" + SqlText(ToAdd) + "',";

        // PagerAddress gets the same NUL trimming as MyAddress before it is quoted.
        ToAdd = RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.PagerAddress;
        if (ToAdd.Contains("\0"))
          ToAdd = ToAdd.Substring(0, ToAdd.IndexOf('\0'));
        strSQL = strSQL + "'" + SqlText(ToAdd) + "',";

        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Port + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.BitRate + ",";

        // Each Espa444 flag and option goes into its own column as a separate number, in the same
        // order as the column list (FUTURE comes before DISCARDEVENTLABEL).
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.IsMaster + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.TBD + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.DataBit + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.Stop + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.HandShake + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Flag.Parity + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Option.AppendZoneLabel + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Option.AppendPanelLabel + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Future + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.Espa444.Option.DiscardEventLabel + ",";

        // device_name and bacnet_pass are quoted without NUL trimming, unlike the Espa444
        // addresses above.
        strSQL = strSQL + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.device_name) + "',";

        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.device_id + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EndMsgGroups + ",";
        strSQL = strSQL + "'" + SqlText(RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.bacnet_pass) + "',";
        // The remote evacuation IP is appended unquoted, like the LanConfig addresses.
        // RemoteEvacPrg.ZoneNumber saved here is also the loop count that SaveEVACZONE uses.
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.RemoteEvacPrg.IP + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.RemoteEvacPrg.Port + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.RemoteEvacPrg.Type + ",";
        strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.RemoteEvacPrg.ZoneNumber + ",";
        // The last value has no trailing comma, and the closing parenthesis follows. Dummy is cast
        // to byte so that it is written as a number.
        strSQL = strSQL + (byte)RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.Dummy;
        strSQL += ")";

        myCommand = new OleDbCommand(strSQL, miaConn);
        myCommand.ExecuteNonQuery();

        myCommand = null;
        // Clearing the local references does not close miaConn. The caller keeps ownership of the
        // connection.
        MyDataSet = null;

        return true;
      }
      catch (Exception E1)
      {
        // Every exception, whether from SQL, indexing or conversion, is shown to the user and
        // turned into a false result. Nothing is rethrown to the caller.
        MessageBox.Show(E1.Message);
        return false;
      }
    }

    /// <summary>
    /// Copies the EVACZONE rows for one node into EvacPrg.EvacZonePrg, using each row's ID_EVACZONE
    /// as the array index. Slots with no matching row keep their current values. If no rows match,
    /// RamGlobale is left unchanged and the method still returns true.
    /// </summary>
    public static bool LoadEVACZONE(ref Tag_RAM_Globale RamGlobale,
      int ID_SOLUZIONE,
      int ID_CLUSTER,
      int ID_NODO,
      OleDbConnection miaConn)
    {
      OleDbCommand myCommand;
      OleDbDataAdapter ObleDbDataAdapter;
      DataSet MyDataSet = new DataSet();

      // ******************************************************************
      try
      {
        string strSQL = "";
        strSQL = strSQL + "SELECT * FROM EVACZONE " +
            "WHERE ID_SOLUZIONE=" + ID_SOLUZIONE + " AND ID_CLUSTER=" + ID_CLUSTER + " AND ID_NODO=" + ID_NODO;
        myCommand = new OleDbCommand(strSQL, miaConn);
        ObleDbDataAdapter = new OleDbDataAdapter(myCommand);
        // Fill opens the connection itself if it is closed, so this load does not need miaConn to
        // be open beforehand.
        ObleDbDataAdapter.Fill(MyDataSet);

        if (MyDataSet.Tables[0].Rows.Count > 0)
        {
          foreach (DataRow MyRow in MyDataSet.Tables[0].Rows)
          {
            // The stored zone number picks the array slot directly. A value outside the bounds of
            // EvacZonePrg throws, but any rows already copied stay applied before the method
            // returns false.
            int ID_EVACZONE = Convert.ToInt32(MyRow["ID_EVACZONE"]);
            // Convert.ToUInt16 and Convert.ToByte throw on a DBNull cell or on an out-of-range
            // value. For example, 300 in a byte column throws OverflowException, which the catch
            // turns into false.
            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[ID_EVACZONE].EvacGroups = Convert.ToUInt16(MyRow["EVACGROUPS"]);
            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[ID_EVACZONE].Message.MsgForStdby = Convert.ToByte(MyRow["MSGFORSTDBY"]);
            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[ID_EVACZONE].Message.MsgForAlert = Convert.ToByte(MyRow["MSGFORALERT"]);
            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[ID_EVACZONE].Message.MsgForPreActive = Convert.ToByte(MyRow["MSGFORPREACTIVE"]);
            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[ID_EVACZONE].Message.MsgForActive = Convert.ToByte(MyRow["MSGFORACTIVE"]);
            // The flag columns SILENCEBLE and BYBYTE are read into separate Flag members, each as
            // a byte.
            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[ID_EVACZONE].Flag.Silenceble = Convert.ToByte(MyRow["SILENCEBLE"]);
            RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[ID_EVACZONE].Flag.ByByte = Convert.ToByte(MyRow["BYBYTE"]);
          }
        }
        myCommand = null;
        ObleDbDataAdapter = null;
        myCommand = null;
        MyDataSet = null;

        return true;
      }
      catch (Exception E1)
      {
        MessageBox.Show(E1.Message);
        return false;
      }
    }

    /// <summary>
    /// Rewrites all EVACZONE rows for one node from EvacPrg.EvacZonePrg, one row per zone index.
    /// Like SaveLAN, it needs miaConn open for the delete and insert commands.
    /// </summary>
    public static bool SaveEVACZONE(ref Tag_RAM_Globale RamGlobale,
      int ID_CLUSTER,
      int ID_NODO,
      OleDbConnection miaConn)
    {
      OleDbCommand myCommand;
      OleDbDataAdapter ObleDbDataAdapter;
      DataSet MyDataSet = new DataSet();
      string strSQL;


      bool Esiste = false;

      // ******************************************************************
      try
      {
        // verifica se esiste
        strSQL = "";
        strSQL = strSQL + "SELECT * FROM EVACZONE" +
            "  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
      " AND ID_CLUSTER=" + ID_CLUSTER +
      " AND ID_NODO=" + ID_NODO;

        myCommand = new OleDbCommand(strSQL, miaConn);
        ObleDbDataAdapter = new OleDbDataAdapter(myCommand);
        ObleDbDataAdapter.Fill(MyDataSet);
        // As in SaveLAN, only the row count decides whether the delete runs.
        if (MyDataSet.Tables[0].Rows.Count == 0)
          Esiste = false;
        else
          Esiste = true;

        myCommand = null;
        ObleDbDataAdapter = null;

        if (Esiste)
        {
          strSQL = "";
          // Every existing zone row for the key is removed first, so zones beyond the new count do
          // not survive from an earlier save.
          strSQL = strSQL + "DELETE * FROM EVACZONE" +
          "  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
        " AND ID_CLUSTER=" + ID_CLUSTER +
        " AND ID_NODO=" + ID_NODO;
          myCommand = new OleDbCommand(strSQL, miaConn);
          myCommand.ExecuteNonQuery();
        }

        // ************************************
        // AGGIUNGE LE ZONE CORRENTI
        // ************************************
        for (int i = 0; i < RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.RemoteEvacPrg.ZoneNumber; i++)
        {
          // The loop bound is RemoteEvacPrg.ZoneNumber. For example, a value of 4 writes
          // ID_EVACZONE 0 to 3 from EvacZonePrg[0..3], and a value of 0 leaves no zone rows for
          // this node after the delete.
          strSQL = "";
          strSQL += "INSERT INTO [EVACZONE] (";
          strSQL += "[ID_SOLUZIONE], ";
          strSQL += "[ID_CLUSTER], ";
          strSQL += "[ID_NODO], ";

          strSQL += "[ID_EVACZONE], ";
          strSQL += "[EVACGROUPS], ";
          strSQL += "[MSGFORSTDBY], [MSGFORALERT], [MSGFORPREACTIVE], [MSGFORACTIVE], [SILENCEBLE], [BYBYTE]) " +
                      "values (";

          strSQL = strSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
          strSQL = strSQL + ID_CLUSTER + ",";
          strSQL = strSQL + ID_NODO + ",";
          // The loop index becomes ID_EVACZONE. LoadEVACZONE uses this value as the array index,
          // so a save followed by a load fills the same slots.
          strSQL = strSQL + i + ",";
          strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[i].EvacGroups + ",";
          strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[i].Message.MsgForStdby + ",";
          strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[i].Message.MsgForAlert + ",";
          strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[i].Message.MsgForPreActive + ",";
          strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[i].Message.MsgForActive + ",";
          strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[i].Flag.Silenceble + ",";
          // BYBYTE is the last value, so no comma follows it before the closing parenthesis.
          strSQL = strSQL + RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Lan.EvacPrg.EvacZonePrg[i].Flag.ByByte;
          strSQL += ")";

          myCommand = new OleDbCommand(strSQL, miaConn);
          myCommand.ExecuteNonQuery();

          myCommand = null;
        }

        MyDataSet = null;

        return true;
      }
      catch (Exception E1)
      {
        MessageBox.Show(E1.Message);
        return false;
      }
    }

    /// <summary>
    /// Rewrites the BACNET rows for one node from its four lists: Bacnet_lsp, Bacnet_lsz, Bacnet_bo
    /// and Bacnet_bi. Each list item becomes one row, and TIPO_BACNET records which list it came
    /// from (1, 2, 3 or 4).
    /// </summary>
    public static bool SaveBACNET(ref Tag_RAM_Globale RamGlobale,
       int ID_CLUSTER,
       int ID_NODO,
       OleDbConnection miaConn)
    {
      OleDbCommand myCommand;
      OleDbDataAdapter ObleDbDataAdapter;
      DataSet MyDataSet = new DataSet();
      string strSQL;


      bool Esiste = false;

      // ******************************************************************
      try
      {
        // verifica se esiste
        strSQL = "";
        strSQL = strSQL + "SELECT * FROM BACNET" +
            "  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
      " AND ID_CLUSTER=" + ID_CLUSTER +
      " AND ID_NODO=" + ID_NODO;

        myCommand = new OleDbCommand(strSQL, miaConn);
        ObleDbDataAdapter = new OleDbDataAdapter(myCommand);
        ObleDbDataAdapter.Fill(MyDataSet);
        if (MyDataSet.Tables[0].Rows.Count == 0)
          Esiste = false;
        else
          Esiste = true;

        myCommand = null;
        ObleDbDataAdapter = null;

        if (Esiste)
        {
          strSQL = "";
          // Rows of all four kinds are deleted together, because the filter leaves out
          // TIPO_BACNET.
          strSQL = strSQL + "DELETE * FROM BACNET" +
          "  WHERE ID_SOLUZIONE=" + RamGlobale.Soluzione.ID_SOLUZIONE +
        " AND ID_CLUSTER=" + ID_CLUSTER +
        " AND ID_NODO=" + ID_NODO;
          myCommand = new OleDbCommand(strSQL, miaConn);
          myCommand.ExecuteNonQuery();
        }

        // Lists are inserted in a fixed order: lsp, lsz, bo, bi. An empty list adds no rows, while
        // a null list throws and ends the save with false, after the delete has already run.
        foreach (T_Bacnet_lsp B_lsp in RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Bacnet_lsp)
        {
          strSQL = "";
          strSQL += "INSERT INTO [BACNET] (";
          strSQL += "[ID_SOLUZIONE], ";
          strSQL += "[ID_CLUSTER], ";
          strSQL += "[ID_NODO], ";
          strSQL += "[ID_LAN], ";
          strSQL += "[TIPO_BACNET], ";
          strSQL += "[INDEX], [TYPE], [COUNTER], [PANEL], [ZONA], [LABEL]) " +
                      "values (";

          strSQL = strSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
          strSQL = strSQL + ID_CLUSTER + ",";
          strSQL = strSQL + ID_NODO + ",";
          // As in the LAN table, ID_LAN receives the node number.
          strSQL = strSQL + ID_NODO + ",";
          // 1 marks items from Bacnet_lsp. The rows share one column layout, and ZONA is written
          // as 0 because these items have no zone.
          strSQL += "1,";
          strSQL = strSQL + B_lsp.index + ",";
          strSQL = strSQL + B_lsp.Type + ",";
          strSQL = strSQL + B_lsp.Counter + ",";
          strSQL = strSQL + B_lsp.Panel + ",";
          strSQL += "0,";
          strSQL += "'" + SqlText(B_lsp.Label) + "'";
          strSQL += ")";

          myCommand = new OleDbCommand(strSQL, miaConn);
          myCommand.ExecuteNonQuery();

          myCommand = null;
        }

        foreach (T_Bacnet_lsz B_lsz in RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Bacnet_lsz)
        {
          strSQL = "";
          strSQL += "INSERT INTO [BACNET] (";
          strSQL += "[ID_SOLUZIONE], ";
          strSQL += "[ID_CLUSTER], ";
          strSQL += "[ID_NODO], ";
          strSQL += "[ID_LAN], ";
          strSQL += "[TIPO_BACNET], ";
          strSQL += "[INDEX], [TYPE], [COUNTER], [PANEL], [ZONA], [LABEL]) " +
                      "values (";

          strSQL = strSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
          strSQL = strSQL + ID_CLUSTER + ",";
          strSQL = strSQL + ID_NODO + ",";
          strSQL = strSQL + ID_NODO + ",";

          // 2 marks items from Bacnet_lsz. TYPE and COUNTER are written as 0, and the item's own
          // Zona fills ZONA.
          strSQL += "2,";

          strSQL = strSQL + B_lsz.index + ",";
          strSQL += "0,";
          strSQL += "0,";
          strSQL = strSQL + B_lsz.Panel + ",";
          strSQL = strSQL + B_lsz.Zona + ",";
          strSQL += "'" + SqlText(B_lsz.Label) + "'";
          strSQL += ")";

          myCommand = new OleDbCommand(strSQL, miaConn);
          myCommand.ExecuteNonQuery();

          myCommand = null;
        }

        foreach (T_Bacnet_bo B_bo in RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Bacnet_bo)
        {
          strSQL = "";
          strSQL += "INSERT INTO [BACNET] (";
          strSQL += "[ID_SOLUZIONE], ";
          strSQL += "[ID_CLUSTER], ";
          strSQL += "[ID_NODO], ";
          strSQL += "[ID_LAN], ";
          strSQL += "[TIPO_BACNET], ";
          strSQL += "[INDEX], [TYPE], [COUNTER], [PANEL], [ZONA], [LABEL]) " +
                      "values (";

          strSQL = strSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
          strSQL = strSQL + ID_CLUSTER + ",";
          strSQL = strSQL + ID_NODO + ",";
          strSQL = strSQL + ID_NODO + ",";

          // 3 marks items from Bacnet_bo, stored with the same layout as type 1: a real TYPE and
          // COUNTER, and ZONA set to 0.
          strSQL += "3,";

          strSQL = strSQL + B_bo.index + ",";
          strSQL = strSQL + B_bo.Type + ",";
          strSQL = strSQL + B_bo.Counter + ",";
          strSQL = strSQL + B_bo.Panel + ",";
          strSQL += "0,";
          strSQL += "'" + SqlText(B_bo.Label) + "'";
          strSQL += ")";

          myCommand = new OleDbCommand(strSQL, miaConn);
          myCommand.ExecuteNonQuery();

          myCommand = null;
        }

        foreach (T_Bacnet_bi B_bi in RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].Bacnet_bi)
        {
          strSQL = "";
          strSQL += "INSERT INTO [BACNET] (";
          strSQL += "[ID_SOLUZIONE], ";
          strSQL += "[ID_CLUSTER], ";
          strSQL += "[ID_NODO], ";
          strSQL += "[ID_LAN], ";
          strSQL += "[TIPO_BACNET], ";
          strSQL += "[INDEX], [TYPE], [COUNTER], [PANEL], [ZONA], [LABEL]) " +
                      "values (";

          strSQL = strSQL + RamGlobale.Soluzione.ID_SOLUZIONE + ",";
          strSQL = strSQL + ID_CLUSTER + ",";
          strSQL = strSQL + ID_NODO + ",";
          strSQL = strSQL + ID_NODO + ",";

          // 4 marks items from Bacnet_bi, again with ZONA set to 0.
          strSQL += "4,";

          strSQL = strSQL + B_bi.index + ",";
          strSQL = strSQL + B_bi.Type + ",";
          strSQL = strSQL + B_bi.Counter + ",";
          strSQL = strSQL + B_bi.Panel + ",";
          strSQL += "0,";
          // Labels are the only text column here, so only they are quoted and passed through
          // SqlText.
          strSQL += "'" + SqlText(B_bi.Label) + "'";
          strSQL += ")";

          myCommand = new OleDbCommand(strSQL, miaConn);
          myCommand.ExecuteNonQuery();

          myCommand = null;
        }

        MyDataSet = null;

        return true;

      }
      catch (Exception E1)
      {
        MessageBox.Show(E1.Message);
        return false;
      }
    }

    /// <summary>
    /// Reads columns ADD1 to ADD48 of the MODBUSADD rows for one node into
    /// Nodo[ID_NODO].BmsPrg[0..47]. If no row matches, BmsPrg keeps its current contents and the
    /// method still returns true.
    /// </summary>
    public static bool LoadMODBUSADD(ref Tag_RAM_Globale RamGlobale,
      int ID_SOLUZIONE,
      int ID_CLUSTER,
      int ID_NODO,
      OleDbConnection miaConn)
    {
      OleDbCommand myCommand;
      OleDbDataAdapter ObleDbDataAdapter;
      DataSet MyDataSet = new DataSet();

      bool Esiste = false;

      // ******************************************************************
      try
      {
        string strSQL = "";
        strSQL = strSQL + "SELECT * FROM MODBUSADD" +
            "  WHERE ID_SOLUZIONE=" + ID_SOLUZIONE +
      " AND ID_CLUSTER=" + ID_CLUSTER +
      " AND ID_NODO=" + ID_NODO;
        myCommand = new OleDbCommand(strSQL, miaConn);
        ObleDbDataAdapter = new OleDbDataAdapter(myCommand);
        ObleDbDataAdapter.Fill(MyDataSet);

        if (MyDataSet.Tables[0].Rows.Count > 0)
        {
          // When several rows match, each one overwrites all 48 slots, so the row the provider
          // returns last decides the final values.
          foreach (DataRow MyRow in MyDataSet.Tables[0].Rows)
          {
            // The loop runs over 48 fixed entries, so BmsPrg must hold at least 48 bytes.
            for (int i = 0; i < 48; i++)
            {
              // Column names start at 1 while array slots start at 0. For example, i = 0 reads
              // column "ADD1" into BmsPrg[0], and i = 47 reads "ADD48" into BmsPrg[47].
              int index = i + 1;
              // A missing ADDn column, a DBNull cell or a value above 255 throws. Slots filled
              // before the error keep their new values, and the method returns false.
              RamGlobale.LanCluster[ID_CLUSTER].Nodo[ID_NODO].BmsPrg[i] = Convert.ToByte(MyRow["ADD" + index.ToString()]);
            }
          }
        }
        ObleDbDataAdapter = null;

        myCommand = null;
        MyDataSet = null;

        return true;
      }
      catch (Exception E1)
      {
        MessageBox.Show(E1.Message);
        return false;
      }
    }
  }
}
