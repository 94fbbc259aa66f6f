/*
 * Fades the subtitle window's color between white (open) and clear (closed) and reports the open
 * flag, which changes at once rather than when the fade ends.
 */
using UnityEngine;

/// <summary>
/// 字幕を表示するウィンドウ
/// </summary>
public class EventSubtitleWindow : MonoBehaviour
{
	private bool isOpen = false;
	
	void Awake()
	{

	}
	
	void Start()
	{

	}
	
	public void Open(float time)
	{
		isOpen = true;
		ColorTo(Color.white, time);
	}

	public void Close(float time)
	{
		isOpen = false;
		ColorTo(Color.clear, time);
	}
	
	protected void ColorTo(Color col, float time)
	{
		// A zero or negative time sets the material color directly, without a tween.
		if (time <= 0) {
			renderer.material.color = col;
		}
		else {
			iTween.ColorTo(gameObject, 
				iTween.Hash("color",col, "time",time, "ignoretimescale",true));
		}

	}
	
	public bool IsOpen()
	{
		return isOpen;
	}
}
