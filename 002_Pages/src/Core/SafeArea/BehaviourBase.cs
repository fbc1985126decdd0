/*
 * Each concrete subclass keeps a static list of its live instances. An instance joins the list on
 * Awake, leaves on OnDestroy and refreshes itself once on Start, and refreshAll runs refresh on
 * every listed instance.
 */
using UniRx;
using UnityEngine;
using System.Collections.Generic;

namespace Core.SafeArea {

/// <summary>
/// ☆セーフエリアコンポーネントの基底実装。
/// </summary>
public abstract class BehaviourBase<Impl> : MonoBehaviourEx where Impl : BehaviourBase<Impl> {


	//	静的
	private static List<Impl> compList_g = new List<Impl>();


	/// <summary>
	/// 全コンポーネントへの更新指示。
	/// </summary>
	public static void
	refreshAll() {
	
		foreach( Impl c in compList_g ) {	
			c.refresh();
		}
	}
	protected abstract void refresh();


	//	Mono
	protected BehaviourBase() {}
	
	protected virtual void Awake() {
		compList_g.Add( (Impl)this );
	}
	protected virtual void Start() {
		refresh();
	}
	protected virtual void OnDestroy() {
		compList_g.Remove( (Impl)this );
	}
}


public sealed class
CurtainOfForce9x16 : BehaviourBase<CurtainOfForce9x16> {


	//	Mono
	public CurtainOfForce9x16() {}

	
	protected override void
	refresh() {
		gameObject.SetActive( AutoSafeAreaRectTransform.ForceSet9x16 );
	}
}
}
