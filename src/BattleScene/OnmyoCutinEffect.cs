/*
 * Plays a timed cut-in. Setup fills in the name and a single-line description, hides the panel and
 * tints the particles with the team colour. The Start coroutine then fades in and shows the panel
 * after 0.5 s. It brightens the white layer, fades both layers out and deactivates cutinRoot about
 * 5 s in.
 */
using System.Collections;
using UnityEngine;

public class OnmyoCutinEffect : MonoBehaviour {

  public GameObject cutinRoot;
  public GameObject fadeRoot;
  public GameObject whiteRoot;
  public GameObject panelRoot;
  public ParticleSystem[] teamColoredParticle;
  public SpriteText nameText;
  public SpriteText descriptionText;

  public void Setup( int teamID, OnmyoDama.Data data ) {
    nameText.Text = data.name;
    descriptionText.Text = data.FormattedDescription.Replace( "\n", string.Empty );
    panelRoot.SetActiveRecursively( false );
    Color color = BattleActor.GetTeamColor( teamID );
    foreach ( ParticleSystem particle in teamColoredParticle ) {
      particle.startColor = color;
    }
  }

  private IEnumerator Start() {

    iTween.ColorFrom( fadeRoot, iTween.Hash( "a", 0, "time", 0.5f ) );

    // WaitForSeconds runs on scaled time, unlike the real-time waits used by the other cut-ins
    // here.
    yield return new WaitForSeconds( 0.5f );

    panelRoot.SetActiveRecursively( true );

    yield return new WaitForSeconds( 2.25f );

    iTween.ColorTo( whiteRoot, iTween.Hash(
      "a", 0.5f,
      "time", 2f,
      "NamedColorValue", iTween.NamedValueColor._TintColor,
      "easeType", iTween.EaseType.easeInQuart
    ) );

    yield return new WaitForSeconds( 2.25f );

    iTween.ColorTo( fadeRoot, iTween.Hash( "a", 0, "time", 0.5f ) );
    iTween.ColorTo( whiteRoot, iTween.Hash( "a", 0, "time", 0.5f, "NamedColorValue", iTween.NamedValueColor._TintColor ) );

    cutinRoot.SetActiveRecursively( false );
  }
}
