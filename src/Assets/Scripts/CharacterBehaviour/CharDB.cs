/*
 * Holds the serialized character list, indexed first by model and then by status, and spawns
 * characters from it. Awake ensures the list has at least one entry, so GetModelCount is never
 * zero after Awake. Lookups index the lists directly and throw on indices that are out of range.
 * InstantiateChar clones the status's model and attaches a PlayerChar that carries that status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class CharDB : MonoBehaviour
{
	/// <summary>
	/// Pair of indices: model selects an entry in data, and status selects an entry in that entry's
	/// charStatus list.
	/// </summary>
	[Serializable]
	public class ID
	{
		public int model = 0;
		public int status = 0;

		public ID()
		{
			model = status = 0;
		}

		public ID(int model, int status = 0)
		{
			this.model  = model;
			this.status = status;
		}

		public bool IsSame(ID other)
		{
			return model == other.model && status == other.status;
		}

		public bool IsSameModel(ID other)
		{
			return other != null && other.model == model;
		}

		/// <summary>
		/// Returns false when either side is null.
		/// </summary>
		public static bool IsSameModel(CharDB.ID lhs, CharDB.ID rhs)
		{
			return lhs != null && rhs != null && lhs.model == rhs.model;
		}
	}

	public GameObject defaultBullet1;
	public GameObject defaultBullet2;

	public List<BaseCharData> data;

	private void Awake()
	{
		if (data == null || data.Count == 0)
		data = new List<BaseCharData>
		{
			new BaseCharData(),
		};
	}

	public int GetModelCount()
	{
		return data.Count;
	}

	public int GetStatusCount(int model)
	{
		return data[model].charStatus.Count;
	}

	public CharStatus GetCharStatus(CharDB.ID charID)
	{
		return GetCharStatus(charID.model, charID.status);
	}

	public CharStatus GetCharStatus(int baseIndex, int statusIndex)
	{
		return data[baseIndex].charStatus[statusIndex];
	}

	public GameObject InstantiateChar(CharDB.ID charID)
	{
		return InstantiateChar(charID.model, charID.status);
	}

	public GameObject InstantiateChar(int baseIndex, int statusIndex)
	{
		var status           = GetCharStatus(baseIndex, statusIndex);
		// This is CharStatus.model, which uses exModel when it is set and the base model
		// otherwise.
		var model            = (GameObject)Instantiate(status.model);
		var component        = model.AddComponent<PlayerChar>();
		component.baseStatus = status;
		return model;
	}
}
