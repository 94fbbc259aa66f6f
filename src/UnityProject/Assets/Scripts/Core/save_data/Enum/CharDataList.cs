/*
 * Defines a fixed, ordered table of character and variant pairs, with lookups that turn an ID into
 * its position in that table, where -1 means not listed. ToModel bridges CharType to the integer
 * model number used by CharDB.ID, so both ID forms can be searched against the same entries.
 */
using System;
static public class CharTypeExtention
{
	/// <summary>
	/// The model number is just the enum's underlying integer, so a CharDB.ID matches an entry only
	/// when its model equals that integer.
	/// </summary>
	public static int ToModel(this CharType ct)
	{
		return (int)ct;
	}
}

static public class CharDataList
{

	/// <summary>
	/// Position in this array is the character's index, so inserting or reordering entries changes
	/// the index of every later one. The second field is the variant number, so some characters
	/// appear several times, and the variant-2 entries sit at the end rather than beside their base
	/// entries.
	/// </summary>
	static public PermanentCharID[] data = new PermanentCharID[]
	{
		new PermanentCharID(CharType.Reimu,0),
		new PermanentCharID(CharType.Reimu,1),
		new PermanentCharID(CharType.Marisa,0),
		new PermanentCharID(CharType.Marisa,1),
		new PermanentCharID(CharType.Rumia,0),
		new PermanentCharID(CharType.Daiyousei,0),
		new PermanentCharID(CharType.Cirno,0),
		new PermanentCharID(CharType.Cirno,1),
		new PermanentCharID(CharType.Meirin,0),
		new PermanentCharID(CharType.Meirin,1),
		new PermanentCharID(CharType.Koakuma,0),
		new PermanentCharID(CharType.Patchouli,0),
		new PermanentCharID(CharType.Patchouli,1),
		new PermanentCharID(CharType.Sakuya,0),
		new PermanentCharID(CharType.Sakuya,1),
		new PermanentCharID(CharType.Remilia,0),
		new PermanentCharID(CharType.Remilia,1),
		new PermanentCharID(CharType.Frandre,0),
		new PermanentCharID(CharType.Frandre,1),

		new PermanentCharID(CharType.Letty,0),
		new PermanentCharID(CharType.Tyen,0),
		new PermanentCharID(CharType.Tyen,1),
		new PermanentCharID(CharType.Alice,0),
		new PermanentCharID(CharType.Alice,1),
		new PermanentCharID(CharType.Lilywhite,0),
		new PermanentCharID(CharType.Runasa,0),
		new PermanentCharID(CharType.Meruran,0),
		new PermanentCharID(CharType.Ririka,0),
		new PermanentCharID(CharType.Youmu,0),
		new PermanentCharID(CharType.Youmu,1),
		new PermanentCharID(CharType.Yuyuko,0),
		new PermanentCharID(CharType.Yuyuko,1),
		new PermanentCharID(CharType.Ran,0),
		new PermanentCharID(CharType.Ran,1),
		new PermanentCharID(CharType.Yukari,0),
		new PermanentCharID(CharType.Yukari,1),
		new PermanentCharID(CharType.Suika,0),
		new PermanentCharID(CharType.Udonge,0),
		new PermanentCharID(CharType.Mokou,0),
		new PermanentCharID(CharType.Udonge,1),
		new PermanentCharID(CharType.Mokou,1),
		new PermanentCharID(CharType.Wriggle,0),
		new PermanentCharID(CharType.Mystia,0),
		new PermanentCharID(CharType.Keine,0),
		new PermanentCharID(CharType.Keine,1),
		new PermanentCharID(CharType.Tewi,0),
		new PermanentCharID(CharType.Eirin,0),
		new PermanentCharID(CharType.Eirin,1),
		new PermanentCharID(CharType.Kaguya,0),
		new PermanentCharID(CharType.Kaguya,1),
		new PermanentCharID(CharType.Ayaya,0),
		new PermanentCharID(CharType.Ayaya,1),
		new PermanentCharID(CharType.Hatate,0),
		new PermanentCharID(CharType.Hatate,1),

		new PermanentCharID(CharType.Medicine,0),
		new PermanentCharID(CharType.Yuuka,0),
		new PermanentCharID(CharType.Yuuka,1),
		new PermanentCharID(CharType.Komachi,0),
		new PermanentCharID(CharType.Komachi,1),
		new PermanentCharID(CharType.Eiki,0),
		new PermanentCharID(CharType.Eiki,1),
		new PermanentCharID(CharType.Reisen,0),
		new PermanentCharID(CharType.Yorihime,0),
		new PermanentCharID(CharType.Toyohime,0),

		new PermanentCharID(CharType.Sakuya,2),
		new PermanentCharID(CharType.Remilia,2),
		new PermanentCharID(CharType.Letty,1),
		new PermanentCharID(CharType.Alice,2),
		new PermanentCharID(CharType.Suika,1),
	};

    static public int IndexOf( CharDB.ID id )
    {
        // Compares the ID's model with the entry's CharType as an integer, and its status with the
        // variant. For example, an ID with model (int)CharType.Marisa and status 1 matches the
        // fourth entry and returns 3, while an unlisted pair returns -1.
        return Array.FindIndex(data, x => {
            return id.model == x.type.ToModel() && id.status == x.ex;
        });
    }

    static public int IndexOf(PermanentCharID id)
	{
		// Relies on the default equality of PermanentCharID to find the entry; returns -1 when
		// none matches.
		return Array.IndexOf(data, id);
	}

	static public int IndexOf(CharType ct, int ex)
	{
		return IndexOf(new PermanentCharID(ct, ex));
	}
}
