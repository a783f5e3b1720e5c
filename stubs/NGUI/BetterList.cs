// Replacement of NGUI's BetterList, written from its callers: a plain growable list.
using System.Collections.Generic;

public class BetterList<T>
{
	readonly List<T> mList = new List<T>();

	public int size { get { return mList.Count; } }

	public T this[int i] { get { return mList[i]; } }

	public void Add(T item) { mList.Add(item); }
	public bool Remove(T item) { return mList.Remove(item); }
	public void Clear() { mList.Clear(); }
	public T[] ToArray() { return mList.ToArray(); }
	public IEnumerator<T> GetEnumerator() { return mList.GetEnumerator(); }
}
