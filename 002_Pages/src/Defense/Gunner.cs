/*
 * Tracks one gunner's ammo. While the game is running and the gunner is intact, it refills one
 * round every gainAmmoTime_ seconds and draws the count as a row of icons, with a red gauge
 * showing progress to the next round. shot spends a round, any collision breaks the gunner through
 * Dead, and Reborn restores it with full ammo. A hint object and an optional finger are shown for
 * allowAliveTime_ seconds after setup.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Defense
{
	/// <summary>
	/// 砲.
	/// </summary>
	public class Gunner
		: MonoBehaviour
	{
		// 弾の最大数.
		[SerializeField]
		private int				ammoMax_ = 6;

		// 弾補給間隔.
		[SerializeField]
		private float			gainAmmoTime_ = 2.0f;


		// 弾アイコンの表示間隔.
		[SerializeField]
		private float			ammoX_ = 8.0f;

		// 弾アイコンの表示位置.
		[SerializeField]
		private float			ammoPosY_ = -26.0f;


		// ゲージスケール.
		[SerializeField]
		private Vector3			gaugeScale_ = new Vector3(50, 8, 1);

		// ゲージ位置.
		[SerializeField]
		private float			gaugePosY_ = -36.0f;


		// スプライト.
		[SerializeField]
		private SpriteRenderer	renderer_;
			
		// コライダ.
		[SerializeField]
		private BoxCollider		collider_;

		// 指先.
		[SerializeField]
		private Finger			finger_;

		// 許可.
		[SerializeField]
		private GameObject		allow_;

		// 許可の表示時間.
		[SerializeField]
		private float			allowAliveTime_ = 10.0f;

		
		// ゲーム上の砲台の実体.
		private GameObject		gunner_;

		// 現在の弾数.
		private int				ammo_ = 6;

		// 弾のアイコン.
		private List<GameObject>	ammoGauge_;

		// 取得ゲージ.
		private GameObject			gainGauge_;


		// 弾を補給するまでの時間を計測.
		private float				elapsedAmmoTime_;

		// 壊れているかどうかのフラグ.
		public bool					isBreak;

		// 許可表示の残り時間.
		private float				allowTime_;
			



		/// <summary>
		/// Stores the gunner's scene object and restores the gunner. It also gives the BlastInfo a
		/// fresh id, which doubles as its group id.
		/// </summary>
		public void setup(GameObject gunner)
		{
			gunner_ = gunner;

			// If this runs before Start, the icons do not exist yet and changeGaugeState returns
			// early; Start then creates them all lit.
			Reborn();

			BlastInfo blast = transform.GetComponent<BlastInfo>();
			if (null != blast)
			{
				blast.objectId	= GameManager.Instance.createObjectId();
				blast.groupId	= blast.objectId;
			}

			allowTime_ = allowAliveTime_;
			setAllowDispStatus(true);

			if (null != finger_)
			{
				finger_.init();
			}
		}


		/// <summary>
		/// 初期化.
		/// </summary>
		void Start()
		{
			// ゲージ初期化.
			ammoGauge_ = new List<GameObject>();
			// Centers the icons on the gunner: with ammoX_ 8 and ammoMax_ 6, the first icon sits
			// at x -20 and the last at 20.
			Vector3 startPos = new Vector3((ammoX_ * ammoMax_ - ammoX_) / -2.0f, ammoPosY_, 0.0f);
			Vector3 disp = new Vector3(ammoX_, 0.0f, 0.0f);
			var obj = Defense.Instance.assetData.getResource<GameObject>("ammo");

			for (int i = 0; i < ammoMax_; i++)
			{
				GameObject newObj = (GameObject)GameObject.Instantiate(obj);
				newObj.name = "Ammo";
				// The icons and the gauge are parented to the gunner's parent, so they are
				// siblings of the gunner rather than its children.
				newObj.transform.SetParent(transform.parent);			
				newObj.transform.localPosition	= startPos + (disp * i);
				ammoGauge_.Add(newObj);

				changeGaugeState(i, true);
			}

			var gaugeObj = Defense.Instance.assetData.getResource<GameObject>("gauge");
			gainGauge_ = (GameObject)GameObject.Instantiate(gaugeObj);
			gainGauge_.name = "Gain Gauge";
			gainGauge_.transform.SetParent(transform.parent);
			gainGauge_.transform.localScale = gaugeScale_;
			gainGauge_.transform.localPosition	= new Vector3(-gaugeScale_.x / 2.0f, gaugePosY_, 1.0f);
			gainGauge_.GetComponent<Renderer>().material.color = Color.red;

			// フラグ操作.
			isBreak = false;
		}


		/// <summary>
		/// 更新.
		/// </summary>
		void Update()
		{
			// The hint countdown runs even while the gunner is broken or the game is not running.
			allowUpdate();

			// 壊れてたらダメ.
			if ( isBreak )			return;

			// ゲーム中じゃなければダメ.
			if (!GameManager.Instance.isRunning)	return;
			

			// 弾補給計測.
			elapsedAmmoTime_ += Defense.DeltaTime;

			// 弾が満タンなら計測しない.
			if (ammo_ == ammoMax_)
			{
				// A full magazine holds the timer at zero, so no partial progress builds up.
				elapsedAmmoTime_ = 0.0f;
			}

			// 獲得したら回復させる.
			if (elapsedAmmoTime_ >= gainAmmoTime_)
			{
				// Subtracting keeps the remainder: with a 2.0 s interval and 2.05 s elapsed, 0.05
				// s carries to the next round. At most one round is added per frame.
				elapsedAmmoTime_ -= gainAmmoTime_;
				changeGaugeState(ammo_, true);
				ammo_++;
			}

			// gauge 計算.
			var gScale = gainGauge_.transform.localScale;
			float gRate = getAmmoGainRate();
			gScale.x = gRate * gaugeScale_.x;
			gainGauge_.transform.localScale = gScale;

			var gPos = gainGauge_.transform.localPosition;
			// For a gauge centered on its pivot, this keeps the left edge at -gaugeScale_.x / 2.
			// At rate 0.5 the width is 25 and the center is -12.5, so the gauge spans -25 to 0.
			gPos.x = (-gaugeScale_.x + gaugeScale_.x * gRate) / 2.0f;
			gainGauge_.transform.localPosition = gPos;
		}


		/// <summary>
		/// 許可表示の更新.
		/// </summary>
		private void allowUpdate()
		{
			allowTime_ -= Defense.DeltaTime;

			if (allowTime_ < 0.0f)
			{
				setAllowDispStatus(false);
			}
		}


		/// <summary>
		/// 許可表示の状態の設定.
		/// </summary>
		private void setAllowDispStatus(bool status)
		{
			// SetActive is called only when the state changes. allow_ must be assigned, while
			// finger_ may be missing.
			if (allow_.activeSelf != status)
			{
				allow_.SetActive(status);
			}

			if (null != finger_ && finger_.gameObject.activeSelf != status)
			{
				finger_.gameObject.SetActive(status);
			}
		}


		/// <summary>
		/// 弾の最大数を取得.
		/// </summary>
		public int getAmmoMaxCount()
		{
			return ammoMax_;
		}


		/// <summary>
		/// 弾数を取得.
		/// </summary>
		public int  getAmmoCount()
		{
			return ammo_;
		}


		/// <summary>
		/// 弾回復率を取得.
		/// </summary>
		public float getAmmoGainRate()
		{
			if (ammo_ == ammoMax_) return 1.0f;


			// Progress from 0 towards 1 for the round being refilled; a full magazine reports 1.
			return elapsedAmmoTime_  / gainAmmoTime_;			
		}


		/// <summary>
		/// ゲーム上の砲台の実体を取得.
		/// </summary>
		public GameObject getGameObject()
		{
			return gunner_;
		}


		/// <summary>
		/// 弾を撃つ.
		/// </summary>
		public bool shot()
		{
			if (ammo_ == 0)		return false;

			ammo_--;

			// Greys the icon at the new count, so firing with 6 rounds greys index 5. Refilling
			// whitens that same index before incrementing.
			changeGaugeState(ammo_, false);

			return true;
		}


		/// <summary>
		/// ゲージの状態を設定.
		/// </summary>
		private void changeGaugeState(int index, bool state)
		{
			if (null == ammoGauge_ || ammoGauge_.Count == 0) return;
			var ammoObj = ammoGauge_[index];
			if (null == ammoObj) return;


			Color colorData = Color.white;
			if (state)
			{
				colorData = Color.white;
			}
			else
			{
				colorData = Color.gray;
			}

			// Renderer.material gives this object its own material instance, so only this icon
			// changes color.
			Material mat = ammoObj.GetComponent<Renderer>().material;
			mat.color = colorData;
		}


		/// <summary>
		/// Enter.
		/// </summary>
		private void OnCollisionEnter(Collision collision)
		{
			Dead();
		}


		/// <summary>
		/// 復活.
		/// </summary>
		public void Reborn()
		{
			isBreak = false;

			// 配色.
			Material mat = renderer_.material;
			mat.color = Color.white;

			// フル充電.
			ammo_ = ammoMax_;
			for (int i = 0; i < ammoMax_; ++i)
			{
				changeGaugeState(i, true);
			}

			// コライダ.
			if (null != collider_)
			{
				collider_.enabled = true;
			}
		}


		public void Dead()
		{
			// isBreak stops ammo refill in Update, and disabling the collider stops further
			// collisions until Reborn turns it back on.
			isBreak = true;

			// 配色.
			Material mat = renderer_.material;
			mat.color = Color.black;

			// コライダ.
			if (null != collider_)
			{
				collider_.enabled = false;
			}
		}
	}
}
