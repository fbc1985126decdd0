using UnityEngine;

/// <summary>
/// The pooled trigger a bullet sweeps: a capsule from where the bullet was to where it is, so that
/// a fast bullet hits what it passed. A bullet that can be shot down carries a setoff zone on it.
/// </summary>
[RequireComponent(typeof(CapsuleCollider))]
public sealed class BulletCollider : MonoBehaviour
{
	private BulletBase bullet_;
	private CapsuleCollider capsule_;
	private SetoffCollider setoffCollider_;
	private Vector3 start_;
	private float radius_;
	private float scale_ = 1.0f;
	private CollisionAttribute.Attribute attribute_ = CollisionAttribute.Attribute.None;

	private CapsuleCollider capsule()
	{
		if (null == capsule_) {
			capsule_ = GetComponent<CapsuleCollider>();
			capsule_.isTrigger = true;
			capsule_.direction = 2;
		}
		return capsule_;
	}

	public CapsuleCollider getCapsureCollider()
	{
		return capsule();
	}

	/// <param name="isSetoff">The bullet can be shot down: a setoff zone rides on it.</param>
	public void setup(BulletBase bullet, Vector3 position, float radius, bool isSetoff)
	{
		bullet_ = bullet;
		start_ = position;
		radius_ = radius;
		transform.position = position;
		sweep(position);
		freeSetoffCollider();
		if (isSetoff) {
			setoffCollider_ = BulletManager.Instance.allocSetoffCollider();
			if (null != setoffCollider_) {
				setoffCollider_.setup(this, attribute_);
				setoffCollider_.setLinkBullet(bullet);
			}
		}
	}

	/// <summary>Where this frame's sweep starts: the bullet's position a frame ago.</summary>
	public Vector3 getColliderStart()
	{
		return start_;
	}

	/// <summary>Sweeps from the last position to position, then starts the next sweep there.</summary>
	public void update(Vector3 position)
	{
		sweep(position);
		start_ = position;
	}

	private void sweep(Vector3 end)
	{
		var c = capsule();
		Vector3 d = end - start_;
		float len = d.magnitude;
		transform.position = start_ + d * 0.5f;
		if (0.0f < len) {
			transform.rotation = Quaternion.LookRotation(d);
		}
		c.radius = radius_ * scale_;
		c.height = len + c.radius * 2.0f;
	}

	public void setRadius(float radius)
	{
		radius_ = radius;
		capsule().radius = radius_ * scale_;
	}

	public void setScale(float scale)
	{
		scale_ = scale;
		capsule().radius = radius_ * scale_;
	}

	/// <summary>The bullet's side puts the trigger on its layer.</summary>
	public void setAttribute(CollisionAttribute.Attribute attribute)
	{
		attribute_ = attribute;
		gameObject.layer = CollisionAttribute.convertLayerId(attribute);
	}

	public void setEnable(bool isEnable)
	{
		capsule().enabled = isEnable;
	}

	/// <summary>The zone frees itself; this only lets go of it.</summary>
	public void removeSetoffCollider()
	{
		setoffCollider_ = null;
	}

	private void freeSetoffCollider()
	{
		if (null != setoffCollider_) {
			setoffCollider_.freeRequest();
			setoffCollider_ = null;
		}
	}

	/// <summary>Back to the pool.</summary>
	public void free()
	{
		freeSetoffCollider();
		bullet_ = null;
		BulletManager.Instance.freeCollider(this);
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (null != bullet_) {
			bullet_.OnTriggerEnter(collider);
		}
	}
}
