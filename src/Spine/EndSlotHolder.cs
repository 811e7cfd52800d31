/*
 * Holds one slot data reference that the EndSlot property, GetEndSlot and SetEndSlot all read or
 * overwrite directly, with no null check.
 */
namespace Spine {
	public class EndSlotHolder {
        #region Getter & Setter

        internal SlotData endSlot;

        public SlotData GetEndSlot () {
            return endSlot;
        }

        public SlotData EndSlot { get { return endSlot; } set { endSlot = value; } }

        public void SetEndSlot (SlotData value) {
            endSlot = value;
        }
        #endregion
    }
}
