using UnityEngine;

/// <summary>
/// Tints an enemy's materials through _AmbientColor: a short bright flash on a hit, and a darker
/// tone as it breaks down (rate 1 is whole, lower is more broken).
/// </summary>
public sealed class EnemyAmbientCtrl
{
	private const float FLASH_SEC = 0.1f;
	private const float FLASH_ADD = 1.0f;
	private static readonly int ambientColorId_g = Shader.PropertyToID( "_AmbientColor" );

	private readonly Renderer[] renderers_;
	private float flashRest_;
	private float rateFrom_ = 1f;
	private float rateTo_ = 1f;
	private float rateSec_;
	private float rateElapsed_;
	private float applied_ = -1f;

	public EnemyAmbientCtrl( GameObject owner )
	{
		renderers_ = owner.GetComponentsInChildren<Renderer>();
	}

	public void flash()
	{
		flashRest_ = FLASH_SEC;
	}

	/// <summary>Moves from the current tone to rate over time seconds.</summary>
	public void breakdown( float rate, float time )
	{
		rateFrom_ = currentRate();
		rateTo_ = rate;
		rateSec_ = time;
		rateElapsed_ = 0f;
	}

	public void update()
	{
		float dt = Common.AppTime.DeltaTime;
		rateElapsed_ += dt;
		flashRest_ = Mathf.Max( 0f, flashRest_ - dt );

		float value = currentRate() + ( 0f < flashRest_ ? FLASH_ADD : 0f );
		if ( value == applied_ ) { return; }
		applied_ = value;
		var color = new Color( value, value, value, 1f );
		foreach ( var renderer in renderers_ )
		{
			if ( null == renderer ) { continue; }
			foreach ( var material in renderer.materials )
			{
				if ( null != material && material.HasProperty( ambientColorId_g ) ) { material.SetColor( ambientColorId_g, color ); }
			}
		}
	}

	private float currentRate()
	{
		if ( rateSec_ <= 0f ) { return rateTo_; }
		return Mathf.Lerp( rateFrom_, rateTo_, rateElapsed_ / rateSec_ );
	}
}
