/*
 * Slides a character detail panel in and out with iTween. Opening moves x to 0, copies the current
 * member's status into this panel's displays and special icons, and sets the area renderer's type
 * from the member's speca. Closing moves x back to -110. A back press during the opening tween is
 * ignored, queued, or acted on, depending on how close the tween is to finishing.
 */
using UnityEngine;

public class DeckDetailTask : MonoBehaviour {
	
	public DeckDisplay[] deckDisplays = new DeckDisplay[0];
	
	public UIButton backButton;
	public UIButton enterButton;
	public float enterTime = 0.5f;
	public float safeTime = 0.3f;
	private DeckCurrentMember currentMember;
	
	public DisplaySpecialIcons specialIcons;
	
	private bool isOpen;
	private bool isClicked;
	private float waitForOpen;
	
	public GameObject specaAreaLocator;
	private SpecaAreaRenderer areaRenderer;

	private SoundManager soundManager;
	
	// Use this for initialization
	void Start () {
		// These scene objects are looked up once, and the area renderer gets this panel's locator
		// before either button can fire.
		this.currentMember = FindObjectOfType(typeof(DeckCurrentMember)) as DeckCurrentMember;
		this.areaRenderer = FindObjectOfType(typeof(SpecaAreaRenderer)) as SpecaAreaRenderer;
		this.soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		
		this.areaRenderer.locator = this.specaAreaLocator;
		this.RegisterButtonInvoke(this.backButton, "OnBackButton");
		this.RegisterButtonInvoke(this.enterButton, "OnDetailButton");
	}
	
	// Update is called once per frame
	void Update () {
		// A back press queued during the last part of the opening tween is retried every frame
		// until OnBackButton finally closes the panel and clears the flag.
		if(this.isClicked){
			OnBackButton();
		}
	}
	
	void RegisterButtonInvoke(UIButton button, string methodName)
	{
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = methodName;
	}

	void OnBackButton()
	{
		if(!this.isOpen)
		{
			return;
		}
		// Example with enterTime 0.5 and safeTime 0.3, opened at t=10: waitForOpen is 10.51, so a
		// press at 10.1 is dropped, one at 10.3 is queued, and one after 10.51 closes the panel.
		if(Time.time < (this.waitForOpen - this.safeTime))
		{
			return;
		}
		
		if(Time.time < this.waitForOpen)
		{
			this.isClicked = true;
			return;
		}
		
		this.isOpen = false;
		this.isClicked = false;
		if(this.soundManager)
		{
			this.soundManager.CancelSE();
		}
		
		iTween.MoveTo(base.gameObject, iTween.Hash("x", -110, "time", this.enterTime));
	}
	
	public void OnDetailButton()
	{
		if(this.isOpen)
		{
			return;
		}
		this.isOpen = true;
		if(this.soundManager)
		{
			this.soundManager.DecideSE();
		}
		
		// The open deadline is the tween time plus a 0.01 s margin.
		this.waitForOpen = Time.time + this.enterTime + 0.01f;
		foreach(DeckDisplay itr in this.deckDisplays)
		{
			itr.Status = this.currentMember.Status;
		}
		this.specialIcons.Set(this.currentMember.Status.GetSpecialSkill());
		
		// The area type is null when the member has no speca or the speca has no SpecaBehaviour.
		var behaviour = (currentMember.Status.speca != null) ?
			currentMember.Status.speca.GetComponent<SpecaBehaviour>()
				: null;
		this.areaRenderer.areaType =
			(behaviour != null) ? behaviour.area : null;
			
		iTween.MoveTo(base.gameObject, iTween.Hash("x", 0, "time", this.enterTime));
	}
}
