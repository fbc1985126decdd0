/*
 * Keeps PageChainView in step with the stack of shown sub page types by comparing each new history
 * with the copy it last applied, held in lastHis_. update skips the common prefix, pops the chain
 * back through the first differing old entry, then pushes every remaining new entry. Each push and
 * pop on the chain is matched by an append to or a removal from lastHis_.
 */
using Pages.Frame.QuestTop.SubPages;
using System;

namespace Pages.Frame.QuestTop {
	//#################################################
	//# 表示パス管理
	//# 表示されるサブページ以下のものを管理する
	//# 表示パスの変更をPageChainViewに反映することで
	//# いかなるReplaceでも表示が適合するようにする
	//#################################################
	public class SubPageHistory2PCV {
		PageChainView pcv_;
		Container.LinkedListWithPool<Type> lastHis_ = new Container.LinkedListWithPool<Type>();

		public SubPageHistory2PCV(PageChainView pcv) {
			pcv_ = pcv;
		}

		//! 差分を求めてパターンチェックしてリストに反映
		public void update(Container.LinkedListWithPool<Type> history) {
			// Example: last is [StoryTop, StoryChapList, StorySecList] and new is [StoryTop,
			// UpdateSecList]. StoryTop matches and the second entries differ, so popRepeat removes
			// StorySecList and StoryChapList with two pops. UpdateSecList is then pushed as Sec.
			var itCur = history.First;
			var itLast = lastHis_.First;
			while (true) {
				if (null == itCur && null == itLast) {
					break;
				}
				else if (null == itCur) {
					// 現在のヒストリが終わっていたら全部戻るだけ
					popRepeat(itLast.Value);
					break;
				}
				else if (null == itLast) {
					// 全部まさら
					while (null != itCur) {
						push(itCur.Value);
						itCur = itCur.Next;
					}
					break;
				}
				else if (itCur.Value != itLast.Value) {
					// 値に差が出てたら
					popRepeat(itLast.Value);

					// 残りを順番に反映していく
					while (null != itCur) {
						push(itCur.Value);
						itCur = itCur.Next;
					}
					break;
				}
				else {
					itCur = itCur.Next;
					itLast = itLast.Next;
					continue;
				}
			}
		}

		//! 
		private void push(Type type) {
			// Every type is recorded in lastHis_ first, including types with no mapping, which
			// only raise a warning. The story and update top pages share Part, and both section
			// lists share Sec.
			lastHis_.addLast(type);

			if (typeof(SubPages.StoryTop.Main) == type) {
				pcv_.push(PageChainView.PageType.Part);
			}
			else if (typeof(SubPages.StoryChapList.Main) == type) {
				pcv_.push(PageChainView.PageType.Chap);
			}
			else if (typeof(SubPages.StorySecList.Main) == type) {
				pcv_.push(PageChainView.PageType.Sec);
			}
			else if (typeof(SubPages.StoryBriefing.Main) == type) {
				pcv_.push(PageChainView.PageType.Briefing);
			}
			else if (typeof(SubPages.UpdateTop.Main) == type) {
				pcv_.push(PageChainView.PageType.Part);
			}
			else if (typeof(SubPages.UpdateSecList.Main) == type) {
				pcv_.push(PageChainView.PageType.Sec);
			}
			else {
				Diagnostics.Error.warn(string.Empty);
			}
		}

		//! 
		private void popRepeat(Type tgt) {
			//!type段上の戻らないと駄目
			var rit = lastHis_.Last;
			// Walks back from the tail, popping the chain once for each later node it removes,
			// until it reaches the nearest node whose type equals tgt. That node is then removed
			// and popped as well, so tgt must be present in lastHis_.
			while (rit.Value != tgt) {
				pcv_.pop();
				rit = rit.Prev;
				(rit.Next).removeMe();
			}
			rit.removeMe();

			//typeを戻る
			pcv_.pop();
		}
	}
} //Pages.Frame.QuestTop
