using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CYBERIO.Invoice;

/// <summary>
/// An observable list that can take a new set of items in place and tells when the user reorders it.
/// </summary>
public class ObservableListCollection<T> : ObservableCollection<T>, IOrderable
{
    private readonly IEqualityComparer<T> equivalence;
    private readonly Func<T, T, bool> updateCallback;

    public event EventHandler OrderChanged;

    public ObservableListCollection(IEnumerable<T> items, IEqualityComparer<T> equivalence = null, Func<T, T, bool> updateCallback = null)
        : base(items)
    {
        this.equivalence = equivalence ?? EqualityComparer<T>.Default;
        this.updateCallback = updateCallback;
    }

    /// <summary>
    /// Makes the list hold <paramref name="items"/> in their order; an item already held is kept
    /// (and handed to the update callback with its new value) instead of being replaced.
    /// </summary>
    public void UpdateRange(IEnumerable<T> items)
    {
        var list = items.ToList();
        for (int i = Count - 1; i >= 0; i--)
        {
            if (!list.Contains(this[i], equivalence))
            {
                RemoveAt(i);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            var index = this.Select((item, at) => (item, at)).Where(x => equivalence.Equals(x.item, list[i])).Select(x => x.at).DefaultIfEmpty(-1).First();
            if (index < 0)
            {
                Insert(i, list[i]);
                continue;
            }
            if (index != i)
            {
                Move(index, i);
            }
            if (updateCallback != null && !updateCallback(this[i], list[i]))
            {
                this[i] = list[i];
            }
        }
    }

    public void ChangeOrdinal(int oldIndex, int newIndex)
    {
        Move(oldIndex, newIndex);
        OrderChanged?.Invoke(this, EventArgs.Empty);
    }
}
