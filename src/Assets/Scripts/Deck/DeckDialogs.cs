/*
 * Opens modal notices by instantiating a mask prefab and a dialog prefab. The UIButtons on both
 * copies are wired to call OnClick, which destroys the pair. Only one pair is tracked at a time:
 * opening another dialog replaces the stored references, so OnClick destroys only the latest pair.
 */
using UnityEngine;

public class DeckDialogs : MonoBehaviour {

	public GameObject mask;
	public GameObject dialogNumberOfMember;
	public GameObject dialogCostOver;
	public GameObject dialogFullSlot;
	/// <summary>
	/// Prefabs are picked by OpenDialogNoticeSlot's index, which must lie within this array's
	/// length.
	/// </summary>
	public GameObject[] dialogNoticeSlot = new GameObject[10];
	
	private GameObject goMask;
	private GameObject goDialog;
	private SoundManager soundManager;
	
	void Start()
	{
		this.soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
	}
	
	public void OpenDialogNumberOfMember()
	{
		this.PlayNotice();
		this.goMask = (GameObject)Instantiate(mask);
		this.goDialog = (GameObject)Instantiate(dialogNumberOfMember);
		RegisterButtonInvoke(this.goMask, this.goDialog, "OnClick");
	}
	
	public void OpenDialogCostOver()
	{
		this.PlayNotice();
		this.goMask = (GameObject)Instantiate(mask);
		this.goDialog = (GameObject)Instantiate(dialogCostOver);
		RegisterButtonInvoke(this.goMask, this.goDialog, "OnClick");
	}

	public void OpenDialogFullSlot()
	{
		this.PlayNotice();
		this.goMask = (GameObject)Instantiate(mask);
		this.goDialog = (GameObject)Instantiate(dialogFullSlot);
		RegisterButtonInvoke(this.goMask, this.goDialog, "OnClick");
	}
	
	public void OpenDialogNoticeSlot(int index)
	{
		// This opener plays the decide sound rather than the notice sound played by the other
		// three.
		this.soundManager.DecideSE();
		this.goMask = (GameObject)Instantiate(mask);
		this.goDialog = (GameObject)Instantiate(dialogNoticeSlot[index]);
		RegisterButtonInvoke(this.goMask, this.goDialog, "OnClick");
	}
	
	private void PlayNotice()
	{
		if(this.soundManager != null)
		{
			this.soundManager.NoticeSE();
		}
	}
	
	/// <summary>
	/// Both the mask and the dialog prefab must carry a UIButton, so clicking either one closes the
	/// dialog.
	/// </summary>
	private void RegisterButtonInvoke(GameObject go1, GameObject go2, string methodName)
	{
		this.RegisterButtonInvoke(go1.GetComponent<UIButton>(), methodName);
		this.RegisterButtonInvoke(go2.GetComponent<UIButton>(), methodName);
	}
	
	private void RegisterButtonInvoke(UIButton button, string methodName)
	{
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = methodName;
	}
	
	/// <summary>
	/// UIButton calls this by its name string, so renaming it breaks the wiring even though it is
	/// private.
	/// </summary>
	private void OnClick()
	{
		print("click!");
		Destroy(this.goMask);
		Destroy(this.goDialog);
		this.goMask = null;
		this.goDialog = null;
	}
}
