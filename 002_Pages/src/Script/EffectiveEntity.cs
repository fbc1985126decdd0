/*
    エフェクトを利用して位置のアニメーションを行う
    演出の [装飾] [画像を表示]
              ~~~~~~~
    でポップされるレイアウト
    テキスト表示もかねている
    スライス、フェードと言った表現を行う
    フェードについて
    フェードアウトは指定カラーから黒へ
    フェードインは指定カラーから白へ
    グレーアウトは指定カラーからグレーへ
    グレーインは指定カラーから白へ
    */
using PMath;
using System.Collections;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Values = System.Collections.Hashtable;
namespace Script
{
    public class    EffectiveEntity : MonoBehaviourEx
    {
        /// <summary>
        /// Contract shared by the plane, model and sprite wrappers that this component forwards to.
        /// </summary>
        public interface Interface
        {
            void    play(int id, float sec);
            void    stop();
            bool    Visible
            {
                get;
                set;
            }
            bool IsPlaying
            {
                get;
            }
            void    clear();
        }

        #region パブリックメソッド

        /*
            ロード
        */
        public void load( string name, string groupName, int anchor )
        {
            // Stored before the request, because the asynchronous callback reads it if the asset
            // arrives as a texture.
            anchor_ = anchor;
            var    asset = Singleton<Layouter.Asset>.Instance;
            // Loading is asynchronous. Until the callback runs, entity_ is null, so play and stop
            // do nothing and IsPlaying is false.
            asset.loadAsync( name, typeof( UnityEngine.Object ), (o) =>  {   setup( o );  }, null );
        }

        /*
            板ポリを生成する
        */
        public void    createPlane( Color color )
        {
            entity_=new EffectivePlane( color, transform );
        }

        /*
            クリアする
        */
        public void    clear()
        {
            if( null!=entity_ )
            {
                entity_.clear();
                entity_ = null;
            }

            // The component's own GameObject is destroyed too, so an instance cannot be reused
            // after clear.
            DestroyObject(gameObject);
            isVisible_ = false ;
        }

        /*
            再生する
        */
        public void    play( int id, float sec )
        {
            if( null!=entity_ )
            {
                entity_.play( id, sec );
            }
        }

        /*
            停止する
        */
        public void    stop()
        {
            if( null!=entity_ )
            {
                entity_.stop();
            }
        }

        /*
            可視フラグ
        */
        public bool Visible
        {
            get
            {
                return isVisible_;
            }
            set
            {
                // Kept even when there is no entity yet, so setup can apply it once loading
                // finishes.
                isVisible_ = value;
                
                if( null!=entity_ )
                {
                    entity_.Visible = value;
                }
            }
        }

        /*
            再生中か	
        */
        public bool IsPlaying
        {
            get
            {
                return (null != entity_) && entity_.IsPlaying;
            }
        }

        public Interface Entity
        {
            get
            {
                return entity_;
            }
        }

        #endregion

        void    setupSprite( Texture main, Texture mask )
        {
        }
        
        void    setup( UnityEngine.Object obj )
        {
            // Unity's overloaded equality makes this true once the component is destroyed, for
            // example when clear ran before the load finished. The asset is then dropped.
            if( this == null )
            {
                return;
            }
            var    texture = obj as Texture2D;
            if( null!=texture )
            {
                // anchor_ from load is read as the sprite's anchor type. The visibility requested
                // so far is applied at once.
                entity_ = new EffectiveSprite( (EffectiveSprite.Type)anchor_, texture, transform );
                entity_.Visible = isVisible_;
                return;
            }
            // An asset that is neither a Texture2D nor a GameObject leaves entity_ null.
            var    model = obj as GameObject;
            if( null!=model )
            {
                // A copy of the loaded asset is instantiated, so the asset itself is never
                // reparented.
                entity_ = new EffectiveModel( GameObject.Instantiate<GameObject>(model), transform );
                entity_.Visible = isVisible_;
                return;
            }
        }

        #region プライベートフィールド

        Interface   entity_;
        int anchor_;//  画面位置
        bool    isVisible_=false;

        #endregion
    }
}
