using UnityEngine;

/// <summary>
/// The root of a special skill's model: plays its animator and passes the callbacks on to every
/// SpAttackEvent below it, which receive the motion's events.
/// </summary>
public sealed class SpAttackBody : MonoBehaviour
{
	private Animator anim_;
	private SpAttackEvent[] events_;

	private Animator Anim { get { return anim_ ?? (anim_ = GetComponentInChildren<Animator>(true)); } }
	private SpAttackEvent[] Events { get { return events_ ?? (events_ = GetComponentsInChildren<SpAttackEvent>(true)); } }

	/// <summary>isAdd keeps the callbacks already set; otherwise this one replaces them.</summary>
	public void setSpAttackEventCallBack(SpAttackEvent.SpAttackEventCallback callBack, bool isAdd)
	{
		foreach (var ev in Events) {
			ev.spAttackEventCallback = isAdd ? ev.spAttackEventCallback + callBack : callBack;
		}
	}

	public void setSpAttackEventCallBack(SpAttackEvent.SpAttackSoundEventCallback callBack, bool isAdd)
	{
		foreach (var ev in Events) {
			ev.spAttackSoundEventCallback = isAdd ? ev.spAttackSoundEventCallback + callBack : callBack;
		}
	}

	public void setSpEffectEventCallBack(SpAttackEvent.SpAttackEffectCallBack callBack, bool isAdd)
	{
		foreach (var ev in Events) {
			ev.spEffectEventCallback = isAdd ? ev.spEffectEventCallback + callBack : callBack;
		}
	}

	public void resetAnimTrigger(string name)
	{
		if (Anim != null) Anim.ResetTrigger(name);
	}

	public void setAnimTrigger(string name)
	{
		if (Anim != null) Anim.SetTrigger(name);
	}

	public void setAnimSpeed(float speed)
	{
		if (Anim != null) Anim.speed = speed;
	}

	public void playAnim(int stateHash)
	{
		if (Anim != null) Anim.Play(stateHash);
	}
}
