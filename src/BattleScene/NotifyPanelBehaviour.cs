/*
 * Shows one of a set of full-panel textures chosen by the Type value and sizes the quad to the
 * texture's pixel size. It then animates the panel's entry with iTween. Vanish or FadeOut later
 * fades it out on unscaled time and destroys the GameObject. Both exits start from whatever color
 * and scale Notify left behind.
 */
using UnityEngine;
using System.Collections;

public class NotifyPanelBehaviour : MonoBehaviour {

  public enum Type {
    Open,
    Win,
    Lose,
    Draw
  }

  private const float VANISH_TIME = 0.75f;

  public Texture2D[] textures;
  
  /// <summary>
  /// Half-intensity grey with zero alpha. The tweens move between this and Color.gray, which is the
  /// same grey fully opaque, so only alpha changes.
  /// </summary>
  private static readonly Color CLEAR_WHITE = new Color( 0.5f, 0.5f, 0.5f, 0 );
  public void Notify( Type type ) {

    // The enum value indexes textures directly, so textures needs one entry per Type in
    // declaration order: Open 0, Win 1, Lose 2, Draw 3.
    Texture2D paperdoll = textures[ (int)type ];
    renderer.material.mainTexture = paperdoll;
    transform.localScale = new Vector3( paperdoll.width, paperdoll.height, 1 );
    switch ( type ) {
      case Type.Open :
      case Type.Draw :
        renderer.material.color = CLEAR_WHITE;
        iTween.ColorTo( gameObject, iTween.Hash( "color", Color.gray, "easetype", iTween.EaseType.linear, "time", 1.5f ) );
        break;

      case Type.Win :
        renderer.material.color = CLEAR_WHITE;
        iTween.ColorTo( gameObject, iTween.Hash( "color", Color.gray, "easetype", iTween.EaseType.easeInQuart, "time", 0.2f ) );
        iTween.ScaleFrom( gameObject, iTween.Hash( "scale", transform.localScale * 3, "easetype", iTween.EaseType.easeInQuart, "time", 0.2f ) );
        break;

      case Type.Lose :
        renderer.material.color = Color.gray;
        iTween.MoveFrom( gameObject, iTween.Hash( "position", transform.position + Vector3.up * 512, "easetype", iTween.EaseType.easeOutBounce, "time", 1.5f ) );
        break;
    }
  }

  private IEnumerator WaitAndDestroy( float delay ) {
    // Counts real time rather than scaled time, matching the ignoretimescale tweens, so
    // destruction still happens on schedule when Time.timeScale is zero.
    float start = Time.realtimeSinceStartup;
    while ( Time.realtimeSinceStartup - start < delay ) {
      yield return null;
    }
    Destroy( gameObject );
  }

  public void Vanish() {
    iTween.ColorTo( gameObject, iTween.Hash( "color", CLEAR_WHITE, "easetype", iTween.EaseType.easeOutExpo, "time", VANISH_TIME, "ignoretimescale", true ) );
    iTween.ScaleTo( gameObject, iTween.Hash( "scale", transform.localScale * 10, "easetype", iTween.EaseType.easeOutExpo, "time", VANISH_TIME, "ignoretimescale", true ) );
    StartCoroutine( WaitAndDestroy( VANISH_TIME ) );
  }

  public void FadeOut() {
    iTween.ColorTo( gameObject, iTween.Hash( "color", CLEAR_WHITE, "easetype", iTween.EaseType.easeOutQuad, "time", 0.5f, "ignoretimescale", true ) );
    StartCoroutine( WaitAndDestroy( 0.5f ) );
  }
}
