/*
 * Shakes this object's local position by summing several independently timed shake requests each
 * frame. addForce takes a pooled Param, fills it and appends it to the active list. Update counts
 * down each entry's wait and then its remaining time, and adds a random offset scaled by the
 * remaining fraction, with a sign that flips every frame. Finished entries go back to the pool,
 * and clear returns all of them and zeroes the offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fx {
/// <summary>カメラの揺れ</summary>
public class CameraShaker2 : MonoBehaviourEx {
	private const int MAX_PARAM = 100;//威力調整パラメータの最大数
	private Container.ObjectPool<Param> paramPool_ = new Container.ObjectPool<Param>();//威力調整パラメータ
	private List<Param> params_ = new List<Param>(MAX_PARAM);//威力調整パラメータ
	
	public Vector2 ShakeOffset {
		get;
		private set;
	}
	
	void Awake()
	{
		// The pool is filled up front through the factory so addForce reuses Param instances;
		// clear then starts the shaker with an empty list and a zero offset.
		paramPool_.setup(MAX_PARAM, null, delegate(int index){
			return new Param();
		}
		);
		this.clear();
	}
	
	void Update()
	{
		if(params_.Count == 0)
			return;
		
		Vector2 shakeOffset = Vector2.zero;//揺れ量
		// Runs backwards because finished entries are removed from params_ inside the loop; a
		// forward loop would skip the element after each removal.
		for(int index = (this.params_.Count - 1); index >= 0; --index){
			Param param = params_[index];
			if(param.waitTime > 0){
				//振動待ちなら進行時間を減らす
				param.waitTime = Mathf.Max(0, (param.waitTime - Time.deltaTime));
			} else {
				//現在進行時間を減らす
				param.currentTime = Mathf.Max(0, (param.currentTime - Time.deltaTime));
				
				//奇遇フレーム更新
				param.isOddFrame = !param.isOddFrame;
				// The alternating sign pushes consecutive frames in opposite directions, giving a
				// jitter around the rest position rather than a drift.
				float value = !param.isOddFrame ? 1 : -1;
				
				// Fraction of the fade left, e.g. time 0.5 and currentTime 0.25 gives 0.5, halving
				// the random range. With the keep form currentTime starts above time, so the
				// fraction exceeds 1 until the keep span has elapsed.
				float time = param.currentTime / param.time;
				Vector2 offset = (param.offset * time);//ランダム幅
				shakeOffset.x += (value * UnityEngine.Random.Range(0, offset.x));
				shakeOffset.y += (value * UnityEngine.Random.Range(0, offset.y));
				
				// An entry is removed only after contributing one last frame, at zero range.
				if(param.currentTime <= 0){
					//削除
					paramPool_.free(param);
					params_.Remove(param);
				}
			}//if(param.waitTime > 0)
		}//for(int index...
		
		//ランダムな揺れ幅ベクトルを算出
		ShakeOffset = shakeOffset;
		//揺れ反映
		transform.localPosition = ShakeOffset;
	}
	
	/// <summary>振動を追加する</summary>
	public void addForce(Vector2 force, float waitTime, float fadeTime)
	{
		//追加
		Param add = paramPool_.alloc();
		add.setup(force, waitTime, fadeTime);
		params_.Add(add);
	}
	
	/// <summary>振動を追加する</summary>
	public void addForce(Vector2 force, float waitTime, float keepTime, float fadeTime)
	{
		//追加
		Param add = paramPool_.alloc();
		add.setup(force, waitTime, keepTime, fadeTime);
		params_.Add(add);
	}
	
	/// <summary>揺れをクリアする</summary>
	public void clear()
	{
		// The position is written back only when a shake was active, so clearing an idle shaker
		// leaves its position untouched.
		bool wasShaking = (params_.Count > 0);
		paramPool_.freeAll();
		params_.Clear();
		
		ShakeOffset = Vector2.zero;
		if(wasShaking)
			transform.localPosition = ShakeOffset;
	}
	//------------------------------------------------------------------
	/// <summary>威力調整パラメータ</summary>
	private class Param {
		public Vector2 offset = Vector2.zero;//ベクトル
		public float waitTime = 0;//振動を始めるまでの待ち時間
		public float time = 0;//フェードのトータル時間
		public float currentTime = 0;//現在進行時間
		public bool isOddFrame = false;

		/// <summary>セットアップ</summary>
		public void setup(Vector2 offset, float waitTime, float time)
		{
			this.offset = offset;
			this.waitTime = waitTime;
			// In this form the whole duration is fade, so the range starts at the full force and
			// shrinks linearly to zero.
			this.time = currentTime = time;
			// Random starting parity; the first active frame flips it, so either sign can come
			// first.
			isOddFrame = UnityEngine.Random.Range(0, 2) != 0;
		}
		
		/// <summary>セットアップ</summary>
		public void setup(Vector2 offset, float waitTime, float keepTime, float fadeTime)
		{
			this.offset = offset;
			this.waitTime = waitTime;
			this.time = fadeTime;
			// Keep and fade are counted down as one span.
			this.currentTime = (keepTime + fadeTime);
			isOddFrame = UnityEngine.Random.Range(0, 2) != 0;
		}
	}
}

}
