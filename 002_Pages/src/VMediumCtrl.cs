/*
 * Tracks a progress phase from 0 to 1 for one animated effect, pushes it to the Animator's Phase
 * float and derives a UI value from it. update() is meant to run every frame and does nothing
 * until anim is set.
 */
using UnityEngine;
using Common.Fx;

public sealed class VMediumCtrl
{
	//==================================================================================================
	// 颱風

	public Common.Fx.VColony.Root		root;
	public Animator			anim;
	public Vector3			pos;
	public float			zScale;
	public bool				isAuto;
	
	// phase
	public float UIPhase;
	public float phase;
	private float lastPhase;
	private float addRate;
	
	// 中央から写っているかどうか
	public bool isInnerCamera;
	
	// viewportでの位置
	public Vector3 viewportPoint;

	//==================================================================================================

	public VMediumCtrl()
	{
		clear();
	}
	public void clear()
	{
		anim = null;
		pos = Vector3.zero;
		zScale = 0.04f;
		isAuto = false;
		
		UIPhase = 0f;
		phase = 0f;
		lastPhase = 0f;
		addRate = 0f;
		
		isInnerCamera = false;
		viewportPoint = Vector3.zero;
	}
	
	public void updateInnerCamera()
	{
		if( null == anim ){ return; }
		
		// カメラビューポートからの距離
		var cam = BattleCameraCtrl.Instance.getCameraComponent();
		viewportPoint = cam.WorldToViewportPoint( anim.transform.position );
		// Visible means in front of the camera and within a 5% margin around the viewport, so x
		// 1.04 still counts and x 1.06 does not.
		isInnerCamera = !( viewportPoint.z < 0f || viewportPoint.x < -0.05f || 1.05f < viewportPoint.x || viewportPoint.y < -0.05f || 1.05f < viewportPoint.y );
	}
	private void calcUIPhase()
	{
		// Reaches 1 at phase 90/99, about 0.91; phase 0.45 gives 0.55.
		UIPhase = phase * 99f/90f;
		if( UIPhase > 1f ){ UIPhase = 1f; }
	}
	public void update()
	{
		if( null == anim ){ return; }
		
		updateInnerCamera();
		
		if( isAuto )
		{
			var pt = Battle.Instance.AreaMan?.FinishCondition?.EnemyProgress;
			float cur = 0f;
			if( pt != null )
			{
				// In auto mode phase follows the enemy progress ratio and only rises, so a later
				// lower ratio leaves it unchanged.
				cur = (float)pt.Count / (float)pt.TotalNum;
				if( cur > 1f ){ cur = 1f; }
			}
			
			if( cur > phase )
			{
				phase = cur;
			}
		}
		else
		{
			if( addRate != 0f )
			{
				// Requests queued by requestAddRate are applied here once, and only in manual
				// mode; in auto mode they stay queued.
				phase += addRate;
				addRate = 0f;
			}
			
			if( phase > 1f ){ phase = 1f; }
		}
		
		if( lastPhase != phase )
		{
			anim.SetFloat("Phase" , phase );
			lastPhase = phase;
		}
		
		calcUIPhase();
	}
	public void setZScale( float scale )
	{
		zScale = scale;
		if( null==root ){ return; }
		
		root.setZScale(scale);
	}
	public void setSmallDamage()
	{
		if( null == anim ){ return; }
		
		anim.SetBool( "Damage01" , true );
	}
	// 現在praseより大きい場合、ダメージを与える(CCレベル1住民用)
	public void requestUpdateRate( float rate ,bool isDamage )
	{
		// Only raises the phase; a rate below the current phase is ignored and plays no damage
		// effect.
		if( phase <= rate )
		{
			phase = rate;
			if( isDamage )
			{
				BattleUI.BattleUICtrl.Instance.playVMediumStatusDamage();
			}
		}
	}
	// 常に加算する(TA用)
	public void requestAddRate( float rate ,bool isDamage )
	{
		addRate += rate;
		if( isDamage )
		{
			BattleUI.BattleUICtrl.Instance.playVMediumStatusDamage();
		}
	}
}
