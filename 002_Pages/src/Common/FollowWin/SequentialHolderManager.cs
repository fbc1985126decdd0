using System;
using System.Collections.Generic;
using UnityEngine;
using WebApi.Decoder;

namespace Common.FollowWin
{
	/// <summary>
	/// Fills a user list page by page: placeholder rows stand for the whole count and each page's
	/// reply turns its rows into real ones, then the next page is asked for until all are loaded.
	/// </summary>
	[AddComponentMenu("Common/FollowWin/SequentialHolderManager")]
	public class SequentialHolderManager : MonoBehaviourEx
	{
		public delegate void PageLoader(int page, int perPage, Action<int, int, IList<CommonOtherUserType>> callback);

		const int PER_PAGE = 30;

		[SerializeField] ScrollHolder holder_ = null;

		readonly List<ElemInfo> infos_ = new List<ElemInfo>();
		PageLoader loader_;
		bool isLoaded_;
		int generation_;
		int count_;

		public void setup(TexClusterForImage.ManagerRoot texManager, Action<ElemInfo> onTapped, int count, bool isLoaded, PageLoader loader)
		{
			holder_.setup(texManager, onTapped);
			loader_ = loader;
			isLoaded_ = isLoaded;
			count_ = count;
			resize(count);
		}

		/// <summary>users is the first page already fetched; null clears the list and fetches it again.</summary>
		public void reset(IList<CommonOtherUserType> users)
		{
			++generation_;
			holder_.removeAll();
			infos_.Clear();
			if (users == null)
			{
				isLoaded_ = false;
				requestReload();
				return;
			}
			isLoaded_ = true;
			onPage(generation_, 0, Math.Max(count_, users.Count), users);
		}

		/// <summary>Fetches the list from its first page unless it is loaded already.</summary>
		public void requestReload()
		{
			if (isLoaded_) return;
			isLoaded_ = true;
			requestPage(generation_, 0);
		}

		public void setEnable(bool enable)
		{
			gameObject.SetActive(enable);
		}

		public void changeMode()
		{
			holder_.changeMode();
		}

		public void refresh()
		{
			holder_.refresh();
		}

		void requestPage(int gen, int page)
		{
			loader_(page, PER_PAGE, (pg, total, users) => onPage(gen, pg, Math.Max(total, pg * PER_PAGE + users.Count), users));
		}

		void onPage(int gen, int page, int total, IList<CommonOtherUserType> users)
		{
			// A reply for a list that was reset since it was asked for is dropped.
			if (gen != generation_) return;
			count_ = total;
			resize(total);
			for (int i = 0; i < users.Count; ++i)
			{
				infos_[page * PER_PAGE + i].set(users[i]);
			}
			holder_.refresh();
			if (users.Count > 0 && (page + 1) * PER_PAGE < total)
			{
				requestPage(gen, page + 1);
			}
		}

		void resize(int count)
		{
			while (infos_.Count < count)
			{
				var info = new ElemInfo();
				infos_.Add(info);
				holder_.pushBack(info);
			}
			while (infos_.Count > count)
			{
				holder_.remove(infos_[infos_.Count - 1]);
				infos_.RemoveAt(infos_.Count - 1);
			}
		}
	}
}
