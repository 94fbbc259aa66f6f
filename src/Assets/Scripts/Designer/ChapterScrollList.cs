/*
 * Lays chapter items out as a fan on a rotating table, 30 degrees apart, and turns the table so
 * the selected item faces front. The tweened x position of ScrollListAngle serves as the table
 * angle; each update copies it onto RollingTable's z rotation and recomputes which items show.
 * Arrow buttons, clicks on other items and SetIndex/SetLastIndex all go through RotateTable. When
 * a rotation ends, the current item is enabled and the value delegate gets its caller-supplied
 * index; clicking that item calls the state delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterScrollList : MonoBehaviour
{
    const int fanAngle = 30;
    
    public UIButton UpButton;
    public UIButton DownButton;
    public GameObject RollingTable;
    public GameObject ScrollListAngle;
    public AudioClip buttonSE;
    CustomListItemContainer Container;
    ChangeStateDelegate stateDel;
    ChangeValueDelegate valueDel;

	/// <summary>
	/// Wraps one added item: the caller-supplied index, its GameObject and its button. IsEnable
	/// mirrors into the button's controlIsEnabled, and IsVisible only toggles activation when the
	/// value changes.
	/// </summary>
	protected class ListItem
	{
		public int               index;
		public GameObject        go;
		public UIButton         button;
		public bool        IsEnable
		{
			get { return isEnable; }
			set { button.controlIsEnabled = isEnable = value; }
		}

		bool isEnable;

		public bool        IsVisible
		{
			get { return isVisible; }
			set {
				if (isVisible != value) {
					go.SetActiveRecursively(value);
				}
			    isVisible = value;
			}
		}
		
		bool isVisible;

		public ListItem(int index, GameObject go, EZValueChangedDelegate del, CustomListItemContainer container)
		{
		    this.index = index;
		    this.go = go;
		    this.button = go.GetComponent<UIButton>();
		    this.button.AddValueChangedDelegate(del);
		    this.IsVisible = true;
		    this.IsEnable = false;
		    this.button.Container = container;
		}
	}
	
	protected List<ListItem> listItems = new List<ListItem>();

    int index;
    public float RotateTime = 0.5f;
    bool isRotating;

    void Awake()
    {
        // Starting at 120 degrees, the visibility formula leaves only item 0 shown until a first
        // rotation sets the real angle.
        currentAngle = 120f;
        this.ScrollListAngle.transform.position = new Vector3(currentAngle, 0, 0);
        this.RollingTable.transform.localEulerAngles = new Vector3(0,0, currentAngle);
    }

    void Start()
    {
        this.UpButton.AddValueChangedDelegate(OnUpButton);
        // Both arrow buttons stay disabled until a rotation runs UpdateButtonState.
        this.UpButton.controlIsEnabled = false;
    
        this.DownButton.AddValueChangedDelegate(OnDownButton);
        this.DownButton.controlIsEnabled = false;
        
        Container = (CustomListItemContainer)this.gameObject.AddComponent<CustomListItemContainer>();
        Container.AddInputDelegate(OnClickDisableButton);

        UpdateItemsVisibility();
    }

    public void SetChangeStateDelegate(ChangeStateDelegate del_)
    {
        this.stateDel = del_;
    }

    public void SetChangeValueDelegate(ChangeValueDelegate del_)
    {
        this.valueDel = del_;
    }

    void OnUpButton(IUIObject obj)
    {
        if (isRotating)
            return;

        // Up stops at the last list position; Down mirrors this at 0.
        if (index + 1 >= listItems.Count)
            return;
        
        SoundManager.PlaySEIfExists(buttonSE);
        RotateTable(index + 1, RotateTime);
    }

    void OnDownButton(IUIObject obj)
    {
        if (isRotating)
            return;

        if (index <= 0)
            return;
    
        SoundManager.PlaySEIfExists(buttonSE);
        RotateTable(index - 1, RotateTime);
    }

    void OnChapterButton(IUIObject obj)
    {
        if (this.stateDel != null)
        {
            this.stateDel(listItems[index].index);
        }
    }
    
    void RotateTable(int nextIndex, float time)
    {
        // The old item is disabled before index changes, since DeactivateItem works on
        // listItems[index].
        DeactivateItem();

        index = nextIndex;
        UpdateButtonState();
                        
        if (time != 0)
        {
            // Example: position 2 tweens x to -60. OnUpdateRotation turns that into a table z
            // rotation of Mathf.Repeat(-60, 360) = 300, which brings item 2's locator, rotated 60,
            // to 0.
            iTween.MoveTo(ScrollListAngle, iTween.Hash("x", nextIndex * -fanAngle,
                "time", time,
                "easetype", iTween.EaseType.easeOutBack,
                "onupdatetarget" , gameObject,
                "onupdate", "OnUpdateRotation",
                "oncompletetarget" , gameObject,
                "oncomplete", "OnCompleteRotation"
            ));
        }
        else
        {
            this.ScrollListAngle.transform.position = new Vector3(nextIndex * -fanAngle, ScrollListAngle.transform.position.y, ScrollListAngle.transform.position.z);
            currentAngle = this.ScrollListAngle.transform.position.x;
            this.RollingTable.transform.localEulerAngles = new Vector3(0,0, Mathf.Repeat(currentAngle, 360.0f));            
            OnCompleteRotation();
        }
    }
    
    float currentAngle;
    void OnUpdateRotation()
    {
        float nowAngle = currentAngle;
        currentAngle = this.ScrollListAngle.transform.position.x;

        if (nowAngle != currentAngle)
        {
		    UpdateItemsVisibility();
    	    this.RollingTable.transform.localEulerAngles = new Vector3(0,0, Mathf.Repeat(currentAngle,360.0f));
        }
    }

    void OnCompleteRotation()
    {
        UpdateButtonState();
        UpdateItemsVisibility();
        ActivateItem();
        // Completion clears isRotating, which SetIndex and SetLastIndex set to lock input during
        // their moves.
        isRotating = false;
    }

    void UpdateButtonState()
    {
		UpButton.    controlIsEnabled = !(index + 1 >= listItems.Count);
		DownButton.controlIsEnabled = !(index <= 0);
    }

    void OnClickDisableButton(ref POINTER_INFO ptr)
    {
        if (isRotating)
            return;
        switch (ptr.evt)
        {
        case POINTER_INFO.INPUT_EVENT.PRESS:
        case POINTER_INFO.INPUT_EVENT.TAP:
            // A press or tap on a collider selects that item. GetIndexByGameObject returns the
            // caller-supplied index, or -1 when no list item matches, and -1 is ignored.
            if (ptr.hitInfo.collider == null) return;
            int nextIndex = GetIndexByGameObject(ptr.hitInfo.collider.gameObject);
            if (nextIndex >= 0 && nextIndex != index)
            {
                RotateTable(nextIndex, RotateTime);
            }
            break;
        }
    }

    public void ClearItem()
    {
		foreach(var item in listItems) {
			// Each item's parent is the locator created in AddItem, so destroying it also removes
			// any effect attached there.
			Destroy(item.go.transform.parent.gameObject);
		}
		listItems.Clear();
        index = 0;
    }

    public void AddItem(GameObject item, int index, GameObject fx)
    {
        GameObject locator = new GameObject("Locator");
        Transform tr = locator.transform;
        tr.parent = RollingTable.transform;
        tr.localPosition = new Vector3(0, 0, (float)-.1);
        // Each new locator is rotated 30 degrees more than the previous one, e.g. the fourth item
        // sits at 90.
        tr.localEulerAngles = new Vector3(0, 0, (float)fanAngle * this.listItems.Count);

		if (fx)
        {            
            Vector3 pos = fx.transform.position;
            // The effect's current world position values are reused as its local offset under the
            // locator, and its rotation is reset.
            fx.transform.parent = tr;
            fx.transform.localPosition = pos;
            fx.transform.localRotation = Quaternion.identity;
        }

        Transform itemTr = item.transform;
        Vector3 iPos = itemTr.localPosition;
        Vector3 iRot = itemTr.localEulerAngles;
        itemTr.parent = locator.transform;
        itemTr.localPosition = iPos;
        itemTr.localEulerAngles = iRot;
        listItems.Add(new ListItem(index, item, this.OnChapterButton, Container));

        UpdateItemsVisibility();
    }
    
    public void SetIndex(int index)
    {
        this.isRotating = true;
        RotateTable(Mathf.Min(listItems.Count - 1, index), 0);
    }
	public void SetLastIndex(int index)
	{
		this.isRotating = true;
		// The list jumps to the position before index without animation, then animates one step
		// onto index.
		RotateTable(Mathf.Max(0, index - 1), 0);
		RotateTable(index, RotateTime);
	}

    public void AnimateWideOpen()
    {
    	for (int i = 0; i < listItems.Count; ++i) {
			if (listItems[i].IsVisible) {
		        iTween.RotateFrom(listItems[i].go.transform.parent.gameObject, iTween.Hash("z", 0, "easetype", iTween.EaseType.easeOutBack, "time", RotateTime));		   
			}
		}
	}

	protected void DeactivateItem() {
		listItems[index].IsEnable = false;
	}

	protected void ActivateItem() {
		listItems[index].IsEnable = true;
        if (this.valueDel != null)
        {
            this.valueDel(listItems[index].index);
        }
    }

    protected void UpdateItemsVisibility()
    {
        // The shown range is a band around the current angle. Example at angle -60 (position 2):
        // maxIndex = (-150 / -30) + 1 = 6, capped by the item count, and minIndex = (30 / -30) - 1
        // = -2, raised to 0.
        int maxIndex = (int)Mathf.Min(((currentAngle - 90.0f) / -fanAngle) + 1.0f, listItems.Count);
        int minIndex = (int)Mathf.Max(((currentAngle + 90.0f) / -fanAngle) - 1.0f, 0        );
        for (int ii = 0; ii < listItems.Count; ii++)
        {
            bool vis = minIndex <= ii && ii <= maxIndex;
            listItems[ii].IsVisible = vis;
            // Locators get depths that rise with position, e.g. with 3 items z is -0.3, -0.2 and
            // -0.1 for positions 0 to 2.
            listItems[ii].go.transform.parent.localPosition = new Vector3(0, 0, (float)(ii - listItems.Count) * (float)0.1);
        }
    }

    protected int GetIndexByGameObject(GameObject go)
    {
        foreach (ListItem iI in listItems)
        {
            if (iI.go == go)
            {
                return iI.index;
            }
        }

        return -1;
    }
}
