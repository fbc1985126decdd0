/*
 * Immutable description of one page in the party paging scroller: the party mode and index it
 * shows and whether it sits in a full-screen window, with no sprite name.
 */
namespace Pages.Frame.PartyTop.PartyHolder
{
    public sealed class ElemInfo : Sub.UI.PagingScrollHolder.ElementInfoBase
    {
		public readonly int partyIdx;
        public readonly UserData.PlayerParty.Mode partyType;
        public readonly bool isFullScreen;

        public ElemInfo(UserData.PlayerParty.Mode partyType, int partyIdx, bool isFullScreen = false)
        {
            this.partyType = partyType;
			this.partyIdx = partyIdx;
            this.isFullScreen = isFullScreen;
        }

        /// <summary>
        /// Returning null means a page supplies no sprite name to the paging base class.
        /// </summary>
        public override string SpriteName
        {
			get{
				return null;
			}
        }
    }
}
