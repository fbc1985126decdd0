/*
 * Keeps one lazily created instance per type T. create passes nonPublic true to
 * Activator.CreateInstance, so T's parameterless constructor may be private. After clear, the next
 * Instance access builds a new object.
 */
using System;

/// <summary>
/// 型ごとに一つのインスタンスを保持する。Instance で初めて参照したときに生成される。
/// </summary>
public static class Singleton<T> where T : class
{
	static T instance_;

	/// <summary>インスタンス（無ければ生成する）</summary>
	public static T Instance
	{
		get
		{
			if (instance_ == null)
			{
				create();
			}
			return instance_;
		}
	}

	/// <summary>生成済みのインスタンス（無ければ null）</summary>
	public static T InstanceOrNull { get { return instance_; } }

	/// <summary>
	/// Neither Valid nor InstanceOrNull ever creates the instance, unlike Instance.
	/// </summary>
	public static bool Valid { get { return instance_ != null; } }

	/// <summary>インスタンスを生成する。既にあれば何もしない。</summary>
	public static void create()
	{
		if (instance_ == null)
		{
			instance_ = (T)Activator.CreateInstance(typeof(T), true);
		}
	}

	/// <summary>参照を外す（Dispose は呼び出し側が行う）</summary>
	public static void clear()
	{
		instance_ = null;
	}
}
