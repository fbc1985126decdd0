/*
 * Sends an API request through the shared RpcQueue so that calls run one after another, and
 * updates the server clock from each response's server_time. When a res callback is given, the
 * request is queued at once, the result goes to that callback and an empty observable is returned.
 * Without a callback, nothing is sent until the observable is subscribed. The response then comes
 * through a coroutine-backed observable that honours cancellation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
namespace WebApi
{
    /// <summary>
    /// API呼び出しで、 subscribe() の戻り値を使わずに呼びたい場合に使う res にセットして使う版
    /// </summary>
    public abstract class CallerBase
    {
        protected static IObservable<T> callerCore<T>(Func<Client, Action<Dictionary<string, object>, Client.Responder, bool>> apiSelecter, Dictionary<string, object> param, Action<T> res, bool isUseMsgPack) where T : JsonSchemaBakedClassGenerator.BakedBase
        {
            // Runs for every response, even after cancellation, so the clock stays in sync. The
            // response must be a T whose CoreJson is a dictionary holding a boxed Int64 under
            // server_time, or the cast or lookup throws.
            Action<object> callRes = r =>
            {
                var body = (T)r;
                var json = (Dictionary<string, object>)body.CoreJson;
                Timer.ServerClock.update((Int64)json["server_time"]);
            };

            // The request is queued here, when callerCore is called, not when the returned
            // observable is subscribed.
            if (res != null)
            {
                //APIを順次実行
                ServiceLocator<RpcQueue>.Instance.sequential(serv => apiSelecter((Client)serv)(param, rdata => { callRes(rdata); res((T)rdata); }, isUseMsgPack));
                //戻り値が欲しい人用にダミーを返す
                return Observable.Empty<T>();
            }
            else
            {
                return Observable.Create<T>(obs =>
                {
                    return Observable.FromCoroutine<T>((obs2, cancel) => callerCroutine(obs2, cancel, callback =>
                    {
                        ServiceLocator<RpcQueue>.Instance.sequential(serv =>
                        {
                            if (cancel.IsCancellationRequested) return; //キャンセル済み

                            apiSelecter((Client)serv)(param, rdata =>
                            {
                                callRes(rdata);
                                // If the subscription was cancelled while the request was in
                                // flight, the clock update above still happens and only delivery
                                // to the observer is dropped.
                                if (!cancel.IsCancellationRequested)
                                {
                                    callback(rdata);
                                }
                            }, isUseMsgPack);
                        });
                    })).Subscribe(obs);
                });
            }
        }

        /// <summary>
        /// caller 関数をコルーチン化するコード
        /// </summary>
        static IEnumerator callerCroutine<T>(IObserver<T> observer, CancellationToken cancel, Action<Action<object>> caller) where T : JsonSchemaBakedClassGenerator.BakedBase
        {
            //開始前なら処理しない
            if (cancel.IsCancellationRequested) yield break;

            // Pushes the one response, cast to T, to the observer and then completes the stream.
            Action<object> res = (object r) =>
            {
                try
                {
                    observer.OnNext((T)r);
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    throw (ex);
                }
                finally
                {
                    observer.OnCompleted();
                }
            };

            //成功レスポンスフラグ
            bool isSuccess = false;

            //responderを渡して通信開始
            caller((object r) => res(r));

            //成功レスポンス待ち
            while (!isSuccess && !cancel.IsCancellationRequested)
            {
                yield return null;
            }
        }
    }
}
