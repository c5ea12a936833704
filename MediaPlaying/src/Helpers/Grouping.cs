/*
 * An observable list tagged with a group Key. The keyed constructor copies the items in order, and
 * the parameterless one leaves Key at its default.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MediaPlaying.Helpers
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public Grouping() { }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            foreach (T item in items)
            {
                Items.Add(item);
            }
        }
        public K Key { get; }
    }
}
