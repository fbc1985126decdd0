/*
 * Keeps one instance per type T, since each closed generic type has its own static fields.
 * Instance creates the service on first use. A plain class is built through its constructor. A
 * Component is taken from the scene if one exists; otherwise it is added to a new GameObject under
 * ServiceLocatorRoot, which survives scene loads. clear destroys the GameObject only when the
 * registration owns it.
 */
using System;
using UnityEngine;

/// <summary>
/// 型ごとに一つのサービスを保持する。Component はシーンにあればそれを、無ければ
/// ServiceLocatorRoot の下に GameObject を作って登録する。
/// </summary>
public static class ServiceLocator<T> where T : class
{
	static T instance_;
	static bool owned_;
	static Action onClear_;

	/// <summary>サービス（無ければ生成する）</summary>
	public static T Instance
	{
		get
		{
			if (!Valid)
			{
				create();
			}
			return instance_;
		}
	}

	/// <summary>登録済みのサービス（無ければ null）</summary>
	public static T InstanceOrNull { get { return Valid ? instance_ : null; } }

	/// <summary>登録済みか（破棄された Component は登録なしとみなす）</summary>
	public static bool Valid
	{
		get
		{
			var obj = instance_ as UnityEngine.Object;
			// A destroyed Component still holds a reference, but Unity's == reports it as null. It
			// therefore counts as unregistered, and Instance makes a new one.
			return (ReferenceEquals(obj, null)) ? (instance_ != null) : (obj != null);
		}
	}

	/// <summary>サービスを生成して登録する。既にあれば何もしない。</summary>
	public static void create()
	{
		if (Valid)
		{
			return;
		}
		if (!typeof(Component).IsAssignableFrom(typeof(T)))
		{
			set((T)Activator.CreateInstance(typeof(T), true));
			return;
		}
		var found = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
		if (found != null)
		{
			set(found, false);
			return;
		}
		var go = new GameObject(typeof(T).Name);
		if (typeof(T) == typeof(ServiceLocatorRoot))
		{
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		else
		{
			go.transform.SetParent(ServiceLocator<ServiceLocatorRoot>.Instance.transform, false);
		}
		set(go.AddComponent(typeof(T)) as T);
	}

	/// <summary>
	/// 既存のインスタンスを登録する。destroyOnClear なら clear で GameObject ごと破棄する。
	/// onClear は登録が外れるときに呼ばれる。
	/// </summary>
	public static void set(T instance, bool destroyOnClear = true, Action onClear = null)
	{
		instance_ = instance;
		owned_ = destroyOnClear;
		onClear_ = onClear;
	}

	/// <summary>登録を外す</summary>
	public static void clear()
	{
		var inst = instance_;
		var owned = owned_;
		var onClear = onClear_;
		// The fields are reset before onClear runs. The callback therefore sees the locator empty,
		// and any instance it registers stays registered.
		instance_ = null;
		owned_ = false;
		onClear_ = null;
		if (onClear != null)
		{
			onClear();
		}
		if (owned)
		{
			var comp = inst as Component;
			if (comp != null)
			{
				comp.gameObject.SetActive(false);	// out of FindObjectOfType's reach until the end of the frame
				UnityEngine.Object.Destroy(comp.gameObject);
			}
		}
	}
}

/// <summary>
/// ServiceLocator が生成したサービスの親。pause でサービスの更新を止め、play で戻す。
/// </summary>
public sealed class ServiceLocatorRoot : MonoBehaviour
{
	System.Collections.Generic.List<Behaviour> paused_ = new System.Collections.Generic.List<Behaviour>();

	public void pause()
	{
		foreach (var b in GetComponentsInChildren<Behaviour>())
		{
			// Only enabled Behaviours on active objects are taken, and the root itself is skipped,
			// so play re-enables exactly what pause turned off.
			if (b != this && b.enabled)
			{
				b.enabled = false;
				paused_.Add(b);
			}
		}
	}

	public void play()
	{
		foreach (var b in paused_)
		{
			if (b != null)
			{
				b.enabled = true;
			}
		}
		paused_.Clear();
	}
}
