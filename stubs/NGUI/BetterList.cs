// Stand-in for NGUI's BetterList<T> (Tasharen Entertainment): a growable array with a public size and a stable Sort.
public class BetterList<T>
{
    public delegate int CompareFunc(T left, T right);

    public int size = 0;
    T[] mBuffer = new T[8];

    public T this[int i]
    {
        get { return mBuffer[i]; }
        set { mBuffer[i] = value; }
    }

    public void Add(T item)
    {
        if (size == mBuffer.Length)
        {
            T[] bigger = new T[mBuffer.Length * 2];
            System.Array.Copy(mBuffer, bigger, size);
            mBuffer = bigger;
        }
        mBuffer[size++] = item;
    }

    public bool Remove(T item)
    {
        for (int i = 0; i < size; ++i)
        {
            if (Equals(mBuffer[i], item))
            {
                --size;
                System.Array.Copy(mBuffer, i + 1, mBuffer, i, size - i);
                mBuffer[size] = default(T);
                return true;
            }
        }
        return false;
    }

    public void Clear()
    {
        System.Array.Clear(mBuffer, 0, size);
        size = 0;
    }

    public T[] ToArray()
    {
        T[] result = new T[size];
        System.Array.Copy(mBuffer, result, size);
        return result;
    }

    // Insertion sort: stable, so equal items keep their order.
    public void Sort(CompareFunc comparer)
    {
        for (int i = 1; i < size; ++i)
        {
            T item = mBuffer[i];
            int j = i - 1;
            while (j >= 0 && comparer(mBuffer[j], item) > 0)
            {
                mBuffer[j + 1] = mBuffer[j];
                --j;
            }
            mBuffer[j + 1] = item;
        }
    }
}
