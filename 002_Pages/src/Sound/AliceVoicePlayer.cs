/*
 * Plays character voices through a pool of CriAtomSource components and tracks the ACB voice
 * assets they use. Assets live in a list of ref-counted AcbFileData entries, keyed by cue sheet
 * name, searched newest first, and disposed only after all voices are stopped. setup must run
 * first, because it adds the pooled sources to this GameObject and fills the free-index list. A
 * play call takes a free slot, or the slot already used by the same playerId, issues a handle and
 * moves the slot into the active linked list. LateUpdate returns slots whose source is no longer
 * preparing or playing.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using static Configs;
using UniRx;

namespace Sound
{
    /// <summary>
    /// ボイスの再生を担当するクラス
    ///
    /// CriAtomSourceのコンポーネントをとして動作しており、下記のQuickStart.3.SoundのPJに影響してます。
    /// 公式マニュアル(http://unity.cri-mw.jp/index.html#package_manual)
    ///
    /// 特筆すべきことは
    /// 公式マニュアル(http://unity.cri-mw.jp/index.html#special_manual)には
    /// 音声の再生の欄に下記の記述があります。
    ///
    /// "4.2.2音声の再生 基本的な音声の再生方法 CriAtomSourceコンポーネントによる音声再生は
    /// CriAtomSourceコンポーネントがアタッチされているゲームオブジェクトに記述した
    /// 以下のスクリプトから行います。これはUnityの組み込み機能によって用意された
    /// AudioSourceコンポーネントによる音声再生と同様の作法です。"
    /// 
    /// イベントでは同じボイスの再生をするため
    /// 同じユーザーが複数所持している場合、CriAtomSourceの特性から再生が不可能になるため
    /// ボイスの再生をするためのCriAtomSourceをあらかじめ20のプールを作り、
    /// その中から該当のものを再生を正常に保つようにしています。
    /// </summary>
    public sealed class AliceVoicePlayer : MonoBehaviour
    {
        /// <summary>
        /// グローバルインスタンス
        /// </summary>
        private static AliceVoicePlayer instance_g = null;

        /// <summary>
        /// Atom再生管理用
        /// </summary>
        private List<AtomSourceHolderEx> atomSources_ = null;

        /// <summary>
        /// 再生待ちのAtomハンドルを管理
        /// </summary>
        private List<int> freeAtomSources_ = null;

        /// <summary>
        /// アクティブなAtomハンドルを管理
        /// </summary>
        private LinkedList<AtomSourceHolderEx> activeAtomSources_ = null;

        /// <summary>
        /// 読み込みを管理しているクラスオブジェクト
        /// </summary>
        List<Container.RefCountDisposable<AcbFileData>> acbFileData_ = new List<Container.RefCountDisposable<AcbFileData>>();

        #region AcbFileDataのハンドリング操作関数群

        /// <summary>
        /// ボイス用アセットを検索キーでサーチする
        /// </summary>
        /// <param name="cueSheet">検索キー</param>
        /// <returns>キーにマッチしたデータオブジェクト</returns>
        private Container.RefCountDisposable<AcbFileData> findACBCueSheet (string cueSheet)
        {
            //先頭に登録してある物を使用させるため、末尾設定されている物から走査
            for( int ii=acbFileData_.Count-1;0<=ii;--ii )
            {
                // Scanning from the end means that, if two entries share a cue sheet name, the one
                // added last wins.
                AcbFileData data = acbFileData_[ii].getDisposableWeakReference();
                if( data.cueSheet == cueSheet )
                {
                    return acbFileData_[ii];
                }
            }

            // Null means no entry with this name exists. An entry exists from the moment
            // loadVoiceAsset adds it, even while it is still loading.
            return null;
        }

        /// <summary>
        /// ボイス用アセットを検索キーでサーチする
        /// 外部には非disposable参照を渡す
        /// </summary>
        /// <param name="cueSheet">検索キー</param>
        /// <returns>キーにマッチしたデータオブジェクト</returns>
        public AcbFileData.Ref searchACBCueSheet (string cueSheet)
        {
            Container.RefCountDisposable<AcbFileData> data = findACBCueSheet(cueSheet);
            // Wraps the data in AcbFileData.Ref, so outside callers get the lookup members but not
            // release.
            return (data == null)? null : new AcbFileData.Ref(data.getDisposableWeakReference());
        }
        
        #endregion

        /// <summary>
        /// ロード済みのリスト情報を取得
        /// </summary>
        /// <returns>キューシート名配列</returns>
        public string[] getLoadedList()
        {
            // Names come out in load order and include entries that are still loading.
            var list = acbFileData_.Select( i => i.getDisposableWeakReference().cueSheet).ToArray();
            return (null == list)? new string[0]: list;
        }

        /// <summary>
        /// ボイスアセットの状態定義
        /// </summary>
        public enum AssetStatus
        {
            /// <summary>
            /// 未登録
            /// </summary>
            NOT_EXIST = 0,
            /// <summary>
            /// ロード中
            /// </summary>
            LOADING,
            /// <summary>
            /// ロード完了
            /// </summary>
            READY,
        }

        /// <summary>
        /// ボイスバンクの種類
        /// </summary>
        public enum AssetType
        {
            /// <summary>
            /// バトルなど（デフォルト）
            /// </summary>
            Battle,
            /// <summary>
            /// シナリオ
            /// </summary>
            Scenario,
            /// <summary>
            /// 強化ボイス
            /// </summary>
            Strengthen,
            /// <summary>
            /// ホームボイス
            /// </summary>
            Home,
        }

        /// <summary>
        /// アクトレスIDにあった系統のキューシート名を取得
        /// </summary>
        /// <param name="actress">アクトレスId</param>
        /// <param name="assetType">キューシートの系統</param>
        /// <returns>キューシート名</returns>
        public string getCueSheet(uint actress, AssetType assetType)
        {
            // Scenario has no branch of its own and falls through to getAcbFile, the same file
            // that loadVoiceAsset(uint, AssetType) uses for Scenario. Because that overload also
            // loads with the ACB file name as the cue sheet name, both methods agree on the name.
            string sheetName = null;
            Actress_VoiceTableAccessor accessor = Actress_VoiceTableAccessor.Instance;
            
            if (assetType == AssetType.Battle)
            {
                sheetName = accessor.getBattleAcbFile(actress);
            }
            else if (assetType == AssetType.Strengthen)
            {
                sheetName = accessor.getStrengthenAcbFile(actress);
            }
            else if (assetType == AssetType.Home)
            {
                sheetName = accessor.getHomeAcbFile(actress);
            }
            else
            {
                sheetName = accessor.getAcbFile(actress);
            }

            return sheetName;
        }

        /// <summary>
        /// メモリ上にボイスアセットをロードする
        /// </summary>
        /// <param name="assetBundle">アセットバンドルのパス</param>
        /// <param name="acbFile">ACB名</param>
        /// <param name="cueSheet">キューシート名</param>
        /// <returns>監視用インスタンス</returns>
        public IObservable<Unit> loadVoiceAsset(string assetBundle, string acbFile, string cueSheet)
        {
            // If any name is empty, the method completes at once and adds no entry.
            if( string.IsNullOrEmpty(assetBundle) ||
                string.IsNullOrEmpty(acbFile) ||
                string.IsNullOrEmpty(cueSheet) )
            {
                return Observable.ReturnUnit() ;
            }

            // 何もせず終了する
            if( findACBCueSheet(cueSheet) != null ) 
            {
                // An entry that already exists, loaded or still loading, is not loaded again. The
                // caller gets an immediate completion even if the earlier load has not finished.
                return Observable.ReturnUnit() ;
            }

            // acbのロードを行う
            AcbFileData data = new AcbFileData() ;

            // 参照カウンタ付きでリストにおく
            Container.RefCountDisposable<AcbFileData> rcdata = new Container.RefCountDisposable<AcbFileData>( data , 
                (item) => {
                    // Disposer registered with the ref-counted wrapper. It unregisters the cue
                    // sheet and unloads the asset through AcbFileData.release.
                    item.release();
                }) ;
            // The entry is listed before loading starts, so getVoiceAssetStatus reports LOADING
            // for it while its IsReady flag is true.
            acbFileData_.Add( rcdata );

            // The load starts only when the returned observable is subscribed. If it never is, the
            // entry stays in LOADING.
            return rcdata.getDisposable().load(assetBundle, acbFile, cueSheet) ;
        }

        /// <summary>
        /// 登録用
        /// </summary>
        /// <param name="voiceId">ボイスID</param>
        /// <param name="assetType">アセットの系統</param>
        /// <returns>監視用オブジェクト</returns>
        public IObservable<Unit> loadVoiceAsset(uint voiceId, AssetType assetType)
        {
            var accessor = Actress_VoiceTableAccessor.Instance;

            string assetBundle = string.Empty;
            string acbFile = string.Empty;

            // Each asset type selects its own bundle and ACB accessor, and Battle is the default
            // branch.
            if(assetType == AssetType.Scenario)
            {
                assetBundle = accessor.getAssetBundle( voiceId );
                acbFile = accessor.getAcbFile( voiceId );
            }
            else if (assetType == AssetType.Strengthen)
            {
                assetBundle = accessor.getStrengthenAssetBundle(voiceId);
                acbFile = accessor.getStrengthenAcbFile(voiceId);

            }else if(assetType == AssetType.Home)
            {
                assetBundle = accessor.getHomeAssetBundle(voiceId);
                acbFile = accessor.getHomeAcbFile(voiceId);
            }
            else
            {
                assetBundle = accessor.getBattleAssetBundle( voiceId );
                acbFile = accessor.getBattleAcbFile( voiceId );
            }

            if( string.IsNullOrEmpty(assetBundle) || string.IsNullOrEmpty(acbFile) )
            {
                return Observable.ReturnUnit();
            }

            // The ACB file name doubles as the cue sheet name. For Home, the entry is keyed by
            // getHomeAcbFile(id), which is exactly what getCueSheet(id, Home) returns, so later
            // status, play and remove calls find it.
            return loadVoiceAsset( assetBundle, acbFile, acbFile );
        }

        /// <summary>
        /// ボイスアセットを呼び出す
        /// </summary>
        /// <param name="voiceId">ボイスID</param>
        /// <param name="assetType">アセットの系統</param>
        /// <param name="callback">コールバック関数</param>
        public void loadVoiceAsset(uint voiceId, AssetType assetType, Action callback)
        {
            // The callback is invoked without a null check, so it must be non-null. For a skipped
            // load it runs during Subscribe itself.
            loadVoiceAsset(voiceId, assetType).Subscribe(_ => {
                callback();   
            }) ;
        }

        /// <summary>
        /// ボイスアセットを呼び出す
        /// </summary>
        /// <param name="acbFile">ACBファイル</param>
        /// <param name="callback">コールバック関数</param>
        public void loadVoiceAsset(string acbFile, Action callback)
        {
            // The single name serves as bundle path, ACB file and cue sheet alike.
            loadVoiceAsset( acbFile, acbFile, acbFile ).Subscribe(_ => {
                if(callback !=null){ callback(); }
            }) ;
        }

        /// <summary>
        /// ボイスアセットの状態を取得
        /// </summary>
        /// <param name="cueSheet">キューシート名</param>
        /// <returns>状態</returns>
        public AssetStatus getVoiceAssetStatus(string cueSheet)
        {
            Container.RefCountDisposable<AcbFileData> data = findACBCueSheet(cueSheet);
            if( data == null ){ return AssetStatus.NOT_EXIST; }
            // IsReady stays true while AcbFileData is still loading, so a true value maps to
            // LOADING.
            if( data.getDisposableWeakReference().IsReady )
            {
                return AssetStatus.LOADING;
            }

            return AssetStatus.READY;
        }

        /// <summary>
        /// ボイスアセットの状態を取得
        /// </summary>
        /// <param name="voiceId">ボイスID</param>
        /// <param name="assetType">状態</param>
        /// <returns>状態</returns>
        public AssetStatus getVoiceAssetStatus(uint voiceId, Sound.AliceVoicePlayer.AssetType assetType)
        {
            string cueSheet = this.getCueSheet(voiceId, assetType);
            return this.getVoiceAssetStatus(cueSheet);
        }

        /// <summary>
        /// ボイスアセットのロードが完了したかどうか
        /// </summary>
        /// <param name="cueSheet">キューシート名</param>
        /// <returns>アセット有効フラグ</returns>
        public bool isLoadedVoiceAsset(string cueSheet)
        {
            return getVoiceAssetStatus(cueSheet) == AssetStatus.READY ;
        }

        public bool isLoadedVoiceAsset(uint actressId, AssetType assetType)
        {
            string cueSheet = getCueSheet(actressId, assetType);
            return isLoadedVoiceAsset(cueSheet) ;
        }

        /// <summary>
        /// 全voice amcの登録情報を削除する
        /// </summary>
        public void removeVoiceAssetAll()
        {
            //先に再生停止
            stopVoiceAll();
            
            // Entries are disposed newest first and the list is then emptied. This happens only
            // after stopVoiceAll, so no pooled source is still playing from a sheet being
            // released.
            for( int ii=acbFileData_.Count-1;0<=ii;--ii )
            {
                acbFileData_[ii].Dispose();
            }
            
            acbFileData_.Clear();
        }

        /// <summary>
        /// 指定のボイスアセットを削除する
        /// </summary>
        /// <param name="cueSheet">キューシート名</param>
        public void removeVoiceAssetCueSheet(string cueSheet)
        {
            //先に再生停止
            stopVoiceAll();

            // Every voice is stopped, not only those from this sheet. Only the newest entry with
            // the name is disposed and removed.
            for( int ii=acbFileData_.Count-1;0<=ii;--ii )
            {
                AcbFileData data = acbFileData_[ii].getDisposableWeakReference();
                if( data.cueSheet == cueSheet )
                {
                    acbFileData_[ii].Dispose();
                    acbFileData_.RemoveAt(ii);
                    break;
                }
            }
        }

        /// <summary>
        /// アクトレスに対応するボイスアセットを削除する
        /// </summary>
        /// <param name="actressId">アクトレスID</param>
        /// <param name="assetType">アセットの系統</param>
        public void removeVoiceAsset(uint actressId, AssetType assetType)
        {
            string cueSheet = this.getCueSheet(actressId, assetType);
            // An actress with no ACB for this type leaves everything untouched, including voices
            // that are playing.
            if(string.IsNullOrEmpty(cueSheet))
            {
                return;
            }

            removeVoiceAssetCueSheet(cueSheet);
        }

        // ---
        // ボイスの再生処理まわり
        //
         /// <summary>
        /// 汎用定数
        /// </summary>
        private float[] EMPTY_FLOAT_ARRAY { get; } = new float[]{};

        /// <summary>
        /// PEACと同じ"voice"で管理
        /// </summary>
        const string VOICE_CATEGORY_NAME = "voice" ;

        /// <summary>
        /// dsp buset名
        /// </summary>
        private string DSP_BUS_NAME { get; } = "DspBusSetting_0";

        /// <summary>
        /// dsp id
        /// </summary>
        private int DSP_BUS_ID { get; } = 1;

        #region サブクラス

        /// <summary>
        /// Atom再生データリンク管理用クラス
        /// </summary>
        public class AtomSourceHolderEx
        {
            /// <summary>
            /// The node is created once per holder, so joining and leaving the active list reuses
            /// it and removal unlinks it directly instead of searching.
            /// </summary>
            public LinkedListNode<AtomSourceHolderEx> ActiveNode = null;

            /// <summary>
            /// バインドされているAtomアクセス用クラス
            /// </summary>
            public CriAtomSource AtomSource { get; private set; }
            /// <summary>
            /// ミュージックハンドル
            /// </summary>
            public int Handle { get; private set; }
            /// <summary>
            /// バインドされているAtomバインド済みIDアクセス用クラス
            /// </summary>
            public int PlayerId{ get; set; }

            /// <summary>
            /// 外部から毎フレームアクセス用
            /// </summary>
            public AtomSourceHolderEx( CriAtomSource atomSource )
            {
                ActiveNode = new LinkedListNode<AtomSourceHolderEx>(this);

                AtomSource = atomSource;
                // A Handle and PlayerId of -1 mark the slot as idle and not tied to any player.
                Handle = -1;
                PlayerId = -1;
            }

            /// <summary>
            /// クラス内容設定
            /// </summary>
            /// <param name="handle">ハンドル</param>
            /// <param name="id">バインドされているAtomバインド済みIDアクセス用クラス</param>
            public void activate(int handle, int id)
            {
                Handle = handle;
                PlayerId = id;
            }

            /// <summary>
            /// クラス内容破棄
            /// </summary>
            public void clear()
            {
                Handle = -1;
                PlayerId = -1;
            }
        }

        #endregion

        /// <summary>
        /// インスタンス要求
        /// </summary>
        public static AliceVoicePlayer Instance
        {
            // Set by the first instance to reach Awake and cleared in OnDestroy.
            get { return instance_g ; }
        }

        /// <summary>
        /// ボリューム設定
        /// </summary>
        /// <param name="volume"></param>
        public float Volume
        {
            // Holds the value exactly as passed to setVolume; only the clamped value is sent to
            // CriAtom.
            get; private set;
        } = 1f;

        public float NavigatorVolume
        {
            get;
            private set;
        } = 1f;

        /// <summary>
        /// Mirrors the native bus analyzer state, so setBusAnalyzer calls CriAtom only when the
        /// state changes.
        /// </summary>
        private bool isActiveBusAnalyzer_ = false;

        /// <summary>
        /// 音量解析で
        /// 使用できます。
        /// </summary>
        public float PeakLevel { get; private set; }
        /// <summary>
        /// 音量解析で
        /// 使用できます。
        /// </summary>
        public float RMSLevel { get; private set; }
        /// <summary>
        /// 音量解析で
        /// 使用できます。
        /// </summary>
        public float PeakHoldLevel { get; private set; }

        private void Awake()
        {
            // Later instances leave the existing global instance in place.
            if(null == instance_g)
            {
                instance_g = this ;
            }

            {
                //２つのDSPバスはbinの名前ではなく、
                //acf内に登録されている名前で指定してください。
                CriAtomEx.AttachDspBusSetting(DSP_BUS_NAME);
            }
        }

        /// <summary>
        /// Order matters here: detach the DSP bus setting, switch the analyzer off, then stop all
        /// voices and dispose every asset before dropping the global instance.
        /// </summary>
        private void OnDestroy()
        {
            CriAtomEx.DetachDspBusSetting();
            this.setBusAnalyzer( false ) ;

            this.removeVoiceAssetAll() ;
            
            instance_g = null;
        }

        private void LateUpdate()
        {
            if(activeAtomSources_ != null)
            {
                //NOTE: LinkedListのbreakのため逆順に評価している
                LinkedListNode<AtomSourceHolderEx> node = activeAtomSources_.Last ;
                int total = 0 ;
                while(node != null)
                {
                    // Previous is saved first because freeing a slot removes this node from the
                    // list, and LinkedList.Remove clears the node's links.
                    var next = node.Previous;

                    ++total;
                    // lateUpdate is called on every active source before its status is checked.
                    node.Value.AtomSource.lateUpdate() ;
                    // Any status other than Prep or Playing, for example a finished or stopped
                    // cue, returns the slot to the pool in this frame.
                    if( node.Value.AtomSource.status != CriAtomSource.Status.Prep && 
                        node.Value.AtomSource.status != CriAtomSource.Status.Playing )
                    {
                        this.freeVoiceAtomSourceHolder(node.Value) ;
                    }

                    node = next;
                }
            
                // 音量の取得
                if(isActiveBusAnalyzer_)
                {
                    // Reads only channel 0 of the analyzer on bus DSP_BUS_ID into the three level
                    // properties, once per frame while the analyzer is on.
                    var analyzerInfo = CriAtom.GetBusAnalyzerInfo(DSP_BUS_ID);

                    this.PeakLevel = analyzerInfo.peakLevels[0];
                    this.RMSLevel = analyzerInfo.rmsLevels[0];
                    this.PeakHoldLevel = analyzerInfo.peakHoldLevels[0];
                }
            }
        }

        /// <summary>
        /// セットアップ処理
        /// </summary>
        public void setup()
        {
            // Pool size. The loop is bounded by atomSources_.Capacity, which is 20 here, so
            // exactly 20 sources are created.
            const int poolCount = 20 ;
            atomSources_ = new List<AtomSourceHolderEx>(poolCount);
            freeAtomSources_ = new List<int>(poolCount);
            activeAtomSources_ = new LinkedList<AtomSourceHolderEx>() ;

            for( int ii = 0; atomSources_.Capacity>ii;++ii )
            {
                // addcomponentを使用した時にandroidの起動処理が落ちるため
                // 自身のゲームオブジェクトにコンポーネントを追加する方式に変更
                var cueAtomSource = this.gameObject.AddComponent<CriAtomSource>();

                // Sources start disabled; playback is driven through Play and through the
                // lateUpdate calls made in LateUpdate.
                cueAtomSource.enabled = false ;
                
                /// 再生カテゴリを設定します
                cueAtomSource.player.SetCategory(VOICE_CATEGORY_NAME);
                
                cueAtomSource.use3dPositioning = false;

                this.atomSources_.Add(new AtomSourceHolderEx(cueAtomSource));
                // Free indices start as 0 to 19. Allocation pops from the end, so index 19 is
                // handed out first.
                this.freeAtomSources_.Add(ii);
            }

            // isActiveBusAnalyzer_ is already false at this point, so this makes no native call
            // unless the analyzer was switched on before setup.
            this.setBusAnalyzer( false ) ;
        }


        /// <summary>
        /// メインスレッドで使用できる？
        /// </summary>
        /// <param name="flag"></param>
        public void setEnable(bool flag)
        {
            this.IsEnable = flag;
            
            // Disabling mutes the whole "voice" category, including voices already playing. The
            // navigator category is not affected.
            CriAtomExCategory.Mute(VOICE_CATEGORY_NAME, !flag);
        }

        public bool IsEnable { get; private set; } = true;

        public void setVolume(float volume)
        {
            Volume = volume;
            // Example: setVolume(1.4) keeps Volume at 1.4 but applies 1.0 to the category.
            CriAtom.SetCategoryVolume(VOICE_CATEGORY_NAME, Mathf.Clamp(volume, 0f, 1f));
        }

        //
        // 再生系
        //

        //
        // CriAtomSourceをcuesheetで設定を決定できるようにするため
        // プールから使用していないものを持ってきます
        //

        private AtomSourceHolderEx allocVoiceAtomSourceHolder(int playerId)
        {
            // When all 20 slots are active this returns null before searching for a same-player
            // slot, so even a replay for that player fails.
            if(this.freeAtomSources_.Count==0){ return null; }

            //同じプレイヤーIDで再生中のものがあれば停止して使い回す
            if(playerId != -1)
            {
                var node = this.activeAtomSources_.First;
                while(node != null)
                {
                    var atomHolder = node.Value;
                    // A slot already playing for this playerId is stopped and reused with its
                    // existing handle. It stays in the active list, so it is not added a second
                    // time.
                    if(atomHolder.PlayerId == playerId)
                    {
                        atomHolder.AtomSource.Stop();
                        return atomHolder;
                    }
                    node = node.Next;
                }
            }

            // Takes the last free index, so the most recently freed slot is reused first.
            int index = this.freeAtomSources_[this.freeAtomSources_.Count-1];
            this.freeAtomSources_.RemoveAt(this.freeAtomSources_.Count-1);

            activeAtomSources_.AddLast( this.atomSources_[index].ActiveNode );

            // The handle is issued for this pool index and is later converted back to the index
            // through handleToIndex.
            int handle = CorePlayerAdx.HandleIssuer.issueHandle(index);
            this.atomSources_[index].activate(handle, playerId);
            return this.atomSources_[index];
        }
        //
        // プールの管理下に戻します
        //
        private void freeVoiceAtomSourceHolder(AtomSourceHolderEx holder )
        {
            // A handle that maps to -1 leaves the holder untouched and still in the active list.
            var index = CorePlayerAdx.HandleIssuer.handleToIndex(holder.Handle);
            if(index == -1){return;}

            if(holder.AtomSource.gameObject != null)
            {
                // The source is stopped before it is unlinked, so a freed slot is silent. 3D
                // positioning is reset so the next user starts from the non-3D setup made in
                // setup.
                holder.AtomSource.Stop();
                //有効化のためバインドされていたら無効にしておく
                holder.AtomSource.use3dPositioning = false;
            }

            activeAtomSources_.Remove( holder.ActiveNode );

            this.freeAtomSources_.Add(index);
            holder.clear();
        }
        //
        // アタッチしているしているハンドルからCueAtomSource取得
        //
        private AtomSourceHolderEx getVoiceAtomSourceHolder(int handle)
        {
            int index = CorePlayerAdx.HandleIssuer.handleToIndex(handle);
            if(index == -1){return null;}

            var item = this.atomSources_[index];
            // A handle that differs from the one the slot currently carries finds nothing, so a
            // stale handle cannot stop a slot that has been given a new handle since.
            if(handle != item.Handle){ return null; }

            return item;
        }

        /// <summary>
        /// 再生の停止
        /// </summary>
        /// <param name="handle">AtomSource</param>
        public void stopVoice(int handle)
        {
            var atomHolder = this.getVoiceAtomSourceHolder(handle);
            if(atomHolder == null){ return; }

            this.freeVoiceAtomSourceHolder( atomHolder ) ;
        }

        /// <summary>
        /// 再生を全て停止
        /// </summary>
        public void stopVoiceAll()
        {
            if(this.activeAtomSources_ == null){ return; }

            // Walks from the end and saves Previous first, because stopVoice unlinks the current
            // node.
            var node = this.activeAtomSources_.Last;
            while(node != null)
            {
                var next = node.Previous;
                this.stopVoice(node.Value.Handle);

                node = next;
            }
        }
        
        /// <summary>
        /// ボイス再生
        /// </summary>
        /// <param name="cuesheet">キューシート名</param>
        /// <param name="voiceId">ボイスID(EXCELで設定された値)</param>
        /// <returns>再生ハンドル</returns>
        public int playVoice(string cuesheet, string voiceId, int playerId = -1)
        {
            // An empty voice id returns -1 without taking a slot.
            if(string.IsNullOrEmpty(voiceId)){ return -1; }

            // 成功したらハンドルが生成される
            var atomHolder = this.allocVoiceAtomSourceHolder(playerId) ;
            if(atomHolder == null){ return -1; }

            atomHolder.AtomSource.cueSheet = cuesheet;
            // The category is set on every play because playNavigatorVoice may have left this
            // pooled source in the navigator category.
            atomHolder.AtomSource.player.SetCategory(VOICE_CATEGORY_NAME);
            // voiceId is played as a cue name from the cue sheet assigned just above.
            atomHolder.AtomSource.Play(voiceId);

            // Callers keep this handle for stopVoice and isPlayVoice; -1 means nothing was
            // started.
            return atomHolder.Handle;
        }

        /// <summary>
        /// ボイス再生
        /// </summary>
        /// <param name="actress">アクトレスコードID</param>
        /// <param name="assetType">アセットの系統</param>
        /// <param name="voiceId">ボイスID</param>
        /// <param name="playerId">プレイヤーID</param>
        /// <returns>ボイスの再生ハンドル。再生失敗時は-1</returns>
        public int playVoice(uint actress, AssetType assetType, string voiceId, int playerId = -1)
        {
            // Actress id 0 is rejected before any table lookup.
            if(actress == 0) { return -1; }

            string cuesheet = getCueSheet(actress, assetType);
            if(string.IsNullOrEmpty(cuesheet))
            {
                return -1;
            }

            return playVoice(cuesheet, voiceId, playerId); 
        }

        /// <summary>
        /// 1f毎に音量解析取得処理
        /// </summary>
        /// <param name="flag"></param>
        public void setBusAnalyzer(bool flag)
        {
            if(this.isActiveBusAnalyzer_ == flag){ return; }
            this.isActiveBusAnalyzer_ = flag;

            CriAtom.SetBusAnalyzer(flag);
        }

        /// <summary>
        /// データを再生中かどうか取得
        /// NOTE: cri audio coreの再生する最大数の初期値は256
        /// cri audio coreの再生数をあげるか、このクラスの再生数を減らすことが望ましい
        /// </summary>
        public bool IsPlaying {
            get
            {
                if(activeAtomSources_ == null){ return false; }
                
                // Counts slots still in the active list. A voice that finished this frame still
                // counts until LateUpdate frees its slot.
                return activeAtomSources_.Count() != 0 ;
            } 
        }

        /// <summary>
        /// 指定のハンドルが再生中かどうか
        /// </summary>
        /// <param name="handle">指定のハンドル</param>
        /// <returns>再生中だったらtrue</returns>
        public bool isPlayVoice(int handle){
            var atomHolder = this.getVoiceAtomSourceHolder(handle);
            if(atomHolder == null){ return false; }

            // Unlike IsPlaying, this reads the source status directly, so it turns false as soon
            // as playback ends.
            if(atomHolder.AtomSource.status == CriAtomSource.Status.Prep
                || atomHolder.AtomSource.status == CriAtomSource.Status.Playing
            )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ナビゲータボリューム設定
        /// </summary>
        /// <param name="volume">ボリューム</param>
        public void setNavigatorVolume(float volume)
        {
            NavigatorVolume = volume;
            // Uses the separate "navi_voice" category, so it is independent of setVolume and
            // setEnable.
            CriAtom.SetCategoryVolume(VOICE_CATEGORY_NAVIGATOR_NAME, Mathf.Clamp(volume, 0f, 1f));
        }

        /// <summary>
        /// カテゴリを変更して再生するナビゲータ用ボイス再生
        /// </summary>
        /// <param name="cuesheet">CRIのキューシート名</param>
        /// <param name="voiceId">再生するボイスID</param>
        /// <param name="playerId">プレイヤーID</param>
        /// <returns>再生ハンドル</returns>
        public int playNavigatorVoice(string cuesheet, string voiceId, int playerId = -1)
        {
            if (string.IsNullOrEmpty(voiceId)) { return -1; }

            // 成功したらハンドルが生成される
            var atomHolder = allocVoiceAtomSourceHolder(playerId);
            if (atomHolder == null) { return -1; }

            atomHolder.AtomSource.cueSheet = cuesheet;
            // Shares the pool and handles with playVoice; only the category differs.
            atomHolder.AtomSource.player.SetCategory(VOICE_CATEGORY_NAVIGATOR_NAME);
            atomHolder.AtomSource.Play(voiceId);

            return atomHolder.Handle;
        }

        // PEACで設定しているカテゴリと違うカテゴリで再生だが、
        // 設定はPEAC上とは異なるが、volumeは一応PEACのnavigatorと同じにしておく
        const string VOICE_CATEGORY_NAVIGATOR_NAME = "navi_voice";
    }
}
