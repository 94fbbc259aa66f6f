/*
 * Each LateUpdate moves the camera toward target plus offset at a real-time rate and turns it
 * toward a lagging copy of the target. Bird view swaps the offset for birdViewPosition and saves
 * the previous offset to restore later. distance rescales the offset within its limits.
 */
using UnityEngine;

public class SmoothFollowCamera : MonoBehaviour {

  private Vector3 target = Vector3.zero;
  private Vector3 offset;

  private bool birdView;
  private Vector3 lastOffset;

  public float speed = 5f;
  public float minDistance = 3;
  public float maxDistance = 30;

  public Vector3 birdViewPosition = Vector3.up * 100;
  public Vector3 birdViewTarget = Vector3.zero;
  public bool isBirdViewMode {
    get { return birdView; }
    set {
      if ( birdView == value ) {
        return;
      }
      birdView = value;
      if ( value ) {
        // The normal offset is saved so leaving bird view restores it. target is zeroed, not
        // saved, and stays zero until SetTarget.
        lastOffset = offset;
        target = Vector3.zero;
        offset = birdViewPosition;
      } else {
        offset = lastOffset;
      }
    }
  }

  public float distance {
    get { return offset.magnitude; }
    set {
      if ( isBirdViewMode ) {
        return;
      }
      value = Mathf.Clamp( value, minDistance, maxDistance );
      offset = offset.normalized * value;
    }
  }

  private Vector3 looseTarget = Vector3.zero;
  public void SetTarget( Vector3 position ) {
    target = position;
  }

  private float lastRealtime;
  private void Awake() {
    offset = transform.position - target;
    lastRealtime = Time.realtimeSinceStartup;
  }

  private void LateUpdate() {
    Vector3 goalPosition = target + offset;
    // Real time keeps the camera following when time scale is zero. With speed 5 and a 0.02 s
    // frame, it covers 10% of the remaining gap. If the step would overshoot, it snaps to the
    // goal.
    float timeDelta = speed * ( Time.realtimeSinceStartup - lastRealtime );
    lastRealtime = Time.realtimeSinceStartup;

    if ( transform.position != goalPosition ) {
      Vector3 delta = goalPosition - transform.position;
      Vector3 correctDelta = delta * timeDelta;

      float goalMagnitude = delta.magnitude;
      if ( goalMagnitude > correctDelta.magnitude ) {
        transform.position += correctDelta;
      } else {
        transform.position = goalPosition;
      }
    }

    looseTarget = Vector3.Lerp( looseTarget, target, Mathf.Min( timeDelta, 1 ) );

    Vector3 direction = looseTarget - transform.position;
    // Zeroing x keeps the look direction in the y-z plane, so the camera only pitches and never
    // turns sideways.
    direction.x = 0;
    transform.rotation = Quaternion.LookRotation( direction );
  }
}
