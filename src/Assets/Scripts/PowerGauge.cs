/*
 * Draws the local side's Speca power as twelve light bars, filling whole bars and one partial bar
 * from the fractional part, and sparkles the bars a Speca would spend once power covers its cost.
 * SetCost stores the cost and slides the cost cursor; Extend and Crash play per-bar effects; Show
 * pauses or resumes the sparkles and Update's refresh.
 */
using UnityEngine;

public class PowerGauge : MonoBehaviour {
    public GameObject cursor;               // Speca cost indicator
    public GameObject[] lights = new GameObject[12];  // gauge bar
    public ParticleSystem[] particles = new ParticleSystem[12]; // sparkle particles
    public GameObject powerExtendFx;
    public GameObject[] brokenOrbs = new GameObject[12];
    public ParticleSystem[] brokenParticles = new ParticleSystem[12];
    public AudioClip brokenSE;
    
    private GameManager gameManager;
    private NetworkManager networkManager;
    private bool showing = true;
    private Vector3 defaultScale;
    /// <summary>
    /// Full-bar scale and height are cached from the first light in Start; yOffset is half the full
    /// y scale and lowers a partial bar by its lost half-height.
    /// </summary>
    private float defaultY, yOffset;
    private int cost;
    
    private const int POWER_GAUGE_MAX = 12;
    private const float CURSOR_OFFSET = 36f;
    private static readonly Vector3 CURSOR_BASE_POS = new Vector3(-216, -333, 1);
    private static readonly Vector3 FX_OFFSET = new Vector3(0, 0, -5);

    // Use this for initialization
    void Start() {
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        networkManager = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
        // Every bar is taken to share the first bar's scale and height; all bars and broken orbs
        // start hidden until Update runs.
        defaultScale = lights[0].transform.localScale;
        defaultY = lights[0].transform.localPosition.y;
        yOffset = defaultScale.y / 2;
        for (int i = 0; i < POWER_GAUGE_MAX; i++) {
            lights[i].renderer.enabled = false;
            if (brokenOrbs[i] != null) {
                brokenOrbs[i].renderer.enabled = false;
            }
        }
    }

    public void SetCost(int cost) {
        this.cost = cost;
        // The cursor sits 36 units right of its base per cost point; cost 3 puts it at x = -216 +
        // 108 = -108.
        cursor.transform.position = CURSOR_BASE_POS + (Vector3.right * CURSOR_OFFSET * cost);
    }

    public void Extend(int i) {
        var pos = lights[i].transform.position + FX_OFFSET;
        var rot = powerExtendFx.transform.rotation;
        Instantiate(powerExtendFx, pos, rot);
    }
    
    public void Crash(int i) {
        // Replaces bar i's light with its broken orb, then plays its particles and the break
        // sound.
        lights[i].renderer.enabled = false;
        brokenOrbs[i].renderer.enabled = true;
        brokenParticles[i].Play();
        gameManager.soundManager.PlaySE(brokenSE);
    }
    
    public void Show(bool showing) {
        for (int i = 0; i < POWER_GAUGE_MAX; i++) {
            this.showing = showing;
            if (showing) {
                if (particles[i].gameObject.active) {
                    particles[i].Play();
                }
            } else {
                if (particles[i].gameObject.active) {
                    particles[i].Stop();
                    particles[i].Clear();
                }
            }
        }
    }
    
    // Update is called once per frame
    void Update() {
        if (!showing) {
            return;
        }
        
        // Which power gauge to show
        float power = 0;
        // Spectators and a missing manager see an empty gauge; offline play and the server read
        // team 0, and a client reads team 1.
        if (gameManager == null || (networkManager && networkManager.state == NetworkManager.State.Spectating)) {
            power = 0;
        } else if (Network.peerType == NetworkPeerType.Disconnected || Network.isServer) {
            power = gameManager.GetSpecaPower(0);
        } else if (Network.isClient) {
            power = gameManager.GetSpecaPower(1);
        }
        
        // update display
        int full = Mathf.FloorToInt(power);
        // Example: power 4.25 gives full 4 and fraction 0.25, so bars 0–3 are full, and bar 4 is a
        // quarter height, lowered by three quarters of yOffset, with its texture scaled to match.
        // Bars 5–11 hide. At power 12 or more no bar is partial.
        float fraction = power - full;
        for (int i = 0; i < POWER_GAUGE_MAX; i++) {
            // light
            if (i < full) {
                // show
                lights[i].renderer.enabled = true;
                lights[i].transform.localScale = defaultScale;
                lights[i].transform.localPosition = new Vector3(lights[i].transform.localPosition.x, defaultY, lights[i].transform.localPosition.z);
                lights[i].renderer.material.mainTextureScale = Vector2.one;
            } else if (i == full) {
                // partial
                lights[i].renderer.enabled = true;
                lights[i].transform.localScale = new Vector3(defaultScale.x, defaultScale.y * fraction, defaultScale.z);
                lights[i].transform.localPosition = new Vector3(lights[i].transform.localPosition.x, defaultY - yOffset * (1 - fraction), lights[i].transform.localPosition.z);
                lights[i].renderer.material.mainTextureScale = new Vector2(1, fraction);
            } else {
                // hide
                lights[i].renderer.enabled = false;
            }
            
            // particles
            if (i < cost && cost <= full) {
                if (!particles[i].gameObject.active) {
                    particles[i].gameObject.SetActiveRecursively(true);
                }
                if (!particles[i].isPlaying) {
                    particles[i].Play();
                }
            } else if (particles[i].gameObject.active) {
                particles[i].gameObject.SetActiveRecursively(false);
            }
        }
    }
}
