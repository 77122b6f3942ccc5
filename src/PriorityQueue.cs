/*
 * Priority queue built on a SortedList keyed by Pair(priority, serial) and ordered by
 * PairComparer. The lowest priority comes out first, and equal priorities leave in arrival order,
 * because each Enqueue takes the next serial number. Example: Enqueue(a,5), Enqueue(b,2) and
 * Enqueue(c,5), followed by three Dequeues, give b, a, c.
 */
using System.Collections.Generic;
/// <summary>
/// 一個優先權queue的範例
/// usage:
/// PriorityQueue<T> _TestQueue = new PriorityQueue<T>();
/// _TestQueue.Enqueue( T variable , number);
/// _TestQueue.Dequeue();
/// 
/// 每次執行Dequeue時, 會把最小<-number->的變數值<-variable->回傳
/// 如果有相同的變數Enqueue進來, 將會按照先來先出的順序回傳變數
/// </summary>
/// <typeparam name="T">任何你想要放進Queue裡的型別</typeparam>
class PriorityQueue<T>
{
    //做一個 Wrapper Class.
    //這樣 QueueItem 就不會被要求達到 IComparable 介面.
    //而是交給這個 Pair Class 做比較.
    SortedList<Pair<int>, T> _list;
    int serialNumber;
    public PriorityQueue()
    {
        serialNumber = 1;
        _list = new SortedList<Pair<int>, T>(new PairComparer<int>());
    }
    ~PriorityQueue()
    {
        Clear();
    }
    public void Enqueue(T item, int priority)
    {
        // The serial number keeps every key unique, since SortedList.Add throws on a duplicate
        // key.
        _list.Add(new Pair<int>(priority, serialNumber), item);
        serialNumber++;
    }
    public T Dequeue()
    {
        // An empty queue returns default(T) instead of throwing.
        if (_list.Count == 0) return default(T);
        T item = _list[_list.Keys[0]];
        _list.RemoveAt(0);

        return item;
    }
    public T Dequeue(T specificValue)
    {
        // Finds the first stored item equal to the given value, in priority order. If none is
        // found, the method returns default(T).
        int index = _list.IndexOfValue(specificValue);

        if (index >= _list.Count || index < 0) return default(T);

        T item = _list.Values[index];
        _list.RemoveAt(index);

        return item;
    }
    /// <summary>
    /// 至前端的item
    /// </summary>
    public T Front
    {
        //如果只有單純的get可以用(index), 但是如果get後還set到別的地方,就必須用上形式
        //如此才能避免大家對值的參考
        get
        {
            try
            {
                if (_list.Count == 0) return default(T);
                return _list[_list.Keys[0]];
            }
            catch
            {
                return default(T);
            }
        }
    }

    /// <summary>
    /// 指定的element
    /// </summary>
    public T Item(int index)
    {
        if (index >= _list.Count || index < 0) return default(T);
        return _list.Values[index];
    }

    public void Reinsert(T specificValue, int priority)
    {
        int index = _list.IndexOfValue(specificValue);
        if (index >= _list.Count || index < 0) return;
        T item = _list.Values[index];
        _list.RemoveAt(index);
        // The item is enqueued again with a new serial number, so it goes behind items already
        // waiting at the same priority.
        Enqueue(item, priority);
    }

    public Pair<int> GetKey(int index)
    {
        // The index must not be negative; an index past the end returns null.
        if (index >= _list.Count) return null;
        return _list.Keys[index];
    }

    public int Count
    {
        get
        {
            return _list.Count;
        }
    }

    public void Clear()
    {
        if (_list != null)
        {
            _list.Clear();
        }
    }
}

public class Pair<T>
{
    public Pair(T first, T second)
    {
        First = first;
        Second = second;
    }
    /// <summary>
    /// First has a public setter, but changing it on a key already inside the queue would leave the
    /// SortedList out of order.
    /// </summary>
    public T First { get; set; }
    public T Second { get; private set; }

    public override int GetHashCode()
    {
        // Equality and hashing use both parts, while PairComparer orders by First and then by
        // Second.
        return First.GetHashCode() ^ Second.GetHashCode();
    }
    public override bool Equals(object other)
    {
        Pair<T> pair = other as Pair<T>;
        if (pair == null) return false;
        return First.Equals(pair.First) && Second.Equals(pair.Second);
    }
}

class PairComparer<T> : IComparer<Pair<T>>
    where T : System.IComparable
{
    public int Compare(Pair<T> x, Pair<T> y)
    {
        if (x.First.CompareTo(y.First) < 0) return -1;
        if (x.First.CompareTo(y.First) > 0) return 1;
        return x.Second.CompareTo(y.Second);
    }
}
