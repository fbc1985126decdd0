/*
 * Holds one voice ACB. It loads the ACB bytes from an asset bundle as a TextAsset, registers them
 * with CriAtom under a cue sheet name, and builds a cue id to cue name map from the registered
 * sheet. load returns an observable whose body runs only on subscription. From the load call until
 * its callback finishes, IsReady is true, and callers read that as loading. release unregisters
 * the sheet, unloads the asset and drops the map, leaving IsActive false; Ref exposes only the
 * lookup members to outside code.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Sound
{
    /// <summary>
    /// ボイス再生用のACBを管理するクラス
    /// NOTE: AliceVoicePlayerクラス用の内部データ構造体でもある
    /// </summary>
    public sealed class AcbFileData
    {
        /// <summary>
        /// アセットバンドルのパス
        /// </summary>
        public string assetBundle;
        /// <summary>
        /// アセットバンドルのASSETスコープに登録されているACBファイル名
        /// </summary>
        public string acbFile;
        /// <summary>
        /// ACBと同名のCUE SHEET名
        /// </summary>
        public string cueSheet;

        /// <summary>
        /// キューID→トリガ文字列変換テーブル用の連想配列
        /// </summary>
        public Dictionary<int, string> cueIdToNameMap;

        /// <summary>
        /// このデータが有効かどうか
        /// </summary>
        private bool isActive_ = true;
        /// <summary>
        /// acbのロード中かどうか
        /// </summary>
        private bool isReady_ = false;

        /// <summary>
        /// acb内容
        /// </summary>
        private byte[] acbBin_ = null;

        /// <summary>
        /// acb元データ
        /// </summary>
        private TextAsset acbAssetData_ = null;

        /// <summary>
        /// rx disposable
        /// </summary>
        private SingleAssignmentDisposable disposable_;
        

        /// <summary>
        /// True from a load call that changes the file triple until its load callback ends. Despite
        /// the name, it signals that a load is in progress.
        /// </summary>
        public bool IsReady { get { return isReady_; } }

        /// <summary>
        /// Read-only view handed out by AliceVoicePlayer.searchACBCueSheet, so callers can query
        /// cues without being able to reach release.
        /// </summary>
        public class Ref
        {
            private AcbFileData data_;
            public Ref(AcbFileData data)
            {
                data_ = data;
            }

            /// <summary>
            /// ボイスIDからトリガ文字列へ変換
            /// </summary>
            /// <param name="voiceId">ボイスID</param>
            /// <returns>トリガ文字列</returns>
            public string cueId2Name(int voiceId)
            {
                return data_.cueId2Name(voiceId);
            }

            public int[] getCueId2IndexList(){
                return data_.getCueIdToIndexList();
            }

            public int VoiceTotal{
                get{ return data_.VoiceTotal; }
            }
        }

        /// <summary>
        /// ACBファイルからキューシート名に変換するテーブルを作成
        /// </summary>
        /// <param name="cueSheetName">キューシート名</param>
        private void createCueList(string cueSheetName)
        {
            // The map is recreated first, so an empty name or an unregistered sheet still leaves
            // an empty, non-null map and VoiceTotal 0.
            cueIdToNameMap = new Dictionary<int, string>();

            if(string.IsNullOrEmpty(cueSheetName)){ return; }

            CriAtomExAcb acb = CriAtom.GetAcb( cueSheetName );
            if(acb != null)
            {
                CriAtomEx.CueInfo[] cueInfoList = acb.GetCueInfoList() ; 
                if(cueInfoList == null){ return; }

                // Dictionary.Add throws on a repeated key, so each cue id in the sheet must be
                // unique.
                for(int ii=0;ii<cueInfoList.Length;++ii)
                {
                    CriAtomEx.CueInfo info = cueInfoList[ii];
                    cueIdToNameMap.Add(info.id, info.name) ;
                }
            }
        }
        
        ~AcbFileData()
        {
            cueIdToNameMap = null;
            acbBin_ = null;
        }

        /// <summary>
        /// cueIdからトリガ文字列に変換
        /// </summary>
        /// <param name="voiceId">キューID</param>
        /// <returns>トリガ文字列</returns>
        public string cueId2Name(int voiceId)
        {
            // Returns null both before any load and for an id that is not in the sheet.
            if(cueIdToNameMap == null){ return null; }

            string triggerString = null;
            if(cueIdToNameMap.TryGetValue(voiceId, out triggerString))
            {
                return triggerString;
            }
            return null;
        }
        
        public int VoiceTotal
        {
            get {
                return (cueIdToNameMap == null)? 
                0 : 
                cueIdToNameMap.Count; 
            }
        }


        /// <summary>
        /// There is no null check here, unlike cueId2Name and VoiceTotal, so this expects a map
        /// built by a completed load that has not yet been released.
        /// </summary>
        public int[] getCueIdToIndexList()
        {
            return cueIdToNameMap.Keys.ToArray();
        }


        /// <summary>
        /// 以下のファイル名を持つAcbを非同期にてロードする
        /// </summary>
        /// <param name="asset">ACBを格納したアセットバンドルのパス</param>
        /// <param name="acb">ACB名</param>
        /// <param name="cue">キューシート名</param>
        /// <returns>ロード終了通知用</returns>
        public IObservable<Unit> load(string asset, string acb, string cue)
        {
            // Repeating the same bundle, file and sheet completes at once without reloading: a
            // second load("b","v","v") returns ReturnUnit immediately.
            if ( assetBundle == asset && 
                 acbFile == acb && 
                 cueSheet == cue )
            {
                return Observable.ReturnUnit() ;
            }

            assetBundle = asset;
            acbFile = acb;
            cueSheet = cue;

            // For acbFile "v01" the asset name becomes "v01.acb". That name is both converted into
            // the bundle path and passed to loadAsync as the object name.
            string acbName = acbFile + ".acb" ;
            string path = Configs.AssetPathConverter.convertAssetBundlePath(acbName, false) ;

            // kick async
            isReady_ = true;

            // Observable.Create runs this body once per subscription, so nothing loads until the
            // caller subscribes, and each extra subscription starts another load.
            return Observable.Create<Unit>( obs =>
            {
                // ロードしたいリソースを任意のバッファに確保し、バイナリを渡す
                SceneResources.loadAsync<TextAsset>(path, acbName).Subscribe((TextAsset data) =>
                {
                    // The TextAsset is kept so that dispose can unload it, and its bytes stay in
                    // acbBin_ until dispose clears them.
                    acbAssetData_ = data;
                    acbBin_ = data.bytes;

                    CriAtom.AddCueSheet(cueSheet, acbBin_, String.Empty, null);

                    // The cue map is built only after AddCueSheet, because createCueList reads the
                    // cue list from the registered sheet through CriAtom.GetAcb.
                    createCueList(cueSheet);

                    // Cleared before OnNext, so subscribers already see the asset as no longer
                    // loading.
                    isReady_ = false;
                    
                    obs.OnNext(Unit.Default) ;
                    obs.OnCompleted();
                    
                }) ;

                return null;
            } );
        }

        /// <summary>
        /// Unregisters the cue sheet first, then unloads the TextAsset and drops the map.
        /// Afterwards IsActive is false and cueSheet is null, so name lookups in AliceVoicePlayer
        /// no longer match this instance.
        /// </summary>
        private void dispose()
        {
            if( !string.IsNullOrEmpty(cueSheet) )
            {
                CriAtom.RemoveCueSheet(cueSheet);
            }

            if(null != acbAssetData_)
            {
                Resources.UnloadAsset(acbAssetData_) ;
            }

            if(cueIdToNameMap != null){
                cueIdToNameMap.Clear();
            }

            cueSheet = null;
            acbBin_ = null;
            cueIdToNameMap = null;

            isActive_ = false;
            isReady_ = false;
            acbAssetData_ = null;
        }

        /// <summary>
        /// オーディオリソースの解放
        /// </summary>
        public void release()
        {
            // disposable_ is disposed when set, and then the CriAtom and asset cleanup in dispose
            // runs.
            if(disposable_ != null){ 
                disposable_.Dispose();   
            }
            disposable_ = null;
            
            dispose();

        }

        /// <summary>
        /// 使用中かどうか
        /// </summary>
        public bool IsActive { get { return isActive_;} }
    }

}
