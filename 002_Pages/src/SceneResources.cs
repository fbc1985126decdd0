using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using IO;

/// <summary>
/// Loads the scene's assets: by name from the asset bundle the path converter names for it
/// (Configs.AssetPathConverter), by bundle and name, or from Resources.
/// </summary>
public static class SceneResources
{
	static readonly ReactiveProperty<bool> isRestored_g = new ReactiveProperty<bool>(true);
	static readonly ReactiveProperty<float> progress_g = new ReactiveProperty<float>(1f);
	static Func<string[]> additionalLocalAssetFileNames_g = () => new string[0];
	static int loadingCount_g;

	/// <summary>
	/// False while loads are running; the loading icon waits for true (GameInitializer).
	/// </summary>
	public static IReadOnlyReactiveProperty<bool> IsRestored { get { return isRestored_g; } }

	public static IReadOnlyReactiveProperty<float> ProgressValue { get { return progress_g; } }

	public static bool IsLoading { get { return loadingCount_g > 0; } }

	/// <summary>
	/// Names of local files, outside the asset bundles, that belong to the scene's assets (the sound data).
	/// </summary>
	public static void setAdditionalLocalAssetFileName(Func<string[]> names)
	{
		additionalLocalAssetFileNames_g = names;
	}

	public static T load<T>(string name) where T : UnityEngine.Object
	{
		return load<T>(Configs.AssetPathConverter.convertAssetBundlePath(name, true), name);
	}

	/// <summary>
	/// Null when the bundle or the asset is not there. A scene's bundle (pageAssets.unity3d) is one the app holds.
	/// </summary>
	public static T load<T>(string assetBundleName, string name) where T : UnityEngine.Object
	{
		var bundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.streamingAssetsPath, assetBundleName));
		return bundle != null ? bundle.LoadAsset<T>(name) : null;
	}

	/// <summary>
	/// Null when the bundle or the asset is not there.
	/// </summary>
	public static UnityEngine.Object load(string name, Type type)
	{
		var bundle = AssetBundle.LoadFromFile(Configs.AssetPathConverter.convertAssetBundlePath(name, true));
		return bundle != null ? bundle.LoadAsset(name, type) : null;
	}

	public static IObservable<T> loadAsync<T>(string name) where T : UnityEngine.Object
	{
		return track(AsyncAssetLoader.loadAssetBundleAsync(Configs.AssetPathConverter.convertAssetBundlePathAsync(name, true)).loadAsync<T>(name));
	}

	public static IObservable<T> loadAsync<T>(string assetBundleName, string name) where T : UnityEngine.Object
	{
		return track(AsyncAssetLoader.loadAssetBundleAsync(assetBundleName).loadAsync<T>(name));
	}

	/// <summary>
	/// Starts the load at once; disposing the handle cancels it.
	/// </summary>
	public static IDisposable loadAsync<T>(string name, Action<T> callback) where T : UnityEngine.Object
	{
		return loadAsync<T>(name).Subscribe(callback);
	}

	public static IObservable<T> loadResoucesAsync<T>(string path) where T : UnityEngine.Object
	{
		return track(Observable.Create<T>(obs =>
		{
			var request = Resources.LoadAsync<T>(path);
			return Observable.EveryUpdate().Where(_ => request.isDone).First()
				.Subscribe(_ => { obs.OnNext(request.asset as T); obs.OnCompleted(); });
		}));
	}

	public static Shader findShader(string name)
	{
		return Shader.Find(name);
	}

	static IObservable<T> track<T>(IObservable<T> source)
	{
		return Observable.Create<T>(obs =>
		{
			loadingCount_g++;
			isRestored_g.Value = false;
			progress_g.Value = 0f;
			return source.Finally(() =>
			{
				loadingCount_g--;
				if (loadingCount_g == 0)
				{
					progress_g.Value = 1f;
					isRestored_g.Value = true;
				}
			}).Subscribe(obs);
		});
	}
}
