namespace FireGeniusPro
{
    /// <summary>
    /// Interfaccia comune per tutti le classi di tipo T_FS_xx
    /// </summary>
    public interface I_FS_Data
    {
        /// <summary>
        /// Identifier of the filesystem record; it has a getter only.
        /// </summary>
        int Filesystem_ID { get; }
        string Label { get; set; }
       
    }
}
