/*
 * A serializable key made of a CharType and an ex number, compared by value in Equals, == and
 * GetHashCode; ToCharDBID converts it to a CharDB.ID.
 */
using System;

/// <summary>
/// キャラクターとその派生(ex)の組。値で比較する
/// </summary>
[Serializable]
public class PermanentCharID
{
	public CharType type;
	public int ex;

	public PermanentCharID(CharType type) : this(type, 0)
	{
	}

	public PermanentCharID(CharType type, int ex)
	{
		this.type = type;
		this.ex   = ex;
	}

	public CharDB.ID ToCharDBID()
	{
		return new CharDB.ID(type.ToModel(), ex);
	}

	public override bool Equals(object obj)
	{
		PermanentCharID other = obj as PermanentCharID;
		return (object)other != null && other.type == type && other.ex == ex;
	}

	public override int GetHashCode()
	{
		return (int)type * 16 + ex;
	}

	public static bool operator ==(PermanentCharID lhs, PermanentCharID rhs)
	{
		// Casting to object compares references, so the null check does not call this operator
		// again.
		return (object)lhs == null ? (object)rhs == null : lhs.Equals(rhs);
	}

	public static bool operator !=(PermanentCharID lhs, PermanentCharID rhs)
	{
		return !(lhs == rhs);
	}
}
