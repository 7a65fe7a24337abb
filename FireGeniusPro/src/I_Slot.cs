using System;

namespace FireGeniusPro
{
    /// <summary>
    /// Interfaccia comune per la gestione degli slot
    /// </summary>
    public interface I_Slot : I_Sequence_Key, I_FS_Data
    {
        int Slot_Index { get; set; }
        /// <summary>
        /// Refers to the Resource_ID of an I_Resource entry.
        /// </summary>
        int Resource_ID { get; set; }
        T_HushFileSystem.T_Slot_Types Type { get; set; }
        int Counter { get; set; }
    }
}
