using System;
using System.Collections.Generic;

namespace SounderSequenceManager
{
    /// <summary>
    /// Kind of a sequence slot: an audio resource or a pause.
    /// </summary>
    public enum SlotType
    {
        Audio,
        Silence
    }

    /// <summary>
    /// One step of a tone: a sinusoid, a frequency sweep or a silence lasting Duration seconds.
    /// A ToneManager holds the list; TONE_SLOT keeps one row per slot (TYPE = SlotTypeString).
    /// No WPF type is held here, so the tone PCM can be computed without WPF.
    /// </summary>
    public class Slot
    {
        public enum SlotType
        {
            Silence,
            Sinusoid,
            Sweep
        }

        protected bool mSilence;
        protected Slot.SlotType mType;
        // The ToneManager the slot belongs to, kept as object so the class loads without WPF.
        protected object mManager;

        public Slot()
        {
            Duration = 1.0;
        }

        /// <summary>
        /// Text stored in TONE_SLOT.TYPE: "Silence", "Sinusoid" or "Sweep".
        /// </summary>
        public static string SlotTypeString(Slot.SlotType type)
        {
            return type.ToString();
        }

        public Slot.SlotType Type
        {
            get { return mType; }
        }

        /// <summary>
        /// Length of the slot in seconds.
        /// </summary>
        public double Duration { get; set; }

        public ToneManager Manager
        {
            get { return (ToneManager)mManager; }
            set { mManager = value; }
        }

        /// <summary>
        /// Level of the slot at time t (seconds from the slot start), between -1 and 1.
        /// </summary>
        protected virtual double Sample(double t)
        {
            return 0.0;
        }

        /// <summary>
        /// Renders the slots one after the other as 8-bit mono PCM at sampleRate, Duration *
        /// sampleRate samples each. unsignedSamples true gives unsigned bytes centred on 128 (the
        /// format stored in the flash and played as WaveFormat(22050, 8, 1)); false gives signed
        /// bytes centred on 0. Returns null when there is nothing to render.
        /// </summary>
        public static byte[] CalculateTimingPCM(List<Slot> slots, int sampleRate, bool unsignedSamples)
        {
            if (slots == null || slots.Count == 0 || sampleRate <= 0)
                return null;

            List<byte> pcm = new List<byte>();
            foreach (Slot slot in slots)
            {
                int n = (int)Math.Round(slot.Duration * sampleRate);
                for (int i = 0; i < n; i++)
                {
                    double v = slot.mSilence ? 0.0 : slot.Sample((double)i / sampleRate);
                    int level = (int)Math.Round(127.0 * Math.Max(-1.0, Math.Min(1.0, v)));
                    pcm.Add(unsignedSamples ? (byte)(128 + level) : (byte)(sbyte)level);
                }
            }
            return pcm.Count > 0 ? pcm.ToArray() : null;
        }
    }

    /// <summary>
    /// A sine whose frequency moves linearly from SweepStartFrequency to SweepStopFrequency over
    /// the slot.
    /// </summary>
    public class SweepSlot : Slot
    {
        public SweepSlot()
        {
            mSilence = false;
            mType = Slot.SlotType.Sweep;
            SweepStartFrequency = 500.0;
            SweepStopFrequency = 2000.0;
        }

        public double SweepStartFrequency { get; set; }
        public double SweepStopFrequency { get; set; }

        protected override double Sample(double t)
        {
            // Phase of a linear chirp: 2*pi*(f0*t + (f1 - f0)*t^2 / (2*T)).
            double k = Duration > 0 ? (SweepStopFrequency - SweepStartFrequency) / Duration : 0.0;
            return Math.Sin(2.0 * Math.PI * (SweepStartFrequency * t + k * t * t / 2.0));
        }
    }

    /// <summary>
    /// A steady sine: a sweep whose start and stop frequencies are both Frequency.
    /// </summary>
    public class SinusoidSlot : SweepSlot
    {
        public SinusoidSlot()
        {
            mType = Slot.SlotType.Sinusoid;
            Frequency = 1000.0;
        }

        public double Frequency
        {
            get { return SweepStartFrequency; }
            set
            {
                SweepStartFrequency = value;
                SweepStopFrequency = value;
            }
        }
    }
}
