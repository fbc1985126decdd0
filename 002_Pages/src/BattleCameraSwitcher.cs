/*
 * Switches battle rendering between the battle camera and the live camera manager, and exposes the
 * active camera through CurrentCamera. A static instance is registered in Awake and cleared in
 * OnDestroy. liveCameraOn disables the battle camera and hands the manager a callback that sets
 * CurrentCamera. battleCameraOn and forceEndLiveCamera point CurrentCamera back at the battle
 * camera and re-enable it.
 */
using UnityEngine;

/// <summary>
/// バトル用とライブ用のカメラの切り替えを管理する
/// </summary>
public sealed class BattleCameraSwitcher : MonoBehaviourEx
{
	[SerializeField] BattleCameraCtrl battleCamera_;
	[SerializeField] LiveCameraManager liveCameraManager_;

	static BattleCameraSwitcher instance_g;
	public static BattleCameraSwitcher Instance{ get{ return instance_g; }}

	public UnityEngine.Camera CurrentCamera{ get; private set; }

	const int defaultBattleCameraMask_g = -67109665;

	const int defaultLiveCameraMask_g = -67109665;

	public UnityEngine.Camera BattleCamera{ get{ return battleCamera_.getCameraComponent(); }}
	  
	public LiveCameraManager getLiveCameraManager()
	{
		return liveCameraManager_;
	}

	public void setCameraRender( bool flag )
	{
		UnityEngine.Camera cam = battleCamera_.getCameraComponent();

		if( flag ){
			cam.cullingMask = defaultBattleCameraMask_g;
		}
		else{
			// Mask 32 is bit 5 alone, so only layer 5 is rendered.
			cam.cullingMask = 32;
		}
	}
	

	public void battleCameraOn()
	{
		setCameraRender( true );
		UnityEngine.Camera cameraComponent = battleCamera_.getCameraComponent();
		CurrentCamera = cameraComponent;

		if( battleCamera_ == null ){ return; }
		battleCamera_.setCameraEnable( true );
	}

	public void liveCameraOn( string id = "spSkill_0002", Vector3 lookAt = new Vector3() )
	{
		liveCameraOnFunction  ();
		liveCameraManager_.liveCameraOn( id, lookAt );
	}

	public void forceEndLiveCamera()
	{
		liveCameraManager_.liveCameraManagerEnd();
		battleCameraOn();
	}

	public void setLiveCameraOwner( UnitBase owner )
	{
		liveCameraManager_.setOwner( owner );
	}

	public void addShakeForce( Vector2 force, float waitTime, float fadeTime )
	{
		UnityEngine.Camera cam = battleCamera_.getCameraComponent();
		// Shake requests that arrive while the camera component is disabled are dropped, not
		// queued.
		if( cam.enabled ){
			battleCamera_.addShakeForce( force, waitTime, fadeTime );
		}
	}

	void Awake()
	{
		// Only the first instance to wake is kept.
		if( instance_g == null ){
			instance_g = this;
		}
	}

	void Start()
	{
	}

	void OnDestroy()
	{
		instance_g = null;
	}

	void liveCameraOnFunction()
	{
		setCameraRender( true );

		// The manager calls setCurrentLiveCamera with its camera, keeping CurrentCamera in step
		// with the live view.
		liveCameraManager_.managerSetup( setCurrentLiveCamera );

		if( battleCamera_ != null ){
			battleCamera_.setCameraEnable( false );
		}

		QualitySettings.antiAliasing = 0;
	}

	void setCurrentLiveCamera( UnityEngine.Camera camera )
	{
		CurrentCamera = camera;
	}
	

}
