/*
 * Stores up to 32 on/off flags per key as the bits of one int. A dirty flag is raised whenever a
 * key is reserved or a bit actually changes, and callers read and reset it through IsDirty.
 */
using System.Collections.Generic;

[System.Serializable]
public class DictionaryBit32<T> where T : struct
{
	[System.NonSerialized]
	private bool isDirty = false;

	public bool IsDirty
	{
		get { return isDirty; }
		set { isDirty = value; }
	}

	private Dictionary<T, int> flags = new Dictionary<T, int>();

	public bool this[T key, int index]
	{
		get { return IsOpen(key, index); }
		set
		{
			// Indices of 32 or more are ignored on set, since an int has only bits 0 to 31.
			if (index >= 32) return;

			if (value)
			{
				Open(key, index);
			}
			else
			{
				Close(key, index);
			}
		}
	}

    public int Count { get { return flags.Count; } }

    public void Reserve(T key)
	{
        if (!flags.ContainsKey(key))
        {
            flags.Add( key, 0 );
        }
		isDirty = true;
	}

    public void Clear()
    {
        flags.Clear();
    }

    public bool ContainsKey( T key )
    {
        return flags.ContainsKey( key );
    }

    private bool IsBitOn(int x, int index)
	{
		return (x & (1 << index)) != 0;
	}

	private int SetBit(int x, int index)
	{
		return x | (1 << index);
	}

	private int ResetBit(int x, int index)
	{
		// XOR toggles the bit, but Close only calls this after IsOpen confirms the bit is on, so
		// here it always clears it; for example, 0b101 with index 2 gives 0b001.
		return x ^ (1 << index);
	}

	private bool IsOpen(T key, int index)
	{
		if (!flags.ContainsKey(key))
		{
			return false;
		}
		return IsBitOn(flags[key], index);
	}

	private void Open(T key, int index)
	{
		if (IsOpen(key, index)) return;

		if (!flags.ContainsKey(key))
		{
            flags.Add(key, 0);
        }

		flags[key] = SetBit(flags[key], index);
		isDirty = true;
	}

	private void Close(T key, int index)
	{
		if (!IsOpen(key, index)) return;

		flags[key] = ResetBit(flags[key], index);
		isDirty = true;
	}
}
