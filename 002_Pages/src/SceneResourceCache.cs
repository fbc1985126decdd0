/*
 * Loads named resources one per frame from a queue and caches them by name. request queues an
 * element, records it by name in requests_, and starts the process coroutine when the queue goes
 * from empty to one item. process dequeues each element, skips cancelled ones, loads through
 * SceneResources.load, stores the result, and reports Finished or Failed to the combined
 * callbacks. Cancelling only flags an element and reports Canceled at once, and the element stays
 * queued until process reaches it and drops it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class SceneResourceCache : MonoBehaviour {


	//	enum

	/// <summary>
	/// 非同期での読み込み過程を示したコールバックの値。
	/// </summary>
	public enum Status {
		Finished,	/// <summary> 終了。 </summary>
		Failed,		/// <summary> 失敗。 </summary>
		Canceled	/// <summary> 中断。 </summary>
	};
	
	
	//	クラス
	private class QueueElement {
		public string Name { get; set; }
		public Type Type { get; set; }
		public Action<string, UnityEngine.Object, Status> Callback { get; set; }
		public bool IsCancelled { get; set; }
		public QueueElement( string name, Type type, Action<string, UnityEngine.Object, Status> callback  ) {
			Name = name;
			Type = type;
			Callback = callback;
			IsCancelled = false;
		}
	}


	[SerializeField] Dictionary<string, UnityEngine.Object> resources_ = new Dictionary<string, UnityEngine.Object>();
	Queue<QueueElement> loadQueue_ = new Queue<QueueElement>();
	/// <summary>
	/// Maps the names of elements still in the queue, cancelled or not, so that repeated requests
	/// merge into a single load.
	/// </summary>
	Dictionary<string, QueueElement> requests_ = new Dictionary<string, QueueElement>();


	/// <summary>
	/// シーン開始時にそのシーンのリソースをリロードできるように、シーンロード直後に呼ばれます。
	/// </summary>
	public void setup() {
		clear();
	}

	
	/// <summary>
	/// キャッシュを空にする。
	/// </summary>
	public void clear() {
		resources_.Clear();
		// Queued elements are only flagged and notified here. They stay in loadQueue_, and still
		// count in countRemains, until process drops them.
		foreach( var element in loadQueue_ ) {
			cancelImpl( element );
		}
	}


	/// <summary>
	/// リソース取得。
	/// </summary>
	/// <typeparam name="T">型。</typeparam>
	/// <param name="name">リソースファイル名。</param>
	public T @get<T>( string name ) where T : UnityEngine.Object {
		return (T)@get( name );
	}


	/// <summary>
	/// リソース取得。
	/// </summary>
	/// <param name="name">リソースファイル名。</param>
	public UnityEngine.Object @get( string name ) {
		UnityEngine.Object ret;
		if( resources_.TryGetValue( name, out ret ) ) {
			return ret;
		}
		return null;
	}


	/// <summary>
	/// 残りのリクエスト数。
	/// </summary>
	public int countRemains() {	return loadQueue_.Count;	}
	
	
	/// <summary>
	/// コールバック追加。
	/// </summary>
	/// <param name="callback">リソース読み込み過程通知コールバック。</param>
	public void addCallback( Action<string, UnityEngine.Object, Status> callback ) {
		// A nameless element loads nothing. Its callback fires with a null name once every request
		// queued before it has been handled.
		request( null, null, callback );
	}	

	
	/// <summary>
	/// 登録済みのリソースを登録。
	/// </summary>
	/// <param name="name">リソース名。</param>
	/// <param name="resource">リソース。</param>
	public void
	regist( string name, UnityEngine.Object resource ) {
		// Dictionary.Add throws if the name is already cached.
		resources_.Add( name, resource );
	}


	/// <summary>
	/// リクエスト。
	/// </summary>
	/// <param name="name">リソースファイル名。</param>
	/// <param name="type">リソースと同じ型名。</param>
	/// <param name="callback">リソース読み込み過程通知コールバック。</param>
	public void
	request( string name, Type type, Action<string, UnityEngine.Object, Status> callback ) {	

		//	同一リクエストならキャンセルを解除してコールバック連結のみ
		QueueElement element;
		if( !string.IsNullOrEmpty( name ) ) {

			// A failed load caches null, so that name does not count as registered here and gets
			// queued again.
			if( null != @get( name ) ) return;	//	登録済みならキューインしない。

			if( requests_.TryGetValue( name, out element ) ) {
				// Requesting a cancelled element that is still queued revives it. Its earlier
				// callbacks were already cleared by cancelImpl.
				element.IsCancelled = false;
				if( null != callback ) {
					element.Callback = (Action<string, UnityEngine.Object, Status>)Delegate.Combine( element.Callback,	callback );
				}
				return;
			}
		}

		//	要求追加
		element = new QueueElement( name, type, callback );
		loadQueue_.Enqueue( element );
		if( null != name ) {
			requests_.Add( name, element );
		}

		//	1件しか登録されていなければ(=キュー待機でなければ)読み込み開始
		if( 1 == loadQueue_.Count ) {
			// A running process loop handles everything queued later, so only the first item has
			// to start it.
			StartCoroutine( "process" );
		}
	}


	/// <summary>
	/// リクエスト取り消し。
	/// </summary>
	/// <param name="name">リソースファイル名。</param> 
	public void
	cancel( string name ) {

		QueueElement element;
		if( requests_.TryGetValue( name, out element ) ) {
			cancelImpl( element );
		}
	}

	
	//	内部関数群


	private void
	cancelImpl( QueueElement element ) {

		// The flag makes cancelling a second time do nothing, so a callback receives Canceled at
		// most once.
		if( element.IsCancelled ) return;
		element.IsCancelled = true;
		if( null != element.Callback ) {
			element.Callback( element.Name, null, Status.Canceled );
			element.Callback = null;
		}
	}
	

	private IEnumerator process() {

		while( 0 < loadQueue_.Count ) {
			// Each iteration waits a frame before it dequeues, so requests for A then B finish
			// over two frames.
			yield return null;
	
			var element = loadQueue_.Dequeue();

			if( null != element.Name ) {
				requests_.Remove( element.Name );
			}

			if( element.IsCancelled ) {
				continue;
			}

			UnityEngine.Object resource = null;
			var status = Status.Finished;

			if( null != element.Name ) {
				resource = SceneResources.load( element.Name, element.Type );
				if( null == resource ) {
					status = Status.Failed;
				}
				resources_[ element.Name ] = resource;
			}

			if( null != element.Callback ) {
				element.Callback( element.Name, resource, status );
			}
		}
	}
}
