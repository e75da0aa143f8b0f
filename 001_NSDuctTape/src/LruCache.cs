/*
 * Stores key/value pairs in a Dictionary plus a LinkedList of the same keys, ordered from most to
 * least recently used, behind the IDictionary interface. Reads through the indexer or TryGetValue
 * move the key to the front of the list, and so does every write. When a new key pushes the count
 * past capacity, the oldest `deletion` keys leave both containers and EndShrink fires.
 * ContainsKey, Contains and Count leave the order alone, while Keys, Values, CopyTo and
 * enumeration walk the list most recent first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal class LruCache<K, V> : IDictionary<K, V>
{
	private int capacity;
	private int deletion;
	private Dictionary<K, V> store = new Dictionary<K, V>();
	private LinkedList<K> list = new LinkedList<K>();

	/// <summary>
	/// With the defaults 50 and 10, adding a 51st key drops the 10 least recently used keys, which
	/// leaves 41.
	/// </summary>
	public LruCache(int capacity = 50, int deletion = 10)
	{
		this.capacity = capacity;
		this.deletion = deletion;
	}

	public event Action EndShrink;

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Debug()
	{
		StringBuilder builder = new StringBuilder();
		foreach (KeyValuePair<K, V> pair in this)
		{
			builder.Append(pair.ToString());
			builder.Append('\n');
		}
		UnityEngine.Debug.Log(builder);
	}

	public V this[K key]
	{
		get
		{
			// The value is read before KeyUpdate, so a missing key throws from the dictionary and
			// never enters the recency list.
			V value = store[key];
			KeyUpdate(key);
			return value;
		}
		set
		{
			store[key] = value;
			KeyUpdate(key);
		}
	}

	public bool ContainsKey(K key)
	{
		return store.ContainsKey(key);
	}

	public bool Contains(KeyValuePair<K, V> pair)
	{
		// Only the key is compared, and the pair's value is ignored.
		return store.ContainsKey(pair.Key);
	}

	public void Add(K key, V value)
	{
		this[key] = value;
	}

	public void Add(KeyValuePair<K, V> pair)
	{
		this[pair.Key] = pair.Value;
	}

	public bool TryGetValue(K key, out V value)
	{
		if (!store.ContainsKey(key))
		{
			value = default(V);
			return false;
		}
		// Reading through the indexer counts as a use and moves the key to the front.
		value = this[key];
		return true;
	}

	public bool Remove(K key)
	{
		list.Remove(key);
		return store.Remove(key);
	}

	public bool Remove(KeyValuePair<K, V> pair)
	{
		return Remove(pair.Key);
	}

	public void Clear()
	{
		store.Clear();
		list.Clear();
	}

	public int Count
	{
		get { return store.Count; }
	}

	public ICollection<K> Keys
	{
		get
		{
			K[] keys = new K[list.Count];
			list.CopyTo(keys, 0);
			return keys;
		}
	}

	public ICollection<V> Values
	{
		get
		{
			K[] keys = (K[])Keys;
			V[] values = new V[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				values[i] = store[keys[i]];
			}
			return values;
		}
	}

	public void CopyTo(KeyValuePair<K, V>[] to, int start)
	{
		int index = 0;
		foreach (K key in list)
		{
			to[start + index] = new KeyValuePair<K, V>(key, store[key]);
			index++;
		}
	}

	public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
	{
		foreach (K key in list)
		{
			yield return new KeyValuePair<K, V>(key, store[key]);
		}
	}

	public bool IsReadOnly
	{
		get { return false; }
	}

	private void KeyUpdate(K key)
	{
		// Find scans the list linearly, so each access costs time in proportion to Count.
		LinkedListNode<K> node = list.Find(key);
		if (node == null)
		{
			// The new key goes in front, so eviction takes keys from the other end and removes
			// each one from store as well, which keeps both containers in step.
			list.AddFirst(key);
			if (list.Count > capacity)
			{
				for (int remaining = deletion; remaining > 0; remaining--)
				{
					LinkedListNode<K> last = list.Last;
					list.RemoveLast();
					store.Remove(last.Value);
				}
				if (EndShrink != null)
				{
					EndShrink.Invoke();
				}
			}
		}
		else
		{
			list.Remove(node);
			list.AddFirst(node);
		}
	}
}
