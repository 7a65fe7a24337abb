/*
 * Keeps one filesystem's rows from an Access (.mdb) database in an ADO.NET DataSet and turns them
 * into a fixed 8 MiB binary image. A constructor either copies a template database to a new name
 * and adds default rows, or opens an existing file and reads the filesystem's ID, language set and
 * label back from it. Callers then read and edit languages, resources, sequences, slots and raw
 * audio through small wrapper objects that write straight into the DataSet rows. Save_Filesystem
 * copies each table into another open database, and Create_Binary_FileSystem packs header blocks
 * and audio into the image and into a .bin file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;

namespace FireGeniusPro
{
  /// <summary>
  /// All state lives in _FS. Each lookup filters its table by ID_FS = _FS_ID, so rows that belong
  /// to other filesystem IDs in the same DataSet are not returned.
  /// </summary>
  public class T_HushFileSystem
  {
    #region Const
    /// <summary>
    /// Twelve languages give twelve 256-byte header blocks at the start of the binary image, one
    /// for each language ID from 0 to 11.
    /// </summary>
    public const int HUSH_NUM_LANGUAGES = 12;
    /// <summary>
    /// Ten sequences per language, each with a 25-byte zone entry, so 4 + 10 * 25 = 254 bytes fit
    /// inside one 256-byte language block.
    /// </summary>
    public const int HUSH_NUM_SEQUENCES = 10;

    /// <summary>
    /// The last language. In Create_Binary_FileSystem its sequence audio goes to the second sound
    /// zone rather than the main one.
    /// </summary>
    public const int HUSH_USER_LANG_ID = 11;

    /// <summary>
    /// Resource IDs run from 10 to 200 inclusive, 191 in all. The byte loops over this range end
    /// because 200 is below 255.
    /// </summary>
    public const byte HUSH_FIRST_RESOURCE_ID = 10;
    public const byte HUSH_LAST_RESOURCE_ID = 200;
    /// <summary>
    /// Resources 190 to 200 are placed in the second sound zone, after the sequences of language
    /// 11.
    /// </summary>
    public const byte HUSH_USER_FIRST_RESOURCE_ID = 190;
    public const int MAX_NUM_SLOT = 10;
    #endregion

    #region Ext data structure
    /// <summary>
    /// Base wrapper around one DataRow of _FS. With a null _Data, each getter returns a fixed
    /// fallback and each setter does nothing.
    /// </summary>
    public class T_Inner_Data 
      :
      I_FS_Data
    {
      /// <summary>
      /// The wrapped row. The Get_* methods set it right after construction, and until then each
      /// member uses its fallback.
      /// </summary>
      public DataRow _Data;

      /// <summary>
      /// Reads the ID_FS column with an unboxing cast, so the column must hold a boxed int.
      /// </summary>
      public int Filesystem_ID
      {
        get
        {
          if (_Data == null) return 0;
          return (int)_Data[FILESYSTEM_ID];
        }

      }

      public string Label
      {
        get {
          if (_Data == null) return null;
          return (string)_Data[RESOURCE_LABEL];
        }

        // Stores at most 16 characters after trimming. For example, "  Fire alarm zone one  "
        // trims to 19 characters and is stored as "Fire alarm zone ". A null value throws at Trim.
        set {
          if (_Data == null) return;
          string nval = value;
          nval = nval.Trim();
          nval = nval.Substring(0, Math.Min(nval.Length, 16));
          _Data[RESOURCE_LABEL] = nval;
        }
      }

    }

    /// <summary>
    /// Adds the language and pattern keys that sequence and slot rows share. 255 is the fallback
    /// when no row is wrapped.
    /// </summary>
    public class T_Inner_Data_Patternkey
        :
        T_Inner_Data,
        I_Sequence_Key
    {
      #region I_Sequence_Key Members

      public int Language_ID
      {
        get
        {
          if (_Data == null) return 255;
          return (int)_Data[LANGUAGE_ID];
        }
      }

      public int Pattern
      {
        get
        {
          if (_Data == null) return 255;
          return (int)_Data[SEQUENCE_PATTERN];
        }
      }
      #endregion
    }

    /// <summary>
    /// Modificabile: {Label, Description}
    /// </summary>
    public class T_Inner_Resource
        :
        T_Inner_Data,
        I_Resource
    {
      #region I_Resource Members

      /// <summary>
      /// Falls back to an empty string without a row, whereas Label falls back to null.
      /// </summary>
      public string Resource_Description
      {
        get {
          if (_Data == null) return "";
          return (string)_Data[RESOURCE_DESCRIPTION];
        }
        
        // Stores the description as given, with no trimming or length limit, unlike Label.
        set {
          if (_Data == null) return;
          string nval = value;
          _Data[RESOURCE_DESCRIPTION] = nval;
        }
      }

      public int Resource_ID
      {
        get
        {
          if (_Data == null) return 255;
          return (int)_Data[RESOURCE_ID];
        }
      }

      /// <summary>
      /// Reads the TYPE column as int and casts it to T_Resource_Types. Values other than 0 and 1
      /// pass through as unnamed enum values.
      /// </summary>
      public T_Resource_Types Resource_Type
      {
        get
        {
          if (_Data == null) return T_Resource_Types.Unused;
          int res = (int)_Data[RESOURCE_TYPE];
          return (T_Resource_Types)res;
        }

        // Stores the enum value itself. Without a row the call is ignored silently.
        set
        {
          if (_Data != null)
          {
            _Data[RESOURCE_TYPE] = value;
          }
        }
      }
      #endregion
    }

    /// <summary>
    /// Modificabile: {Label, Language_Active}
    /// </summary>
    public class T_Inner_Language
      :
      T_Inner_Data,
      I_Language
    {
      #region I_Language Members

      /// <summary>
      /// Uses Convert.ToInt32, so any numeric column type is accepted here, unlike the plain
      /// unboxing casts in the other getters.
      /// </summary>
      public int Language_ID
      {
        get
        {
          if (_Data == null) return 255;
          return Convert.ToInt32(_Data[LANGUAGE_ID]);
        }
      }

      public string Language_Code
      {
        get
        {
          if (_Data == null) return null;
          return (string)_Data[LANGUAGE_CODE];
        }
        
        // Keeps at most three characters after trimming, so " ita " becomes "ita" and "ENGL"
        // becomes "ENG". Create_Binary_FileSystem copies these bytes to offsets 1 to 3 of the
        // language block.
        set {

          if (_Data == null) return;

          string nval = value;
          nval = nval.Trim();
          nval = nval.Substring(0, Math.Min(nval.Length, 3));
          _Data[LANGUAGE_CODE] = nval;
        }
      }

      /// <summary>
      /// Create_Binary_FileSystem treats only the value 1 as active. Any other value, including the
      /// -1 fallback, marks the language block with 0xFF.
      /// </summary>
      public int Language_Active
      {
        get
        {
          if (_Data == null) return -1;
          return (int)_Data[LANGUAGE_ACTIVE];
        }

        set
        {
          if (_Data == null) return;
          int nval = value;
          _Data[LANGUAGE_ACTIVE] = nval;
        }
      }
      #endregion
    }

    /// <summary>
    /// Modificabile: {Label}
    /// </summary>
    public class T_Inner_Sequence
      :
      T_Inner_Data_Patternkey,
      I_Sequence
    {
      #region I_Sequence Members
      #endregion
    }

    /// <summary>
    /// Modificabile: {Index, Resource_ID, Type, Counter}
    /// </summary>
    public class T_Inner_Slot
      :
      T_Inner_Data_Patternkey,
      I_Slot
    {
      #region I_Slot Members

      /// <summary>
      /// Get_Sequence_Slots sorts by this index, so it decides where the slot lands in the raw
      /// sequence. The index itself is not written to the raw bytes.
      /// </summary>
      public int Slot_Index
      {
        get
        {
          if (_Data == null) return -1;
          int res = (int)_Data[SLOT_INDEX];
          return (int)res;
        }

        set
        {
          if (_Data == null) return;
          int nval = value;
          _Data[SLOT_INDEX] = nval;
        }
      }

      public int Resource_ID
      {
        get
        {
          if (_Data == null) return 255;
          return (int)_Data[RESOURCE_ID];
        }

        // Accepts only IDs from 10 to 200. Anything else, such as 5, is dropped without error and
        // the old ID stays.
        set
        {
          if (_Data == null) return;
          int nval = value;
          if (nval >= HUSH_FIRST_RESOURCE_ID && nval <= HUSH_LAST_RESOURCE_ID)
          {
            _Data[RESOURCE_ID] = nval;
          }
        }
      }

      /// <summary>
      /// Without a row the type reads as Stop.
      /// </summary>
      public T_Slot_Types Type
      {
        get
        {
          if (_Data == null) return T_Slot_Types.Stop;
          int res = (int)_Data[SLOT_TYPE];
          return (T_Slot_Types)res;
        }

        set
        {
          if (_Data == null) return;
          T_Slot_Types nval = value;
          // Silence and Stop clear the resource ID; the type is stored in SLOT_TYPE.
          if (nval == T_Slot_Types.Silence)
            _Data[RESOURCE_ID] = (byte)0;
          else if (nval == T_Slot_Types.Stop)
            _Data[RESOURCE_ID] = (byte)0;
          _Data[SLOT_TYPE] = (byte)nval;

          // Only Stop resets the counter. A Silence slot keeps its count, which Get_Raw_Sequence
          // uses as the length.
          if(nval == T_Slot_Types.Stop)
            _Data[SLOT_COUNT] = (uint)0;
        }
      }

      public int Counter
      {
        get
        {
          if (_Data == null) return 0;
          return (int)_Data[SLOT_COUNT];
        }

        // Reads the stored type first, so the type must be set before the counter. While the type
        // is Stop the given value is ignored and 0 is stored.
        set
        {
          if (_Data == null) return;
          
          uint nval = 0;

          T_Slot_Types type = (T_Slot_Types)_Data[SLOT_TYPE];

          if (type != T_Slot_Types.Stop)
          {
            nval = (uint)value;
          }
          _Data[SLOT_COUNT] = nval;
        }
      }
      #endregion
    }
    #endregion

    #region Data structure
    #region Keys
    /// <summary>
    /// Column names shared by several tables. The DataTable.Select filters and the SQL text in this
    /// class are built from these names.
    /// </summary>
    protected static string LABEL = "LABEL";
    protected static string FS_ID = "ID_FS";
    #endregion

    #region Filesystem
    /// <summary>
    /// Each region names one table and its columns. RESOURCE_TYPE and SLOT_TYPE both map to a TYPE
    /// column, each in its own table.
    /// </summary>
    protected static string FILESYSTEM_TABLE = "FILESYSTEM_HS";

    protected static string FILESYSTEM_ID = FS_ID;
    protected static string FILESYSTEM_LABEL = LABEL;
    protected static string FILESYSTEM_LANGSET_ID = "ID_LANGSET";
    #endregion

    #region Languages
    protected static string LANGUAGE_TABLE = "LANGUAGE_HS";

    protected static string LANGUAGE_ID = "ID_LANG";
    protected static string LANGUAGE_CODE = "CODE";
    protected static string LANGUAGE_ACTIVE = "ACTIVE";
    #endregion

    #region Sequences
    protected static string SEQUENCE_TABLE = "SEQUENCE_HS";

    protected static string SEQUENCE_PATTERN = "PATTERN";
    protected static string SEQUENCE_LABEL = LABEL;
    #endregion

    #region Slots
    protected static string SLOT_TABLE = "SEQ_SLOT_HS";

    protected static string SLOT_INDEX = "SLOT_INDEX";
    protected static string SLOT_TYPE = "TYPE";
    protected static string SLOT_COUNT = "SLOT_COUNTER";

    /// <summary>
    /// Stored as a byte in the slot TYPE column. Get_Raw_Sequence writes 0x01, 0x00 and 0xFF for
    /// Audio, Silence and Stop.
    /// </summary>
    public enum T_Slot_Types
    {
      Silence = 0,
      Audio = 1,
      Stop = 255
    }
    #endregion

    #region Resources
    protected static string RESOURCE_TABLE = "RESOURCE_HS";

    protected static string RESOURCE_ID = "ID_RESOURCE";
    protected static string RESOURCE_TYPE = "TYPE";
    protected static string RESOURCE_LABEL = LABEL;
    protected static string RESOURCE_DESCRIPTION = "DESCRIPTION";

    public enum T_Resource_Types
    {
      Unused = 0,
      Audio = 1
    }
    #endregion

    #region Files
    /// <summary>
    /// FILE_HS has one row per resource ID. RAW_DATA holds that resource's audio bytes, or DBNull
    /// when none is set.
    /// </summary>
    protected static string FILE_TABLE = "FILE_HS";

    protected static string FILE_ID = "ID_FILE";
    protected static string FILE_RAW = "RAW_DATA";
    #endregion
    #endregion

    #region Filesystem definitions
    #region ID attribute
    /// <summary>
    /// Indexed by pattern number 0 to 9 when default sequences are created. The ten entries match
    /// HUSH_NUM_SEQUENCES.
    /// </summary>
    public static String[] Default_Pattern_Names =
    {
      "PREALARM",
      "PATTERN_2",
      "PATTERN_3",
      "PATTERN_4",
      "PATTERN_5",
      "ALARM",
      "GEN_ALARM",
      "NOT_USED_8",
      "NOT_USED_9",
      "NOT_USED_10"
    };

    /// <summary>
    /// Used in every row filter and as the ID_FS value of new rows. When a file is opened, it is
    /// replaced by the ID read from the database.
    /// </summary>
    protected int _FS_ID;
    protected string _FS_LABEL;
    protected byte _FS_LANGSET;
    /// <summary>
    /// In-memory copy of all six tables, keyed by table name. The wrappers returned by the Get_*
    /// methods hold references into its rows.
    /// </summary>
    public DataSet _FS;
    /// <summary>
    /// Path of the .mdb file that Create_DB_Connection uses as its data source.
    /// </summary>
    protected string _FS_NAME;

    public int Filesystem_ID
    {
      get
      {
        return _FS_ID;
      }
    }

    /// <summary>
    /// Value written into byte 0 of each active language block of the binary image.
    /// </summary>
    public byte Filesystem_LangSet
    {
      get
      {
        return _FS_LANGSET;
      }
    }

    #endregion
    #region Label
    public string Filesystem_Label
    {
      get { return _FS_LABEL; }
    }
    #endregion
    #endregion

    /// <summary>
    /// Creates a new database file named after the ID and language set; ID 3 with language set 2
    /// gives HUSH_FS_3_LANGSET_2.mdb. Any failure, including an existing file of that name,
    /// surfaces as a bare Exception.
    /// </summary>
    public T_HushFileSystem(int fs_id, byte langset, string label)
    {
      _FS_ID = fs_id;
      _FS_LANGSET = langset;
      _FS_LABEL = label;

      _FS = new DataSet();
      _FS_NAME = "HUSH_FS_" + _FS_ID + "_LANGSET_" + _FS_LANGSET + ".mdb";

      if (!Create_FileSystem())
        throw new Exception();
    }

    /// <summary>
    /// Opens an existing database file and loads the rows of fs_id. The language set and label are
    /// then taken from the loaded filesystem row.
    /// </summary>
    public T_HushFileSystem(string file_name, int fs_id)
    {
      _FS_ID = fs_id;
      _FS = new DataSet();
      _FS_NAME = file_name;

      if (!Create_FileSystem(false))
        throw new Exception();
    }

    #region Hush file system database create/populate
    /// <summary>
    /// Each table is loaded with its ID_FS filter before its defaults are added. The Fill creates
    /// the DataTable and columns that the Hush_Fill_Table_* methods write into, so each table must
    /// be loaded before it is filled. Returns false if the template copy or any load fails. A true
    /// return means all six tables exist in _FS.
    /// </summary>
    protected bool Create_FileSystem(bool create_new = true)
    {
      if (create_new)
      {
        //Questa operazione va fatta se l'utente vuole creare un file system da solo
        try
        {
          // File.Copy without overwrite throws when the target exists, so a name already in use
          // makes creation fail.
          File.Copy("HUSH_FS.mdb", _FS_NAME);
        }
        catch
        {
          //Exception when file system exists <=> !create_new
          return false;
        }
      }

      // The connection comes back open, and Fill leaves an open connection open, so it stays open
      // across all six loads until it is closed below.
      OleDbConnection hush_conn_fs = Create_DB_Connection();
      OleDbDataAdapter miaAdapter = null;
      try
      {
        #region Create Filesystem table
        miaAdapter = new OleDbDataAdapter("SELECT * FROM [" + FILESYSTEM_TABLE + "] where ID_FS=" + _FS_ID, hush_conn_fs);
        miaAdapter.Fill(_FS, FILESYSTEM_TABLE);

        // Default rows are only added to the in-memory tables. Nothing is written back to the .mdb
        // file here.
        if(create_new)
          Hush_Fill_Table_FileSystem(_FS_ID, _FS_LANGSET, _FS_LABEL);
        #endregion

        #region Create Language table
        miaAdapter = new OleDbDataAdapter("SELECT * FROM [" + LANGUAGE_TABLE + "] where ID_FS=" + _FS_ID, hush_conn_fs);
        miaAdapter.Fill(_FS, LANGUAGE_TABLE);

        if (create_new)
          Hush_Fill_Table_Language(_FS_ID);
        #endregion

        #region Create Resource table
        miaAdapter = new OleDbDataAdapter("SELECT * FROM [" + RESOURCE_TABLE + "] where ID_FS=" + _FS_ID, hush_conn_fs);
        miaAdapter.Fill(_FS, RESOURCE_TABLE);

        if (create_new)
          Hush_Fill_Table_Resource(_FS_ID);
        #endregion

        #region Create Sequences table
        miaAdapter = new OleDbDataAdapter("SELECT * FROM [" + SEQUENCE_TABLE + "] where ID_FS=" + _FS_ID, hush_conn_fs);
        miaAdapter.Fill(_FS, SEQUENCE_TABLE);

        if (create_new)
          Hush_Fill_Table_Sequence(_FS_ID);
        #endregion

        #region Slot table
        miaAdapter = new OleDbDataAdapter("SELECT * FROM [" + SLOT_TABLE + "] where ID_FS=" + _FS_ID, hush_conn_fs);
        miaAdapter.Fill(_FS, SLOT_TABLE);

        // No default slots are created, so each new sequence starts empty and Get_Raw_Sequence
        // returns null for it until slots are inserted.
        if (create_new)
         Hush_Fill_Table_SeqSlot();
        #endregion

        #region File table
        miaAdapter = new OleDbDataAdapter("SELECT * FROM [" + FILE_TABLE + "] where ID_FS=" + _FS_ID, hush_conn_fs);

        miaAdapter.Fill(_FS, FILE_TABLE);

        if(create_new)
          Hush_Fill_Table_File(_FS_ID);
        #endregion
      }
      catch (Exception)
      {
        miaAdapter.Dispose();
        hush_conn_fs.Close();
        return false;
      }

      // When opening an existing file, the metadata comes from the first loaded filesystem row.
      // With no row for fs_id, Rows[0] throws here, outside the try.
      if (!create_new)
      {
        _FS_ID = (int)_FS.Tables[FILESYSTEM_TABLE].Rows[0][FILESYSTEM_ID];
        _FS_LANGSET = Convert.ToByte(_FS.Tables[FILESYSTEM_TABLE].Rows[0][FILESYSTEM_LANGSET_ID]);
        _FS_LABEL = (string)_FS.Tables[FILESYSTEM_TABLE].Rows[0][FILESYSTEM_LABEL];
      }

      // The normal exit closes the connection. Later reads and edits work only on the DataSet, and
      // saving uses a connection that the caller supplies.
      miaAdapter.Dispose();
      hush_conn_fs.Close();
      return true;
    }

    /// <summary>
    /// Connect to an hush filesystem
    /// </summary>
    /// <returns>the open connection, null if connection fails</returns>
    protected OleDbConnection Create_DB_Connection()
    {
      // Jet 4.0 OLE DB provider reading the Access file named by _FS_NAME.
      string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + _FS_NAME;

      OleDbConnection conn_hush_3000 = new OleDbConnection();

      try
      {
        conn_hush_3000.ConnectionString = connectionString;
        conn_hush_3000.Open();

        return conn_hush_3000;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Adds the single filesystem row. It must run after the FILESYSTEM_HS Fill, so that the table
    /// and its columns exist.
    /// </summary>
    protected void Hush_Fill_Table_FileSystem(int fs_id, byte lngset,  string fs_label)
    {
      DataTable fs = _FS.Tables[FILESYSTEM_TABLE];

      DataRow dr = fs.NewRow();

      dr[FILESYSTEM_ID] = fs_id;
      dr[FILESYSTEM_LABEL] = fs_label;
      dr[FILESYSTEM_LANGSET_ID] = lngset;

      fs.Rows.Add(dr);
    }

    /// <summary>
    /// Adds one row per language from T_HushLanguage.Default_Languages entries 0 to 11, copying the
    /// ID, code and active flag.
    /// </summary>
    protected void Hush_Fill_Table_Language(int fs_id)
    {
      DataTable lm = _FS.Tables[LANGUAGE_TABLE];

      for (byte i = 0; i < HUSH_NUM_LANGUAGES; i++)
      {
        DataRow dr = lm.NewRow();

        T_HushLanguage lcfg = T_HushLanguage.Default_Languages[i];

        dr[FILESYSTEM_ID] = fs_id;
        dr[LANGUAGE_ID] = lcfg.Language_ID;
        dr[LANGUAGE_CODE] = lcfg.Language_Code;
        dr[LANGUAGE_ACTIVE] = lcfg.Language_Active;

        lm.Rows.Add(dr);
      }
    }

    /// <summary>
    /// Adds 12 * 10 = 120 rows, one per language and pattern, each labelled with its pattern's
    /// default name; pattern 5 gets ALARM.
    /// </summary>
    protected void Hush_Fill_Table_Sequence(int fs_id)
    {
      DataTable seq = _FS.Tables[SEQUENCE_TABLE];

      for (int i = 0; i < HUSH_NUM_LANGUAGES; i++)
      {
        for (byte j = 0; j < HUSH_NUM_SEQUENCES; j++)
        {
          DataRow dr = seq.NewRow();

          T_HushLanguage lcfg = T_HushLanguage.Default_Languages[i];

          dr[FILESYSTEM_ID] = fs_id;
          dr[LANGUAGE_ID] = lcfg.Language_ID;
          dr[SEQUENCE_PATTERN] = j;
          dr[SEQUENCE_LABEL] = Default_Pattern_Names[j];
          
          seq.Rows.Add(dr);
        }
      }
    }

    protected void Hush_Fill_Table_SeqSlot()
    {
    }

    /// <summary>
    /// Adds 191 unused resource rows, IDs 10 to 200, with empty label and description. Get_Resource
    /// and Insert_Sequence_Slot look these rows up.
    /// </summary>
    protected void Hush_Fill_Table_Resource(int fs_id)
    {
      DataTable res = _FS.Tables[RESOURCE_TABLE];

      for (byte i = HUSH_FIRST_RESOURCE_ID; i <= HUSH_LAST_RESOURCE_ID; i++)
      {
        DataRow dr = res.NewRow();

        dr[FILESYSTEM_ID] = fs_id;
        dr[RESOURCE_ID] = i;
        dr[RESOURCE_LABEL] = "";
        dr[RESOURCE_TYPE] = T_Resource_Types.Unused;
        dr[RESOURCE_DESCRIPTION] = "";

        res.Rows.Add(dr);
      }
    }

    /// <summary>
    /// Adds one FILE_HS row per resource ID with no audio. Update_File later fills RAW_DATA in
    /// these rows and never adds rows of its own.
    /// </summary>
    protected void Hush_Fill_Table_File(int fs_id)
    {
      DataTable file = _FS.Tables[FILE_TABLE];

      for (byte i = HUSH_FIRST_RESOURCE_ID; i <= HUSH_LAST_RESOURCE_ID; i++)
      {
        DataRow dr = file.NewRow();

        dr[FILESYSTEM_ID] = fs_id;
        dr[RESOURCE_ID] = i;

        //De default i file non sono definiti
        dr[FILE_RAW] = null;

        file.Rows.Add(dr);
      }
    }

    /// <summary>
    /// Salva il filesystem su un database esistente del 3000
    /// </summary>
    /// <param name="miaConn">database esistente del 3000</param>
    /// <returns></returns>
    public bool Save_Filesystem(int ID_SOLUTION, OleDbConnection miaConn)
    {
      // Every table is saved through the passed connection, which the caller opens and closes.
      OleDbConnection hush_conn_3000 = miaConn;

      // Runs the six table saves in a fixed order. An exception from any of them propagates, and
      // tables already replaced stay replaced.
      if (hush_conn_3000 != null)
      {
        Save_Table_Filesystem(ID_SOLUTION, hush_conn_3000);
        Save_Table_Language(ID_SOLUTION, hush_conn_3000);
        Save_Table_Resource(ID_SOLUTION, hush_conn_3000);
        Save_Table_Sequence(ID_SOLUTION, hush_conn_3000);
        Save_Table_SeqSlot(ID_SOLUTION, hush_conn_3000);
        Save_Table_File(ID_SOLUTION, hush_conn_3000);

        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// Salva la tabella Filesystem
    /// </summary>
    /// <param name="ID_SOLUTION"></param>
    /// <returns></returns>
    public bool Save_Table_Filesystem(int ID_SOLUTION, OleDbConnection miaConn)
    {
      DataSet SOLUZIONI = new DataSet();

      #region Delete old table contents
      // Each Save_Table_* method follows the same steps. It deletes the target's rows for
      // ID_SOLUTION, then inserts every in-memory row with ID_FS replaced by ID_SOLUTION, so a
      // filesystem loaded under one ID can be saved under another.
      String sql = "DELETE * FROM [" + FILESYSTEM_TABLE + "] where ID_FS=" + ID_SOLUTION;
      OleDbCommand comandoDELETE_CONTENT = new OleDbCommand(sql, miaConn);
      comandoDELETE_CONTENT.ExecuteNonQuery();
      #endregion

      #region SQL insert prepared query
      String sql_Insert = "INSERT INTO [" + FILESYSTEM_TABLE + "] (" +
        FILESYSTEM_ID + ", " +
        FILESYSTEM_LANGSET_ID + ", " +
        FILESYSTEM_LABEL +
      ") VALUES (@" +
        FILESYSTEM_ID + ", @" +
        FILESYSTEM_LANGSET_ID + ", @" +
        FILESYSTEM_LABEL + ")";
      #endregion

      foreach (DataRow row in _FS.Tables[FILESYSTEM_TABLE].Rows)
      {
        // Single command insert
        OleDbCommand comandoINSERT = new OleDbCommand(sql_Insert, miaConn);
        comandoINSERT.CommandType = CommandType.Text;

        #region Set up options for INSERT command
        // OleDb binds parameters by position, not by name, so the AddWithValue calls must follow
        // the order of the column list in sql_Insert.
        comandoINSERT.Parameters.AddWithValue("@" + FILESYSTEM_ID, ID_SOLUTION);


        comandoINSERT.Parameters.AddWithValue("@" + FILESYSTEM_LANGSET_ID, row[FILESYSTEM_LANGSET_ID]);
        comandoINSERT.Parameters.AddWithValue("@" + FILESYSTEM_LABEL, row[FILESYSTEM_LABEL]);
        #endregion

        // Execute INSERT command
        comandoINSERT.ExecuteNonQuery();
      }

      return true;
    }

    public bool Save_Table_Language(int ID_SOLUTION, OleDbConnection miaConn)
    {
      DataSet SOLUZIONI = new DataSet();

      #region Delete old table contents
      String sql = "DELETE * FROM [" + LANGUAGE_TABLE + "] where ID_FS=" + ID_SOLUTION;
      OleDbCommand comandoDELETE_CONTENT = new OleDbCommand(sql, miaConn);
      comandoDELETE_CONTENT.ExecuteNonQuery();
      #endregion

      #region SQL insert prepared query
      String sql_Insert = "INSERT INTO [" + LANGUAGE_TABLE + "] (" +
        FILESYSTEM_ID + ", " +
        LANGUAGE_ID + ", " +
        LANGUAGE_CODE + ", " +
        LANGUAGE_ACTIVE +
      " ) VALUES (@" +
        FILESYSTEM_ID + ", @" +
        LANGUAGE_ID + ", @" +
        LANGUAGE_CODE + ", @" +
        LANGUAGE_ACTIVE +
      ")";
      #endregion

      foreach (DataRow row in _FS.Tables[LANGUAGE_TABLE].Rows)
      {
        // Single command insert
        OleDbCommand comandoINSERT = new OleDbCommand(sql_Insert, miaConn);
        comandoINSERT.CommandType = CommandType.Text;

        #region Set up options for INSERT command
        comandoINSERT.Parameters.AddWithValue("@" + FILESYSTEM_ID, ID_SOLUTION);

        // Language rows keep their own ID, code and active flag; only the ID_FS value is replaced.
        comandoINSERT.Parameters.AddWithValue("@" + LANGUAGE_ID, row[LANGUAGE_ID]);
        comandoINSERT.Parameters.AddWithValue("@" + LANGUAGE_CODE, row[LANGUAGE_CODE]);
        comandoINSERT.Parameters.AddWithValue("@" + LANGUAGE_ACTIVE, row[LANGUAGE_ACTIVE]);
        #endregion

        // Execute INSERT command
        comandoINSERT.ExecuteNonQuery();
      }

      return true;
    }

    public bool Save_Table_Resource(int ID_SOLUTION, OleDbConnection miaConn)
    {
      DataSet SOLUZIONI = new DataSet();

      #region Delete old table contents
      String sql = "DELETE * FROM [" + RESOURCE_TABLE + "] where ID_FS= " + ID_SOLUTION;
      OleDbCommand comandoDELETE_CONTENT = new OleDbCommand(sql, miaConn);
      comandoDELETE_CONTENT.ExecuteNonQuery();
      #endregion

      #region SQL insert prepared query
      String sql_Insert = "INSERT INTO [" + RESOURCE_TABLE + "] (" +
        FILESYSTEM_ID + ", " +
        RESOURCE_ID + ", " +
        RESOURCE_TYPE + ", " +
        RESOURCE_LABEL + ", " +
        RESOURCE_DESCRIPTION +
      ") VALUES (@" +
        FILESYSTEM_ID + ", @" +
        RESOURCE_ID + ", @" +
        RESOURCE_TYPE + ", @" +
        RESOURCE_LABEL + ", @" +
        RESOURCE_DESCRIPTION +
      ")";
      #endregion

      foreach (DataRow row in _FS.Tables[RESOURCE_TABLE].Rows)
      {
        // Single command insert
        OleDbCommand comandoINSERT = new OleDbCommand(sql_Insert, miaConn);
        comandoINSERT.CommandType = CommandType.Text;

        #region Set up options for INSERT command
        comandoINSERT.Parameters.AddWithValue("@" + FILESYSTEM_ID, ID_SOLUTION);

        // Every resource row in memory is written, including unused ones with empty labels.
        comandoINSERT.Parameters.AddWithValue("@" + RESOURCE_ID, row[RESOURCE_ID]);
        comandoINSERT.Parameters.AddWithValue("@" + RESOURCE_TYPE, row[RESOURCE_TYPE]);
        comandoINSERT.Parameters.AddWithValue("@" + RESOURCE_LABEL, row[RESOURCE_LABEL]);
        comandoINSERT.Parameters.AddWithValue("@" + RESOURCE_DESCRIPTION, row[RESOURCE_DESCRIPTION]);
        #endregion

        // Execute INSERT command
        comandoINSERT.ExecuteNonQuery();
      }

      return true;
    }

    public bool Save_Table_Sequence(int ID_SOLUTION, OleDbConnection miaConn)
    {
      DataSet SOLUZIONI = new DataSet();

      #region Delete old table contents
      String sql = "DELETE * FROM [" + SEQUENCE_TABLE + "] where ID_FS=" + ID_SOLUTION;
      OleDbCommand comandoDELETE_CONTENT = new OleDbCommand(sql, miaConn);
      comandoDELETE_CONTENT.ExecuteNonQuery();
      #endregion

      #region SQL insert prepared query
      String sql_Insert = "INSERT INTO [" + SEQUENCE_TABLE + "] (" +
        FILESYSTEM_ID + ", " +
        LANGUAGE_ID + ", " +
        SEQUENCE_PATTERN + ", " +
        SEQUENCE_LABEL +
      ") VALUES (@" +
        FILESYSTEM_ID + ", @" +
        LANGUAGE_ID + ", @" +
        SEQUENCE_PATTERN + ", @" +
        SEQUENCE_LABEL +
      ")";
      #endregion

      foreach (DataRow row in _FS.Tables[SEQUENCE_TABLE].Rows)
      {
        // Single command insert
        OleDbCommand comandoINSERT = new OleDbCommand(sql_Insert, miaConn);
        comandoINSERT.CommandType = CommandType.Text;

        #region Set up options for INSERT command
        comandoINSERT.Parameters.AddWithValue("@" + FILESYSTEM_ID, ID_SOLUTION);

        comandoINSERT.Parameters.AddWithValue("@" + LANGUAGE_ID, row[LANGUAGE_ID]);
        comandoINSERT.Parameters.AddWithValue("@" + SEQUENCE_PATTERN, row[SEQUENCE_PATTERN]);
        comandoINSERT.Parameters.AddWithValue("@" + SEQUENCE_LABEL, row[SEQUENCE_LABEL]);
        #endregion

        // Execute INSERT command
        comandoINSERT.ExecuteNonQuery();
      }

      return true;
    }

    public bool Save_Table_SeqSlot(int ID_SOLUTION, OleDbConnection miaConn)
    {
      DataSet SOLUZIONI = new DataSet();

      #region Delete old table contents
      // Slot rows for ID_SOLUTION are replaced as a whole, so slots removed by Delete_Slot also
      // disappear from the target.
      String sql = "DELETE * FROM [" + SLOT_TABLE + "] where ID_FS=" + ID_SOLUTION;
      OleDbCommand comandoDELETE_CONTENT = new OleDbCommand(sql, miaConn);
      comandoDELETE_CONTENT.ExecuteNonQuery();
      #endregion

      #region SQL insert prepared query
      String sql_Insert = "INSERT INTO [" + SLOT_TABLE + "] (" +
        FILESYSTEM_ID + ", " +
        LANGUAGE_ID + ", " +
        SEQUENCE_PATTERN + ", " +
        SLOT_INDEX + ", " +
        RESOURCE_ID + ", " +
        SLOT_TYPE + ", " +
        SLOT_COUNT +
      ") VALUES (@" +
        FILESYSTEM_ID + ", @" +
        LANGUAGE_ID + ", @" +
        SEQUENCE_PATTERN + ", @" +
        SLOT_INDEX + ", @" +
        RESOURCE_ID + ", @" +
        SLOT_TYPE + ", @" +
        SLOT_COUNT +
      ")";
      #endregion

      foreach (DataRow row in _FS.Tables[SLOT_TABLE].Rows)
      {
        // Single command insert
        OleDbCommand comandoINSERT = new OleDbCommand(sql_Insert, miaConn);
        comandoINSERT.CommandType = CommandType.Text;

        #region Set up options for INSERT command
        // The slot key is ID_FS, language, pattern and index. As in the other tables, only ID_FS
        // is taken from ID_SOLUTION.
        comandoINSERT.Parameters.AddWithValue("@" + FILESYSTEM_ID, ID_SOLUTION);

        comandoINSERT.Parameters.AddWithValue("@" + LANGUAGE_ID, row[LANGUAGE_ID]);
        comandoINSERT.Parameters.AddWithValue("@" + SEQUENCE_PATTERN, row[SEQUENCE_PATTERN]);

        comandoINSERT.Parameters.AddWithValue("@" + SLOT_INDEX, row[SLOT_INDEX]);
        comandoINSERT.Parameters.AddWithValue("@" + RESOURCE_ID, row[RESOURCE_ID]);
        comandoINSERT.Parameters.AddWithValue("@" + SLOT_TYPE, row[SLOT_TYPE]);
        comandoINSERT.Parameters.AddWithValue("@" + SLOT_COUNT, row[SLOT_COUNT]);
        #endregion

        // Execute INSERT command
        comandoINSERT.ExecuteNonQuery();
      }

      return true;
    }

    public bool Save_Table_File(int ID_SOLUTION, OleDbConnection miaConn)
    {
      DataSet SOLUZIONI = new DataSet();

      #region Delete old table contents
      String sql = "DELETE * FROM [" + FILE_TABLE + "] where ID_FS=" + ID_SOLUTION;
      OleDbCommand comandoDELETE_CONTENT = new OleDbCommand(sql, miaConn);
      comandoDELETE_CONTENT.ExecuteNonQuery();
      #endregion

      #region SQL insert prepared query
      String sql_Insert = "INSERT INTO [" + FILE_TABLE + "] (" +
        FILESYSTEM_ID + ", " +
        RESOURCE_ID + ", " +
        FILE_RAW +
      ") VALUES (@" +
        FILESYSTEM_ID + ", @" +
        RESOURCE_ID + ", @" +
        FILE_RAW +
      ")";
      #endregion

      foreach (DataRow row in _FS.Tables[FILE_TABLE].Rows)
      {
        // Single command insert
        OleDbCommand comandoINSERT = new OleDbCommand(sql_Insert, miaConn);
        comandoINSERT.CommandType = CommandType.Text;

        #region Set up options for INSERT command
        comandoINSERT.Parameters.AddWithValue("@" + FILESYSTEM_ID, ID_SOLUTION);

        comandoINSERT.Parameters.AddWithValue("@" + RESOURCE_ID, row[RESOURCE_ID]);
        // RAW_DATA may be DBNull for resources without audio. The value is passed through
        // unchanged as the parameter.
        comandoINSERT.Parameters.AddWithValue("@" + FILE_RAW, row[FILE_RAW]);
        #endregion

        // Execute INSERT command
        comandoINSERT.ExecuteNonQuery();
      }

      return true;
    }
    #endregion

    #region Hush Filesystem -> HUSH binary filesystem
    /// <summary>
    /// Builds the image in two parts: 256-byte header blocks at the start, then sound data from
    /// offset 0x2000. Languages are handled first and resources second, and both share the two
    /// sound pointers, so this order decides where each piece of audio lands. nomeFile returns the
    /// path of the written .bin file, and lenRaw returns the end offset of the last sound zone
    /// used.
    /// </summary>
    public byte[] Create_Binary_FileSystem(ref String nomeFile, ref uint lenRaw)
    {
      // The image is 0x800000 bytes (8 MiB) and is written out whole, whatever lenRaw says.
      byte[] binary_fs = new byte[0x800000];

      #region Sound zone sizes as observed from different point of views
      // Addresses written into zone entries are image offsets plus 0x800000, so offset 0x2000 is
      // recorded as 0x802000.
      uint sound_addr = 0x800000;

      uint sound_addr_startup = 0x2000;

      uint sound_addr_runtime = sound_addr + sound_addr_startup;
      #endregion

      #region Sound address pointer
      // addr is where the next main-zone audio is copied in the image, and addr_runtime is the
      // address recorded for it. Both advance together by each piece's length.
      uint addr = sound_addr_startup;

      uint addr_runtime = sound_addr_runtime;

      // The second sound zone starts at image offset 0x5E0000 and has its own pair of pointers. It
      // holds the sequences of language 11 and resources 190 to 200.
      uint sound_bad_addr_startup = 0x5E0000;
      uint sound_bad_addr = sound_bad_addr_startup;
      uint sound_bad_addr_runtime = sound_addr + sound_bad_addr_startup;
      #endregion

      // Reused 3-byte big-endian buffers. Each item sets them before its zone entry is built, and
      // the zone info methods copy the bytes out, so reusing them between items is harmless.
      byte[] address_b = new byte[3];
      byte[] stop_address_b = new byte[3];

      // Each language ID i, from 0 to 11, owns header block i at offset i * 256; language 2 uses
      // offsets 512 to 767.
      for (byte i = 0; i < HUSH_NUM_LANGUAGES; i++)
      {
        //Get language for language position
        I_Language l = Get_Language(i);

        List<I_Sequence> seqs = Get_Sequences(i);

        #region File header
        // Byte 0 of the block holds the language set for an active language and 0xFF otherwise.
        if (l.Language_Active == 1)
          binary_fs[i * 256] = _FS_LANGSET;
        else
          binary_fs[i * 256] = 0xFF;

        // The code is at most 3 characters when set through Language_Code. A shorter code leaves
        // the remaining bytes at zero. A null language (l == null) throws, outside any catch.
        byte[] lang_code = Encoding.ASCII.GetBytes(l.Language_Code);
        Array.Copy(lang_code, 0, binary_fs, i * 256 + 1, Math.Min(lang_code.Length, 3));
        #endregion

        #region Sequences
        // An exception in one sequence is swallowed, and that 25-byte entry stays zero. A null
        // sequence gives a null zone info, so the Array.Copy below throws into that catch.
        for (byte j = 0; j < HUSH_NUM_SEQUENCES; j++)
        {
          try
          {
            //Ottengo ora la sequenza
            Byte[] raw_sequence = Get_Raw_Sequence(seqs[j]);

            #region Sequences sound
            if (raw_sequence != null)
            {
              //Restituisco i dati audio della sequenza scelta per la lingua selezionata

              //Controllo che non sia l'utente, perchè potrebbe avere una sequenza ma non avere nessun dato audio associato
              if (i == HUSH_USER_LANG_ID)
              {
                #region User addresses for sound zone
                // The bytes are copied at the current pointer, and the stop address is start plus
                // length, exclusive. For example, 14 bytes at runtime address 0x800000 + 0x5E0000
                // = 0xDE0000 give start DE 00 00 and stop DE 00 0E.
                Array.Copy(raw_sequence, 0, binary_fs, sound_bad_addr, raw_sequence.Length);

                //Ottengo gli indirizzi di memoria per questa sequenza
                Get_Address(sound_bad_addr_runtime, address_b);
                Get_Address(sound_bad_addr_runtime + (uint)raw_sequence.Length, stop_address_b);
                #endregion

                #region Increasing sequence pointers
                sound_bad_addr += (uint)raw_sequence.Length;
                sound_bad_addr_runtime += (uint)raw_sequence.Length;
                #endregion
              }
              else
              {
                #region Normal sound zone for sound zone
                // In the main zone, a first piece of 14 bytes goes to offset 0x2000, is recorded
                // as 0x802000 to 0x80200E, and moves addr to 0x200E.
                Array.Copy(raw_sequence, 0, binary_fs, addr, raw_sequence.Length);

                //Ottengo gli indirizzi di memoria per questa sequenza
                Get_Address(addr_runtime, address_b);
                Get_Address(addr_runtime + (uint)raw_sequence.Length, stop_address_b);
                #endregion

                #region Increasing sequence pointers
                addr += (uint)raw_sequence.Length;
                addr_runtime += (uint)raw_sequence.Length;
                #endregion
              }
            }
            else
            {
              //No raw sequence for sequence pattern
              address_b[0] = 0x00;
              address_b[1] = 0x00;
              address_b[2] = 0x00;

              stop_address_b[0] = 0x00;
              stop_address_b[1] = 0x00;
              stop_address_b[2] = 0x00;
            }
            #endregion

            #region Get the slot structure for pattern j
            // Zone entry j of language i sits at i * 256 + 4 + j * 25; language 1, pattern 3 is at
            // 256 + 4 + 75 = 335.
            byte[] zone_info =
              Get_Raw_Sequence_ZoneInfo(seqs[j], address_b, stop_address_b);

            //Inserisco le informazioni della sequenza all'indirizzo specificato
            Array.Copy(zone_info, 0, binary_fs, i * 256 + 4 + j * 25, 25);
            #endregion
          }
          catch (Exception)
          { }
        }
        #endregion
      }

      #region User resources
      // Resource entries continue after the language blocks, ten per 256-byte block, starting at
      // block 12.
      int zone_info_addr = 0;

      for (byte res_id = HUSH_FIRST_RESOURCE_ID; res_id <= HUSH_LAST_RESOURCE_ID; res_id++)
      {
        // A null resource gives a null zone info, and the Array.Copy further down then throws,
        // outside any catch.
        I_Resource res = Get_Resource(res_id);

        int zone_index = res_id - HUSH_FIRST_RESOURCE_ID;

        byte[] raw_res_data = Get_File(res_id);

        #region Sound zone
        if (raw_res_data != null)
        {
          // These resources follow language 11's sequence data in the second zone, because the
          // same pointer kept advancing from the language loop.
          if (res_id >= HUSH_USER_FIRST_RESOURCE_ID)
          {
            #region Sound zone is the one addressed from BplBoot and startup
            Array.Copy(raw_res_data, 0, binary_fs, sound_bad_addr, raw_res_data.Length);

            //Ottengo gli indirizzi di memoria per questa file
            Get_Address(sound_bad_addr_runtime, address_b);
            Get_Address(sound_bad_addr_runtime + (uint)raw_res_data.Length, stop_address_b);
            #endregion

            #region Increasing sound zone pointer
            sound_bad_addr += (uint)raw_res_data.Length;
            sound_bad_addr_runtime += (uint)raw_res_data.Length;
            #endregion
          }
          else
          {
            #region Sound zone is the one addressed from 3K and startup
            Array.Copy(raw_res_data, 0, binary_fs, addr, raw_res_data.Length);

            //Ottengo gli indirizzi di memoria per questo file
            Get_Address(addr_runtime, address_b);
            Get_Address(addr_runtime + (uint)raw_res_data.Length, stop_address_b);
            #endregion

            #region Increasing sound zone pointer
            addr += (uint)raw_res_data.Length;
            addr_runtime += (uint)raw_res_data.Length;
            #endregion
          }
        }
        else
        {
          //No raw data for resource
          address_b[0] = 0x00;
          address_b[1] = 0x00;
          address_b[2] = 0x00;

          stop_address_b[0] = 0x00;
          stop_address_b[1] = 0x00;
          stop_address_b[2] = 0x00;
        }
        #endregion

        #region Zone info
        byte[] resource_zone_info =
          Get_Raw_Resource_ZoneInfo(res, address_b, stop_address_b);

        // For example, resource 57 has zone index 47, so its block is 12 + 4 = 16 and its offset
        // is 16 * 256 + 7 * 25 + 4 = 4275. The last index, 190, lands at 31 * 256 + 4 = 7940, so
        // the 32 header blocks end at 8192, the 0x2000 start of sound data.
        zone_info_addr =
          (HUSH_NUM_LANGUAGES + zone_index / 10) * 256 +
          (zone_index % 10) * 25 + 4;

        Array.Copy(resource_zone_info, 0, binary_fs, zone_info_addr, 25);
        #endregion
      }
      #endregion

      //HUSH_FILE_SYSTEM
      String bin_fs_name = AppDomain.CurrentDomain.BaseDirectory + "\\HUSH_FILE_SYSTEM.bin";

      // File.OpenWrite does not truncate an existing file, so deleting it first keeps no bytes
      // from an older, longer file.
      if (File.Exists(bin_fs_name))
      {
        File.Delete(bin_fs_name);
      }

      System.IO.FileStream myStream = System.IO.File.OpenWrite(bin_fs_name);

      nomeFile = bin_fs_name;

      myStream.Write(binary_fs, 0, binary_fs.Length);

      myStream.Close();

      // lenRaw is an image offset. It is the end of the main zone if nothing went to the second
      // zone, and otherwise the end of the second zone.
      if (sound_bad_addr == sound_bad_addr_startup) //Checks if the user never adds any resource
        lenRaw = addr;
      else
        lenRaw = sound_bad_addr;

      return binary_fs;
    }

    #region Address conversions - Helper method
    /// <summary>
    /// Writes the low 24 bits big-endian into address_b[0..2], so 0x802000 becomes 80 20 00. Higher
    /// bits are dropped.
    /// </summary>
    protected static void Get_Address(uint addr, byte[] address_b)
    {
      address_b[0] = (byte)((addr & 0xFF0000) >> 16);
      address_b[1] = (byte)((addr & 0xFF00) >> 8);
      address_b[2] = (byte)((addr & 0xFF));
    }
    #endregion

    /// <summary>
    /// Get Hush3000 specific zone configuration info for a sequence
    /// </summary>
    /// <param name="s">Sequence</param>
    /// <param name="start_addr">Start (inclusive) address of data addressed in control zone</param>
    /// <param name="stop_addr">Stop (exclusive) address of data addressed in control zone</param>
    /// <returns>Zone information array, length = 25</returns>
    protected byte[] Get_Raw_Sequence_ZoneInfo(I_Sequence s, byte[] start_addr, byte[] stop_addr)
    {
      byte[] zone_info = null;

      if (s != null) //if the sequence is not set
      {
        #region Zone info
        // The 25 bytes hold pattern + 1 at 0, the start address at 1 to 3, the stop address at 4
        // to 6, the kind at 7, and up to 17 label bytes at 8 to 24. Unused label bytes stay zero.
        zone_info = new byte[25];

        //j-esimo pattern
        zone_info[0] = (byte)(s.Pattern + 1);

        //Start addr
        zone_info[1] = start_addr[0];
        zone_info[2] = start_addr[1];
        zone_info[3] = start_addr[2];

        //Stop addr
        zone_info[4] = stop_addr[0];
        zone_info[5] = stop_addr[1];
        zone_info[6] = stop_addr[2];

        //3 = Sequence, 1 = Resource
        zone_info[7] = 3;

        //Etichetta, al massimo 17 caratteri
        byte[] ba_label = Encoding.ASCII.GetBytes(s.Label);
        // Encoding.ASCII turns any non-ASCII character into '?', and a null label throws before
        // the copy.
        Array.Copy(ba_label, 0, zone_info, 8, Math.Min(ba_label.Length, 17));
        #endregion
      }

      return zone_info;
    }

    /// <summary>
    /// Get Hush3000 specific zone configuration info for a user resource
    /// </summary>
    /// <param name="s">Resource</param>
    /// <param name="start_addr">Start (inclusive) address of data addressed in control zone</param>
    /// <param name="stop_addr">Stop (exclusive) address of data addressed in control zone</param>
    /// <returns>Zone information array, length = 25</returns>
    protected byte[] Get_Raw_Resource_ZoneInfo(I_Resource s, byte[] start_addr, byte[] stop_addr)
    {
      byte[] zone_info = null;

      if (s != null) //if the resource is not set
      {
        #region Zone info
        // Same layout as the sequence entry, except that byte 0 holds the resource ID itself
        // rather than a pattern number plus one.
        zone_info = new byte[25];

        //Id risorsa
        zone_info[0] = Convert.ToByte(s.Resource_ID);

        //Start addr
        zone_info[1] = start_addr[0];
        zone_info[2] = start_addr[1];
        zone_info[3] = start_addr[2];

        //Stop addr
        zone_info[4] = stop_addr[0];
        zone_info[5] = stop_addr[1];
        zone_info[6] = stop_addr[2];

        //3 = Sequence, 1 = Resource
        zone_info[7] = 1;

        //Etichetta, al massimo 17 caratteri
        byte[] ba_label = Encoding.ASCII.GetBytes(s.Label);
        Array.Copy(ba_label, 0, zone_info, 8, Math.Min(ba_label.Length, 17));
        #endregion
      }

      return zone_info;
    }

    /// <summary>
    /// Get the raw sequence as it would appear under Hush 3000 / Connect with 3000 conditions in the file system.
    /// It inspects the database to retrieve the sequence raw data.
    /// The result is appropriate to be saved in the binary 3000 file system at the right time.
    /// </summary>
    /// <param name="s">Sequence to ask for</param>
    /// <returns>Array of bytes whose length varies with the sequence length:
    ///          null if requested sequence is not defined or has no slots</returns>
    protected byte[] Get_Raw_Sequence(I_Sequence s)
    {
      byte[] raw_s = new byte[25];

      int seq_len = 0;

      if (s == null)
        return null; //Non definito

      //Controllo di non avere nessuno slot nel database, quindi
      //nessun audio
      List<I_Slot> slots =
        Get_Sequence_Slots(Convert.ToByte(s.Pattern), Convert.ToByte(s.Language_ID));

      // For example, pattern 0 with an Audio slot for resource 57 and then a Silence slot with
      // counter 300 gives 4 + 2 * 5 = 14 bytes: 01 02 00 00, then 00 01 39 00 00, then 00 00 00 01
      // 2C. The slot count is cast to a byte, so 256 slots would read as 0.
      if (slots.Count > 0)
      {
        //Array di 4 byte più 5 byte per slot:
        //0-3 byte = Numero degli slot
        //Ogni slot ha 5 byte:
        //0-1 byte = Tipo
        //2 byte = Id risorsa
        //3-4 byte = Lunghezza in gruppi da 10ms
        raw_s = new byte[4 + 5 * slots.Count];

        raw_s[0] = (byte)(s.Pattern + 1);
        raw_s[1] = (byte)(slots.Count);
        raw_s[2] = 0;
        raw_s[3] = 0;

        #region Aggiungo i dati grezzi per ogni slot
        for (int i = 0; i < slots.Count; i++)
        {
          //Ottengo slot i-esimo
          I_Slot s1 = slots[i];

          #region Add slot data to
          //Primo byte di tipo
          raw_s[4 + 5 * i] = 0x00;

          if (s1.Type == T_Slot_Types.Audio)
          {
            #region Slot audio
            raw_s[4 + 5 * i + 1] = (byte)0x01;

            raw_s[4 + 5 * i + 2] = (byte)(s1.Resource_ID);

            #endregion
          }
          else if (s1.Type == T_Slot_Types.Silence)
          {
            #region Slot silence
            raw_s[4 + 5 * i + 1] = (byte)0x00;

            raw_s[4 + 5 * i + 2] = (byte)0x00;

            // seq_len is set only by Silence slots and carries over to later slots. An Audio or
            // Stop slot after a Silence slot repeats that length, and one before any Silence slot
            // writes 0.
            seq_len = s1.Counter;
            #endregion
          }
          else if (s1.Type == T_Slot_Types.Stop)
          {
            #region Slot Stop
            raw_s[4 + 5 * i + 1] = (byte)0xFF;

            raw_s[4 + 5 * i + 2] = (byte)0x00;
            #endregion
          }

          #region Length in block of 10ms
          int tmp = seq_len;
          byte[] len_10ms = { 0x00, 0x00 };

          // The length is written big-endian in two bytes and keeps only the low 16 bits, so 300
          // gives 01 2C and 70000 gives 11 70.
          len_10ms[0] = (byte)((tmp & 0xFF00) >> 8);
          len_10ms[1] = (byte)(tmp & 0xFF);

          raw_s[4 + 5 * i + 3] = len_10ms[0];
          raw_s[4 + 5 * i + 4] = len_10ms[1];
          #endregion
          #endregion
        }
        #endregion
      }
      else
        return null;

      return raw_s;
    }
    #endregion

    #region Filesystem inner data structure public properties
    /// <summary>
    /// Returns 12 entries in language ID order. An entry is null when its row is missing.
    /// </summary>
    public List<I_Language> Get_Languages()
    {
      List<I_Language> res = new List<I_Language>();

      for (byte i = 0; i < HUSH_NUM_LANGUAGES; i++)
      {
        res.Add(Get_Language(i));
      }

      return res;
    }

    public I_Language Get_Language(byte lang_id)
    {
      // IDs 12 and above return null without querying.
      if (lang_id >= HUSH_NUM_LANGUAGES)
        return null;

      DataTable languages = _FS.Tables[LANGUAGE_TABLE];

      String query = "";

      // DataTable.Select filter on ID_FS and ID_LANG. If there are duplicates, only the first
      // match is used.
      query += FILESYSTEM_ID + " = " + _FS_ID;
      query += " AND ";
      query += LANGUAGE_ID + " = " + lang_id;

      DataRow[] match = languages.Select(query);

      if (match != null && match.Length > 0)
      {
        DataRow single_match = match[0];

        T_Inner_Language res = new T_Inner_Language();
        // The wrapper holds the live row, so its setters change _FS directly and the change shows
        // up in the next save or binary build.
        res._Data = single_match;

        return res;
      }
      else
        return null;
    }

    /// <summary>
    /// Returns one entry for each ID from 10 to 200, 191 entries, with null for any ID whose row is
    /// missing.
    /// </summary>
    public List<I_Resource> Get_Resources()
    {
      List<I_Resource> res = new List<I_Resource>();

      // The upper bound here is inclusive, so resource 200 is returned as well.
      for (byte i = (byte)HUSH_FIRST_RESOURCE_ID; i <= HUSH_LAST_RESOURCE_ID; i++)
      {
        res.Add(Get_Resource(i));
      }

      return res;
    }

    public I_Resource Get_Resource(byte res_id)
    {
      // IDs outside 10 to 200 return null, as do IDs that have no row.
      if (res_id >= HUSH_FIRST_RESOURCE_ID && res_id <= HUSH_LAST_RESOURCE_ID)
      {
        DataTable res = _FS.Tables[RESOURCE_TABLE];

        String query = "";

        query += FILESYSTEM_ID + " = " + _FS_ID;
        query += " AND ";
        query += RESOURCE_ID + " = " + res_id;

        DataRow[] match = res.Select(query);

        if (match != null && match.Length > 0)
        {
          DataRow single_match = match[0];

          T_Inner_Resource r = new T_Inner_Resource();
          r._Data = single_match;

          return r;
        }
      }

      return null;
    }

    public List<I_Sequence> Get_Sequences(byte lang_id)
    {
      List<I_Sequence> res = new List<I_Sequence>();

      for (byte i = 0; i < HUSH_NUM_SEQUENCES; i++)
      {
        res.Add(Get_Sequence(i, lang_id));
      }

      return res;
    }

    public I_Sequence Get_Sequence(byte pattern, byte lang_id)
    {
      // Patterns 10 and above return null. lang_id is not range-checked here, so an unknown
      // language just matches no row.
      if (pattern < HUSH_NUM_SEQUENCES)
      {
        DataTable seq = _FS.Tables[SEQUENCE_TABLE];

        String query = "";

        query += FILESYSTEM_ID + " = " + _FS_ID;
        query += " AND ";
        query += LANGUAGE_ID + " = " + lang_id;
        query += " AND ";
        query += SEQUENCE_PATTERN + " = " + pattern;
        
        DataRow[] match = seq.Select(query);

        if (match != null && match.Length > 0)
        {
          DataRow single_match = match[0];

          T_Inner_Sequence s = new T_Inner_Sequence();
          s._Data = single_match;

          return s;
        }
      }

      return null;
    }

    public byte[] Get_File(byte res_id)
    {
      DataTable file = _FS.Tables[FILE_TABLE];

      if (res_id >= HUSH_FIRST_RESOURCE_ID && res_id <= HUSH_LAST_RESOURCE_ID)
      {
        String query = "";

        query += FILESYSTEM_ID + " = " + _FS_ID;
        query += " AND ";
        query += RESOURCE_ID + " = " + res_id;
        
        DataRow[] match = file.Select(query);

        if (match != null && match.Length > 0)
        {
          DataRow single_match = match[0];

          // A resource without audio holds DBNull and yields null, which Create_Binary_FileSystem
          // reads as having no sound data.
          if (single_match[FILE_RAW] != DBNull.Value)
            return (byte[])single_match[FILE_RAW];
        }
      }

      return null;
    }

    public List<I_Slot> Get_Sequence_Slots(byte pattern, byte lang_id)
    {
      List<I_Slot> slots = new List<I_Slot>();

      // Out-of-range keys or no matching rows give an empty list, never null. Rows come back
      // sorted by SLOT_INDEX ascending, so gaps between indexes do not matter, only their order.
      if (pattern < HUSH_NUM_SEQUENCES && lang_id < HUSH_NUM_LANGUAGES)
      {
        DataTable slot = _FS.Tables[SLOT_TABLE];

        String query = "";

        query += FILESYSTEM_ID + " = " + _FS_ID;
        query += " AND ";
        query += LANGUAGE_ID + " = " + lang_id;
        query += " AND ";
        query += SEQUENCE_PATTERN + " = " + pattern;

        String sort = SLOT_INDEX + " ASC";

        DataRow[] match = slot.Select(query, sort);

        if (match != null && match.Length > 0)
        {
          int num = match.Length;

          slots = new List<I_Slot>();

          for (int i = 0; i < num; i++)
          {
            T_Inner_Slot tis = new T_Inner_Slot();
            tis._Data = match[i];
            slots.Add(tis);
          }

          return slots;
        }
      }

      return slots;
    }

    /// <summary>
    /// Returns null for out-of-range keys or when no row matches. With duplicate rows, only the
    /// first is returned.
    /// </summary>
    public I_Slot Get_Sequence_Slot(byte pattern, byte lang_id, int index)
    {
      T_Inner_Slot slot = null;

      DataTable slt = _FS.Tables[SLOT_TABLE];
      
      if (pattern < HUSH_NUM_SEQUENCES && lang_id < HUSH_NUM_LANGUAGES)
      {
        String query = "";

        query += FILESYSTEM_ID + " = " + _FS_ID;
        query += " AND ";
        query += LANGUAGE_ID + " = " + lang_id;
        query += " AND ";
        query += SEQUENCE_PATTERN + " = " + pattern;
        query += " AND ";
        query += SLOT_INDEX + " = " + index;

        DataRow[] match = slt.Select(query);

        if (match != null && match.Length > 0)
        {
          DataRow matched = match[0];

          slot = new T_Inner_Slot();
          slot._Data = matched;
        }
      }

      return slot;
    }

    /// <summary>
    /// Writes one slot by key (pattern, language, index). An existing row is overwritten in place;
    /// otherwise a new row is added to SLOT_TABLE. Audio slots need an existing resource row for
    /// res_id, or null is returned and nothing changes.
    /// </summary>
    public I_Slot Insert_Sequence_Slot(byte pattern, byte lang_id, int index, T_Slot_Types t, byte res_id, uint count)
    {
      T_Inner_Slot slot = null;

      bool insert = false;

      DataTable slot_tbl = _FS.Tables[SLOT_TABLE];

      if (t == T_Slot_Types.Audio)
      {
        #region Check if cell exists in resource table
        I_Resource res = Get_Resource(res_id);

        if (res == null)
          return null;
        #endregion
      }

      slot = (T_Inner_Slot)Get_Sequence_Slot(pattern, lang_id, index);

      DataRow inserted_row = null;

      // A slot whose stored index reads 0xFF is handled like a missing one: a fresh row is built
      // and added rather than reusing it.
      if (slot == null || slot.Slot_Index == 0xFF)
      {
        #region Set up place for new row
        slot = new T_Inner_Slot();
        inserted_row = slot_tbl.NewRow();
        slot._Data = inserted_row;
        insert = true;
        #endregion
      }
      else
      {
        #region Isolate DataRow object from previously retrieved info
        inserted_row = slot._Data;
        #endregion
      }

      // Key columns are written on both paths, so an overwritten row keeps the key it was found
      // by.
      inserted_row[FILESYSTEM_ID] = _FS_ID;
      inserted_row[SEQUENCE_PATTERN] = pattern;
      inserted_row[LANGUAGE_ID] = lang_id;
      inserted_row[SLOT_INDEX] = index;
      
      #region Copy info in the right cells, according to slot type
      // Only Audio keeps res_id. Silence stores resource 0 with the given count, and Stop stores
      // resource 0 with count 0, as the T_Inner_Slot.Type setter does. Any other type value leaves
      // type, resource and count unset.
      if (t == T_Slot_Types.Audio)
      {
        inserted_row[RESOURCE_ID] = res_id;
        inserted_row[SLOT_TYPE] = (byte)t;
        inserted_row[SLOT_COUNT] = count;
      }
      else if (t == T_Slot_Types.Silence)
      {
        inserted_row[RESOURCE_ID] = (byte)0;
        inserted_row[SLOT_TYPE] = (byte)t;
        inserted_row[SLOT_COUNT] = count;
      }
      else if (t == T_Slot_Types.Stop)
      {
        inserted_row[RESOURCE_ID] = (byte)0;
        inserted_row[SLOT_TYPE] = (byte)t;
        inserted_row[SLOT_COUNT] = (uint)0;
      }
      #endregion
      
      // A new row is added only after its columns are filled. An existing row is already in the
      // table and needs no add.
      if (insert)
      {
        slot_tbl.Rows.Add(inserted_row);
      }

      return slot;
    }

    /// <summary>
    /// Removes the row from the in-memory table only. The remaining slots keep their indexes, and
    /// the database copy changes at the next Save_Table_SeqSlot.
    /// </summary>
    public void Delete_Slot(byte pattern, byte lang_id, int index)
    {
      T_Inner_Slot slot = null;

      DataTable slot_tbl = _FS.Tables[SLOT_TABLE];

      slot = (T_Inner_Slot)Get_Sequence_Slot(pattern, lang_id, index);

      if (slot != null)
      {
        slot_tbl.Rows.Remove(slot._Data);
      }
    }

    /// <summary>
    /// Replaces RAW_DATA of an existing file row. IDs outside 10 to 200, or with no row, are
    /// ignored, so no row is ever added here.
    /// </summary>
    public void Update_File(byte res_id, byte[] raw_data)
    {
      DataTable file = _FS.Tables[FILE_TABLE];

      if (res_id >= HUSH_FIRST_RESOURCE_ID && res_id <= HUSH_LAST_RESOURCE_ID)
      {
        String query = "";

        query += FILESYSTEM_ID + " = " + _FS_ID;
        query += " AND ";
        query += RESOURCE_ID + " = " + res_id;

        DataRow[] match = file.Select(query);

        if (match != null && match.Length > 0)
        {
          DataRow single_match = match[0];

          single_match[FILE_RAW] = raw_data;
        }
      }
    }
    #endregion
  }
}
