using System;
using System.Linq;
using UnityEngine;
using UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.HexDetail
{
	/// <summary>
	/// Detail panel of the selected hex: name, description, the keys it needs against those owned,
	/// and the submit (battle / release / take), skip and cancel buttons. Skipping is not offered in march mode.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Windows/HexDetail/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		[SerializeField] private GameObject root_ = null;
		[SerializeField] private UITextEx name_ = null;
		[SerializeField] private UITextEx desc_ = null;
		[SerializeField] private UITextEx[] needKeyNum_ = new UITextEx[0];
		[SerializeField] private UIButtonEx submitBtn_ = null;
		[SerializeField] private UIButtonEx skipBtn_ = null;
		[SerializeField] private UIButtonEx cancelBtn_ = null;

		private Func<long[]> getOwnedKeyNum_;
		private bool isMarch_;
		private HexData data_;

		public bool Visible { get { return data_ != null; } }

		public void setup(
			TexClusterForImage.ManagerRoot texMngr,
			Action onSubmit,
			Action onSkip,
			Action onCancel,
			Func<long[]> getOwnedKeyNum,
			bool isMarch)
		{
			getOwnedKeyNum_ = getOwnedKeyNum;
			isMarch_ = isMarch;
			submitBtn_.onClick.AddListener(() => onSubmit());
			skipBtn_.onClick.AddListener(() => onSkip());
			cancelBtn_.onClick.AddListener(() => onCancel());
			root_.SetActive(false);
		}

		public void show(HexData data, March.Data marchData)
		{
			data_ = data;
			var msg = Singleton<FroMessageTableAccessor>.Instance;
			name_.text = hexName(data);
			using (var tbl = openHexTbl(data.mapId)) {
				desc_.text = msg.getMessage(tbl.getDesc(data.idIndex), data.mapId);
				// A battle hex can be skipped for gold or a ticket when the table allows it, outside a march.
				skipBtn_.gameObject.SetActive(!isMarch_ && marchData == null && data.isBattle && tbl.getCanGiveUp(data.idIndex));
			}
			updateResource();
			root_.SetActive(true);
		}

		/// <summary>The per-map hex table ("&lt;mapId&gt;_hex"); the caller disposes it.</summary>
		public static Frontier_HexTableAccessor openHexTbl(uint mapId)
		{
			return new Frontier_HexTableAccessor(Singleton<Frontier_MapTableAccessor>.Instance.getId(mapId) + "_hex");
		}

		public static string hexName(HexData data)
		{
			using (var tbl = openHexTbl(data.mapId)) {
				return Singleton<FroMessageTableAccessor>.Instance.getMessage(tbl.getName(data.idIndex), data.mapId);
			}
		}

		public void hide()
		{
			data_ = null;
			root_.SetActive(false);
		}

		/// <summary>Rewrites the needed/owned key counts; submit needs every key of the hex.</summary>
		public void updateResource()
		{
			if (data_ == null) { return; }
			var owned = getOwnedKeyNum_() ?? new long[0];
			var enough = true;
			for (int ix = 0; ix < data_.needKeyList.Length; ix++) {
				long has = ix < owned.Length ? owned[ix] : 0;
				if (has < data_.needKeyList[ix]) { enough = false; }
				if (ix < needKeyNum_.Length) {
					needKeyNum_[ix].gameObject.SetActive(data_.needKeyList[ix] != 0);
					needKeyNum_[ix].text = has + "/" + data_.needKeyList[ix];
				}
			}
			submitBtn_.interactable = enough || data_.IsGuarded;
		}
	}
}
