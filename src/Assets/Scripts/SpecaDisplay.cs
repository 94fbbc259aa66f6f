/*
 * Shows two Speca slots for the selected party, with activeIndex marking the slot in front.
 * PlayerController calls SetText, Swap and Shake, and Start fills the slots and the gauge cost
 * once for the player's current party. Update fills both cooldown gauges and pulses the border of
 * each slot whose Speca is ready and affordable. Without a PlayerController in the scene, Update
 * does nothing.
 */
using System.Collections;
using UnityEngine;

public class SpecaDisplay : MonoBehaviour {
    public SpriteText[] text = new SpriteText[2];
    public GameObject[] button = new GameObject[2];
    public GameObject[] border = new GameObject[2];
    public GameObject[] baseObj = new GameObject[2];
    public Gauge[] specaGauge = new Gauge[2];

    private Vector3 basePos;
    private int activeIndex;
    private static readonly Color ACTIVE_COLOR = Color.gray, DEACTIVE_COLOR = new Color(0.3f, 0.3f, 0.3f, 1);
    private static readonly Vector3 ACTIVE_POSITION = new Vector3(0, 0, 0), DEACTIVE_POSITION = new Vector3(20, 20, 1f);
    private GameManager gameManager;
    private GameControllerBase controller;
    /// <summary>
    /// Static, so every instance shares the sign, and it carries over between shakes.
    /// </summary>
    private static int shakeOffset = -1;

    // Use this for initialization
    void Start() {
        basePos = transform.position;
        // Slot 1 starts dimmed, matching activeIndex 0.
        text[1].color = Color.gray;
        button[1].renderer.material.color = DEACTIVE_COLOR;
        border[1].renderer.material.color = DEACTIVE_COLOR;
        
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        controller = FindObjectOfType(typeof(PlayerController)) as GameControllerBase;
        if (controller != null) {
            string s1 = string.Empty, s2 = string.Empty;
            if (controller.currentParty.leaderStatus.speca != null) {
                s1 = controller.currentParty.leaderStatus.speca.GetComponent<SpecaBehaviour>().specaName;
            } 
            if (controller.currentParty.fellowStatus.speca != null) {
                s2 = controller.currentParty.fellowStatus.speca.GetComponent<SpecaBehaviour>().specaName;
            }
            SetText(s1, s2);
            PowerGauge gauge = FindObjectOfType(typeof(PowerGauge)) as PowerGauge;
            if (controller.currentParty.speca != null) {
                gauge.SetCost(controller.currentParty.speca.cost);
            }
        }
    }

    public void SetText(string text1, string text2) {
        // text1 goes to the front slot and text2 to the other; names longer than 12 characters are
        // squeezed to 80% width.
        text[activeIndex].Text = text1;
        if (text1.Length > 12) {
            text[activeIndex].transform.localScale = new Vector3(0.8f, 1, 1);
        } else {
            text[activeIndex].transform.localScale = Vector3.one;
        }
        // |activeIndex - 1| maps 0 to 1 and 1 to 0.
        int otherIndex = Mathf.Abs(activeIndex - 1);
        text[otherIndex].Text = text2;
        if (text2.Length > 12) {
            text[otherIndex].transform.localScale = new Vector3(0.8f, 1, 1);
        } else {
            text[otherIndex].transform.localScale = Vector3.one;
        }
    }
    
    // move button(s) to display and change color
    public void Activate(int index) {
        // Activating the slot already in front does nothing, so colours and tweens are not
        // restarted.
        if (activeIndex == index) {
            return;
        }
            
        // change text color
        text[index].Color = Color.white;
        text[activeIndex].Color = Color.gray;

        // change button color
        button[index].renderer.material.color = ACTIVE_COLOR;
        button[activeIndex].renderer.material.color = DEACTIVE_COLOR;
        
        // move to position
        iTween.MoveTo(baseObj[index], iTween.Hash("islocal", true, "position", ACTIVE_POSITION, "easetype", iTween.EaseType.easeInOutBack, "time", 0.2f));
        iTween.MoveTo(baseObj[activeIndex], iTween.Hash("islocal", true, "position", DEACTIVE_POSITION, "easetype", iTween.EaseType.easeInOutBack, "time", 0.2f));
        
        // Update index.
        activeIndex = index;
    }
    
    public void Swap() {
        Activate(1 - activeIndex);
    }
    
    public void Shake() {
        StartCoroutine(ShakeCoroutine());
    }
    
    IEnumerator ShakeCoroutine() {
        var startTime = Time.time;
        do {
            // Alternates ±4 units on x every frame, for at least one frame and about 0.1 s, then
            // restores the cached base position.
            transform.position = basePos + new Vector3(4 * shakeOffset, 0, 0);
            shakeOffset *= -1;
            yield return null;
        } while (Time.time - startTime < 0.1f);
        transform.position = basePos;
    }

    // Update is called once per frame
    void Update() {
        if (controller == null) {
            return;    
        }
        
        // Gauge 0 always shows the front slot's cooldown ratio and gauge 1 the back slot's.
        specaGauge[0].Value = controller.currentParty.GetSpecaTimeRatio(activeIndex);
        specaGauge[1].Value = controller.currentParty.GetSpecaTimeRatio(1 - activeIndex);
        float power = gameManager.GetSpecaPower(controller.currentParty.teamID);
        
        // |sin(πt)| × 0.5 pulses between 0 and 0.5 once per second of battle time, so a lit border
        // swings from grey 0.5 to white; at t = 0.5 it is white.
        float value = Mathf.Abs(Mathf.Sin(BattleTime.time * Mathf.PI)) * 0.5f;
        // A border lights only when its Speca exists, team power covers its cost, and the gauge
        // reads full.
        if (controller.currentParty.leaderStatus.speca != null && power >= controller.currentParty.leaderStatus.speca.GetComponent<SpecaBehaviour>().cost && specaGauge[activeIndex].Value >= 1) {
            border[activeIndex].renderer.material.color = new Color(0.5f + value, 0.5f + value, 0.5f + value, 1);
        } else {
            border[activeIndex].renderer.material.color = DEACTIVE_COLOR;
        }
        if (controller.currentParty.fellowStatus.speca != null && power >= controller.currentParty.fellowStatus.speca.GetComponent<SpecaBehaviour>().cost && specaGauge[1 - activeIndex].Value >= 1) {
            border[1 - activeIndex].renderer.material.color = new Color(0.5f + value, 0.5f + value, 0.5f + value, 1);
        } else {
            border[1 - activeIndex].renderer.material.color = DEACTIVE_COLOR;
        }
    }
}
