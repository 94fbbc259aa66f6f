/*
 * Component that holds the yin and yang onmyo entries as two lists. A Settings object picks one
 * entry from each list by index, and ApplyOnmyoNameText writes the two chosen names onto a
 * button's labels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;


public class OnmyoDama:MonoBehaviour
{
	[Serializable]
	public class Settings
	{
		public int YIN;
		public int YAN;

		public Settings Clone()
		{
			return new Settings(){YIN = YIN, YAN = YAN};
		}
	}


	[Serializable]
	public class Data
	{
		public string name = string.Empty;
		public string description = string.Empty;
		public string effect = string.Empty;

		public float param1;
		public float param2;

		/// <summary>
		/// Fills in the placeholders: a description "+[p1]% for [p2]s" with param1 5 and param2 1.5
		/// reads "+5% for 1.5s".
		/// </summary>
		public string FormattedDescription
		{
			get
			{
				return description.Replace("[p1]", param1.ToString())
					.Replace("[p2]", param2.ToString());
			}
		}
	}

	public List<Data> onmyoYIN;
	public List<Data> onmyoYAN;
	

	/// <summary>
	/// A null setting shows "? ? ?" in both labels; otherwise YIN and YAN must be valid indices
	/// into onmyoYIN and onmyoYAN.
	/// </summary>
	public void ApplyOnmyoNameText(UIButton button, Settings setting)
	{
		if(setting==null){
			button.transform.FindChild("yin name").GetComponent<SpriteText>().Text ="? ? ?";
			button.transform.FindChild("yan name").GetComponent<SpriteText>().Text ="? ? ?";
		}else{
			button.transform.FindChild("yin name").GetComponent<SpriteText>().Text =onmyoYIN[setting.YIN].name;
			button.transform.FindChild("yan name").GetComponent<SpriteText>().Text =onmyoYAN[setting.YAN].name;
		}
	}
};
