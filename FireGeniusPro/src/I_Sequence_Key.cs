namespace FireGeniusPro
{
    /// <summary>
    /// Interfaccia comune per tutte le tabelle correlate alla sequenza
    /// </summary>
    public interface I_Sequence_Key
    {
        /// <summary>
        /// Language_ID and Pattern together identify the sequence a row belongs to.
        /// </summary>
        int Language_ID { get; }
        int Pattern { get; }
    }
}
