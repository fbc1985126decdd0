/*
 * Cameras load asynchronously into cameras_, and loading_ counts the loads still pending.
 * requestPlay resets the timing state for one camera at a time. LateUpdate then adds frame time,
 * snaps past every follow step whose time has run out, interpolates inside the current step from
 * the pose the last one ended on, and adds the summed shake. breakFollowup clears playing_ before
 * calling onEnd, so the callback may start another camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Plays follow-up cameras (FollowupCamera prefabs loaded by name) on the battle camera: the follow list moves it
/// step by step around a base point (or the target when attached), the shake list shakes it; onEnd when all is done.
/// </summary>
public sealed class FollowupCameraCtrl : MonoBehaviourEx
{
	static readonly string[] defaultCameras_g = { "follow_0002", "follow_0003" };

	readonly Dictionary<string, FollowupCamera> cameras_ = new Dictionary<string, FollowupCamera>();
	/// <summary>
	/// Raised once for each newly requested name and lowered when that load errors or completes.
	/// </summary>
	int loading_;

	FollowupCamera playing_;
	Transform target_;
	Vector3 basePos_;
	Quaternion baseRot_;
	Action onEnd_;
	float time_;
	int step_;
	float stepStart_;
	Vector3 fromPos_;
	Quaternion fromRot_;

	public bool IsReady { get { return loading_ == 0; } }

	public void setup()
	{
		load(defaultCameras_g);
	}

	public IEnumerator addAsyncFollowupCameras(string[] names)
	{
		load(names);
		while (!IsReady)
		{
			yield return null;
		}
	}

	public FollowupCamera getFollowupCamera(string name)
	{
		FollowupCamera cam;
		// Names still loading, or whose prefab had no FollowupCamera, are stored as null and so
		// come back null.
		return name != null && cameras_.TryGetValue(name, out cam) ? cam : null;
	}

	public void requestPlay(string name, Transform target, Vector3 basePos, float baseAngleY, Action onStart, Action onEnd)
	{
		// Any camera already playing ends first, so its onEnd runs before this call's onStart.
		breakFollowup();
		var cam = getFollowupCamera(name);
		onStart?.Invoke();
		// A missing camera still gets onStart, then onEnd at once, so callers always see the pair.
		if (cam == null)
		{
			onEnd?.Invoke();
			return;
		}
		playing_ = cam;
		target_ = target;
		basePos_ = basePos;
		baseRot_ = Quaternion.Euler(0f, baseAngleY, 0f);
		onEnd_ = onEnd;
		time_ = 0f;
		step_ = 0;
		stepStart_ = 0f;
		fromPos_ = transform.position;
		fromRot_ = transform.rotation;
	}

	/// <summary>Stops the playing camera where it is; its onEnd still runs.</summary>
	public void breakFollowup()
	{
		if (playing_ == null) return;
		playing_ = null;
		var onEnd = onEnd_;
		onEnd_ = null;
		onEnd?.Invoke();
	}

	void LateUpdate()
	{
		if (playing_ == null) return;
		time_ += Time.deltaTime;

		var follows = playing_.followList;
		// A long frame can finish several steps at once, each snapped to its end pose. With step
		// times 0.5 and 0.5 and time_ 0.7, step 0 ends, stepStart_ becomes 0.5 and step 1 runs at
		// k = 0.4.
		while (step_ < follows.Count && time_ - stepStart_ >= follows[step_].time)
		{
			pose(follows[step_], 1f, out fromPos_, out fromRot_);
			stepStart_ += follows[step_].time;
			step_++;
		}
		Vector3 pos = fromPos_;
		Quaternion rot = fromRot_;
		if (step_ < follows.Count)
		{
			var data = follows[step_];
			pose(data, data.time > 0f ? (time_ - stepStart_) / data.time : 1f, out pos, out rot);
		}
		transform.SetPositionAndRotation(pos + shake(), rot);

		// Play ends once every step is done and the latest shake has run out; with no shakes, that
		// is the frame the last step ends.
		if (step_ >= follows.Count && time_ >= shakeEnd())
		{
			breakFollowup();
		}
	}

	/// <summary>The camera's pose at progress k (0-1) of a step, moving on from the last step's pose.</summary>
	void pose(FollowupData data, float k, out Vector3 pos, out Quaternion rot)
	{
		k = Mathf.Clamp01(k);
		var origin = data.isAttach && target_ != null ? target_.position : basePos_;
		var goalPos = origin + baseRot_ * data.offset;
		Quaternion goalRot;
		var node = string.IsNullOrEmpty(data.targetNode) || target_ == null ? null : target_.Find(data.targetNode);
		// Aiming at a target node wins. Otherwise non-zero angles, or a zero dir, use angles, and
		// only a dir given alone is looked along.
		if (node != null && node.position != goalPos) goalRot = Quaternion.LookRotation(node.position - goalPos);
		else if (data.angles != Vector3.zero || data.dir == Vector3.zero) goalRot = baseRot_ * Quaternion.Euler(data.angles);
		else goalRot = Quaternion.LookRotation(baseRot_ * data.dir);

		if (data.isFixed)
		{
			pos = goalPos;
			rot = goalRot;
			return;
		}
		// lookLerp near 1 turns while moving; near 0 turns once the move is done.
		float look = data.lookLerp <= 0f ? (k >= 1f ? 1f : 0f) : Mathf.Clamp01((k - (1f - data.lookLerp)) / data.lookLerp);
		pos = Vector3.Lerp(fromPos_, goalPos, k);
		rot = Quaternion.Slerp(fromRot_, goalRot, look);
	}

	Vector3 shake()
	{
		var sum = Vector3.zero;
		foreach (var s in playing_.shakeList)
		{
			float t = time_ - s.beginTime;
			if (t < 0f || t > s.shakeTime) continue;
			// rate runs linearly from beginRate to endRate over the shake, and each axis is a sine
			// with its own start phase and speed.
			float rate = Mathf.Lerp(s.beginRate, s.endRate, s.shakeTime > 0f ? t / s.shakeTime : 1f);
			sum += new Vector3(
				s.shakePower.x * Mathf.Sin(s.cycleBegin.x + s.cycleSpeed.x * t),
				s.shakePower.y * Mathf.Sin(s.cycleBegin.y + s.cycleSpeed.y * t),
				s.shakePower.z * Mathf.Sin(s.cycleBegin.z + s.cycleSpeed.z * t)) * rate;
		}
		return sum;
	}

	float shakeEnd()
	{
		float end = 0f;
		foreach (var s in playing_.shakeList) end = Mathf.Max(end, s.beginTime + s.shakeTime);
		return end;
	}

	void load(string[] names)
	{
		foreach (var name in names)
		{
			if (string.IsNullOrEmpty(name) || cameras_.ContainsKey(name)) continue;
			// A null placeholder marks the name as requested, so repeat calls skip it while the
			// load runs.
			cameras_[name] = null;
			loading_++;
			SceneResources.loadAsync<GameObject>(name).Subscribe(
				prefab => cameras_[name] = prefab != null ? prefab.GetComponent<FollowupCamera>() : null,
				_ => loading_--,
				() => loading_--).AddTo(this);
		}
	}
}
