/*
 * Shows a scrolling strip of pooled element objects. Their data form a doubly linked list of
 * InnerElemData nodes, and the list is walked as a ring so the strip wraps from the last node to
 * the first. Each node holds a span along the scroll axis (DefPos, Width). rangeMovable_.pos is
 * the upper edge of a window VisibleAreaWidth long. refreshShowElem moves currentShowElem_ to the
 * first visible node, gives game objects only to visible nodes and places them. Update turns drags
 * into scrolling and hold callbacks, and turns release into inertia and tap callbacks. The rect is
 * rotated, so its height is the scroll length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pages.Frame.BattleRoom.Chat.StampChat.StampHolder {
  [RequireComponent(typeof(RectTransform), typeof(UI.UIGraphicPointerInsideChecker))]
  public abstract class HolderBase<ElemInfo> : Sub.UI.FastScrollHolder.ElemBaseInnerTrick.HolderBaseInnerTrick where ElemInfo : class {
    /// <summary>
    /// Has a protected setter; ScrollHolder sets it in setup and reads it in onTapped.
    /// </summary>
    public HoldingModeType HoldingMode { get; protected set; }

    /// <summary>
    /// Derived from the newest node's Index plus one, since Index values count up from 0 along the
    /// list; 0 when the list is empty.
    /// </summary>
    public int ElemNum { get {
      return this.elemDatasLast_ != null ? this.elemDatasLast_.Index + 1 : 0;
    } }

    /// <summary>
    /// False when Awake found no checker component.
    /// </summary>
    public bool IsPointerInside { get {
      return (this.pointerInsideChecker_ != null) ? this.pointerInsideChecker_.IsPointerInside : false;
    } }

    /// <summary>
    /// True only while the checker exists and is active and enabled, so setControllable(false)
    /// makes it false.
    /// </summary>
    public bool IsControllable { get {
      return this.pointerInsideChecker_ != null && this.pointerInsideChecker_.isActiveAndEnabled;
    } }


    // 手前に向けて追加。
    public virtual void pushFront(ElemInfo elemInfo) {
      // A null predecessor makes pushAfterCore put the node at the head at DefPos 0 and shift
      // every later node along by the new node's width.
      this.pushAfterCore(null, elemInfo);
    }

    // 奥に向けて追加。
    public virtual void pushBack(ElemInfo elemInfo) {
      // Links after the newest node; with an empty list elemDatasLast_ is null, so this acts like
      // pushFront.
      this.pushAfterCore(this.elemDatasLast_, elemInfo);
    }

    /// <summary>
    /// Appends copies of all infos to the list until its total length exceeds the visible length
    /// plus twice the widest element, then sets the scroll position. Example: visible length 500
    /// and three 100-wide items: 300 ≤ 700, so copy to 6 items (600), then to 12 (1200 &gt; 700),
    /// and pos becomes 500 - 200 = 300. If no copy is needed, or the list is empty, pos becomes 0.
    /// </summary>
    public virtual void bestfit() {
      float initPos = 0f;
      for(;;) {
        if(this.elemDatasFirst_ == null) break;

        float fullHeight  = 0f;
        float topmostLine = 0f;
        // In fixed-width mode each node's Width already holds DefaultElementWidth.
        for(var elem = this.elemDatasFirst_ ; elem != null ; elem = elem.NextElem) {
          fullHeight += elem.Width;
          if(topmostLine < elem.Width) topmostLine = elem.Width;
        }

        if(this.VisibleAreaWidth + topmostLine*2f < fullHeight) break;

        initPos = this.VisibleAreaWidth - topmostLine*2f;
        var infos = new List<ElemInfo>();
        for(var elem = this.elemDatasFirst_ ; elem != null ; elem = elem.NextElem) infos.Add(elem.Info);
        // The infos are snapshotted first because appending while walking the list would keep
        // extending the walk.
        for(int i = 0 ; i < infos.Count ; ++i) this.pushAfterCore(this.elemDatasLast_, infos[i]);
      }

      // refreshShowElem then rebuilds the visible run around currentShowElem_ for the new
      // position.
      this.rangeMovable_.pos = initPos;
      this.refreshShowElem();
    }

    // 任意の位置を削除。
    public virtual void remove(ElemInfo elemInfo) {
      // The match is by reference on Info and the first match wins, so duplicated infos, for
      // example after bestfit, remove only the earliest copy.
      InnerElemData removedData = null;
      for(var elem = this.elemDatasFirst_ ; elem != null ; elem = elem.NextElem) {
        if(elem.Info != elemInfo) continue;
        removedData = elem;
        break;
      }
      // An info not in the list throws KeyNotFoundException before anything changes.
      if(removedData == null) throw new KeyNotFoundException();

      if(this.elemDatasFirst_ == removedData) this.elemDatasFirst_ = removedData.NextElem;
      if(this.elemDatasLast_  == removedData) this.elemDatasLast_ = removedData.PrevElem;
      // breakLink gives the successor this node's DefPos and Index but leaves the removed node's
      // own links, which the next lines still read.
      removedData.breakLink();

      // Hiding releases its pooled game object; this does nothing if the node was already hidden.
      removedData.tryChangeVisible(false, 0f);
      // If it started the visible run, the run restarts at its successor, or at its predecessor
      // when it was last.
      if(this.currentShowElem_ == removedData) this.currentShowElem_ = (removedData.NextElem != null) ? removedData.NextElem : removedData.PrevElem;
      this.refreshShowElem();
    }

    // 全て削除
    public virtual void removeAll() {
      // Each visible node returns its object to the pool; the scroll position is left as is.
      for(var elem = this.elemDatasFirst_ ; elem != null ; elem = elem.NextElem) {
        elem.tryChangeVisible(false, 0f);
      }

      this.elemDatasFirst_ = this.elemDatasLast_ = null;
      this.currentShowElem_ = null;
    }

    // 入力停止
    public void haltControl() {
      // Clears finger state, then runs one input update with pointer-inside false.
      this.fInput_.reset();
      this.fInput_.update(false);
      // Ends any hold without a tap callback, reading the game object before onHoldingEnd clears
      // holdingElemData_.
      if(this.isHoldingNow_) {
        ElementBase<ElemInfo> gameObj = (this.holdingElemData_ != null) ? this.holdingElemData_.GameObject : null;
        this.onHoldingEnd(this.holdingElemData_);
        if(gameObj != null) callElemHoldingEnd(gameObj);
      }
    }

    // 入力可能/不可能
    public void setControllable(bool isControllable) {
      this.pointerInsideChecker_.enabled = isControllable;
    }

    // 要素の幅が不定の場合。

    protected virtual float DefaultElementWidth { get { return -1f; } }

    /// <summary>
    /// A subclass switches to fixed width by returning a positive value; the base -1 means each
    /// element's own Width is used.
    /// </summary>
    protected bool IsFixedWidth { get { return 0f < this.DefaultElementWidth; } }

    protected float DefaultElementHeight { get { return this.rectTransform.rect.width; } } // 軸が回転してるので、WidthにHeightを入れる

    protected float VisibleAreaWidth { get { return this.rectTransform.rect.height; } } // 軸が回転してるので、HeightにWidthを入れる

    protected IEnumerable<ElementBase<ElemInfo>> AllActiveElemObj { get { return this.elemObjPool_.Actives; } }

    /// <summary>
    /// Overrides must call base, since isHoldingNow_ and holdingElemData_ are set only here and in
    /// onHoldingEnd.
    /// </summary>
    protected virtual void onHoldingBegin(InnerElemData elemData) { this.holdingElemData_ = elemData; this.isHoldingNow_ = true; } // elemDataには空があり得る

    protected virtual void onHolding(InputSystem.FingerInput.DraggedParam param, InnerElemData elemData) { } // elemDataには空があり得る

    protected virtual void onHoldingEnd(InnerElemData elemData) { this.holdingElemData_ = null; this.isHoldingNow_ = false; }

    /// <summary>
    /// Called only for short taps that end a hold; elemData is null when the hold began off any
    /// element.
    /// </summary>
    protected virtual void onTapped(InputSystem.FingerInput.TappedParam param, InnerElemData elemData) { }

    protected virtual void Awake() {
      this.pointerInsideChecker_ = this.GetComponent<UI.UIGraphicPointerInsideChecker>();
      this.transformer_ = new UI.RectTransTransformer(this.rectTransform);
      this.speedSampler_.fill(0f);
      // The bounds are the full float range, so the position can move without limit either way as
      // the ring wraps.
      this.rangeMovable_ = PMath.SmoothLimitedRangeMovable<float>.create(
        float.MinValue, float.MaxValue, 0f, 0f, 0.5f, 1f
      );
      // The window becomes [0, VisibleAreaWidth], so the first node, at DefPos 0, starts at its
      // lower edge.
      this.rangeMovable_.pos = this.VisibleAreaWidth;
    }
    protected virtual void Start() {
      // Awakeだと、初回インスタンス化が間に合わない場合がある。(SafeAreaFitterの回転が未反映とか)
      // RecyclableMenu中、メニューを開こうとすると起きる。
      if(!this.transformer_.IsEnable) this.transformer_ = new UI.RectTransTransformer(this.rectTransform);
    }

    // ワールド座標を流し込めないので、ローカル座標だけで処理する
    protected virtual void Update() {
      // The fixed delta time drives both speed sampling and movement.
      var deltaT = Timer.Statics.fixedDeltaT();

      this.fInput_.update(this.pointerInsideChecker_.IsPointerInside);
      if(this.fInput_.IsLastDragged) {
        var param = this.fInput_.LastDraggedParam;
        var prevPos = this.transformer_.screenToLocal(param.srcPos); // 直前のlocalPos
        var currPos = this.transformer_.screenToLocal(param.dstPos); // 現在のlocalPos
        // The scroll delta is the change in local y between the previous and current drag points;
        // the speed samples are that delta per second.
        float currMoveSpeed = currPos.y-prevPos.y;
        this.speedSampler_.addSample(currMoveSpeed / deltaT);
        // The raw drag delta moves the position, and the refresh follows so visible nodes track it
        // in the same frame.
        this.rangeMovable_.update(deltaT, currMoveSpeed, false);
        this.refreshShowElem();

        // The hit test runs only while no hold is active, so in practice on the first drag frame,
        // because a hold lasts until release or haltControl.
        if(!this.isHoldingNow_) {
          // 先ずは座標変換。「画面右端が0」となるように移動させ、Y軸に関しては垂直軸にしておく。
          var currPos2 = new Vector2(currPos.y, currPos.x); // 回転軸を垂直にする
          // This inverts the placement in refreshShowElem (local y = pos - DefPos -
          // VisibleAreaWidth/2). Example: pos 500, VisibleAreaWidth 500 and y 150 give 100.
          currPos2.x = this.rangeMovable_.pos - currPos2.x - this.VisibleAreaWidth/2f;

          float defHalfSize = this.DefaultElementHeight/2f;
          // Walks the ring from the start of the visible run and stops after one lap, when the
          // next node's Index equals the start node's.
          for(var elem = this.currentShowElem_ ; elem != null ; elem = elem.NextElem ?? this.elemDatasFirst_) {
            if(elem.IsVisible) { // 表示対象のみに。
              var minPos /* 左上 */ = this.calcLinedPos(elem);
              float width = !this.IsFixedWidth ? elem.Width : this.DefaultElementWidth;

              // The hit box is the node's span on the scroll axis and half the rect width on
              // either side of 0 across it.
              if(
                minPos.x                <= currPos2.x && currPos2.x <= minPos.x+width &&
                minPos.y - defHalfSize <= currPos2.y && currPos2.y <= minPos.y+defHalfSize
              ) {
                this.onHoldingBegin(elem);
                callElemHoldingBegin(elem.GameObject);
                break;
              }
            }

            // 全探索できてるかチェック用
            if((elem.NextElem ?? this.elemDatasFirst_).Index == this.currentShowElem_.Index) break;
          }

          // A drag on empty space still starts a hold with null, so onHolding and the tap path run
          // with no element.
          if(this.holdingElemData_ == null) this.onHoldingBegin(null);
        }

        this.onHolding(param, this.holdingElemData_);
        if((this.holdingElemData_ != null) && (this.holdingElemData_.GameObject != null)) callElemHolding(param, this.holdingElemData_.GameObject);
      }
      if(this.fInput_.IsLastTapped) {
        var param = this.fInput_.LastTappedParam;
        this.rangeMovable_.Speed = (!param.isShortTap) ? this.speedSampler_.Average : 0f; // 短押し判定ならびならdeadRegion内なので、0入れてOK。
        // Cleared so the next gesture's inertia uses only its own samples.
        this.speedSampler_.fill(0f);

        // A hold starts only in the drag branch, so a release with no preceding drag frame fires
        // no tap callback.
        if(this.isHoldingNow_) {
          var gameObj = (this.holdingElemData_ != null) ? this.holdingElemData_.GameObject : null;

          if(param.isShortTap) {
            this.onTapped(param, this.holdingElemData_);
            if(gameObj != null) callElemTapped(param, gameObj);
          }

          this.onHoldingEnd(this.holdingElemData_);
          if(gameObj != null) callElemHoldingEnd(gameObj);
        }
      }
      if(!this.fInput_.IsLastDragged && !this.fInput_.IsLastPinched) { // 「遊び」分空けて動かし、落ち着いてきたら位置調整
        float currentPos = this.rangeMovable_.pos;
        // Zero input with the flag set lets rangeMovable_ move on its own speed; the refresh
        // happens only when the position actually changed.
        this.rangeMovable_.update(deltaT, 0f, true);
        if(currentPos != this.rangeMovable_.pos) this.refreshShowElem();
      }

      // 表示更新
      for(var elem = this.currentShowElem_ ; elem != null ; elem = elem.NextElem ?? this.elemDatasFirst_) {
        // Only visible nodes hold game objects, so only they get the per-frame update.
        if(elem.IsVisible) elem.GameObject.update(deltaT);

        // 全探索できてるかチェック用
        if((elem.NextElem ?? this.elemDatasFirst_).Index == this.currentShowElem_.Index) break;
      }
    }

    // プールに新規追加された際の初期化
    protected virtual void elementFirstInitializer(ElementBase<ElemInfo> elem) { }

    protected InnerElemData pushAfterCore(InnerElemData beforeElem, ElemInfo elemInfo) {
      // An object is borrowed from the pool only to read its Width and is returned at once; the
      // node gets its own object when it becomes visible.
      var elem = this.allocElemObj(elemInfo);
      var elemData = new InnerElemData(this, elemInfo, beforeElem, (!this.IsFixedWidth) ? elem.Width : this.DefaultElementWidth);
      this.freeElemObjCore(elem);

      // At the head, the old first node is relinked after the new one, which recomputes DefPos and
      // Index along the rest of the list.
      if(beforeElem == null) {
        if(elemDatasFirst_ != null) elemDatasFirst_.resetLink(elemData);
        elemDatasFirst_ = elemData;
        if(elemDatasLast_ == null) elemDatasLast_ = elemData;
      } else if(this.elemDatasLast_ == beforeElem) {
        // Inserting after the tail makes the new node the tail; inserting mid-list leaves first
        // and last as they are.
        this.elemDatasLast_ = elemData;
      }

      // The first node in an empty list becomes the start of the visible run and is shown at once,
      // since refreshShowElem does nothing without a start node.
      if(this.currentShowElem_ == null) {
        this.currentShowElem_ = elemData;
        elemData.changeVisible(true, 0f);
      }
      this.refreshShowElem();

      return elemData;
    }

    /// <summary>
    /// Handles three cases: the start node is still visible, it has passed below the window, or it
    /// lies beyond the window's upper edge. Then it places every visible node. calcPos re-derives
    /// DefPos from neighbours while walking the ring, so positions keep growing past the tail
    /// instead of repeating.
    /// </summary>
    protected void refreshShowElem() {
      if(this.currentShowElem_ == null) return;

      float visRate;
      if(this.isVisible(this.currentShowElem_)) { // カレントが移動した場合に自身が表示対象内にあれば、前後を探索。
        // 後続
        for(var elem = this.currentShowElem_ ; elem != null ; elem = elem.NextElem ?? this.elemDatasFirst_) {
          // Going forward, each node inside the window is shown with its visible rate. The first
          // node outside ends the run, and the nodes after it that are still visible are hidden
          // without wrapping to the head.
          if(this.isVisible(elem, out visRate)) elem.tryChangeVisible(true, visRate);
          else {
            // 最初に不可視になったものより後続の要素が全て非表示対象になる。
            for(var elem2 = elem ; (elem2 != null) && (elem2.IsVisible) ; elem2 = elem2.NextElem) elem2.changeVisible(false, 0f);
            break;
          }

          // 全探索できてるかチェック用
          if((elem.NextElem ?? this.elemDatasFirst_).Index == this.currentShowElem_.Index) break;
        }
        // 先行
        for(var elem = this.currentShowElem_.PrevElem ?? this.elemDatasLast_ ; elem != null ; elem = elem.PrevElem ?? this.elemDatasLast_) {
          // Each predecessor is placed just before the current start; while it is visible it
          // becomes the new start, so the run begins at the earliest visible node.
          elem.calcPos(this.currentShowElem_, false);
          if(!this.isVisible(elem, out visRate)) break;

          this.currentShowElem_ = elem;
          this.currentShowElem_.tryChangeVisible(true, visRate);
        }
      } else if(this.calcLinedPos(this.currentShowElem_).x < this.rangeMovable_.pos) { // カレントが通り過ぎていたら順番に後続を探索。
        while(true) { // 不可視にしてもなお（表示対象内が見えていない）なら、不可視にしつつ表示対象内が見えるまで探す。
          var nextElem = this.currentShowElem_.NextElem ?? this.elemDatasFirst_;
          if(nextElem == null) break; // 1ノードしかない可能性があるので。

          // The next node is placed right after the start, the old start is hidden, and the next
          // node becomes the start, repeating until a node inside the window is reached.
          nextElem.calcPos(this.currentShowElem_, true);
          bool isVis = this.isVisible(nextElem, out visRate);

          this.currentShowElem_.changeVisible(false, 0f);
          this.currentShowElem_ = nextElem;
          this.currentShowElem_.tryChangeVisible(true, visRate);

          if(isVis) break; // 表示状態にしたものが見えていたら終了
        }

        // 表示対象内に入れば、カレントの後ろを見て行く。
        var elem = this.currentShowElem_.NextElem ?? this.elemDatasFirst_;
        for(; elem != null ; elem = elem.NextElem ?? this.elemDatasFirst_) {
          // Each following node is placed after its predecessor, wrapping to the tail for the
          // head, and is shown while it lies in the window.
          elem.calcPos(elem.PrevElem ?? this.elemDatasLast_, true);
          if(!this.isVisible(elem, out visRate)) break;
          elem.tryChangeVisible(true, visRate);

          // 全探索できてるかチェック用
          if((elem.NextElem ?? this.elemDatasFirst_).Index == this.currentShowElem_.Index) break;
        }
        // 表示対象外にしたものを不可視化。
        for(; (elem != null) && (elem.IsVisible) ; elem = elem.NextElem ?? this.elemDatasFirst_) {
          // Nodes still marked visible from the previous position are hidden here.
          elem.changeVisible(false, 0f);

          // 全探索できてるかチェック用
          if((elem.NextElem ?? this.elemDatasFirst_).Index == this.currentShowElem_.Index) break;
        }
      } else {
        // 順序が前後しちゃう事象回避のため、先に後ろ側を全部無効化
        for(var elem = this.currentShowElem_ ; (elem != null) && (elem.IsVisible) ; elem = elem.NextElem ?? this.elemDatasFirst_) {
          // The start lies beyond the upper edge, so everything visible from it onward is hidden
          // before the backward search.
          elem.changeVisible(false, 0f);

          // 全探索できてるかチェック用
          if((elem.NextElem ?? this.elemDatasFirst_).Index == this.currentShowElem_.Index) break;
        }

        // The same backward placement as in the first case moves the start back to the earliest
        // visible node.
        for(var elem = this.currentShowElem_.PrevElem ?? this.elemDatasLast_ ; elem != null ; elem = elem.PrevElem ?? this.elemDatasLast_) {
          elem.calcPos(this.currentShowElem_, false);
          if(!this.isVisible(elem, out visRate)) break;

          this.currentShowElem_ = elem;
          this.currentShowElem_.tryChangeVisible(true, visRate);
        }
      }

      // 全ての表示対象要素に対して移動命令と遠近法を加える
      for(var elem = this.currentShowElem_ ; (elem != null) && (elem.IsVisible) ; elem = elem.NextElem ?? this.elemDatasFirst_) {
        var minPos /* 左上 */ = this.calcLinedPos(elem);
          // Maps the window [pos - VisibleAreaWidth, pos] to local +VisibleAreaWidth/2 down to
          // -VisibleAreaWidth/2. Example: pos 500, VisibleAreaWidth 500 and DefPos 100 give 150.
          minPos.x = this.rangeMovable_.pos - minPos.x - this.VisibleAreaWidth/2f;
        var rTr = elem.GameObject.rectTransform;
          rTr.localPosition = new Vector2(minPos.y, minPos.x); // 軸を戻すために微細調整

        // 全探索できてるかチェック用
        if((elem.NextElem ?? this.elemDatasFirst_).Index == this.currentShowElem_.Index) break;
      }
    }

    
    /// <summary>
    /// Read each Update and reset by haltControl.
    /// </summary>
    private InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(true);

    // holdingElemData_やcurrentShowElem_は保持したままにしておきたいので、弱参照で持つのではなく、ゲームオブジェクトを更新してみる方式に変更。
    private PMath.SmoothLinedSamplerFloat speedSampler_ = new PMath.SmoothLinedSamplerFloat(5);

    protected InnerElemData elemDatasFirst_; // 全インスタンスの内、最古のインスタンス
    protected InnerElemData elemDatasLast_; // 全インスタンスの内、最新のインスタンス
    protected InnerElemData currentShowElem_; // 表示位置に関する連結リストの起点

    protected InnerElemData holdingElemData_; // ホールド中のインスタンス
    /// <summary>
    /// Its pos is the upper edge of the visible window along the scroll axis.
    /// </summary>
    protected PMath.SmoothLimitedRangeMovable<float> rangeMovable_;
    /// <summary>
    /// Can be true while holdingElemData_ is null, when a hold began off any element.
    /// </summary>
    protected bool isHoldingNow_;

    protected abstract ElementBase<ElemInfo> ElemObjPrefab { get; }
    /// <summary>
    /// Created lazily by the first allocElemObj call.
    /// </summary>
    protected Container.GameObjPoolUGUI<ElementBase<ElemInfo>> elemObjPool_;

    private UI.RectTransTransformer transformer_;
    private UI.UIGraphicPointerInsideChecker pointerInsideChecker_;




    // 可視状態だけ調べる場合。
    private bool isVisible(InnerElemData elemData) {
      // The window is [pos - VisibleAreaWidth, pos] with inclusive edges; a node is visible if its
      // span touches it.
      float maxV = this.rangeMovable_.pos;
      float minV = maxV - this.VisibleAreaWidth;
      
      float minPos = this.calcLinedPos(elemData).x; // 「左下 == 右上」に見えてる。斜めっぽく。
      float length = !this.IsFixedWidth ? elemData.Width : this.DefaultElementWidth;
      float maxPos = minPos + length;

      return minV <= maxPos && minPos <= maxV;
    }
    // 可視状態の他に表示割合を調べる場合。
    private bool isVisible(InnerElemData elemData, out float visRate) {
      float maxV = this.rangeMovable_.pos;
      float minV = maxV - this.VisibleAreaWidth;
      
      var minPos = this.calcLinedPos(elemData).x; // 「左下 == 右上」に見えてる。斜めっぽく。
      float length = !this.IsFixedWidth ? elemData.Width : this.DefaultElementWidth;
      float maxPos = minPos + length;

      if(maxV < minPos || maxPos < minV) {
        visRate = 0f;
        return false;
      }
      if(minV <= minPos && maxPos <= maxV) {
        visRate = 1f;
        return true;
      }
      // Fraction of the span inside the window. Example: with window [0, 500], a node at 450 of
      // length 100 gives (500-450)/100 = 0.5, and a node at -30 of length 100 falls through to
      // (70-0)/100 = 0.7.
      if(minV <= minPos) { // minだけ内側
        visRate = (maxV - minPos)/length;
        return true;
      }

      // maxだけ内側
      visRate = (maxPos - minV)/length;
      return true;
    }

    // 親の指示「アイテムオブジェクト作りたい」
    // 実装側で通常のResourceからの生成以外の手法を使用してる場合は上書き可
    protected virtual ElementBase<ElemInfo> allocElemObj(ElemInfo elemInfo) {
      // The pool is made on first use with an initial size of 0 and room for 10000 objects.
      if(this.elemObjPool_ == null) {
        int maxCapacity = 10000;
        this.elemObjPool_ = new Container.GameObjPoolUGUI<ElementBase<ElemInfo>>();
        this.elemObjPool_.setup(0, maxCapacity, this.ElemObjPrefab.gameObject, this.rectTransform, this.elementFirstInitializer); // 0じゃないと無駄な空オブジェクトが出来たりする。
      }

      var elem = this.elemObjPool_.forceAlloc(this.ElemObjPrefab.gameObject, false, this.elementFirstInitializer);
      // Reparented under this holder keeping local values; reset then binds it to this holder and
      // the info.
      elem.transform.SetParent(this.transform, false);
      elem.reset(this, elemInfo);

      return elem;
    }

    /// <summary>
    /// Returns the object to the pool and notifies the element through callElemFreed.
    /// </summary>
    protected void freeElemObjCore(ElementBase<ElemInfo> tgt) {
      this.elemObjPool_.free(tgt);
      callElemFreed(tgt);
    }

    // 気持ちを表現するために、鏡折り返しになるようにせず、横に均一に並べるはず。
    // あくまで判定のための値なので、rangeMovable等に入れたりしないように。
    private Vector2 calcLinedPos /* 左上 */(InnerElemData elemData) {
      // Y軸には表示位置(現状0)を入れておく。
      return new Vector2(elemData.DefPos, 0f);
    }


    
    // アイテム間の連結情報
    protected class InnerElemData {
      /// <summary>
      /// With a predecessor, the node is spliced in right after it, taking DefPos = prev.DefPos +
      /// prev.Width and Index = prev.Index + 1. Without one it stands alone at DefPos 0 and Index
      /// 0, and the caller links it.
      /// </summary>
      public InnerElemData(HolderBase<ElemInfo> parent, ElemInfo elemInfo, InnerElemData prevElem, float width) {
        this.parent_ = parent;
        this.Info = elemInfo;
        this.Width = width;

        this.GameObject = null;
        this.IsVisible = false;

        this.prevElem_ = this.nextElem_ = null;
        if(prevElem == null) {
          this.DefPos = 0f;
          this.Index = 0;
        } else {
          this.DefPos = prevElem.DefPos + prevElem.Width;
          this.Index = prevElem.Index + 1;

          this.prevElem_ = prevElem;
          var nextElem = prevElem.nextElem_;
          prevElem.nextElem_ = this;
          if(nextElem != null) {
            // Clearing the old successor's back link first keeps resetLink from cutting
            // prevElem.nextElem_, which was just set to this node.
            nextElem.prevElem_ = null;
            nextElem.resetLink(this);
          }
        }
      }

      /// <summary>
      /// Non-null only while visible, or while hidden with a deferred free pending.
      /// </summary>
      public ElementBase<ElemInfo> GameObject { get; protected set; }
      public bool IsVisible { get; protected set; }

      public ElemInfo Info { get; private set; }
      public float Width { get; private set; }
      public float DefPos { get; private set; }
      public int Index { get; private set; }

      public InnerElemData PrevElem { get { return this.prevElem_; } }
      public InnerElemData NextElem { get { return this.nextElem_; } }

      public virtual void changeVisible(bool visible, float visRate) {
        // Requires a real change; callers that may repeat a state use tryChangeVisible.
        if(this.IsVisible == visible) throw new SystemException(); // 親の同意なしに変化するのはおかしいね。

        if(visible) {
          if(this.GameObject == null) {
            // A hidden node normally has no object, so one is taken from the parent's pool.
            this.GameObject = this.parent_.allocElemObj(this.Info);
          } else {
            // 処理が通ってること自体がおかしい。
            // たとえばRecyclableMenuを手放したときにアイテム回収中のオブジェクトがあった場合とかに通りうる。
            if(!this.GameObject.DontFree) throw new SystemException();
            // An object can remain only while its deferred free is pending; clearing that action
            // keeps it for reuse.
            callElemSetFreeAction(this.GameObject, null); // 消さないことにしました(^_^)TapRectで使ってた時だけのはず。
          }
          callElemSetPotisionVisRate(this.GameObject, visRate);
          this.GameObject.gameObject.SetActive(true);
        } else {
          // DontFree objects are deactivated now and freed later through the free action, which
          // also clears GameObject; other objects go back to the pool at once.
          if(this.GameObject.DontFree) {
            this.GameObject.gameObject.SetActive(false);
            callElemSetFreeAction(this.GameObject, () => {
              callElemSetFreeAction(this.GameObject, null);
              this.parent_.freeElemObjCore(this.GameObject);
              this.GameObject = null;
            });
          } else {
            this.parent_.freeElemObjCore(this.GameObject);
            this.GameObject = null;
          }
        }

        // Set last, so the exception paths leave it unchanged.
        this.IsVisible = visible;
      }

      /// <summary>
      /// If the node is already visible, only its visible rate is refreshed.
      /// </summary>
      public void tryChangeVisible(bool visible, float visRate) {
        if(this.IsVisible != visible) this.changeVisible(visible, visRate);
        else if(visible) callElemSetPotisionVisRate(this.GameObject, visRate);
      }

      /// <summary>
      /// With last2first false the node is placed just before prevElem; with true, just after it.
      /// Example: a neighbour at 200 with width 80 and this width 50 give 150 or 280.
      /// </summary>
      public void calcPos(InnerElemData prevElem, bool last2first) {
        this.DefPos = !last2first ? prevElem.DefPos - this.Width : prevElem.DefPos + prevElem.Width;
      }

      /// <summary>
      /// Moves the node to follow prevElem, or makes it a lone head at 0 when prevElem is null. It
      /// cuts its old predecessor's link and prevElem's old successor link, then recomputes DefPos
      /// and Index for every node after it.
      /// </summary>
      public void resetLink(InnerElemData prevElem) {
        if(this.prevElem_ != null) this.prevElem_.nextElem_ = null;

        if(prevElem == null) {
          this.DefPos = 0f;
          this.Index = 0;
          this.prevElem_ = null;
        } else {
          this.prevElem_ = prevElem;

          if(this.prevElem_.nextElem_ != null) this.prevElem_.nextElem_.prevElem_ = null;
          this.prevElem_.nextElem_ = this;

          this.DefPos = this.prevElem_.DefPos + this.prevElem_.Width;
          this.Index = this.prevElem_.Index + 1;
        }

        for(var c = this.nextElem_ ; c != null ; c = c.nextElem_) {
          c.DefPos = c.prevElem_.DefPos + c.prevElem_.Width;
          c.Index = c.prevElem_.Index + 1;
          // Throws if the walk comes back around to this node.
          if(c.nextElem_ == this) throw new SystemException();
        }
      }

      // indexにはリビルドが必要だが、アイテム数が大量になった場合、Elementを辿るアーキテクチャが問題なので、もう対処する気が・・・ということで今は気にしない。
      public void breakLink() {
        // Example: A(0, width 100), B(100, width 50), C(150); removing B moves C to 100 with Index
        // 1. The removed node keeps its own links.
        if(this.prevElem_ != null) this.prevElem_.nextElem_ = this.nextElem_;

        if(this.nextElem_ != null) {
          this.nextElem_.prevElem_ = this.prevElem_;
          this.nextElem_.DefPos = this.DefPos;
          this.nextElem_.Index = this.Index;

          for(var c = this.nextElem_.nextElem_ ; c != null ; c = c.nextElem_) { // DefPosは移動
            c.DefPos = c.prevElem_.DefPos + c.prevElem_.Width;
            c.Index = c.prevElem_.Index + 1;
          }
        }
      }


        private HolderBase<ElemInfo> parent_;
        private InnerElemData prevElem_;
        private InnerElemData nextElem_;
    }
  }
}
