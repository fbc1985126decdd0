/*
 * Shared gauge state: a value clamped to 0..1 and a flag that subclasses clear after redrawing.
 */
using UnityEngine;

namespace UI
{
	public abstract class GaugeBarBase : MonoBehaviourEx
	{
		public abstract void setBarColor( Color color ); 


		// internal
		protected bool needToRefresh_ = true;


		// メンバフィールド
		protected float value_ = 1f;
		public float Value{ get{ return value_; } }
		public void setValue( float value )
		{
			// クランプしてから入れる
			// フィールドを変更するだけの時も再描画する
			value_ = Mathf.Clamp01( value );
			needToRefresh_ = true;
		}
	}
}
