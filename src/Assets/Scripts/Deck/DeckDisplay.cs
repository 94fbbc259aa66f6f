/*
 * Binds one serialized UI field to a character's stats. It pairs a DisplayType with a target
 * GameObject. Setting either the status or the type calls Apply, which fetches the matching
 * component on that object and writes the value. Icon types go to DeckDisplayIcon, text types to
 * DeckDisplayText, Star to DeckDisplayStar, and every other type to DeckDisplayValue as a number.
 */
using UnityEngine;

[System.Serializable()]
public class DeckDisplay {

	public enum DisplayType
	{
		SmallIcon,
		LargeIcon,
		Name,
		Spellcard,
		Star,
		Cost,
		Hp,
		Attack,
		Defense,
		Intellect,
		Range,
		Speed,
		Description,
		SpellcardDescription,
		SpellcardCost
	}
	
	public DisplayType displayType;
	/// <summary>
	/// This class is not a MonoBehaviour, so this is an ordinary serialized reference to the target
	/// object; Apply does nothing while it is null.
	/// </summary>
	public GameObject gameObject;
	
	/// <summary>
	/// This property is write-only; setting the type redraws at once with the current status.
	/// </summary>
	public DisplayType Type
	{
		set
		{
			this.displayType = value;
			this.Apply();
		}
	}
	
	private CharStatus status;
	public CharStatus Status
	{
		get
		{
			return this.status;
		}
		set
		{
			this.status = value;
			this.Apply();
		}
	}
	
	public void Apply()
	{
		DeckDisplayIcon icon = null;
		DeckDisplayText text = null;
		DeckDisplayStar star = null;
		DeckDisplayValue value = null;
		float number = 0;

		if(this.gameObject == null)
		{
			return;
		}
		
		// Every type except the icon types reads members of status, so status must be set first.
		// If the expected component is missing from the object, the update is skipped without
		// notice.
		switch(this.displayType)
		{
		case DisplayType.SmallIcon:
		case DisplayType.LargeIcon:
			icon = this.gameObject.GetComponent<DeckDisplayIcon>();
			if(icon != null)
			{
				icon.Status = this.status;
			}
			break;
		case DisplayType.Name:
			text = this.gameObject.GetComponent<DeckDisplayText>();
			if(text != null)
			{
				text.Text = this.status.name;
			}
			break;
		case DisplayType.Spellcard:
			text = this.gameObject.GetComponent<DeckDisplayText>();
			if(text != null)
			{
				text.Text = this.status.GetSpellcardName();
			}
			break;
		case DisplayType.Description:
			text = this.gameObject.GetComponent<DeckDisplayText>();
			if(text != null)
			{
				text.Text = this.status.charDescText;
			}
			break;
		case DisplayType.SpellcardDescription:
			text = this.gameObject.GetComponent<DeckDisplayText>();
			if(text != null)
			{
				text.Text = this.status.charSpecaText;
			}
			break;
		case DisplayType.Star:
			star = this.gameObject.GetComponent<DeckDisplayStar>();
			if(star != null)
			{
				star.Value = this.status.GetStar();
			}
			break;
		// Numeric types are gathered into a float and written as an int, so any fractional part is
		// dropped.
		default:
			switch(this.displayType)
			{
			case DisplayType.Cost:
				number = this.status.cost;
				break;
			case DisplayType.Hp:
				number = this.status.hp;
				break;
			case DisplayType.Attack:
				number = this.status.attack;
				break;
			case DisplayType.Defense:
				number = this.status.defense;
				break;
			case DisplayType.Intellect:
				number = this.status.intellect;
				break;
			case DisplayType.Range:
				number = this.status.range;
				break;
			case DisplayType.Speed:
				number = this.status.speed;
				break;
			case DisplayType.SpellcardCost:
				number = this.status.GetSpellcardCost();
				break;
			// Every remaining enum value has a case here, so only an out-of-range value reaches
			// this branch, and it displays 0.
			default:
				break;
			}
			
			value = this.gameObject.GetComponent<DeckDisplayValue>();
			if(value != null)
			{
				value.Value = (int)number;
			}
			break;
		}
	}
}
