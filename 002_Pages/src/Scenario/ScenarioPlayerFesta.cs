/*
 * Plays a festa scenario script and exposes festa state to it. Callers set the script name with
 * setup, feed server data through the updateParams overloads and the level-up ids, and queue
 * events with requestEvent. They then call play, which queues FrameIn first and passes every
 * EventId value to the script as a named constant. Script functions bound in bind read the shared
 * FesPrm instance and take queued events one per getEvent call.
 */
using UnityEngine;
using Kite;
using PageCommon;
using FunctionUtil;
using Sound;
using System.Collections;
using System.Linq;

namespace Scenario {
	/// <summary>
	/// シナリオスクリプト再生プレイヤー.
	/// </summary>
	public class ScenarioPlayerFesta : ScenarioPlayer {
		/// <summary>フェスタのイベントID.</summary>
		public enum EventId {
			/// <summary>
			/// Values reach the script as ints, so None is 0 and ShowReward is 4; reordering
			/// members changes what scripts see.
			/// </summary>
			None = 0,	///< 空.
			FrameIn,	///< フレームイン.
			FrameOut,	///< フレームアウト.
			GetReward,	///< 報酬獲得.
			ShowReward,	///< 報酬表示.
		}

		/// <summary>フェスタ用再生パラメーター.</summary>
		private class FesPrm {
			/// <summary>フェスタID.</summary>
			public uint FesId { get; private set; }
			/// <summary>開催フェスタ情報.</summary>
			public WebApi.Decoder.CommonFestaType FesData { get; private set; }
			/// <summary>ユーザのフェスタ情報.</summary>
			public WebApi.Decoder.CommonUserFestaType UserFesData { get; private set; }
			/// <summary>開催フェスタシナリオ情報.</summary>
			public WebApi.Decoder.CommonFestaScenarioType[] FesScenarios { get; private set; }
			/// <summary>建設中商品.</summary>
			public WebApi.Decoder.CommonFestaProductType Product { get; private set; }
			/// <summary>開発済み施設.</summary>
			public System.Collections.Generic.IList<WebApi.Decoder.CommonFestaFacilityType> Facilities { get; private set; }
			/// <summary>レベルアップ商品ID.</summary>
			public string lvUpProductId;
			/// <summary>レベルアップ施設ID.</summary>
			public string lvUpFacilityId;

			/// <summary>コンストラクタ.</summary>
			public FesPrm() {
			}
			/// <summary>フェスタアップデート.</summary>
			/// <param name="fesId">フェス番号.</param>
			/// <param name="fesData">開催中のフェスタ情報.</param>
			/// <param name="userFesData">ユーザ情報.</param>
			/// <param name="fesScenarios">開催中のフェスタシナリオ情報.</param>
			public void updateParams(uint fesId, WebApi.Decoder.CommonFestaType fesData, WebApi.Decoder.CommonUserFestaType userFesData, WebApi.Decoder.CommonFestaScenarioType[] fesScenarios) {
				// Replaces all four values together; product and facility data are set separately
				// by the other overload.
				this.FesId = fesId;
				this.FesData = fesData;
				this.UserFesData = userFesData;
				this.FesScenarios = fesScenarios;
			}
			/// <summary>フェスタ情報アップデート.</summary>
			/// <param name="product">建設中商品.</param>
			/// <param name="facilities">開発済み施設.</param>
			public void updateParams(WebApi.Decoder.CommonFestaProductType product, System.Collections.Generic.IList<WebApi.Decoder.CommonFestaFacilityType> facilities) {
				// Either may be null; isBuildFesta reports true only when both are set.
				this.Product = product;
				this.Facilities = facilities;
			}
			/// <summary>建設物が有るかを問い合わせ.</summary>
			public bool isBuildFesta() {
				return null != this.Facilities && null != this.Product;
			}
			/// <summary>施設数を返す.</summary>
			public int facilityCount() {
				// A null facility list counts as 0.
				return this.Facilities?.Count ?? 0;
			}
			/// <summary>商品レベルを返す.</summary>
			public uint getProductLevel() {
				// The level comes from the product table by product id; with no product stored the
				// result is 0.
				return (null != this.Product)
						? Singleton<Festa_ProductTableAccessor>.Instance.getLevel(this.Product.ProductId)
						: 0U;
			}
			/// <summary>施設レベルを返す.</summary>
			/// <param name="facilityNumber">施設番号.</param>
			public uint getFacilityLevel(uint facilityNumber) {
				// Returns the level of the first stored facility whose table number equals
				// facilityNumber. It returns 0 when the list is null or nothing matches.
				if(null == this.Facilities) {
					return 0;
				}
				var tbl = Singleton<Festa_FacilityTableAccessor>.Instance;
				foreach(var fac in this.Facilities) {
					// Ids are converted with StrId.cnv before each table lookup.
					var facId = StrId.cnv(fac.FacilityId);
					if(facilityNumber == tbl.getFacilityNumber(facId)) {
						return tbl.getLevel(facId);
					}
				}
				return 0;
			}
			/// <summary>施設レベルを返す.</summary>
			/// <param name="facilityId">施設ID.</param>
			public uint getFacilityLevel(string facilityId) {
				// A null or empty id gives 0; otherwise the level is read straight from the table,
				// without checking the stored facility list.
				if(string.IsNullOrEmpty(facilityId)) {
					return 0;
				}
				var tbl = Singleton<Festa_FacilityTableAccessor>.Instance;
				return tbl.getLevel(facilityId);
			}
		}

		/// <summary>
		/// Returned as StageParent.
		/// </summary>
		[SerializeField]UnityEngine.Transform stageRoot_ = null;
		/// <summary>
		/// Set by setup before play; an empty name only raises a warning, and the request still
		/// goes out.
		/// </summary>
		private string scriptName_;
		private FesPrm fesParam_ = new FesPrm();
		/// <summary>
		/// Events wait here in first-in first-out order until the script fetches them with
		/// getEvent.
		/// </summary>
		private System.Collections.Generic.Queue<EventId> eventList_ = new System.Collections.Generic.Queue<EventId>();

		#region 外部用インターフェース.
		public void setup(string scriptName) {
			this.scriptName_ = scriptName;
		}
		public void play( ) {
			if(string.IsNullOrEmpty(this.scriptName_)) {
				Diagnostics.Error.warn(string.Empty);
			}
			this.requestEvent(EventId.FrameIn);//導入時に自動的にフレームインをする.
			// Each EventId becomes a constant named from the type name, an underscore and the
			// member name, e.g. EventId_GetReward with value 3.
			var constList = new System.Collections.Generic.Dictionary<string, Kite.BCInterpreterBuilder.ConstValue>();
			foreach(EventId eventId in System.Enum.GetValues(typeof(EventId))) {
				constList.Add(typeof(EventId).Name +"_"+eventId.ToString(), new Kite.BCInterpreterBuilder.ConstValue((int)eventId));
			}
			//リクエスト.
			this.request(
					this.scriptName_ //再生したいシナリオ
					,null
					,false //デバイス依存の文字の変更
					,false
					, true //テクスチャー管理権限をあげる
					,Game.TexManager //テクスチャークラスタ管理
					,string.Empty //フォーカス
					,null
					,gameObject //ステージエレメント生成先
					,null //システムエレメント生成先
					,constList
			);
		}
		public void requestEvent(EventId eventId) {
			// None is dropped because getEvent returns None to signal an empty queue.
			if(EventId.None != eventId) {
				this.eventList_.Enqueue(eventId);
			}
		}
		public void updateParams(uint fesId, WebApi.Decoder.CommonFestaType fesData, WebApi.Decoder.CommonUserFestaType userFesData, WebApi.Decoder.CommonFestaScenarioType[] fesScenarios) {
			this.fesParam_.updateParams(fesId, fesData, userFesData, fesScenarios);
		}
		public void updateParams(WebApi.Decoder.CommonFestaProductType product, System.Collections.Generic.IList<WebApi.Decoder.CommonFestaFacilityType> facilities) {
			this.fesParam_.updateParams(product, facilities);
		}
		public void updateLastFacilityLevelupId(string facilityId) {
			// Null is stored as an empty string.
			this.fesParam_.lvUpFacilityId = facilityId ?? string.Empty;
		}
		public void updateLastProductLevelupId(string productId) {
			this.fesParam_.lvUpProductId = productId ?? string.Empty;
		}
		#endregion	//外部用インターフェース.

		#region 派生.
		protected override AliceVoicePlayer.AssetType VoiceAssetType {
			get { return AliceVoicePlayer.AssetType.Home; }
		}
		protected override bool? AegisHeaderVisOverride {
			get { return null; }
		}
		protected override Transform StageParent {
			get { return this.stageRoot_; }
		}
		protected override void Start() {
			base.Start();
		}

		#region override Unrequired interface
		/// <summary>
		/// Runs the game's collection in place of the base resource unload.
		/// </summary>
		protected override void unloadResources() {
			Game.gcCollect();
		}
		protected override Common.LoadingEffect.Handle onLoadEffect() {
			return null;
		}	//ローディングエフェクトを切る.(この場合は使われていないフェスタだけの機能となっている.)
		protected override void OnDestroy() {
			base.OnDestroy();
		}
		#endregion	//override Unrequired interface

		#region 命令定義
		/// <summary>
		/// Adds the festa query functions to the base set; the Proxy10 forms take no script
		/// argument, and the Proxy11 forms take one.
		/// </summary>
		protected override void bind(ref FunctionUtil.FunctionBinder binder) {
			base.bind(ref binder);
			binder.bindSA("getEvent", new FunctionBinder.Proxy10.FType(this.getEvent));
			binder.bindSA("getFestaPoint", new FunctionBinder.Proxy10.FType(this.getFestaPoint));
			binder.bindSA("getFestaExchangedPoint", new FunctionBinder.Proxy10.FType(this.getFestaExchangedPoint));
			binder.bindSA("getScenarioStatus", new FunctionBinder.Proxy11.FType(this.getScenarioStatus));
			binder.bindSA("isBuildFesta", new FunctionBinder.Proxy10.FType(this.isBuildFesta));	//構成物が有るか？.
			binder.bindSA("getProductLevel", new FunctionBinder.Proxy10.FType(this.getProductLevel));	//商業施設レベル取得.
			binder.bindSA("getFacilityLevel", new FunctionBinder.Proxy11.FType(this.getFacilityLevel));
			binder.bindSA("getLvUpProductId", new FunctionBinder.Proxy10.FType(this.getLvUpProductId));
			binder.bindSA("getLvUpFacilityId", new FunctionBinder.Proxy10.FType(this.getLvUpFacilityId));
		}
		private ScrArg getEvent() {
			var eventId = EventId.None;
			// Takes one queued event per call; an empty queue returns None (0).
			if(0 < this.eventList_.Count) {
				eventId = this.eventList_.Dequeue();
			}
			return ScrArg.ret((int)eventId);
		}
		/// <summary>フェスタポイント取得.</summary>
		private ScrArg getFestaPoint() {
			//現地点の所持フェスタポイント.
			return ScrArg.ret(this.fesParam_.UserFesData.Point);
		}
		/// <summary>交換済みフェスタポイント.</summary>
		private ScrArg getFestaExchangedPoint() {
			// Reads UserFesData, so the user-data updateParams overload must have run first.
			return ScrArg.ret(this.fesParam_.UserFesData.ExchangedPoint);
		}
		/// <summary>シナリオステータス取得.</summary>
		private ScrArg getScenarioStatus(ScrArg argId) {
			// Returns the Status of the first scenario with a matching id; returns -1 when nothing
			// matches or no scenario list was given.
			var id = argId.Str;
			var sceInform = this.fesParam_.FesScenarios?.FirstOrDefault(
					(a) => a.ScenarioId == id
			);
			return ScrArg.ret(sceInform?.Status ?? -1);
		}
		/// <summary>フェスタ施設箱庭生成有無.</summary>
		private ScrArg isBuildFesta() {
			return ScrArg.ret(this.fesParam_.isBuildFesta());
		}
		/// <summary>商業施設レベル取得.</summary>
		private ScrArg getProductLevel() {
			return ScrArg.ret((long)this.fesParam_.getProductLevel());
		}
		/// <summary>施設レベル取得.</summary>
		private ScrArg getFacilityLevel(ScrArg argTarget) {
			// A string argument is treated as a facility id; any other argument is read as a
			// facility number, so 2 looks up the facility whose table number is 2.
			return (ScrArg.Type.TypeStr == argTarget.ArgType)
					? ScrArg.ret((long)this.fesParam_.getFacilityLevel(argTarget.Str))
					: ScrArg.ret((long)this.fesParam_.getFacilityLevel(argTarget.UI32));
		}
		private ScrArg getLvUpProductId() {
			// Null until updateLastProductLevelupId has been called.
			return ScrArg.ret(this.fesParam_.lvUpProductId);
		}
		private ScrArg getLvUpFacilityId() {
			return ScrArg.ret(this.fesParam_.lvUpFacilityId);
		}
		protected override void setLoadEffectEnabled(ScrArg enabled) {
			// Raises loader priority while the effect is on and sets it back to middle otherwise.
			IO.Loader.LoadingPriority = enabled.Bool
				? IO.Loader.LoadingPriorityType.High
				: IO.Loader.LoadingPriorityType.Midlle;
			// Any running effect handle is disposed first, so at most one is held.
			if(this.loadHdl_ != null) {
				this.loadHdl_.Dispose();
				this.loadHdl_ = null;
			}
			if(enabled.Bool) {
				this.loadHdl_ = Common.LoadingEffect.play(Common.LoadingEffect.Type.Loading);
			}
		}
		#endregion	//命令定義
		#endregion	//派生.
	}
}
