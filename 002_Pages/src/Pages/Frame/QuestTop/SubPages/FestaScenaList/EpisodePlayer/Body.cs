/*
 * Plays one festa scenario. play asks for confirmation unless the scenario is New, then playCore
 * runs the playScenario coroutine through UniRx and keeps the subscription in playScenarioHandle_
 * so it can be cancelled on restart or destroy. The coroutine fades out, reports the read to the
 * server unless the scenario is a prolog, refreshes the list through the callbacks, runs the
 * scenario player and fades back in. setup must supply the texture manager before play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Config;
using Sub.UI;
using Sub.UI.SimpleWindow;
using UniRx;
using WebApi.Decoder;
using WebApi.Decoder.Api.Festa;


namespace Pages {
namespace Frame {
namespace QuestTop.SubPages.FestaScenaList.EpisodePlayer {


public class Body
	:
	MonoBehaviourEx
{
	IDisposable playScenarioHandle_;
	TexClusterForImage.ManagerRoot	texManager_;





	public void setup(
			TexClusterForImage.ManagerRoot	texManager
	){
		texManager_ = texManager;
	}


	public void play(
			ComuScenario	scena,
			Action<uint>	modifiyList,
			Action			viewUpdate,
			Action			endCB
	){
		if( scena.State == ComuScenario.Status.New ){
			playCore( scena, modifiyList, viewUpdate, endCB );
			return;
		}

		// Scenarios that are not New need the player's OK before replaying; the other two handlers
		// only return true.
		SimpleDialog.createOkCancel(
				FramePageController.WindowRoot,
				string.Empty,
				Configs.getMessageStr( "P_ARMATOP_MSG_SCENALIST_REPLAY" ),
				_ => {
					playCore( scena, modifiyList, viewUpdate, endCB );
					return true;
				},
				_ => true,
				_ => true
		);
	}





	void OnDestroy()
	{
		if( playScenarioHandle_ != null )
			playScenarioHandle_.Dispose();
		playScenarioHandle_ = null;
		texManager_ = null;
	}


	void playCore(
			ComuScenario	scena,
			Action<uint>	modifiyList,
			Action			viewUpdate,
			Action			endCB
	){
		// Starting again disposes the running subscription, which cancels the previous coroutine
		// through its token.
		if( playScenarioHandle_ != null ){
			playScenarioHandle_.Dispose();
			Diagnostics.Error.warn( string.Empty );
		}

		playScenarioHandle_ = Observable.FromCoroutine(
				(cancel) => playScenario( scena, modifiyList, viewUpdate, cancel )
		).Subscribe(
					_ => {
						// The handle is released before endCB runs, so a callback that starts
						// another play finds no running handle.
						playScenarioHandle_.Dispose();
						playScenarioHandle_ = null;
						endCB?.Invoke();
						return;
					}
		);
	}


	IEnumerator playScenario(
			ComuScenario	scena,
			Action<uint>	modifiyList,
			Action			viewUpdate,
			UniRx.CancellationToken	cancel
	){
		var			festTbl		= Singleton<FestaTableAccessor>.Instance;
		var			scenaTbl	= Singleton<Festa_ScenarioTableAccessor>.Instance;
		var scenarioHash	= scena.scenarioUId;
		var festaId			= festTbl.getId( scenaTbl.getFestaId( scenarioHash ));
		var scriptId		= scenaTbl.getId( scenarioHash );
		var scriptNext		= scenaTbl.getScenarioScript( scenarioHash );
		// State is read here, before modifiyList and viewUpdate run, so Scenario_Clear_Flag is 1
		// only when the scenario was New at tap time.
		var firstView		= scena.State == ComuScenario.Status.New;
		var isProlog		= scena.isProlog;

		Foreground.Instance.UniversalFader.play( 1.0f, 0.25f, null,true,true );
		while( Foreground.Instance.UniversalFader.IsRunning ){
			yield return null;
			if( cancel.IsCancellationRequested )
				yield break;
		}

		// For prologs the server call is replaced by a null result, so the force-reload mark and
		// the list callbacks still run.
		var obs = Observable.Create<UniRx.Unit>( observer =>
				Observable.Return( UniRx.Unit.Default )
						.SelectMany( _ => {
							if( isProlog )
								return Observable.Return<ReadScenario>( null );
							var p1 = new Dictionary<string, object>();
							p1.Add( "festa_id",		festaId );
							p1.Add( "scenario_id",	scriptId );
							return WebApi.Caller.api_festa_read_scenario( p1 );
						})
						.Subscribe(
								r => {
									Common.PageLayout.SubPageBaseT<
											QuestTop.SubPages.FestaTop.Main,
											QuestTop.SubPages.FestaTop.Main.StaticParameters,
											Object,
											Object
									>.markForceReload();
									modifiyList?.Invoke( scenarioHash );
									viewUpdate?.Invoke();
									observer.OnNext( UniRx.Unit.Default );
								},
								observer.OnError,
								observer.OnCompleted
						)
		);

		// Waits for both the read report and a garbage collection before the player starts.
		yield return Observable.StartAsCoroutine(
				Observable.WhenAll( obs, Game.gcCollectAsObservable() ),
				cancel
		);
		if( cancel.IsCancellationRequested )
			yield break;

		bool wait = true;

		// The completion callback clears wait, which the loop below polls each frame.
		ServiceLocator<Scenario.ScenarioPlayer>.Instance.request(
				scriptNext,
				()=>wait=false,

				true,
				false,
				false,
				texManager_,
				string.Empty,
				null,
				null,
				null,
				new Dictionary<string,Kite.BCInterpreterBuilder.ConstValue>{
					{ "Scenario_Clear_Flag", new Kite.BCInterpreterBuilder.ConstValue( firstView?1:0 )},
				},
				true,
				scenaTbl.getTips( scenarioHash ),
				Singleton<global::Config.OptionParameters>.Instance.IsForce9x16Mode.Value == 2?true:false
		);

		while( wait ){
			yield return null;
			if( cancel.IsCancellationRequested )
				yield break;
		}
	
		// Cancellation exits earlier and skips this fade back in; only normal completion reaches
		// it.
		Foreground.Instance.UniversalFader.play( 0.0f, 0.25f, null,true,true );
	}
}



}
}
}
