/*
 * Holds the viewer's model state in a lazily created singleton: Current is the model being edited,
 * Anim is the animation choice, and setting_ is the ModelSetting asset of named saves.
 * fromScriptableData and toScriptableData convert field by field between the mutable ModelData
 * class and the serializable DataSet struct. versioningProcess dispatches on the asset's version
 * number.
 */
using System.Linq;
using Common.Avatar;
using UnityEngine;

namespace Sandbox.AliceViewer
{
    /// <summary>
    /// モデルの保存読み込みを行う　管理クラス
    /// </summary>
    public class ModelSettingManager
    {
        /// <summary>ロードされたデータから前のバージョン</summary>
        private const int PREV_VERSION = 0;
        /// <summary>現在のバージョン</summary>
        private const int CURRENT_VERSION = 1;

        /// <summary>スクリプタブルオブジェクトにつけるクラス名</summary>
        private const string MODEL_SETTING_CLASS_NAME = "ModelSetting";
        /// <summary>アセットファイルへのパス</summary>
        private const string MODEL_SETTING_PATH = "Assets/AssetBundle/jp/sandbox/AvatarViewer/setting/modelSetting.asset";

        public class AnimData
        {
            public enum Mode
            {
                SelectPersonal,
                SelectCharacter,
                DependParts,
            }

            public Mode mode = Mode.SelectPersonal;
            /// <summary>
            /// Defaults are Mode.SelectPersonal with personal id "001" and no character id.
            /// </summary>
            public string personalId = "001";
            public string characterId = string.Empty;
        }

        /// <summary>シングルトン</summary>
        private static ModelSettingManager instance_g;
        /// <summary>
        /// The first access constructs the instance, which runs loadSetting; later accesses return
        /// the same object.
        /// </summary>
        public static ModelSettingManager Instance { 
            get {
                if( instance_g == null) { instance_g = new ModelSettingManager(); }
                return instance_g;
            }
        }

        /// <summary>保存ファイルの内部データ</summary>
        private ModelSetting setting_;

        public AnimData Anim { get; private set; } = new AnimData { };

        public class ModelData
        {
            public AliceAvatar.ModelMode modelMode;

            public string bodyId;
            public string armId;
            public string legId;

            public string shotWepId;
            public string meleeWepId;
            public string[] accessoryIds;
            public string spWepId;
        }
        private ModelData currentSet_ = new ModelData { };
        /// <summary>
        /// Returns the held object itself, so changes made through Current change the manager's
        /// state.
        /// </summary>
        public ModelData Current { get { return currentSet_; } }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        private ModelSettingManager()
        {
            loadSetting();
        }




        public void save(string name)
        {
        }

        public bool load(string name)
        {
            return false;
        }

        public bool loadFirst()
        {
            return false;
        }

        public void delete(string name)
        {
        }


        private void loadSetting()
        {
        }

        private ModelData fromScriptableData(ModelSetting.DataSet src)
        {
            var dst = new ModelData();
            dst.modelMode = src.modelMode;
            dst.bodyId = src.bodyId;
            dst.armId = src.armId;
            dst.legId = src.legId;
            dst.shotWepId = src.shotWepId;
            dst.meleeWepId = src.meleeWepId;
            dst.spWepId = src.spWepId;
            // ToArray copies the array, so the result and src do not share it; a null accessoryIds
            // makes ToArray throw ArgumentNullException.
            dst.accessoryIds = src.accessoryIds.ToArray();
            return dst;
        }

        private ModelSetting.DataSet toScriptableData(ModelData src )
        {
            // Copies the fields the other way, with the same array copy and the same throw on a
            // null accessoryIds.
            return new ModelSetting.DataSet{
                modelMode = src.modelMode,
                bodyId = src.bodyId,
                armId = src.armId,
                legId = src.legId,
                shotWepId = src.shotWepId,
                meleeWepId = src.meleeWepId,
                spWepId = src.spWepId,
                accessoryIds = src.accessoryIds.ToArray()
            };
        }


        /// <summary>
        /// データのバージョニングを行う
        /// </summary>
        private void versioningProcess( ModelSetting target)
        {
            // Version 0 jumps into the version 1 case through goto, so data at version 0 reaches
            // that case after its own; any other version matches no case and nothing runs.
            switch( target.version )
            {
                case PREV_VERSION:{
                    goto case CURRENT_VERSION;
                }

                case CURRENT_VERSION:{
                    break;
                }
            }
        }

    }
}
