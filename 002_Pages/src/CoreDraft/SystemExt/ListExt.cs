/*
 * Extension-method wrappers that forward their arguments unchanged to Container.ListHelper, so
 * behaviour on bad indexes, null lists or no match is ListHelper's.
 */
using System;
using System.Collections.Generic;
using Container;

namespace CoreDraft.SystemExt
{
	/// <summary>
	/// Container.ListHelper as extension methods (the _almetix names are the same calls).
	/// </summary>
	public static class ListExt
	{
		/// <summary>
		/// elseValue defaults to default(T) when the caller leaves it out.
		/// </summary>
		public static T getOrElse<T>(this IList<T> self, int index, T elseValue = default(T))
		{
			return ListHelper.getOrElse<T>(self, index, elseValue);
		}

		public static void addRange<T>(this IList<T> self, IList<T> other)
		{
			ListHelper.addRange<T>(self, other);
		}

		public static void addRange_almetix<T>(this IList<T> self, IList<T> other)
		{
			ListHelper.addRange<T>(self, other);
		}

		public static int findIndex<T1, T2>(this IList<T1> self, T2 prm, Func<T1, T2, bool> matcher)
		{
			return ListHelper.findIndex<T1, T2>(self, prm, matcher);
		}

		public static int findIndex_almetix<T1, T2>(this IList<T1> self, T2 prm, Func<T1, T2, bool> matcher)
		{
			return ListHelper.findIndex<T1, T2>(self, prm, matcher);
		}

		/// <summary>
		/// Only this name exists here for find; there is no plain-named form.
		/// </summary>
		public static T1 find_almetix<T1, T2>(this IList<T1> self, T2 prm, Func<T1, T2, bool> matcher)
		{
			return ListHelper.find<T1, T2>(self, prm, matcher);
		}
	}
}
