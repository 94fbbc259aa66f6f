/*
 * Serializable character record holding a model, a name plate, name and ruby strings, and status
 * variants that start with one default entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BaseCharData
{
	public GameObject model;
	public Texture2D  namePlate;
	public string     name = string.Empty;
	public string     ruby = string.Empty;

	public List<CharStatus> charStatus = new List<CharStatus>
	{
		new CharStatus(),
	};
}
