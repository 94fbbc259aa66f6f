/*
 * Reveals a string one character at a time on a SpriteText, spending speed seconds per character
 * on Unity frame time or on a LocalTime clock when one is set. SetText restarts the reveal, the
 * timed overload spreads it over a total duration, and Flush shows the whole text at once.
 */
using UnityEngine;

public class TypeText : MonoBehaviour {
	public SpriteText	spriteText;
	public LocalTime	localTime;
	public float		speed = 0.05f;
	string	displayText;
	string	text;
	float	baseSize;
	float	scale = 1f;

	int		index;
	float	time;
	bool	isFinished = true;

	public string	Text {get{return text;}set{SetText(value);}}
	public Color	Color {set{spriteText.SetColor(value);}}
	/// <summary>
	/// Scale multiplies the character size captured in Awake, so repeated sets don't compound.
	/// </summary>
	public float	Scale {get{return scale;}set{scale = value;spriteText.SetCharacterSize(baseSize * scale);}}
	public float	Speed {get{return speed;}set{speed = Mathf.Max(value, 0f);}}
	public bool		IsFinished {get{return isFinished;}}

	void Awake() {
		if (spriteText == null) {
			spriteText = GetComponent<SpriteText>();
		}
		baseSize = spriteText.characterSize;
	}

	void Update() {
		bool displayNext = false;

		time += (localTime == null) ? Time.deltaTime : localTime.deltaTime;

		// A long frame can reveal several characters. For example, with speed 0.05 and a 0.12 s
		// frame, two characters are added and 0.02 s carries over.
		while(!isFinished && time > speed) {
			displayNext = true;

			displayText += text[index];
			index++;

			if (index >= text.Length) {
				isFinished = true;
				break;
			}

			time -= speed;
		}

		if (displayNext) {
			Apply();
		}
	}

	public void SetText(string str, float time) {
		if (time > 0f) {
			int n = CountText(str);
			SetText(str);
			// Spreads the duration over all characters: 2 seconds for 40 characters gives 0.05
			// each. Max keeps empty text from dividing by zero.
			Speed = time / Mathf.Max(n, 1);
		}
		else {
			SetText(str);
			Flush();
		}
	}

	public void SetText(string str) {
		text = str;
		displayText = string.Empty;
		index = 0;
		time = 0f;
		// Empty text counts as finished at once, so Update never indexes into it.
		isFinished = (text.Length == 0);
		Apply();
	}

	void Apply() {
		if (spriteText == null) {
			return;
		}
		spriteText.Text = displayText;
	}

	public void Flush() {
		if (isFinished) {
			return;
		}
		isFinished = true;
		displayText = text;
		spriteText.Text = displayText;
		Apply();
	}

	protected int CountText(string str) {
		return str.Length;
	}
}
