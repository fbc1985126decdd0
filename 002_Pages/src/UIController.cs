/*
 * Keeps a list of the MonoBehaviourEx components under a root component. setup stores the root and
 * collects them at once; refresh reads root_, so setup must come first. clear empties the list but
 * keeps the root.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ページツリーの UI の管理。ページ遷移のたびに clear され、新しいページが揃った後に
/// refresh でルート下のページ（MonoBehaviourEx）を集め直す。
/// </summary>
public sealed class UIController : MonoBehaviour
{
	private Component root_;
	private readonly List<MonoBehaviourEx> pages_ = new List<MonoBehaviourEx>();

	public void setup(Component root)
	{
		root_ = root;
		refresh();
	}

	public void clear()
	{
		pages_.Clear();
	}

	public void refresh()
	{
		pages_.Clear();
		pages_.AddRange(root_.GetComponentsInChildren<MonoBehaviourEx>());
	}
}
