using System;
using NAudio.Wave;

namespace FireGeniusPro
{
    /// <summary>
    /// Classe di utilità per la gestione di un file wav
    /// </summary>
    public class WaveFile
    {
        protected byte[] mAudioSamples;
        protected WaveFormat mOriginalFormat;
        protected int mNumSamples;
        protected byte[] mStartAddress;
        protected byte[] mStopAddress;

        /// <summary>
        /// Apre , ricampiona il file wav richiesto
        /// </summary>
        /// <param name="filename">Nome del file da aprire</param>
        /// <param name="samplefreq">Frequenza di campionamento a cui ricampionare il file</param>
        public WaveFile(string filename, int samplefreq)
        {
            try
            {
                mStartAddress = new byte[3];
                mStopAddress = new byte[3];

                if (filename != null)
                {
                    WaveFormat destFormat;
                    // Target format is 8-bit mono at samplefreq, as written to the device flash.
                    destFormat = new WaveFormat(samplefreq, 8, 1);

                    WaveFileReader fileReader = new WaveFileReader(filename);
                    MediaFoundationResampler resampler = new MediaFoundationResampler(fileReader, destFormat);

                    /* Salva informazioni del file sorgente */
                    mOriginalFormat = fileReader.WaveFormat;

                    //Get number of samples
                    int numSamples = (int)fileReader.SampleCount;
                    // Duration in seconds, scaled to the new rate. Example: 44100 samples at 44100
                    // Hz resampled to 8000 Hz gives 8000 samples.
                    double interval = (double)numSamples / (double)fileReader.WaveFormat.SampleRate;
                    int trueNumSamples = (int)Math.Ceiling(interval * samplefreq);

                    //Buffer per i campioni ricampionati
                    mAudioSamples = new byte[trueNumSamples];
                    // Read may return fewer bytes than requested; any shortfall stays zero.
                    resampler.Read(mAudioSamples, 0, trueNumSamples);

                    fileReader.Close();
                    resampler.Dispose();
                }
            }
            catch (Exception)
            {
                // The original exception is discarded, so callers only see a generic Exception.
                throw new Exception();
            }
        }

        //Numero di canali
        public int NumberOfChannels
        {
            // Returns the source format, not the resampled one; throws when constructed with a
            // null filename.
            get { return mOriginalFormat.Channels; }
        }

        //Numero di bits per sample
        public int BitsPerSample
        {
            get { return mOriginalFormat.BitsPerSample; }
        }

        //Campionamento
        public int SampleRate
        {
            get { return mOriginalFormat.SampleRate; }
        }

        //Ritorna i sample audio
        public byte[] AudioSamples
        {
            get { return mAudioSamples; }
        }

        //Usato per la gestione dei voice
        public byte[] StartAddress
        {
            get { return mStartAddress; }
            // Exactly 3 bytes are copied into the existing array; a shorter value throws.
            set { System.Array.Copy(value, mStartAddress, 3); }
        }

        //Usato per la gestione dei voice
        public byte[] StopAddress
        {
            get { return mStopAddress; }
            set { System.Array.Copy(value, mStopAddress, 3); }
        }
    }
}
