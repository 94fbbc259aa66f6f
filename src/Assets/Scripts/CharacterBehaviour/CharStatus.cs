/*
 * Serializable stats for one character variant, with default values. Name, ruby and model come
 * from the linked BaseCharData and fall back to empty strings or null when none is linked.
 */
using System;
using UnityEngine;

[Serializable]
public class CharStatus
{
	public CharDB.ID    charID;
	public BaseCharData baseChar;
	public Texture2D    paperdoll;
	public Texture2D[]  faceIcon;
	public GameObject   exModel;
	public GameObject[] bulletType;
	public GameObject   speca;
	public SkillType[]  skill;
	public Texture2D    charDescTexture;
	public string       charSpecaText = string.Empty;
	public string       charDescText  = string.Empty;
	public float        cost      = 20.0f;
	public float        hp        = 500.0f;
	public float        attack    = 50.0f;
	public float        defense   = 50.0f;
	public float        intellect = 50.0f;
	public float        range     = 3.0f;
	public float        speed     = 3.0f;

	public string name
	{
		get { return baseChar != null ? baseChar.name : string.Empty; }
	}

	public string ruby
	{
		get { return baseChar != null ? baseChar.ruby : string.Empty; }
	}

	public GameObject model
	{
		get
		{
			if (baseChar == null)
			{
				return null;
			}
			// An exModel, when set, overrides the base model, and CharDB.InstantiateChar clones
			// whichever model this returns.
			return exModel != null ? exModel : baseChar.model;
		}
	}
}
