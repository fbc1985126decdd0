/*
 * Drives a character Animator's two-axis direction blend. Awake picks the controller: either the
 * serialized one directly, or an override built from the Tmp name-to-clip pairs. Start then plays
 * the matching state. setBlendParam scales the direction by a ratio taken from setRatio before
 * writing both floats.
 */
using UnityEngine;
using System.Linq;
using Common.Avatar;

public class HomeMoveTestModel : MonoBehaviourEx
{
	[SerializeField]
	private bool isDynamicOverride_;

	[SerializeField]
	private Tmp[] list_;
	[SerializeField]
	private RuntimeAnimatorController ctrl_;

	private Animator anim_;


    // 仮ハッシュ.
    int directionXHash_g = Animator.StringToHash("DirectionX");
    int directionYHash_g = Animator.StringToHash("DirectionY");

    float frontRatio_ = 1.0f;
    float backRatio_ = 1.0f;

    /// <summary>
    /// anim_ is only set in Awake, so the null checks skip the write when this is called before
    /// that.
    /// </summary>
    public void setBlendParam(float x, float y)
    {
        Vector2 param = calcBlendParam(new Vector2(x, y));
        if (anim_ != null) {
            anim_.SetFloat(directionXHash_g, param.x);
        }

        if (anim_ != null) {
            anim_.SetFloat(directionYHash_g, param.y);
        }
    }

    public void setRatio(float front, float back)
    {
        frontRatio_ = front;
        backRatio_ = back;

    }




	/// <summary>
	/// In the dynamic branch the controller is cleared first, then rebuilt from ctrl_ with clips
	/// keyed by src. A repeated src makes ToDictionary throw.
	/// </summary>
	void Awake()
	{
			anim_ = this.gameObject.GetComponent<Animator>();
		if (this.isDynamicOverride_) {
			this.anim_.runtimeAnimatorController = null;

			var avatarAnim = new AvatarAnimation();
			avatarAnim.setupOverride(this.anim_, this.ctrl_, this.list_.ToDictionary(i=>i.src, i=>i.clip), new AvatarAssetsCache());
		} else {
			this.anim_.runtimeAnimatorController = this.ctrl_;
		}
	}

	// Use this for initialization
	void Start()
	{
		this.anim_.enabled = true;
		// The state name must match the branch taken in Awake: "static" or "dynamic".
		this.anim_.Play(!this.isDynamicOverride_ ? "static" : "dynamic" );
	}



    /// <summary>
    /// The ratio lerps from 1 toward frontRatio_ (y &gt; 0) or backRatio_ (otherwise), by min(|y|,
    /// |x|). For example, x 0.5, y 1 and front 3 give t 0.5, ratio 2 and result (1, 2). Pure
    /// forward or sideways input gives t 0, so the input stays unchanged.
    /// </summary>
    private Vector2 calcBlendParam(Vector2 spd)
    {

        float ratio;
        float acnx = Mathf.Abs(spd.x);

        if (0 < spd.y) {
            ratio = Mathf.Lerp(1.0f, frontRatio_, Mathf.Min(spd.y, acnx));
        } else {
            ratio = Mathf.Lerp(1.0f, backRatio_, Mathf.Min(-spd.y, acnx));
        }

        return new Vector2(spd.x, spd.y) * ratio;
    }







	/// <summary>
	/// Serializable so the inspector can fill list_ with pairs.
	/// </summary>
	[System.Serializable]
	private struct Tmp
	{
		public string src;
		public AnimationClip clip;
	}
}
