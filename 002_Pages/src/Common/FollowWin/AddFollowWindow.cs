/*
 * Shows a popup that lists recommended users and lets the player search users by name; tapping a
 * listed user opens a FollowDetailWindow. create builds the SimpleWindow and calls setup on the
 * body, which fills the list from the recommended-user request and binds the search, mode-toggle
 * and close buttons. iconHandle_ doubles as a busy flag: while its loading effect is showing, new
 * recommend or search requests return immediately. OnDestroy disposes any pending request
 * subscriptions and the loading effect.
 */
#region Namespaces

using System;
using static Extensions;
using UI;
using UniRx;
using UnityEngine;
using WebApi;
using System.Collections.Generic;
using WebApi.Decoder.Api;
using WebApi.Decoder.Api.User;
using Sub.UI.SimpleWindow;

using SimpleWindow = Sub.UI.SimpleWindow.SimpleWindow;
using BodyBase = Sub.UI.SimpleWindow.SimpleWindow.BodyBase;
#endregion

namespace Common.FollowWin
{
	public sealed class AddFollowWindow : SimpleWindow.BodyBase
	{
		#region SerializeFields

		[SerializeField]
		ScrollHolder				holder_				= default(ScrollHolder);
		[SerializeField]
		UIButtonEx 					searchBtn_ 			= default(UIButtonEx);
		[SerializeField]
		UIButtonEx 					changeInfoBtn_		= default(UIButtonEx);
		[SerializeField]
		UIButtonEx 					closeBtn_			= default(UIButtonEx);
		#endregion SerializeFields

		#region Fields

		IDisposable				getRecommondApi_	= null;
		IDisposable				findUserApi_		= null;
		LoadingEffect.Handle	iconHandle_ 		= null;

		const float				WAIT_MIN_SEC_LOADING	= 1.0f;

		#endregion Fields


		#region Creaters

		public static void create(TexClusterForImage.ManagerRoot texManage, RectTransform parent, Action callback)
		{
			// The created body is cast to AddFollowWindow in the creation callback, so the
			// "AddFollowWindow" prefab must carry this component; parent is passed on to setup as
			// the parent for child windows.
			SimpleWindow.create(parent, "AddFollowWindow", new Vector2(741,1082), FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1, _=>_.close(), false, false, ret => ((AddFollowWindow)ret).setup(texManage, parent, callback));
		}
		#endregion Creaters

		#region UnityMethods

		void OnDestroy()
		{
			if( getRecommondApi_ != null)
			{
				getRecommondApi_.Dispose ();
			}
			getRecommondApi_ = null;

			if(findUserApi_ != null)
			{
				findUserApi_.Dispose ();
			}
			findUserApi_ = null;

			if (iconHandle_ != null)
			{
				iconHandle_.Dispose ();
			}
			iconHandle_ = null;
		}
		#endregion UnityMethod

		#region ViewLogic

		void setup(TexClusterForImage.ManagerRoot texManage, RectTransform detailParent, Action callback)
		{
			holder_.setup(texManage, info => {
				FollowDetailWindow.create(texManage, detailParent, info, holder_.refresh, null, null, null);
			});

			resetRecommendUser ();

			searchBtn_.onClick.AddListener(()=>{
				NameSearchWindow.create(detailParent, string.Empty, resetSearchUser);
			});

			changeInfoBtn_.onClick.AddListener(()=>{
				holder_.changeMode ();
			});

			closeBtn_.onClick.AddListener(()=>{
				this.close ();
				if( callback != null)
				{
					callback();
				}
			});
		}

		/// <summary>
		/// The request is started only after a WAIT_MIN_SEC_LOADING (1 second) timer, so the
		/// loading effect stays visible for at least that long plus the request time.
		/// </summary>
		void resetRecommendUser ()
		{	
			if (iconHandle_ != null)
			{
				return;
			}
			holder_.removeAll ();
			iconHandle_ = LoadingEffect.play (LoadingEffect.Type.Connecting);
			getRecommondApi_ = Observable.Timer (TimeSpan.FromSeconds (WAIT_MIN_SEC_LOADING))
				.SelectMany (_ => WebApi.Caller.api_user_get_recommend_users ())
					.Subscribe (res => {
						holder_.setDataBack (res.Result.OtherUsers);
						// Clearing the handle is what allows the next recommend or search request.
						iconHandle_.Dispose ();
						iconHandle_	= null;
					})
					.AddTo(this.gameObject);
		}

		/// <summary>
		/// Called by NameSearchWindow with the entered text; unlike the recommend path there is no
		/// minimum delay before the request.
		/// </summary>
		void resetSearchUser (string searchStr)
		{	
			if (iconHandle_ != null)
			{
				return;
			}
			holder_.removeAll ();
			iconHandle_ = LoadingEffect.play (LoadingEffect.Type.Connecting);

			var param = new Dictionary<string,object> {
				{"name", searchStr }
			};

			findUserApi_ = WebApi.Caller.api_user_find_by_name (param)
				.Subscribe (res => {
					holder_.setDataBack (res.Result.OtherUsers);
					iconHandle_.Dispose ();
					iconHandle_	= null;
				});
		}
		#endregion ViewLogic
	}
}
