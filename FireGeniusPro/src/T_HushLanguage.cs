namespace FireGeniusPro
{
    /// <summary>
    /// Lingue predefinite di un nuovo file system HUSH (T_HushFileSystem.Hush_Fill_Table_Language
    /// e Hush_Fill_Table_Sequence): 12 lingue, Language_ID uguale alla posizione, codice di 3
    /// lettere (Create_Binary_FileSystem ne copia esattamente 3 byte). La lingua 11 è quella
    /// utente (HUSH_USER_LANG_ID) che ucHush rende attiva al salvataggio.
    /// </summary>
    public class T_HushLanguage : I_Language
    {
        public static readonly T_HushLanguage[] Default_Languages =
        {
            new T_HushLanguage(0, "ITA"),
            new T_HushLanguage(1, "ENG"),
            new T_HushLanguage(2, "FRA"),
            new T_HushLanguage(3, "DEU"),
            new T_HushLanguage(4, "ESP"),
            new T_HushLanguage(5, "POR"),
            new T_HushLanguage(6, "NLD"),
            new T_HushLanguage(7, "POL"),
            new T_HushLanguage(8, "RUS"),
            new T_HushLanguage(9, "TUR"),
            new T_HushLanguage(10, "ELL"),
            new T_HushLanguage(11, "USR")
        };

        protected int _Language_ID;

        public T_HushLanguage(int id, string code)
        {
            _Language_ID = id;
            Language_Code = code;
        }

        public int Language_ID { get { return _Language_ID; } }
        public string Language_Code { get; set; }
        public int Language_Active { get; set; }
    }
}
