/*
 * Animates one collectible through spawn, stay, go and destroy states. It bursts out from a point,
 * waits, then accelerates toward the current player and is hidden on arrival. update adds frame
 * time to time_, and each state resets time_ when it boots. update returns true while the state
 * machine reports 0; the destroy state returns -1.
 */
using UnityEngine;

public sealed class ItemPrizeSPSeed : MonoBehaviourEx
{
	private MyFSM state_ = new MyFSM();
	private Vector3 initializePos_ = Vector3.zero;
	private float spawnTime_ = 0.2f;
	private float stayTime_ = 0.6f;
	private float speed_ = 10.0f;
	private float spreadRange_ = 3.0f;
	private System.Action onGet_ = null;
	private Vector3 spreadPos_ = Vector3.zero;
	private float accelTime_ = 5.0f;
	private float time_ = 0.0f;

	[SerializeField] private AnimationCurve spawnCurve_ = null;
	[SerializeField] private AnimationCurve accelCurve_ = null;

	public void set(Vector3 pos, float spawnTime, float stayTime, float speed, float spreadRange, float accelTime, System.Action onGet = null)
	{
		spawnTime_ = spawnTime;
		stayTime_ = stayTime;
		speed_ = speed;
		spreadRange_ = spreadRange;
		accelTime_ = accelTime;
		// Random pitch and yaw between 0 and 90 degrees.
		transform.localRotation = Quaternion.Euler(range(0.0f, 90.0f), range(0.0f, 90.0f), 0.0f);
		initializePos_ = pos;
		onGet_ = onGet;
		state_.transition(spawn);
	}

	public bool update()
	{
		time_ += Common.AppTime.DeltaTime;
		return 0 == state_.update();
	}

	public void destroy()
	{
		state_.transition(destroy);
	}

	private float range(float s, float e)
	{
		return Random.Range(s, e);
	}

	private int spawn(int signal)
	{
		switch (signal)
		{
			case StateMachineBase.FSMBase.SignalBoot:
			{
				time_ = 0.0f;
				// A random direction inside a cube, normalized and scaled to spreadRange_; a
				// near-zero vector normalizes to zero.
				spreadPos_ = new Vector3(range(-1.0f, 1.0f), range(-1.0f, 1.0f), range(-1.0f, 1.0f)).normalized * spreadRange_;
				break;
			}
			case StateMachineBase.FSMBase.SignalUpdate:
			{
				// Example: spawnTime 0.2 at time 0.1 gives rate 0.5, and the curve scales the
				// offset; at rate 1 or more the seed moves to stay.
				var rate = time_ / spawnTime_;
				var spreadVal = spawnCurve_.Evaluate(rate) * spreadPos_;
				transform.position = initializePos_ + spreadVal;
				if (1.0f <= rate)
				{
					state_.transition(stay);
				}
				break;
			}
		}
		return 0;
	}

	private int stay(int signal)
	{
		switch (signal)
		{
			case StateMachineBase.FSMBase.SignalBoot:
			{
				time_ = 0.0f;
				break;
			}
			case StateMachineBase.FSMBase.SignalUpdate:
			{
				// Leaves for go only once time_ is strictly greater than stayTime_.
				if(stayTime_ < time_)
				{
					state_.transition(go);
				}
				break;
			}
		}
		return 0;
	}

	private int go(int signal)
	{
		switch (signal)
		{
			case StateMachineBase.FSMBase.SignalBoot:
			{
				time_ = 0.0f;
				break;
			}
			case StateMachineBase.FSMBase.SignalUpdate:
			{
				var rate = time_ / accelTime_;
				// Distance per frame; example: curve value 1, speed 10 and delta 0.016 give 0.16
				// units.
				var speed = accelCurve_.Evaluate(rate) * speed_ * Common.AppTime.DeltaTime;
				var player = UnitManager.Instance.getCurrentPlayer();
				if (player != null)
				{
					var targetPos = player.getCenter();
					var pos = transform.position;
					// Within 1 unit it switches to destroy, but still moves this frame.
					if(Vector3.Magnitude(pos - targetPos) < 1.0f)
					{
						state_.transition(destroy);
					}
					transform.position = Vector3.MoveTowards(pos, targetPos, speed);
				}
				else
				{
					state_.transition(destroy);
				}
				break;
			}
		}
		return 0;
	}

	private int destroy(int signal)
	{
		switch (signal)
		{
			case StateMachineBase.FSMBase.SignalBoot:
			{
				// onGet runs on every entry into destroy, including when the player is missing or
				// destroy() is called from outside; the object is then deactivated.
				if(onGet_ != null)
				{
					onGet_();
				}
				gameObject.SetActive(false);
				break;
			}
		}
		return -1;
	}

	private class MyFSM : StateMachineBase.FSMBase
	{
	}
}
