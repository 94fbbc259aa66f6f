/*
 * Cut-in for a destroyed outpost. Initialize stores the camera target and sound callback, then
 * hides all child renderers with the panel enlarged and transparent. The Action coroutine points
 * the camera at the stored position and plays the sound. It bounces the panel in, holds it, and
 * grows and fades it away. Bird-view mode is restored after 2.2 s of real time.
 */
using UnityEngine;
using System.Collections;

public class OutpostDestroyedCutinBehaviour : CutinSequence {

  private static readonly Color CLEAR_WHITE = new Color( 1, 1, 1, 0 );
  private const float SCREEN_BASE_LINE = 384;

  public GameObject panel;

  private Vector3 plateScale;
  private Vector3 cameraPosition;
  private System.Action playSE;

  public void Initialize( OutpostBehaviour target, Vector3 cameraPosition, System.Action playSE ) {

    this.cameraPosition = cameraPosition;
    this.playSE = playSE;

    plateScale = panel.transform.localScale;
    panel.renderer.material.color = CLEAR_WHITE;
    panel.transform.localScale = plateScale * 4;
    foreach ( Renderer renderer in GetComponentsInChildren<Renderer>() ) {
      renderer.enabled = false;
    }
  }

  public override IEnumerator Action() {

    GameManager gman = FindObjectOfType( typeof( GameManager ) ) as GameManager;

    // Bird view is switched off so the camera returns to its normal offset around the new target.
    // The earlier mode is saved for the end.
    bool isBirdView = gman.mainCamera.isBirdViewMode;
    gman.mainCamera.isBirdViewMode = false;
    gman.mainCamera.SetTarget( cameraPosition );

    if ( playSE != null ) {
      playSE();
    }

    float start = Time.realtimeSinceStartup;

    foreach ( Renderer renderer in GetComponentsInChildren<Renderer>() ) {
      renderer.enabled = true;
    }
    iTween.ScaleTo( panel, iTween.Hash(
      "scale", plateScale,
      "easetype", iTween.EaseType.easeOutBounce,
      "time", 0.7f,
      "ignoretimescale", true
    ) );
    iTween.ColorTo( panel, iTween.Hash(
      "color", Color.gray,
      "easetype", iTween.EaseType.easeInExpo,
      "time", 0.5f,
      "ignoretimescale", true
    ) );

    // Every wait is measured from the same start time, so each threshold is an absolute point. The
    // panel comes in at 0, goes out at 1.6 s and the sequence ends at 2.2 s, regardless of frame
    // rate or time scale.
    while ( Time.realtimeSinceStartup - start < 1.6f ) {
      yield return null;
    }
    iTween.ScaleTo( panel, iTween.Hash(
      "scale", plateScale * 4,
      "easetype", iTween.EaseType.easeInQuart,
      "time", 0.3f,
      "ignoretimescale", true
    ) );
    iTween.ColorTo( panel, iTween.Hash(
      "color", CLEAR_WHITE,
      "easetype", iTween.EaseType.easeInQuart,
      "time", 0.3f,
      "ignoretimescale", true
    ) );

    while ( Time.realtimeSinceStartup - start < 2.2f ) {
      yield return null;
    }

    gman.mainCamera.isBirdViewMode = isBirdView;
  }
}
