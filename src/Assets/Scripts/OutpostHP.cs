/*
 * An HP gauge that follows an outpost on screen. SetActor must be called before the first
 * LateUpdate, which then hides the gauge once the outpost is dead, or else updates its value,
 * screen position and scale each frame.
 */
using UnityEngine;

public class OutpostHP : IndicatorHolder.Node
{
    public Gauge gauge;
    
    Vector3 actualPos_;
    public override Vector3 actualPos {
        get { return actualPos_; }
    }
    
    OutpostBehaviour outpost;
    SmoothFollowCamera followCamera;
    
    public void SetActor(OutpostBehaviour outpost)
    {
        this.outpost = outpost;
        name = outpost.name + " HP";
    }
    
    void Start()
    {
        followCamera = Camera.main.GetComponent<SmoothFollowCamera>();
    }
    
    readonly static Vector3 DEFAULT_SCALE = new Vector3(128, 16, 1);
    
    // Update is called once per frame
    void LateUpdate()
    {
        if (outpost.isDead) {
            // Deactivating the object also stops any further LateUpdate calls.
            gameObject.SetActiveRecursively(false);
        } else {
            gauge.Value = outpost.currentHPRatio;
            
            Vector3 worldPos = outpost.position1;
            worldPos.y = 2f;
                
            Vector3 viewportPos = followCamera.camera.WorldToViewportPoint(worldPos);
            // Maps the 0–1 viewport range to a 1024 × 768 space centred on 0, so viewport (0.75,
            // 0.5) becomes (256, 0).
            viewportPos.x = (-0.5f + viewportPos.x) * 1024;
            viewportPos.y = (-0.5f + viewportPos.y) * 768;
            viewportPos.z = 0f;
            
            actualPos_ = viewportPos;
            
            if (followCamera.isBirdViewMode) {
                transform.localScale = DEFAULT_SCALE * 0.5f;
            } else {
                // The scale shrinks with camera distance and is clamped: a distance of 15 gives
                // 10/15 ≈ 0.67, a gauge of about 85 × 11, while bird view fixes it at half, 64 ×
                // 8.
                transform.localScale = DEFAULT_SCALE * Mathf.Clamp(10f / followCamera.distance, 0.5f, 1.0f);
            }
        }
    }
}
