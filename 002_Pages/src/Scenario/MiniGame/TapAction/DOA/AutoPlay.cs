/*
 * Simulates the player's taps for the auto mode of the DOA tap game. setup must run first, and
 * addParam then stores the settings for each level. A random gauge error and a random through
 * count are rolled from the current level's ranges whenever auto mode or the level changes, and
 * again after each hit. simulate offsets the gauge value by the error. It reports a hit only when
 * the gauge accepts that value and PlayCount has reached the through count.
 */
using System.Collections.Generic;
using Common.UI;
using PMath;
using UniRx;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.DOA
{
	public class AutoPlay
	{
		/// <summary>
		/// レベル毎に定義されるパラメータ
		/// </summary>
		public class Param
		{
			public readonly float	damageLimit;
			public readonly float	errorMin;
			public readonly float	errorMax;
			public readonly int		throughMin;
			public readonly int		throughMax;

			public Param( float damageLimit, float errorMin, float errorMax, int throughMin, int throughMax )
			{
				this.damageLimit	= damageLimit;
				this.errorMin		= errorMin;
				this.errorMax		= errorMax;
				this.throughMin		= throughMin;
				this.throughMax		= throughMax;
			}
		}


		/// <summary>
		/// レベル<>パラメータリスト
		/// </summary>
		private Dictionary< int, Param > paramList_;

		/// <summary>
		/// オートで使うゲージクラス
		/// </summary>
		private Gauge gauge_;


		/// <summary>
		/// 現在のレベルでのエラー値
		/// </summary>
		private float errorValue_;

		/// <summary>
		/// 現在のレベルでのスルー回数
		/// </summary>
		private int	throughValue_;


		public bool IsAutoMode { get; private set; }
		public int Level { get; private set; }

		public void setup( Gauge gauge )
		{
			paramList_		= new Dictionary< int, Param >();

			IsAutoMode		= false;
			Level			= 0;

			gauge_			= gauge;
		}

		public void addParam( int level, float damageLimit, float errorMin, float errorMax, int throughMin, int throughMax )
		{
			// Adding the same level again replaces its settings.
			paramList_[ level ] = new Param( damageLimit, errorMin, errorMax, throughMin, throughMax );
		}

		public void useAutoMode( bool use )
		{
			// The values are rolled again even when auto mode is being turned off.
			IsAutoMode = use;

			calcValueError();
			calcValueThrough();
		}

		public void setLevel( int level )
		{
			Level = level;

			calcValueError();
			calcValueThrough();
		}

		/// <summary>
		/// オートシュミレート
		/// 戻り値:ヒットしたらtrue
		/// </summary>
		public bool simulate()
		{
			bool thisHitResult = false;
			// Example: a gauge value of 0.4 with an error of 0.1 tests 0.5; the sum is first
			// clamped to the gauge range.
			var hitValue = Mathf.Clamp( gauge_.Value + errorValue_, gauge_.MinValue, gauge_.MaxValue );
			if( gauge_.isHitValue( hitValue ) && throughValue_ <= gauge_.PlayCount )
			{
				thisHitResult = true;

				calcValueError();
				calcValueThrough();
			}

			return thisHitResult;
		}

		/// <summary>
		/// 現在のレベルでのダメージリミット
		/// </summary>
		public float getDamageLimit()
		{
			// Throws KeyNotFoundException when no parameters were added for the current level.
			return paramList_[ Level ].damageLimit;
		}


		/// <summary>
		/// エラー値を再計算する
		/// </summary>
		private void calcValueError()
		{
			// A level without parameters keeps the previous error value.
			if( !paramList_.ContainsKey( Level ) ){ return; }

			// 現在のレベルでのエラー値を再計算する
			var param = paramList_[ Level ];
			if( null == param ){ return; }

			// Float Random.Range includes both ends, so the error can be exactly errorMin or
			// errorMax.
			errorValue_ = UnityEngine.Random.Range( param.errorMin, param.errorMax );
		}


		/// <summary>
		/// スルー値を再計算する
		/// </summary>
		private void calcValueThrough()
		{
			// Example: throughMin 3 with throughMax 1 becomes Range(1, 4), which gives 1, 2 or 3,
			// because the int overload excludes its upper bound.
			if( !paramList_.ContainsKey( Level ) ){ return; }

			// 現在のレベルでのスルー値を再計算する
			var param = paramList_[ Level ];
			if( null == param ){ return; }

			// ちゃんとminとmaxの大小の圧し参照を保障しておく
			throughValue_ = UnityEngine.Random.Range( Mathf.Min( param.throughMin, param.throughMax ), Mathf.Max( param.throughMin, param.throughMax ) + 1 );//+1：maxを含める
		}
	}
}
