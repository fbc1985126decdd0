/*
 * A capsule trigger that reacts to bullets entering it. One of three setup overloads places it at
 * a fixed pose, on a Transform it then follows, or over a BulletCollider's capsule, and each sets
 * its collision attribute and layer. Each update() counts the lifetime down and passes the object
 * to BulletManager.freeSetoffCollider once time runs out or a free was requested. On trigger
 * entry, hit() decides whether the bullet is set off, parried or intercepted, zeroes the damage of
 * any such bullet and plays a throttled effect. The delete type and linked bullet, set separately,
 * decide what else is torn down when a hit-deleting bullet arrives.
 */
using UnityEngine;

/// <summary>
/// 起爆コライダー.
/// </summary>
public sealed class SetoffCollider : MonoBehaviour, CollisionManager.HitResponseObject
{
	[SerializeField] private CapsuleCollider capsule_ = null;
	[SerializeField] private Rigidbody body_ = null;
	[SerializeField] private CollisionAttribute collisionAttribute_ = null;

	private enum AttachType
	{
		None,
		Trans,	// 指定したTransに追従.
		Bullet,	// 指定した発射物に追従.
	}
	
	/// <summary>
	/// Selects which of attachTrans_ and attachBullet_ is in use; each setup overload nulls the one
	/// it does not use.
	/// </summary>
	private AttachType							attachType_ = AttachType.None;
	private Transform							attachTrans_ = null;
	private BulletCollider						attachBullet_ = null;
	/// <summary>
	/// Deferred free flag, checked at the start of the next update() rather than freeing inside a
	/// trigger callback.
	/// </summary>
	private bool								freeRequest_ = false;
	private GameObject							attachObject_ = null;
	private ShotDefine.SetoffDeleteType			deleteType_ = ShotDefine.SetoffDeleteType.None;

	private BulletBase							linkBullet_ = null;	// 起動コライダーと紐付いた発射物.

	[SerializeField] private CollisionAttribute.Attribute	attribute_;
	[SerializeField] private float							radius_ = 1.0f;
	[SerializeField] private float							length_;
	[SerializeField] private float							time_;
	private int												setoffCount_ = 0;	// 起動物体加算数.
	private int												hitCount_ = 0;		// ヒット数.


	/// <summary>
	/// パリィするかどうか.
	/// </summary>
	[SerializeField] private bool isParry_ = false;
	public  bool IsParry
	{
		get
		{
			return isParry_;
		}
		set
		{
			isParry_ = value;
		}
	}

	/// <summary>
	/// 迎撃するかどうか.
	/// </summary>
	[SerializeField] private bool isIntercept_ = false;
	public  bool IsIntercept
	{
		get
		{
			return isIntercept_;
		}
		set
		{
			isIntercept_ = value;
		}
	}

	void OnDestroy()
	{
		capsule_ = null;
		body_ = null;
		collisionAttribute_ = null;
	}
	
	public void setup( CollisionAttribute.Attribute attribute, Vector3 position, Quaternion rotation, float radius, float length, float time )
	{
		// Fixed-pose setup: no attachment, so update() only counts the lifetime down and never
		// moves the collider.
		this.attachType_ = AttachType.None;
        this.attachTrans_ = null;
        this.attachBullet_ = null;

		this.setAttribute(attribute);

		this.transform.SetPositionAndRotation( position, rotation );
		this.setCapsule(radius, length);
		this.time_ = time;
		this.reset();
	}

	public void setup( Transform attachTrans, CollisionAttribute.Attribute attribute, float radius, float length, float time )
	{
		// A null target frees the collider at once and leaves every field as it was.
		if( null == attachTrans )
		{
			this.free();
			return;
		}
		
		this.attachType_ = AttachType.Trans;
		this.attachTrans_ = attachTrans;
		this.attachBullet_ = null;

		this.setAttribute(attribute);

		this.transform.SetPositionAndRotation( this.attachTrans_.position, this.attachTrans_.rotation );
		this.setCapsule(radius, length);
		this.time_ = time;
		this.reset();
	}
	
	public void setup( BulletCollider bulletCollider, CollisionAttribute.Attribute attribute )
	{
		if( null == bulletCollider )
		{
			this.free();
			return;
		}

		this.attachType_ = AttachType.Bullet;
		this.attachTrans_ = null;
		this.attachBullet_ = bulletCollider;

		this.setAttribute(attribute);
		
		this.transform.SetPositionAndRotation( this.attachBullet_.transform.position, this.attachBullet_.transform.rotation );
        // Scale is copied so that the radius and height read from the bullet's capsule give the
        // same world size here.
        this.transform.localScale = this.attachBullet_.transform.localScale;
		CapsuleCollider collider = this.attachBullet_.getCapsureCollider();
		this.setCapsule(collider.radius, collider.height);
		// Unlike the other overloads, the lifetime is not a parameter here but a fixed countdown.
		this.time_ = 999.0f;
		this.reset();
	}

	public void setLinkBullet( BulletBase linkBullet )
	{
		this.linkBullet_ = linkBullet;
	}
	
	public void setDeleteType( ShotDefine.SetoffDeleteType deleteType )
	{
		this.deleteType_ = deleteType;
	}

	public void freeRequest()
	{
		this.freeRequest_ = true;
	}

	private void reset()
	{
		this.freeRequest_ = false;
		this.setoffCount_ = 0;
		this.hitCount_ = 0;
	}

	public void setAttribute( CollisionAttribute.Attribute attribute )
	{
		// Bullet attributes fold into their owner side, for example PlayerBullet becomes Player
		// and EnemyBullet becomes Enemy; any other attribute becomes CommonGimmick.
		this.attribute_ = this.convertBulletAttribute(attribute);
		this.collisionAttribute_.SetAttribute(this.attribute_);
		
		// The layer follows the converted attribute, so physics filtering matches what
		// CollisionAttribute reports.
		Util.ChangeLayer(gameObject, CollisionAttribute.convertLayerId(this.attribute_));
	}

	// 半径を設定.
	public void setRadius( float radius )
	{
		this.radius_ = radius;
		this.capsule_.radius = radius;
	}
	private void setLength( float length ) // 当面の間、記述予定なし
	{
		this.length_ = length;
		this.capsule_.height = length;
	}
	private void setCapsule( float radius, float length )
	{
		this.radius_ = radius;
		this.length_ = length;
		this.capsule_.radius = radius;
		this.capsule_.height = length;
	}

	public CapsuleCollider getCapsuleCollider()
	{
		return this.capsule_;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void update()
	{
		// Checked before the timer, so a requested free wins even with lifetime left.
		if(this.freeRequest_)
		{
			this.free();
			return;
		}
		
		// The free happens on the call after time_ drops to zero or below: with time_ 0.05 and a
		// delta of 0.033, the first call leaves 0.017, the second -0.016, and the third frees; a
		// time of 0 frees on the first call.
		if( 0.0f < this.time_ )
		{
			this.time_ -= Common.AppTime.DeltaTime;
			if( this.attachType_ == AttachType.Trans )
			{
				if( null != this.attachTrans_ )
				{
					this.transform.SetPositionAndRotation( this.attachTrans_.position, this.attachTrans_.rotation );
				}
			}
		}
		else
		{
			this.free();
		}
	}

	public void setEnable( bool enable )
	{
		this.capsule_.enabled = enable;
	}
	
	public void free()
	{	
		BulletManager.Instance.freeSetoffCollider(this);
	}
	
	private CollisionAttribute.Attribute convertBulletAttribute( CollisionAttribute.Attribute attribute )
	{
		switch( attribute )
		{
		case CollisionAttribute.Attribute.Player:
		case CollisionAttribute.Attribute.PlayerBullet:
			return CollisionAttribute.Attribute.Player;
			
		case CollisionAttribute.Attribute.Enemy:
		case CollisionAttribute.Attribute.EnemyBullet:
			return CollisionAttribute.Attribute.Enemy;
		}

		return CollisionAttribute.Attribute.CommonGimmick;
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		BulletBase bullet = collider.gameObject.GetComponent<BulletBase>();
		if (null != bullet)
		{
			// The hit position is the point on the entering collider's bounds closest to this
			// collider's centre.
			CollisionManager.AdditionalInfo info = new CollisionManager.AdditionalInfo(this, collider.ClosestPointOnBounds(base.transform.position));
			hit(bullet, info);
		}
	}

    /// <summary>
    /// 攻撃が接触.
    /// </summary>
    /// <returns>true:消滅する.</returns>
    public bool hit( BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo )
    {
		bool remove = false;
		// A hit-deleting bullet always counts as set off, whatever the parry and intercept flags
		// say.
		if( bullet.isHitDelete() )
		{
			this.setoffCount_ += 1;
			if(this.deleteType_ == ShotDefine.SetoffDeleteType.Bullet)
			{
				this.deleteTypeBullet();
			}
			else if(this.deleteType_ == ShotDefine.SetoffDeleteType.Self)
			{
				this.deleteTypeSelf();
			}
			remove = true;
		}
		else
		{
			BulletBase.Type trajectType = bullet.getTrajectType();
			// Parry is checked first and only affects non-Fixed bullets; intercept is reached only
			// without parry and only affects Fixed bullets that carry a CapsuleCollider.
			if(this.IsParry)
			{
				// パリィ.
				if(trajectType != BulletBase.Type.Fixed)
				{
					bullet.setDirection( MathUtil.RandomVector() );
					remove = true;
				}
			}
			else if(this.IsIntercept && trajectType == BulletBase.Type.Fixed)
			{
				// 迎撃.
				CapsuleCollider collider = bullet.GetComponent<CapsuleCollider>();
				if (null != collider)
				{
					remove = true;
				}
			}
		}

		// Counts every call, including bullets that end up neither set off, parried nor
		// intercepted.
		this.hitCount_ += 1;

		if(remove)
		{
            // An affected bullet is not destroyed here; its damage ratio is set to zero.
            bullet.setDamageRatio(0.0f);

			// 連続でエフェクトが発生しないように調整
            float areaTime = Common.AppTime.Instance.AreaPlayTime;
			const float SPAWN_EFFECT_INTERVAL = 0.2f;
			// With an effect played at area time 1.00, a hit at 1.15 plays none and one at 1.25
			// plays again. reset() does not clear prevPlayEffectHitTime_, so the spacing carries
			// over between setups.
			if(this.prevPlayEffectHitTime_ + SPAWN_EFFECT_INTERVAL < areaTime)
			{
                this.prevPlayEffectHitTime_ = areaTime;

                // ピッ ピッ エフェクト.
                EffectManager.Instance.playOneShot("eff1_1022_01", null, additionalInfo.hitPosition, Quaternion.identity, Vector3.one);
            }
        }

		return false;
    }

	private float prevPlayEffectHitTime_ = 0;

	private void deleteTypeBullet()
	{
		// Frees this collider on its next update() and asks the linked bullet to finish.
		this.freeRequest();

		if(null != this.linkBullet_)
		{
			this.linkBullet_.requestToFinish();
		}
	}
	private void deleteTypeSelf()
	{
		// Frees this collider on its next update() and detaches it from whichever object holds it:
		// the linked bullet for a Trans attachment, or the attached bullet collider for a Bullet
		// attachment.
		this.freeRequest();
		if(this.attachType_ == AttachType.None)
		{
			// do nothing.
		}
		else if(this.attachType_ == AttachType.Trans)
		{
			if(null != this.linkBullet_)
			{
				this.linkBullet_.removeSetoffCollider();
			}
		}
		else if(this.attachType_ == AttachType.Bullet)
		{
			if(null != this.attachBullet_)
			{
				this.attachBullet_.removeSetoffCollider();
			}
		}
	}

	/// <summary>
	/// オーナーを返す.
	/// </summary>
	public UnitBase getOwnerUnit()
	{
		return null;
	}

	/// <summary>
	/// インスタンスIDを扱う.
	/// </summary>
	public int getHitGroupId()
	{
		// The Unity instance ID is unique to this object, so each setoff collider forms its own
		// hit group.
		return this.GetInstanceID();
	}

	/// <summary>
	/// 攻撃判定のオーナーであるかどうかを判定する.
	/// </summary>
	public bool isOwner()
	{
		return false;
	}
	/// <summary>
	/// それに紐づくフレームであるかどうかを判定する.
	/// </summary>
	public bool isLinkUnit()
	{
		return false;
	}

	public int getHitCount()
	{
		return this.hitCount_;
	}

	public int getSetoffCount()
	{
		return this.setoffCount_;
	}
}
