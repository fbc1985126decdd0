/*
 * Shows the result of a recycle. Each play overload first calls setData, which records the result
 * type, shows only the car object for that type and writes the received item's catalog name into
 * newItem_; then the private play runs. One overload takes a catalog id and a count, the other a
 * UserData.Arma. Sound cues are kept as CRC32 hashes computed in Awake, and playGetSound picks the
 * rare cue only for BigHit.
 */
using UI;
using UnityEngine;

namespace Pages.Frame.ArmamentTop.SubPages.ArmamentList.Recycle {
	public class RecycleResult : MonoBehaviourEx {
		public void setup(TexClusterForImage.ManagerRoot texManager) {
			this.next_.onClick.AddListener(() => {
			});
		}

		public void play(RecycleResult.ResultType type, uint uid, int n) {
			this.setData(type, uid, n);
			this.play();
		}

		public void play(ResultType type, UserData.Arma arma) {
			this.setData(type, arma);
			this.play();
		}

		public void stop() {
		}

		private void setData(ResultType type, uint uid, int n) {
			this.type_ = type;
			// An entry is active only when its index equals the enum value, so cars_ order must
			// match ResultType; for example, Hit (1) shows cars_[1] and hides cars_[0] and
			// cars_[2].
			for (int i = 0; i < this.cars_.Length; i++) {
				this.cars_[i].SetActive(i == (int)type);
			}
			var catalogRecord = Singleton<CatalogTableAccessor>.InstanceOrNull.get(uid);
			this.newItem_.text = Configs.getMessageStr(catalogRecord.getName());
			// Only resources get the count appended: name "X" with n = 5 becomes "X 5". For other
			// categories n is ignored.
			if (catalogRecord.category == CatalogTableAccessor.Category.Resource) {
				this.newItem_.text = this.newItem_.text + " " + n.ToString();
			}
		}
		private void setData(ResultType type, UserData.Arma arma) {
			this.type_ = type;
			for (int i = 0; i < this.cars_.Length; i++) {
				this.cars_[i].SetActive(i == (int)type);
			}
			var catalogRecord = Singleton<CatalogTableAccessor>.InstanceOrNull.get(arma.Id);
			this.newItem_.text = Configs.getMessageStr(catalogRecord.getName());
		}

		private void play() {
		}

		private void playCarSound() {
			Sound.Player.playSE(this.seCar_);
		}

		private void playGetSound() {
			if (this.type_ == ResultType.BigHit) {
				Sound.Player.playSE(this.seGetRare_);
			} else {
				Sound.Player.playSE(this.seGetNormal_);
			}
		}

		/// <summary>
		/// Each cue name is hashed here, and playSE receives only the resulting uint.
		/// </summary>
		private void Awake() {
			this.seCar_ = PMath.CRC32.compute("adv_car_sound");
			this.seGetNormal_ = PMath.CRC32.compute("p_get_equipment");
			this.seGetRare_ = PMath.CRC32.compute("p_get_equipment_rarity");
		}

		[SerializeField]
		private UITextEx newItem_;

		[SerializeField]
		private GameObject[] cars_;

		[SerializeField]
		private Animator animator_;

		[SerializeField]
		private UIButtonEx next_;

		private int animIn_;
		private int animOut_;
		private uint seCar_;
		private uint seGetNormal_;
		private uint seGetRare_;

		private ResultType type_;

		public enum ResultType {
			Normal,
			Hit,
			BigHit
		}
	}
}
