/*
 * Defines the serialized action orders and action assets, the order in which orders are played
 * back, and a typed decoding of each order's string parameters. UnitActionData keeps its orders
 * unsorted, and getSortedOrders lets SortItem arrange them by round, then time, then original
 * index. UnitActionOrderParamCache parses the parameters for one order a single time, taking the
 * defaults from UnitActionOrderParamTable. It stores the results in arrays that hold one slot per
 * key within the key's numbered band, and its getters read those slots. The array sizes are
 * counted once and shared by every instance through static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PMath;

public static class UnitActionInterpolateTypeHelper
{
	/// <summary>
	/// Only the Ease* types are listed, so Speed and Coeff have no entry here.
	/// </summary>
	public static readonly Dictionary<int,Func<float,float>> easingFuncDict_g = new Dictionary<int,Func<float,float>>
		{
			{(int)UnitActionInterpolateType.EaseInSin,		EasingFuncs.easeInSin_g},
			{(int)UnitActionInterpolateType.EaseOutSin,		EasingFuncs.easeOutSin_g},
			{(int)UnitActionInterpolateType.EaseInOutSin,	EasingFuncs.easeInOutSin_g},

			{(int)UnitActionInterpolateType.EaseInQuad,	  	EasingFuncs.easeInQuad_g},
			{(int)UnitActionInterpolateType.EaseOutQuad,	EasingFuncs.easeOutQuad_g},
			{(int)UnitActionInterpolateType.EaseInOutQuad,	EasingFuncs.easeInOutQuad_g},

			{(int)UnitActionInterpolateType.EaseInExpo,	  	EasingFuncs.easeInExpo_g},
			{(int)UnitActionInterpolateType.EaseOutExpo,	EasingFuncs.easeOutExpo_g},
			{(int)UnitActionInterpolateType.EaseInOutExpo,	EasingFuncs.easeInOutExpo_g},

			{(int)UnitActionInterpolateType.EaseInElastic,	  EasingFuncs.easeInElastic_g},
			{(int)UnitActionInterpolateType.EaseOutElastic,	  EasingFuncs.easeOutElastic_g},
			{(int)UnitActionInterpolateType.EaseInOutElastic, EasingFuncs.easeInOutElastic_g},
			
			{(int)UnitActionInterpolateType.EaseInBack,	  	EasingFuncs.easeInBack_g},
			{(int)UnitActionInterpolateType.EaseOutBack,	EasingFuncs.easeOutBack_g},
			{(int)UnitActionInterpolateType.EaseInOutBack,	EasingFuncs.easeInOutBack_g},
		};


	/// <summary>
	/// Every type other than Speed and Coeff counts as interpolated, including any that are later
	/// added to the enum.
	/// </summary>
	public static bool isLerp( this UnitActionInterpolateType self )
	{
		switch ( self )
		{
		case UnitActionInterpolateType.Speed: return false;
		case UnitActionInterpolateType.Coeff: return false;
		default: return true;
		}
	}

}

/// <summary>
/// invoke and type are stored as enum names in strings and are parsed each time their properties
/// are read.
/// </summary>
[Serializable]
public sealed class UnitActionOrder
{
	[SerializeField]
	private bool enabled;
	[SerializeField]
	private bool checkRepeat_;
	[SerializeField]
	private string invoke;	// UnitActionInvokeType
	[SerializeField]
	private float invokeCheckDuration_;
	[SerializeField]
	private float invokeTime_;
	[SerializeField]
	private float[] invokeParams_;
	[SerializeField]
	private float actionTime;
	[SerializeField]
	private string type;	// TYPE
	[SerializeField]
	public bool isImportant;
	[SerializeField]
	private UnitActionOrderParamPair[] orderParams_;


	/// <summary>
	/// Copying makes new arrays and new parameter pairs, so changing the copy leaves src alone.
	/// src.invokeParams_ and src.orderParams_ must be non-null, because .Length is read on both. A
	/// non-null _invokeTime replaces the copied invoke time. A null src leaves every field at its
	/// default, with the arrays null.
	/// </summary>
	public UnitActionOrder( UnitActionOrder src=null, float? _invokeTime=null )
	{
		if ( src != null )
		{
			this.enabled = src.enabled;
			this.checkRepeat_ = src.checkRepeat_;
			this.invoke = src.invoke;
			this.invokeCheckDuration_ = src.invokeCheckDuration_;
			this.invokeTime_ = src.invokeTime_;
			if ( _invokeTime != null ) this.invokeTime_ = (float)_invokeTime;
			this.actionTime = src.actionTime;
			this.invokeParams_ = new float[src.invokeParams_.Length];
			src.invokeParams_.CopyTo( this.invokeParams_, 0 );
			this.type = src.type;
			this.isImportant = src.isImportant;
			this.orderParams_ = new UnitActionOrderParamPair[src.orderParams_.Length];
			for ( var i=0; i<src.orderParams_.Length; ++i )
			{
				this.orderParams_[i] = new UnitActionOrderParamPair
					{
						key = src.orderParams_[i].key,
						value = src.orderParams_[i].value
					};
			}
		}
	}


	public bool Enabled				{ get { return this.enabled; } }
	public bool CheckRepeat			{ get { return this.checkRepeat_; } }
	/// <summary>
	/// An empty name is written back to the field as Time. An unparsable name returns Time but
	/// keeps the bad string.
	/// </summary>
	public UnitActionInvokeType Invoke	{ get {
			if ( string.IsNullOrEmpty( this.invoke ) ) this.invoke = UnitActionInvokeType.Time.ToString();
			UnitActionInvokeType val;
			if ( EnumHelper<UnitActionInvokeType>.tryParse( this.invoke, out val ) ) return val;
			return UnitActionInvokeType.Time;
		} }
	/// <summary>
	/// -1 marks an unlimited duration, which is read as float.MaxValue.
	/// </summary>
	public float InvokeCheckDuration	{ get { return this.invokeCheckDuration_ != (-1f) ? this.invokeCheckDuration_ : float.MaxValue; } }
	public float invokeTime				{ get { return this.invokeTime_; } }
	public float[] InvokeParams			{ get { return this.invokeParams_; } }
	public float ActionTime				{ get { return this.actionTime; } }
	/// <summary>
	/// An unparsable name is replaced in the field with Undef, so later reads parse a valid name.
	/// </summary>
	public UnitActionType Type			{ get {
			UnitActionType val;
			if ( EnumHelper<UnitActionType>.tryParse( this.type, out val ) ) return val;
			this.type = (val=UnitActionType.Undef).ToString();
			return val;
		} }


	/// <summary>
	/// The scan is linear and the first match wins when a key appears twice. A null array or a
	/// missing key gives -1.
	/// </summary>
	public int getOrderParamIndex( UnitActionOrderParamKey orderParam )
	{
		if ( this.orderParams_ != null )
		{
			for ( var i=0; i<this.orderParams_.Length; ++i ) if ( this.orderParams_[i].key == orderParam ) return i;
		}
		return -1;
	}
	/// <summary>
	/// This uses the same first-match rule as getOrderParamIndex. The null it returns for a missing
	/// key becomes the parse input that the param cache passes on with a table default.
	/// </summary>
	public string getOrderParamValue( UnitActionOrderParamKey orderParam )
	{
		if ( this.orderParams_ != null )
		{
			for ( var i=0; i<this.orderParams_.Length; ++i ) if ( this.orderParams_[i].key == orderParam ) return this.orderParams_[i].value;
		}
		return null;
	}

	//--------------------------------------
	public static UnitActionOrder create(
			bool enabled=true,
			bool checkRepeat=false,
			string invoke="",
			float invokeCheckDuration=0f,
			float invokeTime=0f,
			float[] invokeParams=null,
			float actionTime=0f,
			string type="",
			bool isImportant=false,
			UnitActionOrderParamPair[] orderParams=null )
	{
		// The parameterless path leaves every field at its default, and the initializer then sets
		// the private fields directly, which is allowed because this code is inside the class. An
		// empty invoke string reads as Time.
		return new UnitActionOrder()
		{
			enabled							= enabled,
			checkRepeat_						= checkRepeat,
			invoke							= invoke,
			invokeCheckDuration_				= invokeCheckDuration,
			invokeTime_						= invokeTime,
			invokeParams_						= invokeParams,
			actionTime						= actionTime,
			type							= type,
			isImportant						= isImportant,
			orderParams_						= orderParams,
		};
	}
}

/// <summary>
/// A ScriptableObject that holds one action's timing flags and its orders in their stored order.
/// </summary>
public sealed class UnitActionData : ScriptableObject
{
	[SerializeField]
	private float finishTime;
	[SerializeField]
	private float repeatTime;
	[SerializeField]
	private bool motionKeep_;
	[SerializeField]
	private bool useAbsoluteTime_;
	[SerializeField]
	private string comment;
	[SerializeField]
	private UnitActionOrder[] orders;


	public float FinishTime			{ get { return this.finishTime; } }
	public float RepeatTime			{ get { return this.repeatTime; } }
	public bool motionKeep			{ get { return this.motionKeep_; } }
	public bool useAbsoluteTime		{ get { return this.useAbsoluteTime_; } }
	public string Comment			{ get { return this.comment; } }


	/// <summary>
	/// error=true makes any use of this property a compile error, so readers have to go through
	/// getSortedOrders.
	/// </summary>
	[Obsolete( "use getSrotedOrders", true )]
	public UnitActionOrder[] Orders	{ get { return this.orders; } }	// 並びは保証されていないみたいです。


	/// <summary>
	/// ScriptableObject instances must come from CreateInstance, not new. The orders array is kept
	/// by reference, not copied.
	/// </summary>
	public static UnitActionData create(
			float finishTime=0f,
			float repeatTime=0f,
			bool motionKeep=false,
			bool useAbsoluteTime=false,
			string comment="",
			UnitActionOrder[] orders=null )
	{
		var data = ScriptableObject.CreateInstance<UnitActionData>();
		data.finishTime = finishTime;
		data.repeatTime = repeatTime;
		data.motionKeep_ = motionKeep;
		data.useAbsoluteTime_ = useAbsoluteTime;
		data.comment = comment;
		data.orders = orders;
		return data;
	}


	/// <summary>
	/// The caller's list is cleared and then filled. The SortItem list is scratch space held only
	/// for the using block. orders must be non-null.
	/// </summary>
	public void getSortedOrders( List<UnitActionOrder> list )
	{
		using ( var lstCon = Container.TemporaryListPool.alloc<SortItem>() )
		{
			var sortItemList = lstCon.List;
			SortItem.getSortedOrders( this.orders, sortItemList, list );
		}
	}


	//--------------------------------------
	public struct SortItem
	{
		/// <summary>
		/// True for a RoundIsolation order, which marks the boundary between rounds.
		/// </summary>
		private bool hasRound;
		/// <summary>
		/// The number of RoundIsolation orders that come before this one in the stored array.
		/// </summary>
		public int roundIndex;
		public float time;
		public int oldIndex;

		public UnitActionOrder order;


		/// <summary>
		/// For the orders [A t=2, R, B t=1], where R is RoundIsolation, the round indexes are A=0,
		/// R=0 and B=1.
		/// </summary>
		public static void getSortedOrders( UnitActionOrder[] orders, List<SortItem> sortItemList, List<UnitActionOrder> list )
		{
			list.Clear();

			int v_n = 0;

			for ( int i=0; i<orders.Length; ++i )
			{
				var o = orders[i];
				var se = new SortItem { hasRound=(o.Type==UnitActionType.RoundIsolation), roundIndex=v_n, time=o.invokeTime, oldIndex=i, order=o };
				sortItemList.Add( se );

				// The increment happens after the item is built, so the separator shares the round
				// index of the orders before it.
				if ( se.hasRound ) ++v_n;
			}

			sortItemList.Sort( sortFunc_g );

			for ( int i=0; i<sortItemList.Count; ++i )
			{
				var se = sortItemList[i];
				list.Add( se.order );
				se.order = null;
			}
		}
		/// <summary>
		/// Two plain orders compare by round, then by time, then by original index. If either one
		/// is a separator, only the original index counts. For [A t=2, R, B t=1], A stays before B
		/// even though B's time is earlier. The oldIndex tie-break gives a fixed order, because
		/// List.Sort is not stable.
		/// </summary>
		public static Comparison<SortItem> sortFunc_g = ( _a, _b ) =>
		{
			int v_n;

			// 周が同じ場合、時間で判定する
			if ( ! _a.hasRound && ! _b.hasRound )
			{
				v_n = _a.roundIndex.CompareTo( _b.roundIndex );
				if ( v_n != 0 ) return v_n;

				v_n = _a.time.CompareTo( _b.time );
				if ( v_n != 0 ) return v_n;
			}

			// 順番に一致
			v_n = _a.oldIndex.CompareTo( _b.oldIndex );
			return v_n;
		};
	}
}

public sealed class UnitActionOrderParamCache
{ 
	/// <summary>
	/// attribute2nd picks the suffix that convertEffectIfNeeded adds to effect names.
	/// </summary>
	public class Info
	{
		public int attribute2nd;
	}

	//--------------------------------------
	private UnitActionOrder order_;
	private UnitActionType  type_ = UnitActionType.TargetAuto;
	private UnitActionInvokeType invoke_;

	private bool[]				boolCaches_;
	private string[]			stringCaches_;
	private int[]				intCaches_;
	private int[]				enumCaches_;
	private float[]				floatCaches_;
	private Vector3[]			vector3Caches_;
	private AnimationCurve[]	animationCurveCaches_;
	private Color32[]			colorCaches_;
	private Gradient[]			gradientCaches_;
	/// <summary>
	/// Shared by all instances. It is set on the first construction that finds an ActionInfo, and
	/// every array size after that comes from the static counts.
	/// </summary>
	private	static bool calcedCacheSize_g = false;
	private static		int					boolCount_g			= 0;
	private static		int					intCount_g			= 0;
	private static		int					enumCount_g			= 0;
	private static		int					floatCount_g		= 0;
	private static		int					stringCount_g		= 0;
	private static		int					vector3count_g		= 0;
	private static		int					animationCurveCount_g	= 0;
	private static		int					colorCount_g		= 0;
	private static		int					gradientCount_g		= 0;

	//--------------------------------------
	public UnitActionOrderParamCache( UnitActionOrder order, Info info=null )
	{
		// Type and Invoke are resolved here, so they stay readable after clearCaches.
		this.order_ = order;
		this.type_ = this.order_.Type;
		this.invoke_ = this.order_.Invoke;

		UnitActionOrderParamTable.ActionInfo actionInfo;
		if ( ! UnitActionOrderParamTable.actionInfos_g.TryGetValue( (int)type_, out actionInfo ) )
		{
			// Without table info the arrays stay null, so no getter may be called on this
			// instance.
			return;
		}



		// キーの数を数える
		if ( calcedCacheSize_g == false )
		{
			calcedCacheSize_g = true;

			// Each marker resets the counter to zero, and the ++ then counts the marker itself. A
			// band's count therefore runs from its marker up to the next marker, marker included.
			// For example, Bool followed by two bool keys and then Int gives boolCount_g=3, with
			// slots 0..2. Gradient gets the marker plus everything after it.
			int loopTimes = 1;
			foreach ( UnitActionOrderParamKey key in EnumHelper<UnitActionOrderParamKey>.Values )
			{
				switch ( key )
				{
				case UnitActionOrderParamKey.Bool :							loopTimes = 0;	break;
				case UnitActionOrderParamKey.Int :							boolCount_g = loopTimes; loopTimes = 0;	break;
				case UnitActionOrderParamKey.Enum :							intCount_g = loopTimes; loopTimes = 0;	break;
				case UnitActionOrderParamKey.Float :						enumCount_g = loopTimes; loopTimes = 0;	break;
				case UnitActionOrderParamKey.String :						floatCount_g = loopTimes; loopTimes = 0;	break;
				case UnitActionOrderParamKey.Vector3 :						stringCount_g = loopTimes; loopTimes = 0;	break;
				case UnitActionOrderParamKey.AnimationCurve :				vector3count_g = loopTimes; loopTimes = 0;	break;
				case UnitActionOrderParamKey.Color :						animationCurveCount_g = loopTimes; loopTimes = 0;	break;
				case UnitActionOrderParamKey.Gradient :						colorCount_g = loopTimes; loopTimes = 0;	break;
				}
				++loopTimes;
			}
			gradientCount_g = loopTimes;
		}

		// Every instance allocates the full size of each band, however many keys its action type
		// uses.
		boolCaches_		= new bool					[boolCount_g];
		intCaches_		= new int					[intCount_g];
		enumCaches_		= new int					[enumCount_g];
		floatCaches_	= new float					[floatCount_g];
		stringCaches_	= new string				[stringCount_g];
		vector3Caches_	= new Vector3				[vector3count_g];
		animationCurveCaches_
						= new AnimationCurve		[animationCurveCount_g];
		colorCaches_	= new Color32				[colorCount_g];
		gradientCaches_	= new Gradient				[gradientCount_g];



		if ( actionInfo.values != null )
		{
			foreach ( var valInfo in actionInfo.values )
			{
				var idx=0;

				// The bands are checked from the highest down, so each key lands in the first band
				// whose floor it is above; key 305, for example, goes to float slot 5. These fixed
				// hundreds offsets fill the same slots the getters read through toXKey only if the
				// band markers sit at 0, 100 and so on up to 800.
				if ( (int)valInfo.key > 800 )
				{
					idx = (int)valInfo.key - 800;
					// The order's own string is parsed with the table's init string, itself
					// parsed, passed as the fallback.
					gradientCaches_[idx] = UnitActionUtility.parseStringToGradient( order_.getOrderParamValue( valInfo.key ), UnitActionUtility.parseStringToGradient( valInfo.init ) );
				}
				else if ( (int)valInfo.key > 700 )
				{
					idx = (int)valInfo.key - 700;
					colorCaches_[idx] = (Color32)UnitActionUtility.parseStringToColor( order_.getOrderParamValue( valInfo.key ), UnitActionUtility.parseStringToColor( valInfo.init ) );
				}
				else if ( (int)valInfo.key > 600 )
				{
					idx = (int)valInfo.key - 600;
					animationCurveCaches_[idx] = UnitActionUtility.parseStringToAnimationCurve( order_.getOrderParamValue( valInfo.key ), UnitActionUtility.parseStringToAnimationCurve( valInfo.init ) );
				}
				else if ( (int)valInfo.key > 500 )
				{
					idx = (int)valInfo.key - 500;
					vector3Caches_[idx] = UnitActionUtility.ParseStringToVector3( order_.getOrderParamValue( valInfo.key ), UnitActionUtility.ParseStringToVector3( valInfo.init ) );
				}
				else if ( (int)valInfo.key > 400 )
				{
					idx = (int)valInfo.key - 400;
					// String parameters are kept mostly as written, but three keys trigger a
					// preload or are adjusted before they are stored.
					var param = order_.getOrderParamValue( valInfo.key );
					switch ( valInfo.key )
					{
					case UnitActionOrderParamKey.ActionName :
					case UnitActionOrderParamKey.LeaveActionName:
						cacheActionIfNeeded( order_, info, param );
						break;

					case UnitActionOrderParamKey.EffectName :
						param = convertEffectIfNeeded( order_, info, param );
						cacheEffectIfNeeded( order_, info, param );
						break;

					case UnitActionOrderParamKey.LockonInterestName :
						param = sanytizeLockonInterestName( order_, info, param );
						break;
					}
					stringCaches_[idx] = param;
				}
				else if ( (int)valInfo.key > 300 )
				{
					idx = (int)valInfo.key - 300;
					// valInfo.init has to be a parseable number string, or float.Parse throws. It
					// is parsed with the current culture.
					floatCaches_[idx] = UnitActionUtility.parseStringToFloat( order_.getOrderParamValue( valInfo.key ), float.Parse( valInfo.init ) );
				}
				else if ( (int)valInfo.key > 200 )
				{
					idx = (int)valInfo.key - 200;
					// Enums are stored as ints and converted through the type name taken from the
					// table.
					enumCaches_[idx] = UnitActionUtility.enumStringToInt( valInfo.type, order_.getOrderParamValue( valInfo.key ), valInfo.init );
				}
				else if ( (int)valInfo.key > 100 )
				{
					idx = (int)valInfo.key - 100;
					intCaches_[idx] = UnitActionUtility.parseStringToInt( order_.getOrderParamValue( valInfo.key ), int.Parse( valInfo.init ) );
				}
				else if ( (int)valInfo.key > 0 )
				{
					idx = (int)valInfo.key;
					boolCaches_[idx] = UnitActionUtility.parseStringToBool( order_.getOrderParamValue( valInfo.key ), bool.Parse( valInfo.init ) );
				}
			}
		}
	}


	private static void cacheActionIfNeeded( UnitActionOrder order, Info info, string stringCache )
	{
		// An empty name skips the lookup. The returned action is ignored, so only the lookup call
		// itself matters.
		if ( string.IsNullOrEmpty( stringCache ) ) return;

		// アクションポーズの場合は、prefabのキャッシュが無いとアクションポインタの
		// 検索が出来ないため事前にprefab群をキャッシュしておく
		UnitManager.Instance.getUnitAction( stringCache, null );
	}


	private static string convertEffectIfNeeded( UnitActionOrder order, Info info, string stringCache )
	{
		// AttributeFlag is read from the raw order parameters and not from boolCaches_, so the
		// result does not depend on the order in which the table lists its keys.
		bool attributeFlag = UnitActionUtility.parseStringToBool( order.getOrderParamValue( UnitActionOrderParamKey.AttributeFlag ), false );
		if ( attributeFlag && info != null )
		{
			// With the flag on and info given, the suffix chosen by info.attribute2nd is appended
			// to the name before the effect is preloaded and stored.
			stringCache = stringCache + Common.Attribute.get2ndExtensions(info.attribute2nd);
		}
		return stringCache;
	}


	private static void cacheEffectIfNeeded( UnitActionOrder order, Info info, string stringCache )
	{
		if ( string.IsNullOrEmpty( stringCache ) ) return;

		// Only these four order types preload an effect. For any other type the name is still
		// stored, but nothing is loaded.
		switch ( order.Type )
		{
		case UnitActionType.Effect :
		case UnitActionType.EffectRepeat :
		case UnitActionType.EffectWeaken :
		case UnitActionType.Appepar:
			// キャッシュしておく
			EffectManager.Instance.getEnemyEffect( stringCache );
			break;
		}
	}


	private static string sanytizeLockonInterestName( UnitActionOrder order, Info info, string stringCache )
	{
		// The interest is looked up by the CRC32.compute hash of the name, seeded with
		// uint.MaxValue. An empty name is returned unchanged.
		if ( string.IsNullOrEmpty( stringCache ) ) return stringCache;

		// 指定した名前で関心が見つからない場合は削除する
		var interest = UnitManager.Instance.InterestService.find(CRC32.compute(stringCache, uint.MaxValue));
		if ( interest != null )
		{
			return stringCache;
		}
		// Readers of the cache then see an empty string rather than a name that cannot be
		// resolved.
		return string.Empty;
	}



	//--------------------------------------
	public UnitActionType Type { get { return type_; } }
	public UnitActionInvokeType Invoke { get { return invoke_; } }

	/// <summary>
	/// The int overloads index the arrays directly, so a slot beyond the band's count throws
	/// IndexOutOfRangeException, and so does any call after clearCaches.
	/// </summary>
	public bool getOrderParamAsBool( int key )
	{
		return this.boolCaches_[key];
	}
	/// <summary>
	/// The enum overloads map a key to its slot through the toXKey helpers, which throw
	/// ArgumentException for a key from another band.
	/// </summary>
	public bool getOrderParamAsBool( UnitActionOrderParamKey key )
	{
		return this.getOrderParamAsBool( key.toBoolKey() );
	}

	public string getOrderParamAsString( int key )
	{
		return this.stringCaches_[key];
	}
	public string getOrderParamAsString( UnitActionOrderParamKey key )
	{
		return this.getOrderParamAsString( key.toStringKey() );
	}

	public int getOrderParamAsInt( int key )
	{
		return this.intCaches_[key];
	}
	public int getOrderParamAsInt( UnitActionOrderParamKey key )
	{
		return this.getOrderParamAsInt( key.toIntKey() );
	}

	public int getOrderParamAsEnum( int key )
	{
		return this.enumCaches_[key];
	}
	public int getOrderParamAsEnum( UnitActionOrderParamKey key )
	{
		return this.getOrderParamAsEnum( key.toEnumKey() );
	}

	public float getOrderParamAsFloat( int key )
	{
		return this.floatCaches_[key];
	}
	public float getOrderParamAsFloat( UnitActionOrderParamKey key )
	{
		return this.getOrderParamAsFloat( key.toFloatKey() );
	}

	public Vector3 getOrderParamAsVector3( int key )
	{
		return this.vector3Caches_[key];
	}
	public Vector3 getOrderParamAsVector3( UnitActionOrderParamKey key )
	{
		return this.getOrderParamAsVector3( key.toVector3Key() );
	}
	
	public AnimationCurve getOrderParamAsAnimationCurve( int key )
	{
		return this.animationCurveCaches_[key];
	}
	public AnimationCurve getOrderParamAsAnimationCurve( UnitActionOrderParamKey key )
	{
		return this.getOrderParamAsAnimationCurve( key.toAnimationCurveKey() );
	}

	/// <summary>
	/// Colors are kept as Color32 and turned back into Color on each read, which maps each byte
	/// from 0..255 onto 0..1.
	/// </summary>
	public Color getOrderParamAsColor( int key )
	{
		return (Color)(this.colorCaches_[key]);
	}
	public Color getOrderParamAsColor( UnitActionOrderParamKey key )
	{
		return this.getOrderParamAsColor( key.toColorKey() );
	}
	
	public Gradient getOrderParamAsGradient( int key )
	{
		return this.gradientCaches_[key];
	}
	public Gradient getOrderParamAsGradient( UnitActionOrderParamKey key )
	{
		return this.getOrderParamAsGradient( key.toGradientKey() );
	}

	/// <summary>
	/// Only the parsed values are dropped; Type and Invoke keep working. Every getOrderParamAs*
	/// call after this throws.
	/// </summary>
	public void clearCaches()
	{
		this.boolCaches_ = null;
		this.stringCaches_ = null;
		this.intCaches_ = null;
		this.enumCaches_ = null;
		this.floatCaches_ = null;
		this.vector3Caches_ = null;
		this.animationCurveCaches_ = null;
		this.colorCaches_ = null;
		this.gradientCaches_ = null;
	}
}

[Serializable]
public sealed class UnitActionOrderParamPair
{
	public UnitActionOrderParamKey key;
	public string value;
}

public static class UnitActionOrderParamKeyHelper
{
	/// <summary>
	/// The slot is the key's offset from its band marker: with Float as min, Float+3 gives 3. A key
	/// outside the band throws, and the message names the key.
	/// </summary>
	private static int toAnyKey( this UnitActionOrderParamKey key, UnitActionOrderParamKey min, UnitActionOrderParamKey max )
	{
		if ( ! ( (int)key ).isIn( (int)min, (int)max ) ) throw new System.ArgumentException( "key: "+key );
		return (int)key - (int)min;
	}
	private static bool isIn( this UnitActionOrderParamKey key, UnitActionOrderParamKey min, UnitActionOrderParamKey max )
	{
		return ( (int)key ).isIn( (int)min, (int)max );
	}

	public static bool isBoolKey( this UnitActionOrderParamKey key )			{ return key.isIn( UnitActionOrderParamKey.Bool,			UnitActionOrderParamKey.Int	); }
	public static bool isIntKey( this UnitActionOrderParamKey key )			{ return key.isIn( UnitActionOrderParamKey.Int,			UnitActionOrderParamKey.Enum	); }
	public static bool isEnumKey( this UnitActionOrderParamKey key )			{ return key.isIn( UnitActionOrderParamKey.Enum,			UnitActionOrderParamKey.Float	); }
	public static bool isFloatKey( this UnitActionOrderParamKey key )			{ return key.isIn( UnitActionOrderParamKey.Float,			UnitActionOrderParamKey.String	); }
	public static bool isStringKey( this UnitActionOrderParamKey key )		{ return key.isIn( UnitActionOrderParamKey.String,		UnitActionOrderParamKey.Vector3	); }
	public static bool isVector3Key( this UnitActionOrderParamKey key )		{ return key.isIn( UnitActionOrderParamKey.Vector3,		UnitActionOrderParamKey.AnimationCurve	); }
	public static bool isAnimationCurveKey( this UnitActionOrderParamKey key )	{ return key.isIn( UnitActionOrderParamKey.AnimationCurve,	UnitActionOrderParamKey.Color	); }
	public static bool isColorKey( this UnitActionOrderParamKey key )			{ return key.isIn( UnitActionOrderParamKey.Color,			UnitActionOrderParamKey.Gradient); }
	/// <summary>
	/// The gradient band is closed by the literal 900 rather than by a later enum member.
	/// </summary>
	public static bool isGradientKey( this UnitActionOrderParamKey key )		{ return key.isIn( UnitActionOrderParamKey.Gradient,		(UnitActionOrderParamKey)900	); }
	
	public static int toBoolKey( this UnitActionOrderParamKey key )			{ return key.toAnyKey( UnitActionOrderParamKey.Bool,				UnitActionOrderParamKey.Int); }
	public static int toIntKey( this UnitActionOrderParamKey key )				{ return key.toAnyKey( UnitActionOrderParamKey.Int,				UnitActionOrderParamKey.Enum); }						
	public static int toEnumKey( this UnitActionOrderParamKey key )				{ return key.toAnyKey( UnitActionOrderParamKey.Enum,				UnitActionOrderParamKey.Float); }						
	public static int toFloatKey( this UnitActionOrderParamKey key )			{ return key.toAnyKey( UnitActionOrderParamKey.Float,				UnitActionOrderParamKey.String); }						
	public static int toStringKey( this UnitActionOrderParamKey key )			{ return key.toAnyKey( UnitActionOrderParamKey.String,			UnitActionOrderParamKey.Vector3); }					
	public static int toVector3Key( this UnitActionOrderParamKey key )			{ return key.toAnyKey( UnitActionOrderParamKey.Vector3,			UnitActionOrderParamKey.AnimationCurve); }					
	public static int toAnimationCurveKey( this UnitActionOrderParamKey key )	{ return key.toAnyKey( UnitActionOrderParamKey.AnimationCurve,	UnitActionOrderParamKey.Color	); }	
	public static int toColorKey( this UnitActionOrderParamKey key )			{ return key.toAnyKey( UnitActionOrderParamKey.Color,				UnitActionOrderParamKey.Gradient); }						
	public static int toGradientKey( this UnitActionOrderParamKey key )			{ return key.toAnyKey( UnitActionOrderParamKey.Gradient,			(UnitActionOrderParamKey)900); }
}
