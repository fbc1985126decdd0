/*
 * Tracks the player's tutorial progress as two step chains, one for the main tutorial and one for
 * the frontier tutorial, plus a table of finish flags keyed by uint id. reset takes the server's
 * progress record, builds each chain from Tutorial_ProgressTableAccessor through
 * ProgInfoBase.create, and merges the server flag list into finishFlags_. advanceMainNext and
 * advanceFroNext then walk the chains one node at a time. finishFlag marks flags locally and
 * reports to the server, through an API call, only those whose table entry is not on the server.
 * reset must run before the advance and finish methods, since they read what it builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

using Diagnostics;
using WebApi;
using WebApi.Decoder;
using WebApi.Decoder.Api.User;

namespace UserData
{

public sealed class TutorialData
{
    //=========================================================================
    // Public Construct methods
    //=========================================================================
    public TutorialData() {}

    /// <summary>
    /// 現在のメインチュートリアルの定義情報
    /// </summary>
    public IProgInfo CurMainProg
    {
        get {
            return mainProg_;
        }
    }

    /// <summary>
    /// 現在のフロンティアチュートリアルの定義情報
    /// </summary> 
    public IProgInfo CurFroProg
    {
        get {
            return froProg_;
        }
    }

    /// <summary>
    /// 現在のチュートリアル進行状態を設定
    /// </summary>
    /// <param name="apiResult">APIで取得したチュートリアルの進行状態</param>
    public void reset(CommonTutorialProgressType apiResult)
    {
        // A null record leaves the current chains and flags as they were.
        if (apiResult == null) {
            return;
        }

        // 現在進行中のメインチュートリアル設定
        mainProg_ = ProgInfoBase<ProgInfoMain>.create(StrId.cnv(apiResult.MainId), ref mainIdMap_);
        // The caches are passed by ref and kept across calls, so a second reset returns the
        // already built nodes for known ids instead of new ones.
        froProg_  = ProgInfoBase<ProgInfoFro>.create(StrId.cnv(apiResult.FrontierId), ref froIdMap_);

        // create returns null when the id is not in the progress table, and both chains are
        // checked before any flags are touched.
        if (mainProg_ == null) {
            Error.stop("invalid step id:" + apiResult.MainId);
            return ;
        }
        if (froProg_ == null) {
            Error.stop("invalid step id:" + apiResult.FrontierId);
            return ;
        }

        {
            Tutorial_FlagTableAccessor t = Tutorial_FlagTableAccessor.Instance;
            // Each id of the flag table gets an entry, so after reset every table flag has a key
            // in finishFlags_. The server list is matched by the table's flag id, not by the hash
            // key.
            foreach (uint id in t.HashKeys) {
                bool isFinish = apiResult.Flags.Contains(t.getFlagId(id));
                {
                    bool isAlreadyFinished = false;
                    if (finishFlags_.TryGetValue(id, out isAlreadyFinished)) {
                        // Flags only move from false to true. If a flag was finished locally but
                        // the server list lacks it, OR-ing keeps it true.
                        isFinish |= isAlreadyFinished;
                    }
                }
                finishFlags_[id] = isFinish;
            }
        }
    }

    /// <summary>
    /// メインチュートリアルを次に進める
    /// </summary>
    public void advanceMainNext()
    {
        // Replaces the current node with its successor. The node objects themselves stay shared
        // through mainIdMap_.
        mainProg_ = mainProg_.advance();
    }

    /// <summary>
    /// フロンティアチュートリアルを次に進める
    /// </summary>
    public void advanceFroNext()
    {
        froProg_ = froProg_.advance();
    }

    /// <summary>
    /// 指定のチュートリアル個別フラグが設定されているか？
    /// </summary>
    public bool isFinishedFlag(string flagKey)
    {
        // The key is hashed with CRC32, so the string and uint overloads address the same entry.
        return isFinishedFlag(PMath.CRC32.compute(flagKey));
    }

    public bool isFinishedFlag(uint flagId)
    {
        bool isFinish = false;
        if (finishFlags_.TryGetValue(flagId, out isFinish)) {
            return isFinish;
        }
        // Ids that reset never added count as unfinished.
        return false;
    }

    /// <summary>
    /// チュートリアル個別フラグを設定する
    /// </summary>
    public void finishFlag(string flagKey)
    {
        finishFlag(PMath.CRC32.compute(flagKey));
    }

    public void finishFlag(uint flagId)
    {
        // The indexer needs flagId to be present, and reset provides that for each id of the flag
        // table. A flag that is already set only produces a warning, and nothing is sent.
        if (finishFlags_[flagId]) {
            Error.warn();
            return ;
        }

        finishFlags_[flagId] = true;

        {
            Tutorial_FlagTableAccessor t = Tutorial_FlagTableAccessor.Instance;
            // Only flags whose getOnServer is false are reported here, through
            // api_user_set_tutorial_flag. The observable is subscribed without handlers, so its
            // result is not observed.
            if (!t.getOnServer(flagId)) {
                var args = new Dictionary<string, object>() { {"flag", t.getFlagId(flagId)} };
                Caller.api_user_set_tutorial_flag(args).Subscribe();
            }
        }
    }

    //=========================================================================
    // Privete Types
    //=========================================================================
    abstract private class ProgInfoBase<Impl> : IProgInfo where Impl : ProgInfoBase<Impl>, new()
    {
        /// <summary>
        /// One node of a singly linked step chain: the progress id, its step index from the table,
        /// and the next node, or null at the end.
        /// </summary>
        public uint id;
        public long stepIdx;
        public Impl next;

        #region implements IProgInfo
        uint IProgInfo.  Id      { get { return id; } }
        long IProgInfo.  StepIdx { get { return stepIdx; } }
        IProgInfo IProgInfo.Next { get { return next; } }
        public long compare(string progressKey) {
            // The result is positive when this step lies after the step named by progressKey, zero
            // at it and negative before it. For example, stepIdx 12 against a key with index 10
            // gives 2.
            return stepIdx - Tutorial_ProgressTableAccessor.Instance.getStepIndex(progressKey);
        }
        #endregion

        protected ProgInfoBase() {}

        public virtual Impl advance()
        {
            if (next == null) {
                Error.stop("next prog is not found");
            }
            return next;
        }

        /// <summary>
        /// 指定のチュートリアルの進行状態を生成する
        /// </summary>
        /// <param name="id">進行状態のid</param>
        public static Impl create(uint id, ref Dictionary<uint, Impl> cache)
        {
            // Builds or fetches the chain starting at id. With table links A→B→C→0 and an empty
            // cache, create(A) makes A, B and C, caches all three and stops at 0. A later
            // create(B) returns the cached B, and create(D) with D→B links D to that B and stops,
            // so chains share their tail nodes.
            var tbl = Tutorial_ProgressTableAccessor.Instance;

            // キャッシュに存在すればそれを返す
            if (cache.ContainsKey(id)) {
                return cache[id];
            }
            if (tbl.containsKeyHash(id)) {
                Impl result = null;
                // リストを生成
                var curProg = result = new Impl() { id  = id , stepIdx = tbl.getStepIndex(id) };
                // The head is cached before the loop, so a link back to it is found in the cache
                // and ends the walk.
                cache.Add(id, result);
                // リストの残りを設定
                var addedId = 0u;
                while (true) {
                    addedId = tbl.getNext(curProg.id);

                    // 無効なidである
                    if (addedId == 0) {
                        // A next id of 0 marks the end of the chain.
                        break;
                    }
                    // 一つ先のリストがキャッシュに存在する
                    if (cache.ContainsKey(addedId)) {
                        curProg.next = cache[addedId];
                        break;
                    }
                    curProg.next = cache[addedId] = new Impl() {
                        id = addedId , stepIdx = tbl.getStepIndex(addedId)
                    };
                    curProg = curProg.next;
                }
                return result;
            }
            // 指定のIDが見つからなければ処理しない
            return null;
        }
    } // class ProgInfoBase<Impl>

    /// <summary>
    /// Both subclasses only fix the type parameter, so main and frontier nodes live in separate
    /// caches of their own type.
    /// </summary>
    private class ProgInfoMain : ProgInfoBase<ProgInfoMain>
    {
        public ProgInfoMain() {}

        public override ProgInfoMain advance()
        {
            return base.advance();
        }
    }

    private class ProgInfoFro : ProgInfoBase<ProgInfoFro>
    {
        public ProgInfoFro() {}

        public override ProgInfoFro advance()
        {
            return base.advance();
        }
    }

    //=========================================================================
    // Public Interfaces
    //=========================================================================
    public interface IProgInfo
    {
        uint      Id      { get ; }
        long      StepIdx { get ; }
        IProgInfo Next    { get ; }
        long compare(string progressKey);
    }

    //=========================================================================
    // Private Members
    //=========================================================================
    private ProgInfoMain mainProg_ = null;
    private ProgInfoFro  froProg_ = null;

    // IDアクセスのためのキャッシュ
    private Dictionary<uint, ProgInfoMain> mainIdMap_ = new Dictionary<uint, ProgInfoMain>();
    private Dictionary<uint, ProgInfoFro>  froIdMap_  = new Dictionary<uint, ProgInfoFro>();
    /// <summary>
    /// Flag states keyed by the flag table's hash ids. Keys are added only by reset; finishFlag
    /// only changes existing entries.
    /// </summary>
    private Dictionary<uint, bool> finishFlags_       = new Dictionary<uint, bool>();
}
}
