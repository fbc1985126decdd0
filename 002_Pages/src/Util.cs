/*
 * Static helpers used by battle code: fallback getters that replace an invalid value with a
 * default, Animator playback checks, screen orientation, particle spawning, layer changes and
 * hierarchy search, 2D vector math, and IMGUI debug layout. FPSCounter runs one process-wide
 * stream, which its static constructor starts. Each NodeCache instance owns its own
 * name-to-Transform cache, and later lookups reuse it. IncRect hands out layout slots one after
 * another, so each drawing call on it uses up the next slot. CountMonitor and Tables.Single track
 * or read counts for display.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System.Linq;

public static class Util
{
	// 文字列または、デフォルト値を返す
	public static string getStringOrDefault( string targetValue , string defaultValue )
	{
		// Null and empty both fall back, so getStringOrDefault("", "x") returns "x".
		return (string.IsNullOrEmpty(targetValue)==true)? defaultValue : targetValue;
	}
	
	// 符号なし整数または、デフォルト値を返す
	public static uint getUintOrDefault( uint targetValue , uint defaultValue , uint invalidValue=0 )
	{
		// Only an exact match with invalidValue (0 unless given) falls back: getUintOrDefault(0,
		// 5) returns 5, and getUintOrDefault(3, 5) returns 3.
		return (invalidValue==targetValue)? defaultValue : targetValue;
	}
	
	// 8ビット符号なし整数または、デフォルト値を返す
	public static byte getByteOrDefault( byte targetValue , byte defaultValue , byte invalidValue=0 )
	{
		return (invalidValue==targetValue)? defaultValue : targetValue;
	}
	
	// float または、デフォルト値を返す
	public static float getFloatOrDefault( float targetValue , float defaultValue , float invalidValue=0 )
	{
		// The float comparison is exact, so a target of 0.0001 is kept and only a value exactly
		// equal to invalidValue is replaced.
		return (invalidValue==targetValue)? defaultValue : targetValue;
	}
	
	// List または、デフォルト値を返す
	public static List<T> getListOrDefault<T>( List<T> targetValue , List<T> defaultValue )
	{
		// A null list and an empty list are treated alike, and the chosen list is returned itself
		// rather than a new one.
		return (targetValue!=null && targetValue.Count>0)? targetValue : defaultValue;
	}

	// array または、デフォルト値を返す
	public static T[] getArrayOrDefault<T>( T[] targetValue , T[] defaultValue )
	{
		return (targetValue!=null && targetValue.Length>0)? targetValue : defaultValue;
	}

	// アニメ再生
	public static void playAnim( Animator anim , float nt , int layer = 0 )
	{
		AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(layer);
		// Replays the state already active on the layer from normalized time nt, so nt 0 restarts
		// it and 0.5 jumps to its midpoint.
		anim.Play( info.shortNameHash , layer , nt );
	}
	
	// アニメ終了判定
	public static bool isAnimEnd( Animator anim , int layer = 0 )
	{
		// While a transition is running on the layer, the animation is never reported as ended.
		if( anim.GetAnimatorTransitionInfo(layer).fullPathHash != 0 )
		{
			return false;
		}
		
		var info = anim.GetCurrentAnimatorStateInfo(layer);
		// For a looping state normalizedTime keeps growing past 1, so this stays true after the
		// first loop completes.
		return (1.0f <= info.normalizedTime);
	}
	
	// 画面回転許可/不許可設定
	public static void setScreenRotation( bool enable , ScreenOrientation defaultOrientation = ScreenOrientation.Portrait )
	{
		if( enable )
		{
			Screen.autorotateToLandscapeLeft   = true;
			Screen.autorotateToLandscapeRight  = true;
			Screen.autorotateToPortrait        = true;
			Screen.autorotateToPortraitUpsideDown  = true;
			
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
		else
		{
			// Web版用の処置
			if( Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight )
			{
				// Swaps width and height in fullscreen before portrait is forced, so a landscape
				// resolution is turned upright.
				Screen.SetResolution( Screen.height , Screen.width , true );
			}
			Screen.orientation = ScreenOrientation.Portrait;
		}
	}

	// パーティクル生成
	public static ParticleSystem createParticle( GameObject prefab , Transform parent , Vector3 position , Quaternion rotation )
	{
		GameObject go = UnityEngine.Object.Instantiate( prefab ) as GameObject;
		// Passing false keeps the prefab's local transform values. With a null parent the object
		// goes to the scene root, and the position and rotation below are applied in world space.
		go.transform.SetParent( parent , false );
		if( null != parent )
		{
			go.transform.localPosition = position;
			go.transform.localRotation = rotation;
		}
		else
		{
			go.transform.SetPositionAndRotation( position , rotation );
		}
		ParticleSystem ps = go.GetComponent<ParticleSystem>();
		if( null != ps )
		{
			ps.Play();
		}
		// When the prefab has no ParticleSystem, the instance still exists and null is returned.
		return ps;
	}

	// パーティクル生成＆消滅
	public static ParticleSystem CreateOneShotParticle( GameObject prefab , Transform parent )
	{
		GameObject prefObj = GameObject.Instantiate( prefab ) as GameObject;
		prefObj.SetActive( true );
		prefObj.transform.SetParent( parent , false );
		prefObj.transform.localPosition = Vector3.zero;
		prefObj.transform.localRotation = Quaternion.identity;

		ParticleSystem ps = prefObj.GetComponent<ParticleSystem>();
		if( null != ps )
		{
			ps.Play();
			// The instance is destroyed once the system's duration in seconds has passed. Without
			// a ParticleSystem it is neither destroyed nor returned.
			GameObject.Destroy( prefObj , ps.duration );
		}
		return ps;
	}

	public static readonly Color AssertColor_g = new Color( 226/255f , 72/255f , 86/255f , 1f );

	// 偏差位置のvector3を返す
	// @param pp	プレイヤーの位置
	// @param ps	プレイヤーの速度
	// @param ep	射出物の位置
	// @param ev	射出物の速度
	// @param es	射出物の速度
	public static Vector3 calcDeviationPosition( Vector3 pp , float ps , Vector3 ep , Vector3 ev , float es )
	{
		Vector3 hitDt = pp - ep;
		float ang = Vector3.Angle( hitDt , ev );
		float a = ps * ps * Mathf.Sin(ang * Mathf.Deg2Rad) + Mathf.Cos(ang * Mathf.Deg2Rad);
		float c = hitDt.magnitude / a;
		return (ev * c) + ep;
	}

	// レイヤーの変更
	public static void ChangeLayer( GameObject obj , int layer )
	{
		obj.layer = layer;
		// Recurses depth first, so every descendant, not only direct children, receives the layer.
		foreach( Transform a in obj.transform )
		{
			ChangeLayer( a.gameObject , layer );
		}
	}

	// レイヤーの変更(ignoreLayerに該当するものは除く)
	public static void ChangeLayer( GameObject obj , int layer , int ignoreLayer )
	{
		// ignoreLayer is tested as a bit mask against the bit of the object's layer, not compared
		// as a layer number.
		if( ((1<<obj.layer)&ignoreLayer)==0 )
		{
			// With ignoreLayer = 1<<5, an object on layer 5 keeps its layer, yet its children are
			// still visited and may change.
			obj.layer = layer;
		}
		foreach( Transform a in obj.transform )
		{
			ChangeLayer( a.gameObject , layer , ignoreLayer );
		}
	}
	
	// Parentも検索してtransformを取得
	public static Transform FindChildTransOrParent( Transform parent,string name )
	{
		Transform ret = FindChildTrans( parent,name );
		if( ret==null )
		{
			// Falls back to parent itself, so a missed search still yields a usable Transform.
			ret = parent;
		}
		return ret;
	}

	// transformを再帰的に検索してTransformを取得
	public static Transform FindChildTrans( Transform parent,string name )
	{
		Transform trans = null;
		// Depth first: each child is compared by name, then its whole subtree is searched before
		// the next sibling. A deep match under an earlier child therefore wins over a shallow one
		// later on, and parent itself is never compared.
		for( int i=0 ; i<parent.childCount ; i++ )
		{
			Transform t = parent.GetChild(i);
			if( null != t )
			{
				if( name==t.name )
				{
					trans = t;
					break;
				}
				trans = FindChildTrans(t,name);
				if( null != trans )
				{
					break;
				}
			}
		}
		return trans;
	}
	
	// transformを再帰的に検索してGameObjectを取得
	public static GameObject FindChildObjectRecursive( Transform root , string name )
	{
		var curlist = new List<Transform>();
		curlist.Add(root);
		// Breadth first, one hierarchy level per pass, so the shallowest match wins. Root itself
		// is never compared, and null is returned once a level has no children.
		do
		{
			var nextlist = new List<Transform>();
			
			foreach( var current in curlist )
			{
				foreach( Transform child in current )
				{
					if( child.name == name )
					{
						return child.gameObject;
					}
					nextlist.Add( child );
				}
			}
			
			curlist = nextlist;
		} while( curlist.Count > 0 );
		
		return null;
	}

	// パース
	public static T PerseEnum<T>( string param ) where T : struct
	{
		try
		{
			T val = (T)System.Enum.Parse( typeof(T) , param );
			return val;
		}
		catch( System.Exception )
		{
		}
		// Any failure, including a null or unknown name, yields default(T), the zero value, which
		// cannot be told apart from a parsed member whose value is 0.
		return default(T);
	}

	// カメラから見たpos座標のsin/cos
	// @param camera	カメラ
	// @param pos		見たいオブジェクトのポジション
	// @param sin		求められるsin値(クロス積)
	// @param cos		求められるcos値(内積)
	public static void getSinCos( Camera camera , Vector3 pos , out float sin , out float cos )
	{
		Vector3 frt = camera.transform.forward;
		Vector3 camPos = camera.transform.position;
		Vector3 dt = pos - camPos;
		Vector2 fw = new Vector2(frt.x, frt.z).normalized;
		Vector2 dir = new Vector2(dt.x, dt.z).normalized;
		// Both vectors are projected onto the XZ plane and normalized, so height differences are
		// ignored. A target straight above or below the camera gives a zero direction and both
		// results come out 0.
		float dirCos = Mathf.Clamp01(Vector2.Dot(fw, dir));
		// Clamp01 turns negative results into 0. A target behind the camera gets cos 0, and a
		// target on the side where this cross product is negative gets sin 0.
		float dirSin = Mathf.Clamp01(dir.x*fw.y-fw.x*dir.y);
		cos = dirCos;
		sin = dirSin;
	}
	
	// sin
	public static float sin( Vector2 v1,Vector2 v2 )
	{
		// This is the 2D cross product, which equals the sine only for unit vectors: (1,0) and
		// (0,1) give 1, and the swapped order gives -1.
		return v1.x*v2.y-v2.x*v1.y;
	}

	// cos
	public static float cos( Vector2 v1,Vector2 v2 )
	{
		return Vector2.Dot( v1 , v2 );
	}

	// x,y,zのfloat配列からVector3を生成
	public static Vector3 arrayToVector3( float[] ary )
	{
		// Missing components default to 0, so {1, 2} becomes (1, 2, 0), and elements past the
		// third are ignored.
		return new Vector3( ((0<ary.Length)?ary[0]:0f) , ((1<ary.Length)?ary[1]:0f) , ((2<ary.Length)?ary[2]:0f) );
	}

	// x,yのfloat配列からVector2を生成
	public static Vector2 arrayToVector2( float[] ary )
	{
		return new Vector2( ((0<ary.Length)?ary[0]:0f) , ((1<ary.Length)?ary[1]:0f) );
	}

	// FPSカウンタ
	public static class FPSCounter
	{
		/// <summary>
		/// Frames per second averaged over the last five frames; no value is emitted until five
		/// Update ticks have passed.
		/// </summary>
		public static IReadOnlyReactiveProperty<float> Current { get; private set; }

		const int BufferSize = 5;

		static FPSCounter()
		{
			// Buffer(5, 1) emits a sliding window of the last five frame times on every frame.
			// Five deltas of 0.02 average 0.02 and read as 50.
			Current = Observable
				.EveryUpdate()
				.Select( lrr )
				.Buffer(BufferSize, 1)
				.Select( lrs )
				.ToReadOnlyReactiveProperty<float>();
		}

		static float lrr( long a )
		{
			return Time.deltaTime;
		}
		
		static float lrs( IList<float> x )
		{
			return 1f / x.Average();
		}
	}

	// パス名を取ってくる
	public static readonly int NODE_ROOT_STR_HASH = "root".GetHashCode();
	public sealed class NodeCache
	{
		/// <summary>
		/// Keyed by the string hash code of the node name, so two names with equal hashes would
		/// share one entry.
		/// </summary>
		private Dictionary<int,Transform> nodeList_ = new Dictionary<int, Transform>();
		private string rootName_ = string.Empty;
		public NodeCache(){}
		public NodeCache( string rootName ){rootName_ = rootName;}
		
		public Transform getNode( UnitBase unit , Transform parent , string nodeName , bool useDefault=true )
		{
			// Lookup order is the cache, then the name given as rootName_, then a temporary node,
			// then the dynamic node manager, then a child search under parent.
			int hash = nodeName.GetHashCode();
			Transform v;
			if( nodeList_.TryGetValue( hash , out v ) )
			{
				return v;
			}
			else
			{
				if( hash == rootName_.GetHashCode() )
				{
					nodeList_.Add( hash , parent );
					return parent;
				}
				else if( Btl.TmpNodeManager.isTmpNode( nodeName ) )
				{
					Transform node = Btl.TmpNodeManager.Instance.createTmpNode( unit , nodeName );
					nodeList_.Add( hash , node );
					return node;
				}
				else
				{
					var mgr = ServiceLocator<BattleDynamicNode.DynamicNodeManager>.InstanceOrNull;
					// With no manager registered, the child search below is used.
					Transform dynamicNode = (mgr != null)? mgr.getNode( unit , nodeName ) : null;
					if( dynamicNode != null )
					{
						nodeList_.Add( hash , dynamicNode );
						return dynamicNode;
					}
				}
			}
			
			// Names found by the child search are cached. A miss is cached only when the name
			// hashes like "root", so other misses repeat the search on each call.
			Transform t = Util.FindChildTrans( parent.transform , nodeName );
			if( null == t )
			{
				if( useDefault )
				{
					// With useDefault a miss returns parent; without it the result is null.
					t = parent.transform;
				}
				
				if( NODE_ROOT_STR_HASH==hash )
				{
					nodeList_.Add( hash , t );
				}
			}
			else
			{
				nodeList_.Add( hash , t );
			}
			return t;
		}
		
		public Dictionary<int,Transform> getList()
		{
			// Returns the live cache itself, so changes made through it affect later getNode
			// calls.
			return nodeList_;
		}
		
		public void addNode( UnitBase unit , Transform parent , string nodeName )
		{
			 getNode( unit , parent , nodeName );
		}
		
		public void addNodes( UnitBase unit , Transform parent , List<string> nodeList )
		{
			foreach( string val in nodeList )
			{
				getNode( unit , parent , val );
			}
		}
		
		public void addNodesNotUseDefault( UnitBase unit , Transform parent , List<string> nodeList )
		{
			foreach( string val in nodeList )
			{
				// Passing false means a missing "root" is cached as null rather than as parent,
				// and other misses leave no entry.
				getNode( unit , parent , val , false );
			}
		}
	}
	
	public sealed class IncRect
	{
		public enum IncMode : int
		{
			Vertical = 0,
			Horizontal = 1,
		}
		private IncMode mode_;
		private float inc_;
		private Rect rect_ = new Rect();
		private Rect default_ = new Rect();
		public IncRect( float x , float y , float w , float h , float i , IncMode mode=IncMode.Vertical )
		{
			mode_		= mode;
			inc_		= i;
			rect_		= new Rect( x , y , w , h );
			default_	= new Rect( x , y , w , h );
		}
		public IncMode Mode
		{
			set{mode_=value;}
		}
		public Rect Rect
		{
			get
			{
				// Reading Rect has a side effect: it returns the current slot, then advances by
				// inc_ along y in Vertical mode or along x in Horizontal mode. For example,
				// IncRect(10, 10, 100, 20, 25) yields y 10, then 35, then 60.
				Rect ret = rect_;
				if( mode_ == IncMode.Vertical )
				{
					rect_.y += inc_;
				}
				else
				{
					rect_.x += inc_;
				}
				return ret;
			}
		}
		public Rect Current
		{
			get
			{
				return rect_;
			}
			set
			{
				rect_ = value;
			}
		}
		
		public void nextLine( float size )
		{
			if( mode_ == IncMode.Vertical )
			{
				// Moves the start point along the other axis, giving a new column in Vertical mode
				// or a new row in Horizontal mode, then resets the slot to it. Continuing the
				// example, nextLine(110) makes the next slot x 120, y 10.
				default_.x += size;
			}
			else
			{
				default_.y += size;
			}
			rect_ = new Rect(default_);
		}
		
		public void GUIBox( string text )
		{
			GUI.Box( Rect , text );
		}

		public void GUIBox( string title , string text , float ratio=0.5f )
		{
			Rect r = Rect;
			GUI.Box( new Rect( r.x , r.y , r.width*ratio , r.height ) , title );
			GUI.Box( new Rect( r.x + r.width*ratio , r.y , r.width*(1-ratio) , r.height ) , text );
		}
		
		public void GUIBox( params string[] texts )
		{
			// The slot is used up even when texts is empty; its width is split evenly, so three
			// texts over width 90 give cells of 30.
			Rect r = Rect;
			int num = texts.Count();
			for( int i=0 ; i<num ; ++i )
			{
				float w = r.width / num;
				GUI.Box( new Rect( r.x + i*w , r.y , w , r.height ) , texts[i] );
			}
		}
		
		public bool GUIBtn( string text )
		{
			Rect r = Rect;
			bool isPush = false;
			isPush = GUI.Button( new Rect(r.x, r.y, r.width, r.height) , text );
			return isPush;
		}
		
		public bool GUIBtn( string title , string text , float ratio=0.5f , bool left=true )
		{
			Rect r = Rect;
			bool isPush = false;
			// With left, the title part (width*ratio) is the button and the text part is a plain
			// box; otherwise the roles swap and the right part is the button.
			if( left )
			{
				isPush = GUI.Button( new Rect( r.x , r.y , r.width*ratio , r.height ) , title );
				GUI.Box( new Rect( r.x + r.width*ratio , r.y , r.width*(1-ratio) , r.height ) , text );
			}
			else
			{
				GUI.Box( new Rect( r.x , r.y , r.width*ratio , r.height ) , title );
				isPush= GUI.Button( new Rect( r.x + r.width*ratio , r.y , r.width*(1-ratio) , r.height ) , text );
			}
			return isPush;
		}
		
		public bool GUIBtnEx( params string[] texts )
		{
			Rect r = Rect;
			int num = texts.Count();
			bool isPush = false;;
			for( int i=0 ; i<num ; ++i )
			{
				float w = r.width / num;
				// Only the first cell is clickable; the rest are drawn as boxes.
				if( i == 0 )
				{
					isPush = GUI.Button( new Rect( r.x + i*w , r.y , w , r.height ) , texts[i] );
				}
				else
				{
					GUI.Box( new Rect( r.x + i*w , r.y , w , r.height ) , texts[i] );
				}
			}
			return isPush;
		}
	}

	public sealed class CountMonitor
	{
		public int current;
		public int capacity;
		public int peak;

		public CountMonitor( int cap )
		{
			capacity = cap;
		}

		public void update( int cur , int cap )
		{
			current = cur;
			if( peak < cur )
			{
				peak = cur;
			}
			capacity = cap;
		}

		public string toString()
		{
			return
				current.ToString() + "/" + capacity.ToString() +
				" Peak:" + peak.ToString() +
				((capacity > peak) ? "" : " - Warning!!");
		}
	}

	public static class Tables
	{
		public static class Single
		{
			public static bool getMissions( out string[] texts , out bool[] clear )
			{
				// Returns false with both outputs null when there is no battle or no mission list.
				// Otherwise the two arrays are parallel and of equal length, and both are empty
				// for an empty mission list.
				if( Battle.Instance == null )
				{
					texts = null;
					clear = null;
					return false;
				}
				
				BattleStartSetting.Mission[] missions = Battle.Instance.Setting.missions;
				if( missions == null )
				{
					texts = null;
					clear = null;
					return false;
				}
				
				texts = new string[missions.Length];
				clear = new bool[missions.Length];
				for( int i=0 ; i<missions.Length ; ++i )
				{
					BattleStartSetting.Mission mission = missions[i];
					texts[i] = mission.text;
					clear[i] = mission.isCleard;
				}
				return true;
			}
		}
	}
}
