/*
 * Runs a stroking minigame driven by scenario script commands: script calls set the avatar
 * animations, gauge parameters and hit area, then play starts a coroutine that waits while update
 * does the per-frame work. Each frame of play, whether the pointer is over any collider chooses
 * between two paths. The in-range path moves the hand image and fills the gauge once the drag
 * passes dragDistance. The out-of-range path ends the touch and drains the gauge. When the gauge
 * reaches gaugeMax, update clears isPlay_, which lets play finish and start the end animation,
 * while FrameIO slides the framing nodes out during strokes and back when idle.
 */
using Scenario.Character;
using Sound;
using System.Collections;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Scenario.MiniGame.DragAction.Nadenade
{
    /// <summary>
    /// ナデナデ
    /// </summary>
    public class Body : BodyBase
    {
		[SerializeField]
		private NadenadeCollider[] nadenadeCol_;						//ナデナデ範囲
		/// <summary>
		/// Gap in seconds, counted on seIntervalTime_, before the touch SE may start again after
		/// the previous one has stopped; it is not serialized, so the Inspector cannot change it.
		/// </summary>
		private float seInterval_ = 0.5f;								//SE再生インターバル
		[SerializeField]
		private FrameIOParam[] frameIOParam_;							//画面演出
		[SerializeField]
		private UITextEx guideText_;
		[SerializeField]
		private Animator guideAnim_;
		[SerializeField]
		private CanvasGroup guide_;
		[SerializeField]
		private GameObject hand_;										//手動かす用
		[SerializeField]
		private Gauge gauge_;											//ゲージ
		/// <summary>
		/// Parent of the stroke hit area; it is active only while play runs, setupCollider places
		/// it, and debugMode adds a tint under it.
		/// </summary>
		[SerializeField]
		private GameObject col_;

		private Character.Avatar avatar_;								//女の子モデル
		private AvaterSetting avaterSetting_ = new AvaterSetting();		//女の子設定
		private NadeNadeParam param_ = new NadeNadeParam();				//ナデナデパラメーター
		private Canvas canvas_;

		private float handImgHeight_;
		/// <summary>
		/// Current fill in the same units as gaugeMax; Gauge receives it as the fraction
		/// gaugeValue_/gaugeMax.
		/// </summary>
		private float gaugeValue_;
		private float minValue_;
		private float seIntervalTime_;

		/// <summary>
		/// Handle of the last touch SE, polled with isSEPlaying so that a new one starts only after
		/// it ends.
		/// </summary>
		private int seNadenadeId_;

		private bool isSetup_;
		private bool isPlay_;
		/// <summary>
		/// isTouch_ spans a whole press, from the first in-range frame until every finger lifts;
		/// isDrag_ marks frames whose drag passed dragDistance.
		/// </summary>
		private bool isTouch_;
		private bool isDrag_;
		/// <summary>
		/// Set by play and cleared by close; it gates FrameIO.update.
		/// </summary>
		private bool isFrame_;
		private FrameIO frameIO_;

		//アニメーターハッシュキャッシュ
		private static int animVisibleH_g;
		private static int animGuideShowH_g;


		public override void setup(ScenarioPlayer player)
		{
			base.setup(player);

			// Input stays off until open, so strokes made before then are ignored.
			setEnableInput(false);
			col_.SetActive(false);

			if(animGuideShowH_g == 0){
				animGuideShowH_g = Animator.StringToHash("Show");
			}

			if(animVisibleH_g == 0){
				animVisibleH_g = Animator.StringToHash("visible");
			}

			//ノードの取得
			var node = frameIOParam_.Select(a => 
			player_.findNode(PMath.CRC32.compute(a.nodeName)))
									.ToArray();

			//ノード別オフセット取得
			var offset = frameIOParam_.Select(a => a.offset).ToArray();
			// Each node is paired with its offset by index, and FrameIO records the node's current
			// anchored position as its resting spot.
			frameIO_ = new FrameIO(node, offset);
			guideAnim_.SetBool(animGuideShowH_g, false);

			gauge_.setup();
			// update does nothing until this flag is set, because frameIO_ and the gauge are not
			// ready before this point.
			isSetup_ = true;
		}



		public override void delete()
		{
			base.delete();
		}

		public override void setupMsg()
		{
			guideText_.text = getMsg("Guide");
		}

		protected override string BindName
		{
			get { return "MiniGame_DragAction_Nadenade"; }
		}

		protected override string BinderPrefix
		{
			get { return "nadenade_"; }
		}


		protected override void update(float dt)
		{
			if (!isSetup_)
			{
				return;
			}

			//プレイしていたら
			if (isPlay_)
			{
				//女の子に触れているか
				fInput_.update(nadenadeCol_.Any(a => a.insideChecker.IsPointerInside));
				
				fInput_.reset();

				//当たり判定の範囲内に入っているか
				if (fInput_.IsLastDragged)
				{
					withinNadeNadeRange(dt);
				}
				else
				{
					notWithinNadeNadeRange(dt);
				}

				//ナデナデゲージがいっぱいになったら
				if (param_.gaugeMax <= gaugeValue_)
				{
					// This is reached once per play: clearing isPlay_ stops further gauge checks
					// and lets the play coroutine exit. With gaugeMax left at 0 by a missing
					// setParam, it fires on the first frame.
					Player.playSE("adv_bgh_heart_pop");
					frameIO_.setVisible(true);
					gauge_.setParticle(false);
					isPlay_ = false;
				}
			}

			//フレームイン・アウト処理
			if (isFrame_){
				// Runs while isFrame_ is set, even after play ends, so the framing nodes finish
				// sliding back after setVisible(true).
				frameIO_.update(dt);
			}

			// The gauge fade runs regardless of isPlay_, so the fade-out scheduled by close still
			// plays after the game ends.
			gauge_.update(dt);
		}


		/// <summary>
		/// 当たり判定の範囲内に入っていたときの処理
		/// </summary>
		/// <param name="dt"></param>
		private void withinNadeNadeRange(float dt)
		{
			//ドラッグ情報取得
			var param = fInput_.LastDraggedParam;

			//リピート中は終了
			if(!isTouch_){
				// The avatar switches to the drag animation once per press, not on every frame.
				touchStart();
			}

			//手をタッチした場所に移動
			var pos = Vector2.zero;
            // Converts the pointer's screen position into this object's local space through the
            // canvas camera; canvas_ is only assigned by the script setup, so that command must
            // run first.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, param.dstPos, canvas_.worldCamera, out pos);
			hand_.transform.localPosition = new Vector2(pos.x, pos.y+handImgHeight_);	//手の画像の長さ分調整
            //ドラッグ距離
            var dist = Mathf.Sqrt(
                (param.srcPos.x - param.dstPos.x) *
                (param.srcPos.x - param.dstPos.x) +
                (param.srcPos.y - param.dstPos.y) *
                (param.srcPos.y - param.dstPos.y));

			//ドラッグ判定距離を超えているか
            if (param_.dragDistance < dist)
            {
                // Example: from (100,100) to (106,108) the distance is 10; with dragDistance 10
                // that is not greater, so notDragAction runs instead.
                dragAction(dt);
            }
            else
            {
                notDragAction();
            }
		}



		private void touchStart()
		{
			isTouch_ = true;

			if(avatar_ == null){
				return;
			}
			// Cross-fades over 0.4 seconds; the null-conditionals skip the call when the builder
			// or provider is absent.
			avatar_.AvatarBuilder?.AvatarProvider?.playAnimationCrossFade(avaterSetting_.dragAnimId,0.4f);
		}



        /// <summary>
        /// ドラック開始時の処理
        /// </summary>
        /// <param name="dt"></param>
        private void dragAction(float dt)
        {
            if (!isDrag_)
            {
                // The first frame past the threshold only swaps visuals: guide out, hand in,
                // framing slides away, gauge fades in. Filling starts on the next frame.
                isDrag_ = true;

				//ガイドフレームアウト、手表示ON
				guideAnim_.SetBool(animGuideShowH_g, false);
				hand_.SetActive(true);
				//背景アニメ終了
				frameIO_.setVisible(false);
				gauge_.setVisible(true);
            }
            else
            {
                //SEが再生されていなければ
                if (!Player.isSEPlaying(seNadenadeId_))
                {
					//SEインターバルが過ぎたら
					if(seInterval_ <= seIntervalTime_)
					{
						// While no SE plays, the counter grows by dt each frame, and at
						// seInterval_ it drops to 0. Example at dt 0.1: it is 0.1 when the SE
						// ends, reaches 0.5 four frames later, and the fifth frame resets it and
						// plays.
						seIntervalTime_= 0.0f;
					}	

					//SEを鳴らす
					if (seIntervalTime_ == 0.0f)
					{
						// Only a counter of exactly 0 plays: the initial value, the reset just
						// above, or the reset made when a press ends.
						seNadenadeId_ = Player.playSE("adv_bgh_touch");
					}

					seIntervalTime_ += dt;
                }

                //ゲージ増加
				gaugeValue_ += param_.addValue * dt;

				//ゲージを表示
				gauge_.setValue(gaugeValue_/param_.gaugeMax);
				// addValue is a per-second rate: with addValue 20 and gaugeMax 100, five seconds
				// of continuous dragging fills the gauge.
				gauge_.setParticle(true);
            }
        }


        /// <summary>
        /// ドラック開始してない時の処理
        /// </summary>
        private void notDragAction()
        {
            if (isDrag_)
            {
                // Clearing isDrag_ sends the next frame past the threshold through the first-frame
                // branch again, which adds nothing that frame.
                isDrag_ = false;
            }
			else{
				// Particles stop only on the second short-drag frame in a row.
				gauge_.setParticle(false);
			}
        }



        /// <summary>
        /// 当たり判定の範囲内に入っていなかったときの処理
        /// </summary>
        /// <param name="dt"></param>
        private void notWithinNadeNadeRange(float dt)
        {
			//ドラッグ距離外に行ったらタッチ終了
			if(isTouch_)
			{
				// While any finger is still down outside the hit area, the press is held: the hand
				// and particles go away, but the gauge neither fills nor drains.
				gauge_.setParticle(false);
				hand_.SetActive(false);
				isDrag_ = false;

				seIntervalTime_ += dt;

				//すべてのタッチが終了してたら
				if(InputSystem.FingerInput.isPressedGlobal() == false){
					// The press ends only when no finger is pressed anywhere, and the avatar then
					// cross-fades to the idle animation over 0.8 seconds.
					isTouch_ = false;

					if(avatar_ == null){
						return;
					}

					avatar_.AvatarBuilder?.AvatarProvider?.playAnimationCrossFade(avaterSetting_.notDragAnimId,0.8f);
					// With the counter at 0, the next drag plays the SE at once.
					seIntervalTime_ = 0.0f;
				}
			}
			else{
				//背景アニメ開始
				frameIO_.setVisible(true);

				//ケージが０以上だったら	
				if (gaugeValue_ > minValue_)
				{
					//ゲージ減少
					gaugeValue_ -= param_.subValue * dt;

					//最小値より減ったら
					if (gaugeValue_ < minValue_)
					{
						// Draining runs only after the press has ended, at subValue per second.
						// Example: 0.3 minus 0.5 would give -0.2 and is clamped up to minValue_.
						gaugeValue_ = minValue_;
					}

					gauge_.setValue(gaugeValue_ / param_.gaugeMax);
				}
			}
        }


        protected override void bind(ref FunctionUtil.FunctionBinder binder)
        {
            base.bind(ref binder);

			// Each entry exposes a method to scenario scripts under BinderPrefix, such as
			// nadenade_setup; that entry is the four-argument overload, not the engine override.
			binder.bindSA(BinderPrefix + "setup", setup);
			binder.bindSA(BinderPrefix + "setParam",setParam);
			binder.bind(BinderPrefix + "debugMode",debugMode);
			binder.bindSA(BinderPrefix + "setupCollider",setupCollider);
			binder.bindSA(BinderPrefix + "setBtnPos",setBtnPos);
			binder.bind(BinderPrefix + "reset", reset);
			binder.bind(BinderPrefix + "open", open);
			binder.bind(BinderPrefix + "close", close);
			binder.bindSAE(BinderPrefix + "play", play);
			binder.bindSA(BinderPrefix + "result", result);
        }


		/// <summary>
		/// 初期設定
		/// </summary>
		/// <param name="handle"></param>
		/// <param name="dragAnimId"></param>
		/// <param name="endAnimId"></param>
		/// <param name="notDragAnimId"></param>
		private void setup(ScrArg handle, ScrArg dragAnimId, ScrArg endAnimId, ScrArg notDragAnimId)
		{
			//主人公のモデル設定
			avaterSetting_.handle = handle.Str;
			//ドラック中のアニメ再生
			avaterSetting_.dragAnimId = dragAnimId.Str;
			//再生終了時のアニメ再生
			avaterSetting_.endAnimId = endAnimId.Str;
			//まったくドラックしてないとき
			avaterSetting_.notDragAnimId = notDragAnimId.Str;

			//主人公のモデルデータ取得
			avatar_ = player_.getLinkedAvatarModels(Util.convArgtoHash(handle));

			//手を非表示
			hand_.SetActive(false);
			//キャンパス取得
			canvas_ = GetComponentInParent<Canvas>();

			//手の画像の高さ取得
			handImgHeight_ = hand_.GetComponent<RectTransform>().sizeDelta.y;

			// avatar_, canvas_ and handImgHeight_ are set only here, so this command must run
			// before play. avatar_ may be null, and each animation call checks for that.
			gauge_.setup();
		}



		/// <summary>
		/// パラメーター設定
		/// </summary>
		/// <param name="distance"></param>
		/// <param name="add"></param>
		/// <param name="sub"></param>
		/// <param name="max"></param>
		/// <param name="time"></param>
		private void setParam(ScrArg distance, ScrArg add, ScrArg sub, ScrArg max, ScrArg time)
		{
			// All five values stay 0 until this runs; visibleTime is the delay before close fades
			// the gauge out.
			param_.dragDistance = distance.F;
			param_.addValue = add.F;
			param_.subValue = sub.F;
			param_.gaugeMax = max.F;
			param_.visibleTime = time.F;
		}


		/// <summary>
		/// デバッグ用の当たり判定表示
		/// </summary>
		private void debugMode(){
			
				// Adds a child image stretched over col_ and tinted yellow at about half opacity,
				// which makes the hit area visible; each call adds another layer.
				var col = new GameObject();
				col.transform.SetParent(col_.transform,false);
				var rect = col.AddComponent<RectTransform>();
				//サイズ変更
				rect.anchorMin = Vector2.zero;
				rect.anchorMax = Vector2.one;
				rect.offsetMin = Vector2.zero;
				rect.offsetMax = Vector2.zero;
				rect.pivot = new Vector2(0.5f,0.5f);

				rect.rotation = Quaternion.identity;
				rect.localScale = Vector3.one;

				col.AddComponent<UIImageEx>();
				var img = col.GetComponent<UIImageEx>();
				img.color = new Color(1f,1f,0f,128f/255f);
			
		}
		
		/// <summary>
		/// ナデナデの判定のボタン座標調整
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		private void setupCollider(ScrArg x, ScrArg y, ScrArg width, ScrArg height){
			// Position and size come straight from the script floats and are in col_'s anchor
			// space.
			col_.GetComponent<RectTransform>().anchoredPosition = new Vector2(x.F,y.F);
			col_.GetComponent<RectTransform>().sizeDelta = new Vector2(width.F,height.F);
		}

		/// <summary>
		/// 中央に寄せるボタン
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="posX"></param>
		/// <param name="posY"></param>
		/// <param name="offsetX"></param>
		/// <param name="offsetY"></param>
		private void setBtnPos(ScrArg obj, ScrArg posX, ScrArg posY, ScrArg offsetX, ScrArg offsetY){
			// Moves the named framing node and makes that position plus the offset its slide
			// target; only the first node with that name changes.
			frameIO_.setPos(obj.Str, new Vector2(posX.F,posY.F), new Vector2(offsetX.F,offsetY.F));
		}


		/// <summary>
		/// リセット
		/// </summary>
		private void reset()
		{
		}


		/// <summary>
		/// アニメ開始時の処理
		/// </summary>
		private void open()
		{
			setEnableInput(true);
			// Shows the guide prompt; dragAction hides it again on the first real drag.
			guideAnim_.SetBool(animGuideShowH_g, true);
		}


		/// <summary>
		/// アニメ終了時の処理
		/// </summary>
		private void close()
		{
			setEnableInput(false);
			guideAnim_.SetBool(animGuideShowH_g, false);
			// Stopping FrameIO updates and snapping the nodes back leaves them at rest for the
			// next play; the gauge fades after visibleTime seconds.
			isFrame_ = false;
			frameIO_.reset();
			gauge_.close(param_.visibleTime);
		}



		/// <summary>
		/// プレイ
		/// </summary>
		/// <returns>The play.</returns>
		private IEnumerator play()
		{
			col_.SetActive(true);
			// Each play starts from minValue_, discarding any earlier fill.
			gaugeValue_ = minValue_;
			gauge_.setActive(true);

			isPlay_ = true;
			// These two flags start update's per-frame logic, and the framing nodes animate from
			// here until close.
			isFrame_ = true;

			//ナデナデが終了するまで
			while (isPlay_)
			{
				// Waits frame by frame until update sees a full gauge and clears isPlay_.
				yield return null;
			}

			//アニメ終了
			if(avatar_ != null){
				avatar_.AvatarBuilder?.AvatarProvider?.playAnimationCrossFade(avaterSetting_.endAnimId,0.4f);
			}
			
			hand_.SetActive(false);
			isPlay_ = false;
			col_.SetActive(false);
		}



		/// <summary>
		/// 戻り値
		/// </summary>
		/// <returns>The result.</returns>
		private ScrArg result()
		{
			// Returns 0 in every case, since play only ends on a full gauge.
			return ScrArg.ret(0);
		}


		/// <summary>
		/// Pairs a hidden collider graphic with a checker whose IsPointerInside feeds update's
		/// touch test.
		/// </summary>
		[System.Serializable]
		private class NadenadeCollider
		{
			public UIGraphicHiddenCollider col;							//当たり判定
			public UIGraphicPointerInsideChecker insideChecker;			//ボタン上にポインタが入っているか
		}

		/// <summary>
        /// 画面演出のノード用構造体
        /// </summary>
        [System.Serializable]
		private class FrameIOParam
		{
            public string nodeName;                 //operationノードの名前
			public Vector2 offset = Vector2.zero;           //移動する座標の分
		}

        /// <summary>
        /// キャラクター設定
        /// </summary>
		private class AvaterSetting
		{
            public string handle;           //ハンドル名
            public string dragAnimId;       //ドラッグ中のアニメID
            public string notDragAnimId;    //ドラッグしてないアニメID
            public string endAnimId;        //終了時のアニメID
		}

        /// <summary>
        /// あたり判定用構造体
        /// </summary>
        private class ColliderParam
        {
            public Vector2 pos = Vector2.zero;        //あたり判定の座標
            public Vector2 size = Vector2.zero;       //あたり判定のサイズ
        }


        /// <summary>
        /// ナデナデパラメーター
        /// </summary>
        private class NadeNadeParam
        {
            /// <summary>
            /// Screen-space distance between srcPos and dstPos that a drag must exceed before the
            /// gauge fills.
            /// </summary>
            public float dragDistance;
            /// <summary>
            /// Gauge gain per second while dragging.
            /// </summary>
            public float addValue;
            /// <summary>
            /// Gauge loss per second after the press ends.
            /// </summary>
            public float subValue;
            /// <summary>
            /// Fill level at which play ends; setValue receives gaugeValue_ divided by it.
            /// </summary>
            public float gaugeMax;
            public float visibleTime;        //画面演出表示時間
        }






        /// <summary>
        /// Frame in out.
        /// </summary>
        private class FrameIO
		{
			private RectTransform[] target_;
			private Vector2[] srcPos_;
			private Vector2[] dstPos_;
			private float rate_;

			/// <summary>
			/// Works as the slide duration in seconds: time_ is clamped to [0, SPEED] and divided
			/// by it.
			/// </summary>
			private const float SPEED = 0.5f;			//移動速度

			private float time_;
			private bool visible_;


			/// <summary>
			/// 初期設定
			/// </summary>
			/// <param name="target">Target.</param>
			/// <param name="offset">Offset.</param>
			public FrameIO(GameObject[] target, Vector2[] offset){
				target_ = new RectTransform[target.Length];
				srcPos_ = new Vector2[target.Length];
				dstPos_ = new Vector2[target.Length];

				for(int i = 0; i < target.Length; i++){
					// A missing node leaves a null target with a zero rest position; update and
					// reset skip null targets.
					target_[i] = target[i]?.GetComponent<RectTransform>();
					srcPos_[i] = target_[i]?.anchoredPosition ?? Vector3.zero;
					// dstPos_ is where the node sits when hidden; offset is indexed in step with
					// target, so both arrays need the same length.
					dstPos_[i] = srcPos_[i] + offset[i];
				}

				time_ = 0.0f;
				rate_ = 0.0f;
				visible_ = true;
			}


			/// <summary>
			/// フレームのポジション調整
			/// </summary>
			/// <param name="objName"></param>
			/// <param name="pos"></param>
			/// <param name="offset"></param>
			public void setPos(string objName, Vector2 pos, Vector2 offset){
				for(int i = 0; i < target_.Length; i ++){
					if(target_[i].gameObject.name == objName){
						target_[i].anchoredPosition = pos;
						srcPos_[i] = target_[i]?.anchoredPosition ?? Vector3.zero;
						dstPos_[i] = srcPos_[i] + offset;
						break;
					}
				}
			}



			/// <summary>
			/// リセット
			/// </summary>
			public void reset()
			{
				for(int i = 0; i < target_.Length; i++){
					if(null == target_[i]){continue;}
					target_[i].anchoredPosition = srcPos_[i];
				}

				time_ = 0.0f;
				rate_ = 0.0f;
				visible_ = true;
			}


			/// <summary>
			/// アップデート
			/// </summary>
			/// <param name="dt"></param>
			public void update(float dt)
			{
				// Visible winds time_ back toward 0 (rest position), hidden winds it toward SPEED
				// (offset position). Example: hidden at dt 0.1 for three frames gives time_ 0.3
				// and rate_ 0.6 for easeOutCubic.
				if(visible_){
					//アニメ時間を減らす
					time_ -= dt;
				}
				else{
					//アニメ時間を増やす
					time_ += dt;
				}

				//アニメ時間が超えたら
				time_ = Mathf.Clamp(time_,0.0f,SPEED);

				//移動速度の設定
				rate_ = time_ / (SPEED);

				for(int i = 0; i < target_.Length; i++){
					if(null == target_[i]){continue;}

					target_[i].anchoredPosition = new Vector2(
						PMath.NTweener.easeOutCubic(srcPos_[i].x, dstPos_[i].x,rate_),
						 PMath.NTweener.easeOutCubic(srcPos_[i].y, dstPos_[i].y, rate_)
					);
				}
			}


			/// <summary>
			/// ビジブル
			/// </summary>
			/// <param name="visible"></param>
			public void setVisible(bool visible){
				// Only sets the direction; movement happens in update while the owner's isFrame_
				// is set.
				visible_ = visible;
			}
		}
	}
}
