/*
 * Extends streams of reference-counted AssetBundleAccessor values with asset loading. loadAsync
 * and loadAllAsync each create a per-subscription cancellation token and pass it to an Impl
 * method. For each accessor, the Impl method takes an extra reference while the load runs and
 * emits results as nested observables, which the public wrappers flatten with SelectMany.
 * Disposing the token sets a cancel flag, so later load callbacks stop forwarding. loadSequential
 * instead runs a list of accessor functions in order through Concat.
 */
namespace UniRx {
    using UnityEngine;
    
    using System;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    
    using Container;
    using IO;

    public static class AsyncAssetLoaderExtension {

        public static IObservable<T> loadAsync<T>(this IObservable<RefCountDisposable<AssetBundleAccessor>> source, string name) where T : UnityEngine.Object {
            return Observable.Create<T>(obs =>{
                // Created once per subscription to the returned stream; it can be assigned only
                // once, so a second source value fails on assignment.
                var subscription = new SingleAssignmentDisposable();
                // The Impl emits each loaded asset wrapped in Observable.Return; SelectMany
                // unwraps it, so subscribers receive T directly.
                var disposable = loadAsyncImpl<T>(source, name, subscription)
                    .SelectMany(r => r)
                    .Subscribe(r => obs.OnNext(r), obs.OnError, obs.OnCompleted);

                // Disposing this releases the cancellation token, which drops the accessor
                // reference inside the Impl, and also disposes the flattened chain.
                return new CompositeDisposable(subscription, disposable);
            });
        }





        public static IObservable<T[]> loadAllAsync<T>(this IObservable<RefCountDisposable<AssetBundleAccessor>> source) where T : UnityEngine.Object {
            return Observable.Create<T[]>(obs =>{
                var subscription = new SingleAssignmentDisposable();
                // Same shape as loadAsync, but each item is the whole T[] that the accessor's
                // loadAllAsync emits.
                var disposable = loadAllAsyncImpl<T>(source, subscription)
                    .SelectMany(r => r)
                    .Subscribe(r => obs.OnNext(r), obs.OnError, obs.OnCompleted);

                return new CompositeDisposable(subscription, disposable);
            });
        }


        //////////////////////
        static IObservable<IObservable<T>> loadAsyncImpl<T>(IObservable<RefCountDisposable<AssetBundleAccessor>> source, string name, SingleAssignmentDisposable subscription) where T : UnityEngine.Object {
            return Observable.Create<IObservable<T>>(obs =>{
                var disposable = source.Subscribe(Observer.Create<RefCountDisposable<AssetBundleAccessor>>(r =>{
                    AssetBundleAccessor ab = null;
                    try {
                        // If this cast throws, the error goes to the observer and this value is
                        // skipped before any reference is added or released.
                        ab = (AssetBundleAccessor)r;
                    } catch (System.Exception e) {
                        obs.OnError( e );
                        return;
                    }

                    // isCancel stops forwarding once the token is disposed; isReleased stops the
                    // error and completion handlers from disposing r again after a null item.
                    bool isCancel = false;
                    bool isReleased = false;
                    // Cancelling disposes r once; the reference added below is released separately
                    // by the load's error or completion handler.
                    subscription.Disposable = Disposable.Create(()=>{
                        isCancel = true;
                        r.Dispose();
                    });


                    r.addRef(); // load中にdisposeさせない

                    ab.loadAsync<T>(name, null).Subscribe( (i) => {
                        // キャンセルされてたら動作させない
                        if(!isCancel){
                            // A null item counts as a failed load; its reference is released here,
                            // and the completion and error paths then skip their release.
                            if(i == null){
                                isReleased = true;
                                r.Dispose();
                                obs.OnError(new System.Exception("load failed request name : " + name));
                            }else{
                                // Each asset becomes a single-item observable to match the nested
                                // stream type that loadAsync flattens.
                                obs.OnNext( Observable.Return(i) );
                            }
                        }
                    }, ex => {
                        // Releases the load's reference unless the null-item path already released
                        // it.
                        if(!isReleased) r.Dispose();
                        // キャンセルされてたら動作させない
                        if(!isCancel){
                            obs.OnError(ex);
                        }
                    }, () => {
                        if(!isReleased) r.Dispose();
                        // キャンセルされてたら動作させない
                        if(!isCancel){
                            obs.OnCompleted();
                        }
                    });
                }));

                // Only the source subscription is returned; a load already running is cut off only
                // through the token's cancel flag.
                return disposable;
            });
        }





        /// <summary>
        /// Same flow as loadAsyncImpl but without the null-item check, so whatever array the load
        /// emits is forwarded unchanged and r is released in the error or completion handler.
        /// </summary>
        static IObservable<IObservable<T[]>> loadAllAsyncImpl<T>(IObservable<RefCountDisposable<AssetBundleAccessor>> source, SingleAssignmentDisposable subscription) where T : UnityEngine.Object {
            return Observable.Create<IObservable<T[]>>(obs =>{
                var disposable = source.Subscribe(Observer.Create<RefCountDisposable<AssetBundleAccessor>>(r =>{
                    AssetBundleAccessor ab = null;
                    try {
                        ab = (AssetBundleAccessor)r;
                    } catch (System.Exception e) {
                        obs.OnError( e );
                        return;
                    }

                    bool isCancel = false;
                    subscription.Disposable = Disposable.Create(()=>{
                        isCancel = true;
                        r.Dispose();
                    });

                    r.addRef(); // load中にdisposeさせない

                    // Each emitted array is wrapped in Observable.Return for the outer SelectMany.
                    ab.loadAllAsync<T>(null).Subscribe( (i) => {
                        // キャンセルされてたら動作させない
                        if(!isCancel){
                            obs.OnNext( Observable.Return(i) );
                        }
                    }, ex => {
                        r.Dispose();
                        // キャンセルされてたら動作させない
                        if(!isCancel){
                            obs.OnError(ex);
                        }
                    }, () => {
                        r.Dispose();
                        // キャンセルされてたら動作させない
                        if(!isCancel){
                            obs.OnCompleted();
                        }
                    });
                }));

                return disposable;
            });
        }

        ////////////////////////////////////////////////////////////
        // SequentialLoadersHandler
        public static IObservable<TR> loadSequential<TR>(this IObservable<RefCountDisposable<AssetBundleAccessor>> source, params System.Func<AssetBundleAccessor, IObservable<TR>>[] args) {
            // With no functions, emits one default(TR) and completes without subscribing to
            // source.
            if (args.Length == 0) {
                return Observable.Return(default(TR));
            }

            return Observable.Create<TR>(obs =>{
                // sources
                System.Collections.Generic.IList<System.Func<AssetBundleAccessor, IObservable<TR>>> _sources = args;

                if(_sources == null){
                    _sources = new System.Collections.Generic.List<System.Func<AssetBundleAccessor, IObservable<TR>>>();
                    foreach(var a in args){
                        _sources.Add(a);
                    }
                }

                var count = _sources.Count;
                if (count == 0) {
                    obs.OnCompleted();
                    return Disposable.Empty;
                }



                // abDisposable holds the release of the accessor reference and subscription holds
                // the running chain; being single-assignment, both fail if source delivers a
                // second accessor.
                var abDisposable = new SingleAssignmentDisposable();
                var subscription = new SingleAssignmentDisposable();

                var gate = new CompositeDisposable {
                    abDisposable,
                    subscription,
                    source.Subscribe(r=>{
                        AssetBundleAccessor ab = null;
                        try {
                            ab = (AssetBundleAccessor)r;
                        } catch (System.Exception e) {
                            obs.OnError( e );
                            return;
                        }

                        // The accessor reference is released only when the returned gate is
                        // disposed, not when the sequence completes.
                        abDisposable.Disposable = Disposable.Create(r.Dispose);

                        // ToObservable pushes every function through Select, which calls each one
                        // with the same accessor, but Concat subscribes to the resulting
                        // observables one at a time in list order; with f1 and f2, all of f1's
                        // items come before f2's, and an error from either ends the output.
                        subscription.Disposable = _sources.ToObservable()
                            .Select(sr => sr.Invoke(ab))
                            .Concat()
                            .Subscribe(sr => obs.OnNext(sr), ex => obs.OnError(ex), obs.OnCompleted);
                    }, ex => {
                        obs.OnError(ex);
                    })
                };

                // Disposing gate releases the accessor reference, stops the running chain and
                // unsubscribes from source together.
                return gate;
            });
        }
    }
}
