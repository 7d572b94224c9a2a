/*
 * Reorders items to follow a key sequence by joining on each item's key; unmatched items drop out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JLib
{
    public static class JExtension
    {
        public static IEnumerable<TResult> SortBy<TResult, TKey>(this IEnumerable<TResult> sortItems, IEnumerable<TKey> sortKeys, Func<TResult, TKey> matchFunc)
        {
            return sortKeys.Join(sortItems, k => k, matchFunc, (k, i) => i);
        }
    }
}
