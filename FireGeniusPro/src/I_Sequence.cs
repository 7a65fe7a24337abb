namespace FireGeniusPro
{
    /// <summary>
    /// Interfaccia comune per la gestione delle sequenze (T_Inner_Sequence): una riga di
    /// SEQUENCE_HS, chiave lingua + pattern, con la sua etichetta.
    /// </summary>
    public interface I_Sequence : I_Sequence_Key, I_FS_Data
    {
    }
}
