/*
 * Each frame, turns this object toward the stored point lookAt by blending its rotation toward a
 * look rotation. Turning is skipped when it is disabled, or when the UnitBase on the same object
 * is dead or action-restricted. The blend factor is lerpScale_ times the shot controller's scale
 * (1 if there is none) times the app time scale.
 */
using UnityEngine;

/** @class UnitLookAtCtrl
  * @brief Unitの振り向きを制御する
  */
public sealed class UnitLookAtCtrl : MonoBehaviour
{
    UnitBase parentUnit_=null;

    [SerializeField]
    bool isEnableLookAt_ = true;
    public bool EnableLookAt{
        get{return isEnableLookAt_;}
        set{isEnableLookAt_=value;}
    }

    [SerializeField]
    public Vector3 lookAt = Vector3.zero;
    //パラメータ
    [SerializeField] float lerpScale_ = 0.25f;

    // Use this for initialization
    void Start(){
        // Fetched here, so updateLookAt needs Start to have run first.
        parentUnit_ = GetComponent<UnitBase>();
    }
    
    void Update(){
        // With the global debug flag set, Unity's per-frame call does nothing and update() must be
        // called from elsewhere.
        if(UnitBase.debugUpdateComponentManual_g==true){
            return;
        }
  
        update();
    }

    public void update(){
        if(!enabled){
            return;
        }
        updateLookAt();
    }

    void OnDestroy(){
        parentUnit_ = null;
    }

    void updateLookAt()
    {
        if( isEnableLookAt_==true &&
            parentUnit_.isAlive==true ){

            //行動を制限する
            if( parentUnit_.isActionRestrict() == true ){
                return;
            }

            float scale = 1.0f;
            if(null != parentUnit_.ActionCtrl){
                ShotCtrl shotCtrl = parentUnit_.ActionCtrl.getShotCtrl();

                if(shotCtrl != null) 
                {
                    scale = shotCtrl.getLookAtLerpScale(); 
                }
            }

            // Equal positions would give a zero direction, so the rotation is reset to identity
            // instead.
            if(lookAt != transform.position){
                Quaternion rot = Quaternion.LookRotation((lookAt - transform.position).normalized);
                // Example: 0.25 × 1 × 1 moves a quarter of the remaining turn each frame, and a
                // time scale of 0 freezes turning.
                transform.rotation = Quaternion.Lerp(transform.rotation,rot,lerpScale_*scale*Common.AppTime.TimeScale);
            }else{
                transform.rotation = Quaternion.identity;
            }
        }
    }

    //lookAtにpositionを設定する
    public void setLookAt(Vector3 position){
        lookAt = position;
    }
    //lookAtにpositionを設定する
    public void setLookAt(Transform trans){
        setLookAt(trans.position);
    }
    //lookAtにpositionを設定する
    public void setLookAt(GameObject obj){
        setLookAt(obj.transform.position);
    }

    //現在、lookAtで設定されている座標を返す
    public Vector3 getLookAt(){
        return lookAt;
    }

    //lerpScale_を設定する
    public void setLerpScale(float scale){
        lerpScale_ = scale;
    }
    //lerpScale_を返す
    public float getLerpScale(){
        return lerpScale_;
    }
}
