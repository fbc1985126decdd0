/*
 * Arranges the listItem_ objects evenly around a circle in local XY space and turns each one to
 * face center_. A press records the pointer position, and each drag event turns the vertical
 * movement since the last event into extra rotation, then lays the whole list out again at the new
 * base angle.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;

// List要素を円筒状に並べ、ドラッグで回転操作出来る.//

namespace Sandbox.AliceViewer
{
	public class CircleList : MonoBehaviour,
	IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
	{
		/*********************
		 * #SerializeField
		*********************/
		[FormerlySerializedAs("listItem")]
		[SerializeField]
		private GameObject[]		listItem_;
		[FormerlySerializedAs("center")]
		[SerializeField]
		private GameObject			center_;
		[FormerlySerializedAs("radius")]
		[SerializeField]
		private float				redius_		= 1.0f;

		/*********************
		 * Member
		*********************/
		private Vector2	startPos_			= new Vector2(0.0f ,0.0f);

		//回転の基準角度
		private float baseAngle_			= 0.0f;

		//--------------------------------------------------//
		// Start
		//--------------------------------------------------//
		void Start()
		{
			// 円柱状に並べる.
			moveList();
		}

		//--------------------------------------------------//
		// 全てのアイテムを円筒状に並べ直す
		//--------------------------------------------------//
		public void	moveList( float baseAngle = 0.0f )
		{
			//並び間隔の計算
			float	spacing = 360.0f / listItem_.Length;
			float	angle = 0.0f;
			//並び直し
			for( int i = 0; i < listItem_.Length; ++i ){
				// With four items the spacing is 90 degrees, so at base angle 10 the items sit at
				// 10, 100, 190 and 280 degrees.
				angle						= baseAngle + spacing * i;	//角度
				float	rad					= (float)(0.017453292519943295 * angle);	//度をラジアンに変換
				// Positions are measured from the local origin with radius redius_; center_ only
				// affects the rotation below.
				float	x					= Mathf.Cos( rad ) * redius_;			//X座標計算
				float	y					= Mathf.Sin( rad ) * redius_;			//Y座標計算
				listItem_[i].transform.localPosition	= new Vector3( x , y ,0.0f );	//上二つの計算結果を各アイテムの座標に反映

				float	diff_x				= center_.transform.localPosition.x - listItem_[i].transform.localPosition.x;	//並ぶ円筒の中心Ｘから現在のオブジェクトのＸを引く
				float	diff_y				= center_.transform.localPosition.y - listItem_[i].transform.localPosition.y;	//並ぶ円筒の中心Ｙから現在のオブジェクトのＹを引く
				float	rad2				= Mathf.Atan2( diff_y , diff_x );	//Arctanで角度を求める
				// The z angle points from the item toward center_: with center_ at the origin, the
				// item at 0 degrees (x = radius, y = 0) gets Atan2(0, -radius), which is 180
				// degrees.
				float	angle2				= rad2 * 57.29578f;					//アークタンジェントで求めた角度
				listItem_[i].transform.eulerAngles	= new Vector3( 0.0f , 0.0f , angle2 );	//上で計算した角度を反映
			}
		}
		//以下IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerDownHandlerで使用

		//押下
		public void OnPointerDown(PointerEventData eventData)
		{
			startPos_ = eventData.position;	//押した座標保存
		}

		//クリック時
		public void OnPointerClick(PointerEventData eventData)
		{
		}

		//ドラッグ開始
		public void OnBeginDrag(PointerEventData eventData)
		{
		}

		//ドラッグ中
		public void OnDrag(PointerEventData eventData)
		{
			// ドラッグの移動量で回転を決める.
			var	diff	= eventData.position - startPos_;
			// Only vertical movement counts, at 0.1 degrees per pixel, so 50 pixels up adds 5
			// degrees; resetting startPos_ below makes each event add just its own movement.
			baseAngle_ += diff.y * 0.1f;

			startPos_ = eventData.position;

			// 再描画
			moveList( baseAngle_ );

		}

		//ドラッグ終了
		public void OnEndDrag(PointerEventData eventData)
		{
		}
	}
}
