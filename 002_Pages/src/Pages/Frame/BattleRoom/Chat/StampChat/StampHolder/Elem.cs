/*
 * Stamp picker element that loads its stamp sprite by name each time the holder assigns new
 * element info.
 */
using UnityEngine;
using Sub.UI;

namespace Pages.Frame.BattleRoom.Chat.StampChat.StampHolder {
	public sealed class Elem : ElementBase<ElemInfo> {
		public override sealed void reset(
			HolderBase<ElemInfo> parent,
			ElemInfo elemInfo) {
			base.reset(parent, elemInfo);
			artImage_.load(elemInfo.spriteName,
				elemInfo.spriteName);
		}

		public override sealed void firstInitialize(
			TexClusterForImage.ManagerRoot texClusterManager) {
			base.firstInitialize(texClusterManager);
		}
	}
}
