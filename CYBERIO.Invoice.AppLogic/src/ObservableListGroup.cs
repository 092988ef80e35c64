/*
 * A list collection labelled with a key for grouped display; the base starts empty, and the items
 * are then added through UpdateRange with the given comparer and callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Grouping.
/// </summary>
public class ObservableListGroup<TKey, TItem> : ObservableListCollection<TItem>
{
    /// <summary>
    /// Get the key.
    /// </summary>
    public TKey Key { get; }

    public ObservableListGroup(TKey key, IEnumerable<TItem> items, IEqualityComparer<TItem>? equivalence = null, Func<TItem, TItem, bool>? updateCallback = null)
        : base(Enumerable.Empty<TItem>(), equivalence, updateCallback)
    {
        Key = key;

        UpdateRange(items);
    }
}
