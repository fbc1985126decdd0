/*
 * Models a floating foothold: `setup` places it and shows the object matching its level. Each
 * `update` moves the surface point by a Perlin-noise wave plus a damped spring offset. `addForce`
 * queues a downward push that the next update applies once and then clears. With waves disabled
 * the surface is never moved.
 */
using UnityEngine;
using System;

namespace Scenario.MiniGame.TapAction.DOA
{
	//--------------
	//	足場クラス
	//-------------//
	public class FootHold : MonoBehaviourEx
	{
		//--------------
		//	変数型宣言
		//-------------//
		//----
		//	アタッチ情報
		//-------------//
		[SerializeField] private Transform surfacePos_ = null;
		/// <summary>
		/// When false, update returns at once, and pushes from addForce stay pending.
		/// </summary>
		[SerializeField] private bool useFloatWaves = true;
		[SerializeField] private GameObject[] objList_ = null;

		//----
		//	定数
		//-------------//
		private const float SPRING = 0.01f;
		private const float BOUOYANCY = 0.6f;
		private Vector3	vel_;
		/// <summary>
		/// Spring offset added on top of the wave position.
		/// </summary>
		private Vector3	pos_;
		private Vector3	defaultPos_ = Vector3.zero;
		private Vector3	extForce_;

		//--------------
		//	足場の種類
		//-------------//
		public enum FootHoldType
		{
			NormalFloat,            //通常の足場
			LastFloat,              //一番最後の足場。
			StartFloat,             //スタートだけど水の上
			StartShore,				//スタートで準備している状態

			GoalFloat,				//ゴールするけど水の上。
			GoalShore,				//ゴールして陸についた。
		}

		[SerializeField]
		private float sinkForce_ = 0.01f; //着地時に足場が沈む量。

		//--------------
		//	プロパティ
		//-------------//
		public FootHoldType Type { get; private set; }
		public int Level { get; private set; }
		public Vector3 SurfacePos { get { return surfacePos_.position; } }
		public Vector3 DefaultPos { get { return defaultPos_; } }

		//--------------
		//	初期化
		//-------------//
		public void setup( Vector3 defaultPos, FootHoldType type, int level )
		{
			defaultPos_ = defaultPos;
			Type = type;
			transform.position = defaultPos;
			Level = level;

			//レベルに応じたアクティブを設定
			for ( int i = 0; i < objList_.Length; i++ )
			{
				// Only the object whose index equals Level is shown; a level outside the array
				// hides them all.
				objList_[ i ].SetActive( i == Level );
			}
		}

		//--------------
		//	更新
		//-------------//
		public void update( float dt , float waveRate ) 
		{
			if ( !useFloatWaves ) return;
			var min = -1.0f;
			var max = 1.0f;
			// Lerp clamps the noise, so the wave stays within -1 to 1. Sampling at DefaultPos.z
			// lets footholds at different depths bob differently.
			float wave = Mathf.Lerp( min, max, Mathf.PerlinNoise( Time.time, DefaultPos.z ) );
			// waveRate scales the bob; example: 0.2 moves the height between -0.2 and +0.2.
			Vector3 goal =new Vector3( DefaultPos.x, DefaultPos.y + wave * waveRate, DefaultPos.z );
			Vector3 force = Vector3.zero - pos_;
			Vector3 accel = force * SPRING;
			// The external force enters the velocity once and is cleared at the end of this
			// update.
			vel_ += accel + extForce_;
			vel_ *= PMath.Statics.calcRateByHalfLife( BOUOYANCY, dt );
			pos_ += vel_;
			// Only the surface point moves; the object's own transform stays at defaultPos.
			surfacePos_.position = goal + pos_;
			extForce_ = Vector3.zero;
		}

		/// <summary>
		/// Several calls before the next update add up.
		/// </summary>
		public void addForce() => extForce_ += Vector3.down * sinkForce_;
	}
}
