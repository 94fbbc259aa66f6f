/*
 * Cut-in for a party retreat. Initialize loads the leader and fellow portraits and name plates,
 * mirrors the layout by team, offsets the portraits and hides every child renderer. Action moves
 * the camera close to the given position and plays the sound. On one real-time clock it bounces
 * the panel in, slides the portraits in and darkens them to black. It then throws them out while
 * fading them to clear, and grows and fades the panel away. The camera distance and bird-view mode
 * are restored at 2.2 s.
 */
using UnityEngine;
using System.Collections;

public class RetreatCutinBehaviour : CutinSequence {

  private static readonly Color CLEAR_WHITE = new Color( 1, 1, 1, 0 );
  private const float SCREEN_BASE_LINE = 384;
  private const float MEMBER1_BASE = -320;
  private const float MEMBER2_BASE = -24;

  public GameObject panel;
  public GameObject member1;
  public GameObject member1name;
  public GameObject member2;
  public GameObject member2name;

  private Vector3 plateScale;
  private Vector3 cameraPosition;
  private float position_sign;
  private System.Action playSE;

  public void Initialize( PartyBehaviour party, Vector3 cameraPosition, System.Action playSE ) {
    this.cameraPosition = cameraPosition;
    this.playSE = playSE;

    // Mathf.Sign returns 1 for zero, so team 0 gives +1 and any positive teamID gives -1. Every x
    // offset below is multiplied by this to mirror the layout.
    position_sign = Mathf.Sign( -party.teamID );

    plateScale = panel.transform.localScale;
    panel.renderer.material.color = CLEAR_WHITE;
    panel.transform.localPosition = new Vector3( -170 * position_sign, 0, 0 );
    panel.transform.localScale = plateScale * 4;

    Texture2D paperdoll = party.leaderStatus.paperdoll;
    member1.renderer.material.mainTexture = paperdoll;
    member1.transform.localScale = new Vector3( paperdoll.width, paperdoll.height, 1 );
    // Lifts the centred portrait so its bottom edge sits SCREEN_BASE_LINE below its starting
    // point. A 512 px tall portrait moves by 256 - 384 = -128. It is also pushed 800 units
    // sideways.
    member1.transform.position += Vector3.up * ( paperdoll.height / 2 - SCREEN_BASE_LINE ) + Vector3.right * -800 * position_sign;

    Texture2D namePlate = party.leaderStatus.baseChar.namePlate;
    member1name.renderer.material.mainTexture = namePlate;
    member1name.transform.localScale = new Vector3( namePlate.width, namePlate.height, 1 );
    member1name.transform.position += Vector3.right * MEMBER1_BASE * position_sign;

    paperdoll = party.fellowStatus.paperdoll;
    member2.renderer.material.mainTexture = paperdoll;
    member2.transform.localScale = new Vector3( paperdoll.width, paperdoll.height, 1 );
    member2.transform.position += Vector3.up * ( paperdoll.height / 2 - SCREEN_BASE_LINE ) + Vector3.right * -600 * position_sign;

    namePlate = party.fellowStatus.baseChar.namePlate;
    member2name.renderer.material.mainTexture = namePlate;
    member2name.transform.localScale = new Vector3( namePlate.width, namePlate.height, 1 );
    member2name.transform.position += Vector3.right * MEMBER2_BASE * position_sign;

    foreach ( Renderer renderer in GetComponentsInChildren<Renderer>() ) {
      renderer.enabled = false;
    }
  }

  public override IEnumerator Action() {

    GameManager gman = FindObjectOfType( typeof( GameManager ) ) as GameManager;

    bool isBirdView = gman.mainCamera.isBirdViewMode;
    // Distance and bird view are saved for the end. Distance is set only after bird view is turned
    // off, because the distance setter ignores writes in bird-view mode.
    float lastCameraDistance = gman.mainCamera.distance;

    gman.mainCamera.isBirdViewMode = false;
    gman.mainCamera.SetTarget( cameraPosition );
    // Set to 80% of maxDistance, which the setter clamps between minDistance and maxDistance.
    gman.mainCamera.distance = gman.mainCamera.maxDistance * 0.8f;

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
    // MoveTo with only "x" sets the world x and leaves y and z as they are.
    iTween.MoveTo( member1, iTween.Hash(
      "x", MEMBER1_BASE * position_sign,
      "easetype", iTween.EaseType.easeOutExpo,
      "time", 1,
      "ignoretimescale", true
    ) );
    iTween.MoveTo( member2, iTween.Hash(
      "x", MEMBER2_BASE * position_sign,
      "easetype", iTween.EaseType.easeOutExpo,
      "time", 1,
      "ignoretimescale", true
    ) );

    // Real-time timeline: darken at 0.4 s, exit at 1.4 s, panel out at 1.6 s, restore at 2.2 s.
    while ( Time.realtimeSinceStartup - start < 0.4f ) {
      yield return null;
    }
    iTween.ColorTo( member1, iTween.Hash(
      "color", Color.black,
      "easetype", iTween.EaseType.easeOutQuart,
      "time", 0.5f,
      "ignoretimescale", true
    ) );
    iTween.ColorTo( member2, iTween.Hash(
      "color", Color.black,
      "easetype", iTween.EaseType.easeOutQuart,
      "time", 0.5f,
      "ignoretimescale", true
    ) );

    while ( Time.realtimeSinceStartup - start < 1.4f ) {
      yield return null;
    }
    // -600 * position_sign lies on the same side as the initial sideways offsets, so the portraits
    // leave toward where they came from.
    iTween.MoveTo( member1, iTween.Hash(
      "x", -600 * position_sign,
      "easetype", iTween.EaseType.easeInBack,
      "time", 0.6f,
      "ignoretimescale", true
    ) );
    iTween.MoveTo( member2, iTween.Hash(
      "x", -600 * position_sign,
      "easetype", iTween.EaseType.easeInBack,
      "time", 0.6f,
      "ignoretimescale", true
    ) );
    iTween.ColorTo( member1, iTween.Hash(
      "color", Color.clear,
      "easetype", iTween.EaseType.easeInQuart,
      "time", 0.6f,
      "ignoretimescale", true 
    ) );
    iTween.ColorTo( member2, iTween.Hash(
      "color", Color.clear,
      "easetype", iTween.EaseType.easeInQuart,
      "time", 0.6f,
      "ignoretimescale", true
    ) );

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

    gman.mainCamera.distance = lastCameraDistance;
    gman.mainCamera.isBirdViewMode = isBirdView;
  }
}
