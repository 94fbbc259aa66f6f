/*
 * Drives a chapter's achievement view. Setting Chapter reads scenario, so Scenario must be set
 * first; it then refreshes each panel's open, closed or absent look, resets the selection to the
 * first achievement, fills the face icons with that event's cast and writes the completion
 * percentage. Clicking a panel's button moves the selection and cursor to it, limited to
 * achievements that both exist in EventData and have a panel.
 */
using UnityEngine;

public class ChapterAchivement : MonoBehaviour
{
    public SpriteText AchivementRatioText;
    public AchivementPanel[] AchivementPanels;
    public GameObject Cursor;
    public DeckDisplayIcon[] FaceIcons;
	private Vector3 cursorPos = new Vector3(0f, 0f, -0.1f);
    
    int scenario;
    public int Scenario
    {
        set { scenario = value; }
        get { return scenario; }
    }
    
    int eventIndex;

    int chapter;
    public int Chapter
    {
        set
        {
            chapter = value;
            UpdateAchivementPanels();
            // Selection goes back to the first achievement on every chapter change, and the icons
            // are refreshed right after for that index.
            eventIndex = 0;
            UpdateFaceIcons();
            if (AchivementRatioText != null)
            {
                AchivementRatioText.Text = string.Format("{0:F2}%", CalcAchivementRatio());
            }
        }
        get { return chapter; }
    }

    void Awake()
    {
        if (Cursor != null)
        {
            // The cursor's starting local position is kept as the offset reused each time it is
            // reparented onto a selected panel.
            cursorPos = Cursor.transform.localPosition;
        }
        HideFaceIcons();

        int i = 0;
        foreach (var eachPanel in AchivementPanels)
        {
            // Copying i gives each delegate its own value; capturing i itself would leave every
            // button reporting the final count.
            var index = i;
            var button = eachPanel.GetComponentInChildren<UIButton>();
            button.SetValueChangedDelegate(delegate { ChangeCurrent(index); });
            i++;
        }
    }

    void Start()
    {
    }

    public void ChangeCurrent(int index)
    {
        var have = EventData.GetAchivementNum(scenario, chapter);
        // Example: 5 achievements but 3 panels gives 3, so only indexes 0 to 2 are accepted, and
        // re-selecting the current one does nothing.
        have = System.Math.Min(have, AchivementPanels.Length);
        if (0 <= index && index < have && eventIndex != index)
        {
            eventIndex = index;
            UpdateFaceIcons();
        }
    }

    void UpdateAchivementPanels()
    {
        var achivementNum = EventData.GetAchivementNum(scenario, chapter);
        var i = 0;
        foreach (var eachPanel in AchivementPanels)
        {
            if (i < achivementNum)
            {
                eachPanel.state = SaveData.IsAchivementOpened(scenario, chapter, i) ? AchivementPanel.State.Open : AchivementPanel.State.Close;
            }
            else
            {
                eachPanel.state = AchivementPanel.State.None;
            }
            i++;
        }
    }

    int FindCurrentEventIndex()
    {
        // Returns the first unopened achievement among those with a panel, or -1 when all are
        // opened or there are none.
        var index = -1;
        var have = EventData.GetAchivementNum(scenario, chapter);
        for (var i = 0; i < System.Math.Min(have, AchivementPanels.Length); ++i)
        {
            if (!SaveData.IsAchivementOpened(scenario, chapter, i))
            {
                index = i;
                break;
            }
        }
        return index;
    }

     public float CalcAchivementRatio()
    {
        var achivementNum = EventData.GetAchivementNum(scenario, chapter);
        // A chapter with no achievements counts as fully complete. Otherwise, e.g. 3 opened of 4
        // gives 75, shown as "75.00%".
        if (achivementNum <= 0) return 100;
        int openedNum = 0;
        for (var i = 0; i < achivementNum; ++i)
        {
            if (SaveData.IsAchivementOpened(scenario, chapter, i))
            {
                openedNum++;
            }
        }
        return openedNum * 100f / achivementNum;
    }

    void UpdateFaceIcons()
    {
        if (eventIndex < 0)
        {
            HideFaceIcons();
            return;
        }
        ShowCursor();
        var i = 0;
        foreach (var eachIcon in FaceIcons)
        {
            eachIcon.Status = EventData.GetCast(scenario, chapter, eventIndex, i);
            i++;
        }
    }

    void HideFaceIcons()
    {
        HideCursor();
        foreach (var eachIcon in FaceIcons)
        {
            eachIcon.Hide(true);
        }
    }

	void ShowCursor() {
		if (Cursor == null) return;
        if (0 <= eventIndex && eventIndex < AchivementPanels.Length) {
			Cursor.transform.parent = AchivementPanels[eventIndex].transform;
			Cursor.transform.localPosition = cursorPos;
			Cursor.renderer.enabled = true;
        } else {
            HideCursor();
        }
	}

	void HideCursor() {
		if (Cursor == null) return;
		Cursor.renderer.enabled = false;
	}
}
