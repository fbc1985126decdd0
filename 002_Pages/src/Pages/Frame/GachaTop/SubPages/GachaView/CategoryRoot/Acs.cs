/*
 * Gacha category view that cycles through the current gacha's pickup characters and shows how many
 * prizes it has. The idle state counts time and, when the gacha has more than one pickup, advances
 * the pickup index and asks Tgt to swap the model. It holds the wait-model state until the swap
 * ends and the monitor UI is refreshed. update watches GachaMngr.CurGacha by reference and
 * rewrites the prize label whenever it changes, while the footer forwards play presses to the
 * parent with a warning message.
 */
#pragma warning disable CS0067

using System;
using UnityEngine;

using Common;
using UI;


namespace Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot
{
  [AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/CategoryRoot/Acs")]
  public sealed class Acs : Base
  {
    private class SMStateIdle : StateMachine.StateIdle
    {
      public SMStateIdle( StateMachine.StateCheckGacha parent ) : base( parent ) { }

      private Acs Tgt { get { return (Acs)base.Tgt; } }

      private const float SWITCH_TLEN = 17.5f;/* 切り替え頻度	*/
      protected override void tick()
      {
        // Each time timeCnt_ reaches 17.5 the counter resets; a gacha with a single pickup keeps
        // its character.
        if( SWITCH_TLEN <= timeCnt_ )
        {
          timeCnt_ = 0;

          var info = Tgt.GachaMngr.CurGacha;
          if( info.pickupList.Length == 1 )
          {
            return;
          }
          else
          {
            info.pickupIdxMoveNext();/*変更後のピックアップを更新	*/

            changeChara( info.getCurPickup().movieChara , true );
          }
        }
      }

      private void changeChara( UserData.Chara chara, bool waitEndAnim )
      {
        // Entering the wait state before the swap keeps the idle tick from starting another
        // change; the completion callback returns to this idle state.
        transition( StateWaitModel );// 切り替え待ち状態へ

        Tgt.changeModel( chara, waitEndAnim, () => 
        {
          Tgt.monitorUI_.show( Tgt.GachaMngr );
          transition( this );// 入れ替え終了後待機状態へ
        });
      }
    };

    private class SMStateWaitModel : StateMachine.StateWaitModel
    {
      public SMStateWaitModel( StateMachine.StateCheckGacha parent ) : base( parent ) { }
    }

    [SerializeField] private GachaFooter footer;
    [SerializeField] private UITextEx prizeCntLbl_;
    [SerializeField] private UITextEx cnvTktNameLbl_;
    [SerializeField] private UITextEx cnvTktDscLbl_;
    private GachaManager.GachaInfo lastGInfo_ = null;

    #region 画質調整用
    [SerializeField] private Rect stageVpRect_ = new Rect();
    #endregion //画質調整用

    public override void show( Main parent, TexClusterForImage.ManagerRoot texMngr, Action cb = null )
    {
      // cb is not passed on. Clearing lastGInfo_ makes the next update refresh the prize count
      // even for the same gacha.
      base.show( parent, texMngr, null );
      lastGInfo_ = null;

      footer.setup( this, texMngr, ( costType, isBulk ) =>
      {
        parent.onPlayNormal( costType, isBulk, getGachaPlayWarnMsg( costType ) );
      } );
    }
    
    public override void update( float dt )
    {
      base.update( dt );
      // The comparison is by reference, so only a different info object triggers a refresh.
      if( lastGInfo_ != GachaMngr.CurGacha )
      {
        lastGInfo_ = GachaMngr.CurGacha;
        refreshInfoView();
      }
      footer.update( dt );
    }
    protected override UnityEngine.Rect StageVpRect { get { return stageVpRect_; } }
    /// <summary>
    /// The first model is the movie character of the entry's current pickup.
    /// </summary>
    protected override UserData.Chara FirstChara{ get { return ((GachaManager.GachaInfo)entryInfo_).getCurPickup().movieChara ; } }

    protected override StateMachine.StateIdle getStateIdle( StateMachine.StateCheckGacha parent ) { return new SMStateIdle( parent ); }
    protected override StateMachine.StateWaitModel getStateWaitModel( StateMachine.StateCheckGacha parent ){ return new SMStateWaitModel( parent ); }

    private void refreshInfoView()
    {
      var gcTbl = Singleton<Gacha_GroupTableAccessor>.Instance;
      // Opens the prize table for the current gacha only to count its entries, and disposes it
      // right after.
      var gPrzT = new Gacha3_PrizeTableAccessor(gcTbl.getPrize(lastGInfo_.id));
      
      prizeCntLbl_.text = String.Format(Configs.getMessageStr("P_GCH_MSG_TOP_CR_ACS_TOTAL"), gPrzT.HashKeys.Length);
      gPrzT.Dispose();
    }
  }
}
