namespace FireGeniusPro
{
    /// <summary>
    /// Interfaccia comune per la gestione delle risorse
    /// </summary>
    public interface I_Resource : I_FS_Data
    {
        /// <summary>
        /// Resource identifier, separate from the inherited Filesystem_ID.
        /// </summary>
        int Resource_ID { get; }
        string Resource_Description { get; set; }
        T_HushFileSystem.T_Resource_Types Resource_Type { get; set; }
    }
}
