using System;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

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
                    // NAudio's managed resampler in place of MediaFoundationResampler, which needs
                    // Windows' Media Foundation: mono float samples at samplefreq, then 8-bit.
                    // A file in the extensible format is read as the PCM or float format it holds
                    // (the sub-format's tag follows the valid bits and the channel mask).
                    WaveStream pcm = fileReader;
                    WaveFormat format = fileReader.WaveFormat;
                    if (format.Encoding == WaveFormatEncoding.Extensible)
                        pcm = new RawSourceWaveStream(fileReader, ((WaveFormatExtraData)format).ExtraData[6] == (int)WaveFormatEncoding.IeeeFloat
                            ? WaveFormat.CreateIeeeFloatWaveFormat(format.SampleRate, format.Channels)
                            : new WaveFormat(format.SampleRate, format.BitsPerSample, format.Channels));
                    ISampleProvider source = pcm.ToSampleProvider();
                    if (source.WaveFormat.Channels == 2)
                        source = new StereoToMonoSampleProvider(source);
                    WdlResamplingSampleProvider resampler = new WdlResamplingSampleProvider(source, destFormat.SampleRate);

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
                    float[] levels = new float[trueNumSamples];
                    int read = 0, got;
                    while (read < trueNumSamples && (got = resampler.Read(levels, read, trueNumSamples - read)) > 0)
                        read += got;
                    for (int i = 0; i < read; i++)
                        mAudioSamples[i] = (byte)(128 + Math.Round(127 * Math.Max(-1f, Math.Min(1f, levels[i]))));

                    fileReader.Close();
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
