/*
 * Loads animation clips for the viewer, fetching each distinct clip name once with a time limit
 * per clip. The loaded assets are registered in the cache, and the method returns the caller's
 * names mapped to those clips. A clip that fails or times out is dropped instead of failing the
 * whole batch, so the result simply lacks its entries.
 */
using Common.Avatar;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class AvatarAssetsCacheViewer : AvatarAssetsCache
{
  private const float TIME_OUT_SEC = 10f;
  private const string CLIP_DIR_PATH = "Assets/AssetBundle/hd/avatar/clips/";
  
  public AvatarAssetsCacheViewer() : base() { }

  public override IObservable<RuntimeAnimatorController> loadAnimatorController()
  {
    // The viewer loads this one fixed controller name for every avatar.
    return loadAnimatorController("allStatesAnimationController");
  }

  public override IObservable<Dictionary<string, AnimationClip>> loadAnimations(Dictionary<string, string> clipNameMap)
  {
    var disposable = new CompositeDisposable();

    return Observable.Create<Dictionary<string, AnimationClip>>(obs =>
    {
      return new CompositeDisposable
      {
        Observable.WhenAll(
          clipNameMap
            .Select(i => i.Value).Distinct()
            .Select(i => loadAnimationClipConsideTimeOut(i))
            .ToArray())
        .Select(ary => ary.Where(i => (i != null)).ToArray())
        .Do(ary =>
        {
          // Registration runs before the dictionary is built, so every non-null entry is cached,
          // including one with a null Asset or one that no key maps to.
          regist(ary.Select(i => i.Id).ToArray(), ary, SecondCacheType.Clip);
        })
        .Select(ary =>
        {
          // ToDictionary needs distinct asset names; two loaded assets with the same name would
          // throw here.
          var aryDic = ary
            .Where(i => i.Asset != null)
            .ToDictionary(i => i.Asset.name, j => j.Asset);

          var dic = new Dictionary<string, AnimationClip>();

          // Several keys may share one value: keys k1 and k2 both mapped to clip x load x once and
          // both receive it, while a key whose clip did not load is left out.
          foreach ( var pair in clipNameMap )
          {
            AnimationClip val = null;
            if( aryDic.TryGetValue(pair.Value, out val))
            {
              dic.Add(pair.Key, val);
            }
          }
          return dic;
        }).Subscribe(obs),
        disposable,
      };
    });
  }

  // タイムアウトを組み込んだロード処理
  private IObservable<DisposableAsset<AnimationClip>> loadAnimationClipConsideTimeOut(string name)
  {
    return Observable.Create<DisposableAsset<AnimationClip>>(obs =>
    {
      return Observable.ReturnUnit().Subscribe(_ =>
      {
        loadAnimationClip(name).Timeout(TimeSpan.FromSeconds(TIME_OUT_SEC)).Subscribe
          (
          ret =>
          {
            obs.OnNext(ret);
          },
          ex =>
          {
            // A failure or the timeout becomes a null item plus normal completion, so WhenAll
            // still finishes and the null is filtered out downstream.
            obs.OnNext(null);
            obs.OnCompleted();
          },
          () =>
          {
            obs.OnCompleted();
          });
      });
    });
  }
}
