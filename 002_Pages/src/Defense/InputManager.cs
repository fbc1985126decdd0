/*
 * Turns quick flicks into shots. The finger input is updated every frame. When input is enabled
 * and a gunner remains, a release after a short press and a long enough drag fires a shot from the
 * gunner nearest the touch start. The shot's speed depends on how quick and how long the flick
 * was. Shots are parented to this object, so clear removes them, and GameManager's states read
 * IsShortTaped and IsQuitGame.
 */
using UnityEngine;


namespace Defense
{
	/// <summary>
	/// 入力管理クラス.
	/// </summary>
	public sealed class InputManager
		: MonoBehaviour
	{
		[SerializeField]
		private Camera					camera_;

		private InputSystem.FingerInput	fInput_ = new InputSystem.FingerInput(false);
		
		/// <summary>
		/// 入力可否.
		/// </summary>
		public bool isEnable;


		/// <summary>
		/// 操作開始時間.
		/// </summary>
		private float beginT_;

		/// <summary>
		/// 操作開始座標.
		/// </summary>
		private Vector2 beginPos_;

		public InputManager()
		{
		}


		/// <summary>
		/// 更新.
		/// </summary>
		void Update()
		{
			// 入力コードを更新.
			if (null != fInput_)
			{
				fInput_.update(true);
			}

			// 入力可能でないならここまで.
			if (!isEnable) return;


			// 砲台がない場合は反応させない.
			BulletManager bulletMan = GameManager.Instance.BulletMan;
			if (bulletMan.getGunnerCount() == 0)	return;


			// 開始.
			if (fInput_.IsLastDragged)
			{
				InputSystem.FingerInput.DraggedParam drag = fInput_.LastDraggedParam;
				
				if (drag.isFirst)
				{
					beginT_ = Time.fixedTime;
					beginPos_ = fInput_.LastDraggedParam.srcPos;
				}
				else
				{
					// While the drag stays near its start point (squared distance under 5), the
					// start time keeps moving, so the press time is counted from when movement
					// begins.
					if ((beginPos_ - fInput_.LastDraggedParam.srcPos).sqrMagnitude < 5.0f)
					{
						beginT_ = Time.fixedTime;
					}
				}
			}


			// リリースされたら.
			if (fInput_.IsLastTapped)
			{
				InputSystem.FingerInput.TappedParam tap = fInput_.LastTappedParam;

				// スタートしてから一定時間でなければダメ.
				float	press = Time.fixedTime - beginT_;
				if (press > 0.25f)	return;


				// ドラッグ量が少ないならダメ.
				Vector2 dragDis = tap.lastPos - tap.beginPos;
				if (dragDis.sqrMagnitude <= 10.0f)	return;

				// 力.
				const float	rateV = 1.0f;
				// Quicker flicks give more force: a 0.05 s press gives 2.0, a 0.2 s press gives
				// 0.5, and anything from 0.24 s is held at 0.1.
				float force = (0.25f - press) / 0.1f * rateV;
				if (force <= 0.1f) force = 0.1f;
				float rate = dragDis.magnitude / 100.0f;

				// 方向.
				dragDis = dragDis.normalized;


				// 射撃.
				Vector3 worldPos = camera_.ScreenToWorldPoint(tap.beginPos);
				worldPos.z = 0.0f;

				Gunner gunner = bulletMan.getNearGunner(worldPos);
				if (gunner)
				{
					float pow = force + rate;
					// A pow of 5 or more selects type 1 (shot_0002). For example, force 2 and a
					// 300-pixel drag give pow 5 and frame 300, so the velocity is the drag
					// direction times 300.
					int	type = (pow >= 5.0f) ? 1 : 0;
					int frame	= (int)(pow * 60.0f);
					float speed = frame;


					string name = string.Format("shot_{0:D4}", type + 1);
					GameObject resource = Defense.Instance.assetData.getResource<GameObject>(name);

					// 弾生成.
					Vector3 gunnerPos = gunner.transform.position;
					GameObject shotObj = (GameObject)GameObject.Instantiate(resource);
					shotObj.SetActive(true);
					shotObj.transform.parent	= this.transform;
					shotObj.transform.position	= gunnerPos;
					var id = GameManager.Instance.createObjectId();
					shotObj.GetComponent<Shot>().setup(id, type, dragDis * speed, camera_);
					var blast = shotObj.GetComponent<BlastInfo>();
					blast.objectId = id;
					blast.groupId = id;
					gunner.shot();

					// SE再生.
					Defense.playSE(Defense.Instance.assetData.seList.playerShot);
				}
			}
		}


		public bool IsShortTaped()
		{
			return fInput_.IsLastTapped && fInput_.LastTappedParam.isShortTap;
		}


		/// <summary>
		/// ゲーム終了操作を受け付けたか.
		/// </summary>
		public bool IsQuitGame()
		{
			// （暫定）タイトルボタンの様に扱う. 
			return GameManager.Instance.GameUI.QuitBtn.update(fInput_);
		}


		public void clear()
		{
			foreach (Transform child in transform)
			{
				GameObject.Destroy(child.gameObject);
			}
		}
	}
}
