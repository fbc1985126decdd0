/*
 * Spawns fading copies of an avatar's meshes under a root object. setup creates that root only
 * when its observable is subscribed, and play reads it, so setup must be subscribed first. If the
 * root is missing, play counts as stopped on its first frame and completes at once. A single
 * per-frame subscription adds snapshots, ages them and destroys expired ones. Dispose destroys the
 * root along with any clone still under it.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Leaves after-images of a unit's avatar in its trans-am state: every interval seconds a snapshot of the
/// avatar's meshes, tinted with the colour, stays keep seconds and fades; Noize ones also jitter. Runs until stopped.
/// </summary>
public sealed class TransAmCloneDischarger : IDisposable
{
	/// <summary>
	/// Largest drift speed of a Noize clone, in local units per second, because it is multiplied by
	/// the frame time.
	/// </summary>
	const float noizeWidth_g = 0.05f;

	Transform root_;

	public UniRx.IObservable<Unit> setup(Transform parent)
	{
		// Defer creates a new root on each subscription and overwrites root_ with it.
		return Observable.Defer(() =>
		{
			root_ = new GameObject("TransAmCloneDischarger").transform;
			root_.SetParent(parent, false);
			return Observable.ReturnUnit();
		});
	}

	public UniRx.IObservable<Unit> play(Common.Avatar.AliceAvatarProvider provider, TransAmClone.EffectType effectType, Color color, float interval, float keep, CancellationToken stop)
	{
		return Observable.Create<Unit>(observer =>
		{
			var clones = new List<KeyValuePair<GameObject, float>>();
			// Starting at zero makes the first frame take a snapshot at once.
			float next = 0f;
			bool isStopped = false;
			var handle = Observable.EveryUpdate().Subscribe(_ =>
			{
				float dt = Time.deltaTime;
				// Stopping latches: once any of these conditions holds, no new snapshot is taken
				// even if the condition later clears.
				isStopped |= stop.IsCancellationRequested || provider == null || root_ == null;
				if (!isStopped && (next -= dt) <= 0f)
				{
					// Never shorter than one frame, so there is at most one snapshot per frame; an
					// interval of 0.01 at dt 0.033 still gives one snapshot every frame.
					next = Mathf.Max(interval, dt);
					clones.Add(new KeyValuePair<GameObject, float>(snapshot(provider, color), 0f));
				}
				// The loop runs backwards so that RemoveAt does not skip the entry after a removed
				// one.
				for (int i = clones.Count - 1; i >= 0; i--)
				{
					var clone = clones[i].Key;
					float age = clones[i].Value + dt;
					clones[i] = new KeyValuePair<GameObject, float>(clone, age);
					// A clone destroyed elsewhere, for example together with the root, compares
					// equal to null and is simply dropped.
					if (clone == null) { clones.RemoveAt(i); continue; }
					if (age >= keep)
					{
						UnityEngine.Object.Destroy(clone);
						clones.RemoveAt(i);
						continue;
					}
					// Alpha falls linearly with age: keep 0.5 and age 0.2 give 1 - 0.4 = 0.6.
					fade(clone, color, 1f - age / Mathf.Max(keep, 0.0001f));
					if (effectType == TransAmClone.EffectType.Noize)
					{
						clone.transform.localPosition += UnityEngine.Random.rotation * Vector3.forward * UnityEngine.Random.Range(0f, noizeWidth_g) * dt;
					}
				}
				// Completion waits until the existing clones have faded out, not just for the stop
				// signal.
				if (isStopped && clones.Count == 0)
				{
					observer.OnNext(Unit.Default);
					observer.OnCompleted();
				}
			});
			// Disposing early destroys the remaining clones at once instead of letting them fade.
			return Disposable.Create(() =>
			{
				handle.Dispose();
				foreach (var c in clones) if (c.Key != null) UnityEngine.Object.Destroy(c.Key);
				clones.Clear();
			});
		});
	}

	public void Dispose()
	{
		if (root_ != null) UnityEngine.Object.Destroy(root_.gameObject);
		root_ = null;
	}

	GameObject snapshot(Common.Avatar.AliceAvatarProvider provider, Color color)
	{
		var clone = new GameObject("TransAmClone");
		clone.transform.SetParent(root_, false);
		foreach (var r in provider.Renderers)
		{
			if (r == null || !r.enabled) continue;
			var mesh = new Mesh();
			var skinned = r as SkinnedMeshRenderer;
			// Skinned renderers are baked into a new mesh that freezes the current pose; other
			// renderers share their MeshFilter mesh.
			if (skinned != null) skinned.BakeMesh(mesh);
			else mesh = r.GetComponent<MeshFilter>()?.sharedMesh;
			if (mesh == null) continue;

			var part = new GameObject(r.name, typeof(MeshFilter), typeof(MeshRenderer));
			part.transform.SetParent(clone.transform, false);
			part.transform.position = r.transform.position;
			part.transform.rotation = r.transform.rotation;
			part.transform.localScale = r.transform.lossyScale;
			part.GetComponent<MeshFilter>().sharedMesh = mesh;
			var materials = r.sharedMaterials;
			var tinted = new Material[materials.Length];
			for (int i = 0; i < materials.Length; i++)
			{
				// Each material is copied, so tinting and fading never change the avatar's own
				// materials.
				tinted[i] = materials[i] != null ? new Material(materials[i]) { color = color } : null;
			}
			part.GetComponent<MeshRenderer>().sharedMaterials = tinted;
		}
		return clone;
	}

	static void fade(GameObject clone, Color color, float alpha)
	{
		// Color is a struct parameter, so scaling its alpha leaves the caller's color unchanged;
		// every material on the clone gets the same color.
		color.a *= alpha;
		foreach (var r in clone.GetComponentsInChildren<MeshRenderer>())
		{
			foreach (var m in r.sharedMaterials) if (m != null) m.color = color;
		}
	}
}
