/*
 * Fits a RectTransform's anchors to the device safe area. The area is cut down to an optional
 * normalized secure rect and, while 9:16 is forced and no restricted area is open, to the largest
 * centered 9:16 rect inside it. Every static change calls refreshEvery, which refreshes all
 * instances and all CurtainOfForce9x16 objects. Restricted areas are counted through handles that
 * remove their count once, on Dispose.
 */
using System;
using UnityEngine;

namespace Core.SafeArea {

/// <summary>
/// ☆RectTransformをセーフエリア（必要なら9:16）に合わせるコンポーネント。
/// </summary>
public sealed class
AutoSafeAreaRectTransform : BehaviourBase<AutoSafeAreaRectTransform> {


	//	静的
	private static Rect? secureArea_g;		// 0..1 of the screen
	private static bool forceSet9x16_g;
	private static int restrictedCount_g;


	/// <summary>
	/// 9:16強制の指定値（制限エリアに関係なく）。
	/// </summary>
	public static bool ForceSet9x16Raw { get { return forceSet9x16_g; } }

	/// <summary>
	/// 9:16強制が効いているか。制限エリアの中では効かない。
	/// </summary>
	public static bool ForceSet9x16 { get { return forceSet9x16_g && restrictedCount_g == 0; } }


	public static void
	setForceSecureSafeArea( Rect normalizedRect ) {
		secureArea_g = normalizedRect;
		refreshEvery();
	}

	public static void
	setForceSet9x16( bool isForce ) {
		forceSet9x16_g = isForce;
		refreshEvery();
	}

	/// <summary>
	/// 9:16強制を止めるエリアに入る。Disposeで出る。
	/// </summary>
	public static IDisposable
	enter9x16RestrictedArea() {
		++restrictedCount_g;
		refreshEvery();
		return new RestrictedArea();
	}

	/// <summary>
	/// 画面のピクセルでのセーフエリア。9:16強制中はその中央の9:16。
	/// </summary>
	public static Rect
	getSafeAreaWithForce9x16Option() {
		var res = SafeAreaPlugin.Resolution;
		var safe = SafeAreaPlugin.getRect();
		if( secureArea_g.HasValue ) {
			var s = secureArea_g.Value;
			var xMin = Mathf.Max( safe.xMin, s.xMin * res.x );
			var yMin = Mathf.Max( safe.yMin, s.yMin * res.y );
			var xMax = Mathf.Min( safe.xMax, s.xMax * res.x );
			var yMax = Mathf.Min( safe.yMax, s.yMax * res.y );
			// The intersection is taken in pixels. With a 1080x1920 screen, a full safe rect and a
			// secure rect spanning y 0.1..0.9, the result runs from y 192 to 1728; no overlap
			// gives zero size.
			safe = new Rect( xMin, yMin, Mathf.Max( 0f, xMax - xMin ), Mathf.Max( 0f, yMax - yMin ) );
		}
		if( ForceSet9x16 ) {
			// E.g. a 1080x2340 safe rect gives w = min(1080, 1316.25) = 1080 and h = min(2340,
			// 1920) = 1920, centered in the safe rect.
			var w = Mathf.Min( safe.width, safe.height * 9f / 16f );
			var h = Mathf.Min( safe.height, safe.width * 16f / 9f );
			var c = safe.center;
			safe = new Rect( c.x - w / 2f, c.y - h / 2f, w, h );
		}
		return safe;
	}

	private static void
	refreshEvery() {
		refreshAll();
		CurtainOfForce9x16.refreshAll();
	}


	//	Mono
	public AutoSafeAreaRectTransform() {}

	protected override void
	refresh() {
		var rt = GetComponent<RectTransform>();
		var res = SafeAreaPlugin.Resolution;
		// A zero resolution would divide by zero below, so the anchors are left unchanged in that
		// case.
		if( rt == null || res.x <= 0f || res.y <= 0f ) return;
		var area = getSafeAreaWithForce9x16Option();
		// Only the anchors change; the offsets stay as they are.
		rt.anchorMin = new Vector2( area.xMin / res.x, area.yMin / res.y );
		rt.anchorMax = new Vector2( area.xMax / res.x, area.yMax / res.y );
	}


	private sealed class RestrictedArea : IDisposable {
		private bool disposed_;
		public void Dispose() {
			if( disposed_ ) return;
			disposed_ = true;
			--restrictedCount_g;
			refreshEvery();
		}
	}
}
}
