namespace FireGeniusPro
{
    /// <summary>
    /// Classe interfaccia per la gestione della classe T_Language
    /// </summary>
    public interface I_Language
    {
        int Language_ID { get; }
        string Language_Code { get; set; }
        /// <summary>
        /// Stored as an int flag rather than a bool.
        /// </summary>
        int Language_Active { get; set; }
    }
}
