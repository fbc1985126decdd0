/*
 * Moves a shot in a straight line at a fixed velocity and drops a Tail effect behind it at a fixed
 * interval. The shot destroys itself when it leaves the given camera's viewport, or on a
 * collision, but only for type 0. setup must supply the camera; without one the off-screen check
 * never fires.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Defense {
	public class Shot : MonoBehaviour
	{
		// スクリーン外に出た場合に自分で消失するためのカメラ指定
		private Camera cam_;
		private int type_;

		// 移動速度
		private Vector3 speed_;

		public ObjectId objectId;

		// 残像
		private List<Vector3> history_ = new List<Vector3>();
		[SerializeField]
		private float testValue_ = 0.02f;

		// 残像の名前
		[SerializeField]
		private string tailName_ = "shotTail_0001";

		// 残像移動量
		[SerializeField]
		private float tailGain_ = -0.5f;

		[SerializeField]
		private float createSec_ = 0.1f;
		private float createTimer_;

		/// <summary> setup </summary>
		public void setup(ObjectId objectId, int type, Vector2 vector, Camera cam)
		{
			this.objectId = objectId;
			this.speed_ 	= vector;
			cam_ 			= cam;
			type_ 			= type;
			
			createTimer_ = 0;
		}

		void Start()
		{
			createTimer_ = 0;
		}

		private void createTail()
		{
			if (string.IsNullOrEmpty(tailName_)) {
				return;
			}
			var res  = Defense.Instance.assetData.getResource<GameObject>(tailName_);
			if (null != res)
			{
				var tail = Instantiate(res) as GameObject;

				tail.transform.parent = transform.parent;
				tail.transform.position = transform.position;
				var behaviour = tail.GetComponent<Tail>();
				// The tail receives tailGain_ times the shot velocity; with the default -0.5 it
				// drifts backwards at half the shot's speed.
				behaviour.setup(tailGain_ * speed_);
			}
		}

		void Update ()
		{
			if (checkScreenOut(transform.position)) {
				Destroy(gameObject);
			}

			// 間隔を空けて生成
			createTimer_ += Defense.DeltaTime;
			// Resetting to 0 instead of subtracting drops the leftover time: with 0.1 s spacing
			// and 0.06 s steps, a tail spawns every second step, at 0.12 s.
			if (createTimer_ >= createSec_)
			{
				createTail();
				createTimer_ = 0;
			}

			transform.position += speed_ * Defense.DeltaTime;
		}

		/// <summary>
		/// スクリーンアウトチェック
		/// </summary>
		/// <param name="_pos">現在位置</param>
		/// <returns></returns>
		private bool checkScreenOut(Vector3 _pos)
		{
			if (null == cam_) return false;
			Vector3 ep1 = cam_.WorldToViewportPoint(_pos);
			// Viewport coordinates run from 0 to 1 across the camera view, so any point outside
			// that square counts as off screen.
			if(ep1.x < 0f - 0f || ep1.x > 1f || ep1.y < 0f - 0f || ep1.y > 1f)
			{
				return true;
			}			 

			return false;
		}

		public void onHit(Collision collision)
		{
			if (0 == type_)
			{
				Destroy(gameObject);
			}
		}

		void OnCollisionEnter(Collision collision)
		{
			onHit(collision);
		}
	}
}
