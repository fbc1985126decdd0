/*
 * Loads the background prefab for a product from an asset bundle and keeps a single instance of it
 * as a child. setup must run first, since it stores the bundle path that loadCore uses.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Street {
using System;
using UnityEngine;
using UniRx;
using IO;

public sealed class BgManager : MonoBehaviourEx {

	private string astBdlPath_;
	private uint productId_;
	private IDisposable ldHdl_;
	private GameObject currentBody_;

	public IObservable<Unit> setup(string astBdlPath, uint productId) {
		this.astBdlPath_ = astBdlPath;
		return loadCore(productId);
	}

	public void refresh(uint productId) {
		if(productId_ == productId) {
			return;
		}
		// A load still running for an earlier product is disposed before the new one starts.
		ldHdl_?.Dispose();
		ldHdl_ = loadCore(productId).Subscribe(_ => {
			ldHdl_ = null;
		});
	}

	//--------

	public IObservable<Unit> loadCore(uint productId) {
		if(productId_ == productId) {
			return Observable.ReturnUnit();
		}
		// The id is stored before the load finishes, so repeated calls with the same id do
		// nothing. productId_ starts at 0, so an id of 0 loads nothing.
		this.productId_ = productId;
		string assName = Festa_ProductTableAccessor.Instance.getBgName(productId_);
		return AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(astBdlPath_, assName).Select(a => {
			// The previous instance is destroyed just before the new one is created.
			DestroyImmediate(currentBody_);
			currentBody_ = Instantiate(a, transform, false);
			return Unit.Default;
		});
	}
}
}
