/*
 * Silence slot: the constructor sets the inherited Slot fields to mark it as silence.
 */
namespace SounderSequenceManager
{
    public class SilenceSlot:Slot
    {
        public SilenceSlot()
        {
            mSilence = true;
            mType = Slot.SlotType.Silence;
        }
    }
}
