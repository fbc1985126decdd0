/*
 * Holds per-motion lists of attack events and picks out the ones that are due in a playback window
 * and allowed for a variation id. The first getEvents keeps an event when its timing, or any of
 * its repeat timings, falls in the half-open window [prevTime, currentTime) and its variation
 * filter passes. The second overload applies only the variation filter. An unknown motion id
 * returns the shared static empty list rather than a new list.
 */
using System.Collections.Generic;

/// <summary>
/// 攻撃のイベント一覧
/// </summary>
public sealed class AttackEvents {
	/*==========================================================================*/
	/* CLASS                                                                    */
	/*==========================================================================*/
	public sealed class AttackEvent
	{
		public uint hashId = 0;
		/// <summary>
		/// Variation ids this event is limited to; an empty list lets every variation pass.
		/// </summary>
		public List<byte> varFilter = new List<byte>();			// バリエーションでのフィルタ
		public string motionId = string.Empty;					// モーションID
		/// <summary>
		/// Normalized animation time, compared against the prevTime and currentTime window in
		/// getEvents.
		/// </summary>
		public float timing = 0;								// 発生タイミング(NormalizedTime)
		public AttackDefine.EventType eventType = AttackDefine.EventType.None;		// イベント種類
		public sbyte justAttack			= 0;					// ジャスト回避時のみ発生する好機演出か
		public string effectId			= string.Empty;			// エフェクトID
		public List<string> seIds		= new List<string>();	// SE IDリスト

		public float skillPointRatio	= 0.0f;					// スキルポイント増加割合
		public bool attach				= false;				// 接着するか
		public string node				= string.Empty;			// 紐づけるノード名
		public UnityEngine.Vector3 offset	= UnityEngine.Vector3.zero;				// 位置オフセット
		public UnityEngine.Vector3 rotation	= UnityEngine.Vector3.zero;			// 向きオフセット
		public UnityEngine.Vector3 scale		= UnityEngine.Vector3.one;				// スケールオフセット
		public int poolSize					= 2;
		public float value				= 0.0f;					// タイプ別の数値設定値(タイミングから属性を算出して入れ込む)

		
		/// <summary>
		/// Extra normalized times at which the same event fires again; each one inside the window
		/// adds the event to the result once more.
		/// </summary>
		public List<float> repeatTiming = new List<float>();

		// エフェクト表示条件チェック
		// エフェクト表示可能ならtrueを返却
		// NOTE : バリエーションはフィルターとして積むものを取る為、
		// フィルターの定義数が０件の設定はバリエーション所持者が所持しない属性の物として判定する
		// フィルター定義が０件の場合は、バリエーションと反りの合わない為必ず再生される
		public bool checkVariationFilter(byte varId)
		{
			// フィルター定義未定義の場合はすべてのバリエーションで表示
			if ( 0 >= this.varFilter.Count ) {
				// An event with no filter entries is not tied to any variation, so every varId
				// passes.
				return true;
			}
			
			if (this.varFilter.Contains (varId)) {
				return true;
			}
			
			return false;
		}
	}

	/*==========================================================================*/
	/* PUBLIC ZONE                                                              */
	/*==========================================================================*/
	
	// イベントリスト
	public Dictionary<string, List<AttackEvent>> eventList = new Dictionary<string, List<AttackEvent>>();
	
	/// <summary>
	/// イベント取得
	/// </summary>
	/// <param name="motionId">モーションID</param>
	/// <param name="currentTime">現在再生時間</param>
	/// <param name="prevTime">前回再生時間</param>
	/// <param name="varId">バリエーションID</param>
	/// <returns>イベントリスト</returns>
	public System.Collections.Generic.IList<AttackEvent> getEvents(string motionId, float currentTime, float prevTime, byte varId)
	{
		List<AttackEvent> list;
		
		// モーションが取得できない場合は空リストを返却
		if (!eventList.TryGetValue (motionId, out list)) {
			// Returns the single shared emptyList_g instance, so every caller with an unknown
			// motion gets the same list object.
			return emptyList_g;
		}

		// 返却用のリストを新規に生成する
		var ret = new List<AttackEvent>();

		// Half-open window example: with prevTime 0.2 and currentTime 0.3, a timing of 0.25 fires,
		// while a timing of exactly 0.3 fires on the next call, whose prevTime is 0.3. This way a
		// timing is not counted in two consecutive windows.
		for (var i = 0; i < list.Count; ++i) {
			var ev = list [i];
			
			// 始点 prevTime <= timing
			// 終点 timing < currentTime
			if (prevTime <= ev.timing && ev.timing < currentTime && ev.checkVariationFilter(varId)) {
				ret.Add (ev);
			}
			
			// リピートの場合にも発動のチェック
			for(var cnt = 0; cnt<ev.repeatTiming.Count; ++cnt){
				// The same event can be added more than once. With timing 0.25 and repeatTiming
				// [0.28] in the window 0.2 to 0.3, it appears twice in the result.
				var timing = ev.repeatTiming[cnt];
				// 始点 prevTime <= timing
				// 終点 timing < currentTime
				if (prevTime <= timing && timing < currentTime && ev.checkVariationFilter(varId)) {
					ret.Add (ev);
				}
			}
		}

		return ret;
	}
	
	/// <summary>
	/// イベント取得
	/// </summary>
	/// <param name="motionId">モーションID</param>
	/// <param name="varId">バリエーションID</param>
	/// <returns>イベントリスト</returns>
	public IList<AttackEvent> getEvents(string motionId, byte varId)
	{
		List<AttackEvent> list;
		
		// モーションが取得できない場合は空リストを返却
		if (!eventList.TryGetValue (motionId, out list)) {
			return emptyList_g;
		}

		// 返却用のリストを新規に生成する
		var ret = new List<AttackEvent>();

		for (var i = 0; i < list.Count; ++i) {
			var ev = list [i];
			// Time is ignored here: every event of the motion that passes the variation filter is
			// returned.
			if (ev.checkVariationFilter(varId)) {
				ret.Add (ev);
			}
		}
		return ret;
	}

	/*==========================================================================*/
	/* STATIC ZONE                                                              */
	/*==========================================================================*/
	public static List<AttackEvent> emptyList_g = new List<AttackEvent>();
}
