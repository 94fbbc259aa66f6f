/*
 * Drives the battle HUD: it slides the top and bottom panels in or out, and each frame copies the
 * GameManager timer, the two team HP ratios, the outpost HP ratios and the PowerSpot balance into
 * scaled bars. Start caches each bar's default scale and position and finds the outposts. Update's
 * arithmetic depends on those cached values. When team HP changes, the front gauge jumps at once,
 * while UpdateGaugeBack tweens a back gauge after a delay to leave a trailing damage bar. Its
 * texture values reach the back gauge through the named OnUpdateTex callbacks.
 */
using UnityEngine;

public class BattleHUD : MonoBehaviour {
	private const float TWEEN_TIME = 0.5f;
	private const float TWEEN_DELAY = 2f;
	/// <summary>
	/// The top panel hides at +160 on y and the bottom panel at the negated value, -160.
	/// </summary>
	private static readonly Vector3 INVISIBLE_POSITION = new Vector3(0, 160f, 0);
	private static readonly Vector3 FX_OFFSET = new Vector3(0, 0, -10);
	private GameManager gameManager;
	private NetworkManager networkManager;
	private SoundManager soundManager;
	private PowerSpot powerSpot;
	/// <summary>
	/// Every two-element array here is indexed by team, 0 or 1.
	/// </summary>
	public GameObject[] gauge = new GameObject[2]; 
	public GameObject[] gaugeBack = new GameObject[2];
	public GameObject[] subgauge1 = new GameObject[2];
	public GameObject[] subgauge2 = new GameObject[2];
	public GameObject[] powerspot = new GameObject[2];
	private Vector3[] defaultPos = new Vector3[2];
	private Vector3[] defaultScale = new Vector3[2];
	/// <summary>
	/// outpost1 holds "Outpost 1" and "Outpost 3", and outpost2 holds "Outpost 4" and "Outpost 6".
	/// A null entry means the matching sub gauge was hidden in Start and is skipped in Update.
	/// </summary>
	private OutpostBehaviour[] outpost1 = new OutpostBehaviour[2];
	private OutpostBehaviour[] outpost2 = new OutpostBehaviour[2];
	private Vector3 defaultSubGaugeScale;
	private float defaultSubGaugeX;
	private float defaultSubGaugeOffset;
	private Vector3 defaultPowerSpotScale;
	private float defaultPowerSpotX;
	private float defaultPowerSpotOffset;

	public GameObject top;
	public GameObject btm;
	public NumberDisplay timer;
	public GameObject gaugeFragmentsFx;
	public LineRenderer powerspotFx;
	public ParticleSystem powerspotOpenFx;
	public PowerGauge powerGauge;
	public OnmyoDisplay onmyoDisplay;
	
	public AudioClip fragmentsSE;

	/// <summary>
	/// When immediately is true the panels snap into place; otherwise they tween for TWEEN_TIME,
	/// ignoring time scale. While spectating, the bottom panel is left alone and the early return
	/// also skips the power spot effects and powerGauge.
	/// </summary>
	public void Show(bool showing, bool immediately) {
		if (immediately) {
			top.transform.position = showing ? Vector3.zero : INVISIBLE_POSITION ;
			if (networkManager && networkManager.state == NetworkManager.State.Spectating) { return; }
			btm.transform.position = showing ? Vector3.zero : -INVISIBLE_POSITION ;
		} else {
			Vector3 pos = showing ? Vector3.zero : INVISIBLE_POSITION ;
			iTween.MoveTo(top, iTween.Hash("position", pos, "easetype", iTween.EaseType.easeOutQuad, "time", TWEEN_TIME, "ignoretimescale", true));
			if (networkManager && networkManager.state == NetworkManager.State.Spectating) { return; }
			iTween.MoveTo(btm, iTween.Hash("position", -pos, "easetype", iTween.EaseType.easeOutQuad, "time", TWEEN_TIME, "ignoretimescale", true));
		}
		if (!showing) {
			powerspotOpenFx.Clear();
		}
		powerspotFx.enabled = showing;
		powerGauge.Show(showing);
	}
	
	void Start () {
		// Update returns at once if no GameManager was found.
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		networkManager = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		powerSpot = FindObjectOfType(typeof(PowerSpot)) as PowerSpot;
		for (int i = 0; i < 2; ++i) {
			defaultPos[i] = gauge[i].transform.localPosition;
			defaultScale[i] = gauge[i].transform.localScale;
		}

		GameObject o = GameObject.Find("Outpost 1");
		if (o != null)
			outpost1[0] = o.GetComponent<OutpostBehaviour>();
		else
			subgauge1[0].SetActiveRecursively(false);

		o = GameObject.Find("Outpost 3");
		if (o != null)
			outpost1[1] = o.GetComponent<OutpostBehaviour>();
		else
			subgauge1[1].SetActiveRecursively(false);

		o = GameObject.Find("Outpost 4");
		if (o != null)
			outpost2[0] = o.GetComponent<OutpostBehaviour>();
		else
			subgauge2[0].SetActiveRecursively(false);

		o = GameObject.Find("Outpost 6");
		if (o != null)
			outpost2[1] = o.GetComponent<OutpostBehaviour>();
		else
			subgauge2[1].SetActiveRecursively(false);

		// The defaults taken from subgauge1[0] are applied to all four sub gauges. The offset is
		// half the full width, so a shrinking bar keeps one edge fixed.
		defaultSubGaugeScale = subgauge1[0].transform.localScale;
		defaultSubGaugeX = subgauge1[0].transform.localPosition.x;
		defaultSubGaugeOffset = defaultSubGaugeScale.x / 2;

		defaultPowerSpotScale = powerspot[0].transform.localScale;
		defaultPowerSpotOffset = defaultPowerSpotScale.x / 2;
		// The power spot bar's resting x is minus half its width.
		defaultPowerSpotX = -defaultPowerSpotOffset;

		powerspot[0].SetActiveRecursively(false);
		powerspot[1].SetActiveRecursively(false);
		powerspotFx.gameObject.SetActiveRecursively(false);

		// A spectator sees no bottom panel from the first frame.
		if (networkManager && networkManager.state == NetworkManager.State.Spectating) {
			btm.transform.position = -INVISIBLE_POSITION;
		}
	}

	void Update() {
		if (gameManager == null) return;
		
		// The timer is only touched when the value changes. In the last 10 seconds each tick
		// pulses it from a larger, redder state back to normal: scale 0.9+(20-t)*0.02, so t=10
		// gives 1.1 and t=0 gives 1.3, and green falls from 0.3125 to 0.
		if (timer.Value != gameManager.timeRemain) {
			timer.Value = gameManager.timeRemain;
			if (gameManager.timeRemain <= 10) {
				iTween.ScaleFrom(timer.gameObject, iTween.Hash("scale", Vector3.one * (0.9f + (20-gameManager.timeRemain)*0.02f), "easetype", iTween.EaseType.easeOutQuad, "time", 0.75f));
				iTween.ColorFrom(timer.gameObject, iTween.Hash("color", new Color(0.5f, 0.3125f*(gameManager.timeRemain/10.0f), 0, 1), "easetype", iTween.EaseType.easeOutQuad, "time", 0.75f));
			}
		}

		for (int i = 0; i < 2; ++i) {
			float hpRatio = gameManager.GetTeamHPRatio(i);
			float scaleX = defaultScale[i].x * hpRatio;
			// posOffset pins the right edge. With a default width of 2 and HP 0.6, width becomes
			// 1.2 and the centre moves right by 0.4, so the bar spans p-0.2..p+1 instead of
			// p-1..p+1.
			float posOffset = (1 - gameManager.GetTeamHPRatio(i)) * (defaultScale[i].x / 2);
			if (gauge[i].transform.localScale.x != scaleX) {
				// The back gauge's tween time is 1% of the width gap. For example, a back width of
				// 200 and a new width of 120 give 0.8 s.
				UpdateGaugeBack(i, Mathf.Abs(gaugeBack[i].transform.localScale.x - scaleX)*0.01f, gaugeBack[i].transform.localScale.x, 
						scaleX, gaugeBack[i].transform.localPosition.x, 
						defaultPos[i].x + posOffset, gaugeBack[i].renderer.material.mainTextureScale.x, 
						hpRatio, gaugeBack[i].renderer.material.mainTextureOffset.x, 1-hpRatio);
				gauge[i].transform.localScale = new Vector3(scaleX, defaultScale[i].y, defaultScale[i].z);
				gauge[i].transform.localPosition = defaultPos[i] + (Vector3.right * posOffset);	
				// Cropping the texture to the right-hand hpRatio part keeps it from being squashed
				// as the bar narrows.
				gauge[i].renderer.material.mainTextureScale = new Vector2(hpRatio, 1);
				gauge[i].renderer.material.mainTextureOffset = new Vector2(1-hpRatio, 0);		
				gauge[i].renderer.material.color = GetGaugeColorByRatio(gameManager.GetTeamHPRatio(i));				
				// The fragments spawn toward the camera by FX_OFFSET, shifted left by half the new
				// width, and face -90° for team 0 and +90° for team 1.
				Vector3 fxPos = gauge[i].transform.position + FX_OFFSET;
				fxPos.x -= scaleX / 2;
				Instantiate(gaugeFragmentsFx, fxPos, Quaternion.Euler(0, -90+180*i, 0));
				soundManager.PlaySE(fragmentsSE);
			}
		}	
		for (int i = 0; i < 2; ++i) {
			if (outpost1[i] != null) {
				// Same edge pinning as the team gauges. The colour only changes once the outpost
				// drops below full HP.
				subgauge1[i].transform.localScale = new Vector3(defaultSubGaugeScale.x * outpost1[i].currentHPRatio,
																defaultSubGaugeScale.y, 
																defaultSubGaugeScale.z);
				subgauge1[i].transform.localPosition = new Vector3(defaultSubGaugeX + (defaultSubGaugeOffset * (1-outpost1[i].currentHPRatio)), 
																   subgauge1[i].transform.localPosition.y, 
																   subgauge1[i].transform.localPosition.z);
				if (outpost1[i].currentHPRatio < 1) {
					subgauge1[i].renderer.material.color = GetGaugeColorByRatio(outpost1[i].currentHPRatio);
				}
			}
			
			if (outpost2[i] != null) {
				subgauge2[i].transform.localScale = new Vector3(defaultSubGaugeScale.x * outpost2[i].currentHPRatio,
																defaultSubGaugeScale.y, 
																defaultSubGaugeScale.z);
				// subgauge2 mirrors subgauge1 by negating x, so it shrinks toward the other side.
				subgauge2[i].transform.localPosition = new Vector3(-defaultSubGaugeX - (defaultSubGaugeOffset * (1-outpost2[i].currentHPRatio)), 
																   subgauge2[i].transform.localPosition.y, 
																   subgauge2[i].transform.localPosition.z);
				if (outpost2[i].currentHPRatio < 1) {
					subgauge2[i].renderer.material.color = GetGaugeColorByRatio(outpost2[i].currentHPRatio);
				}
			}
		}
		
		if (powerSpot != null) {
			// A zero balance hides both bars.
			if (powerSpot.balance == 0) {
				powerspot[0].SetActiveRecursively(false);
				powerspot[1].SetActiveRecursively(false);
			} else {
				// A positive balance shows bar 0 and a negative balance shows bar 1. Scaling x by
				// the signed balance flips bar 1. For balance 0.5 and half width h, x = -h + 0.5h
				// = -h/2; for -0.5, x = h - 0.5h = h/2.
				int me = powerSpot.balance > 0 ? 0 : 1;
				int other = powerSpot.balance > 0 ? 1 : -1;
				float status = Mathf.Abs(powerSpot.balance);
				powerspot[me].SetActiveRecursively(true);
				powerspot[me].transform.localScale = new Vector3(defaultPowerSpotScale.x * powerSpot.balance,
																 powerspot[me].transform.localScale.y, 
																 powerspot[me].transform.localScale.z);
				powerspot[me].transform.localPosition = new Vector3(other * defaultPowerSpotX + defaultPowerSpotOffset * powerSpot.balance, 
																   powerspot[me].transform.localPosition.y, 
																   powerspot[me].transform.localPosition.z);
				powerspot[me].renderer.material.mainTextureScale = new Vector2(status, 1);
				powerspot[1-me].SetActiveRecursively(false);
				
				// The line effect is switched on once, when the spot is open and the effect is
				// inactive. It takes the team colour lightened by 0.3 per channel, clamped to 1.
				if (!powerspotFx.gameObject.active && powerSpot.isOpen) {
					Color teamColor = BattleActor.GetTeamColor(me);
					teamColor.r = Mathf.Clamp01(teamColor.r + 0.3f);
					teamColor.g = Mathf.Clamp01(teamColor.g + 0.3f);
					teamColor.b = Mathf.Clamp01(teamColor.b + 0.3f);
					powerspotFx.SetColors(teamColor, teamColor);
					powerspotFx.gameObject.SetActiveRecursively(true);
					powerspotOpenFx.Play();
				}
			}
			
			// The effect is switched off when the spot closes, even while the balance is zero.
			if (!powerSpot.isOpen && powerspotFx.gameObject.active) {
				powerspotFx.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Red and blue stay at 0.5 and green runs from 0.4 at ratio 0 to 0.45 at ratio 1.
	/// </summary>
	Color GetGaugeColorByRatio(float r) {
		return new Color(0.5f, 0.4f + r*0.05f, 0.5f, 1f);
	}

	void UpdateGaugeBack(int i, float tweenTime, float scaleFrom, float scaleTo, float posFrom, float posTo, float texScaleFrom, float texScaleTo, float texOffsetFrom, float texOffsetTo) {
		// Removing the iTween components on the back gauge lets a new hit restart the scale and
		// move tweens instead of stacking them. Each tween waits TWEEN_DELAY seconds before
		// running.
		iTween[] tweens = gaugeBack[i].GetComponents<iTween>();
		foreach(iTween tween in tweens) {
			Destroy(tween);
		}	
		iTween.ScaleTo(gaugeBack[i], iTween.Hash("x", scaleTo, "easetype", iTween.EaseType.easeOutExpo, "time", tweenTime, "delay", TWEEN_DELAY));
		// MoveAdd shifts by the difference, so it lands on posTo only if posFrom is the back
		// gauge's current x.
		iTween.MoveAdd(gaugeBack[i], iTween.Hash("x", (posTo - posFrom), "easetype", iTween.EaseType.easeOutExpo, "time", tweenTime, "delay", TWEEN_DELAY));
		// iTween calls OnUpdateTexScale0/1 and OnUpdateTexOffset0/1 by name, so those method names
		// must match these strings.
		iTween.ValueTo(gameObject, iTween.Hash("from", texScaleFrom, "to", texScaleTo, "onupdate", "OnUpdateTexScale" + i, "easetype", iTween.EaseType.easeOutExpo, "time", tweenTime, "delay", TWEEN_DELAY));
		iTween.ValueTo(gameObject, iTween.Hash("from", texOffsetFrom, "to", texOffsetTo, "onupdate", "OnUpdateTexOffset" + i, "easetype", iTween.EaseType.easeOutExpo, "time", tweenTime, "delay", TWEEN_DELAY));
	}
	
	void OnUpdateTexScale0(float x) {
		gaugeBack[0].renderer.material.mainTextureScale = new Vector2(x, 1);
	}
	
	void OnUpdateTexOffset0(float x) {
		gaugeBack[0].renderer.material.mainTextureOffset = new Vector2(x, 0);
	}
	
	void OnUpdateTexScale1(float x) {
		gaugeBack[1].renderer.material.mainTextureScale = new Vector2(x, 1);
	}
	
	void OnUpdateTexOffset1(float x) {
		gaugeBack[1].renderer.material.mainTextureOffset = new Vector2(x, 0);
	}
}
