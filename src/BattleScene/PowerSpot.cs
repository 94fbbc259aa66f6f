/*
 * A capture point whose balance runs from -1, held by team index 1, to +1, held by team index 0.
 * Start caches every party of both teams and tags each one by its skill formulas. Each Update
 * counts living members inside the area and moves the balance toward the side with more. With no
 * clear holder, the balance decays toward zero. UpdateBalance opens the spot at ±1 to grant the
 * power boost and closes it when the balance returns to zero or changes sign. It also drives the
 * fire particles and the gauge cutoff.
 */
using System.Linq;
using UnityEngine;

public class PowerSpot : MonoBehaviour {

  private enum SkillType {
    None,
    Normal,
    Ex,
  }

  private const float AREA_RADIUS = 25;

  public Renderer gauge;
  public Renderer ring;
  public ParticleSystem[] fires;
  public LineRenderer[] lightnings;
  public AudioClip SEOpen;
  public AudioClip SEFire;

  private GameManager gman;
  private PartyBehaviour[][] team;
  private SkillType[][] skillType;
  public bool isOpen {
    get;
    private set;
  }
  public float balance {
    get;
    private set;
  }

  private void UpdateBalance( float value, float cost ) {
    if ( value == balance ) {
      return;
    }
    Color color = Color.gray;
    if ( value > 0 ) {
      color = BattleActor.GetTeamColor( 0 );
    } else if ( value < 0 ) {
      color = BattleActor.GetTeamColor( 1 );
    }

    if ( Mathf.Abs( value ) == 1 ) {
      // Reaching exactly ±1 opens the spot for that side. Spec power is added only on the change
      // from closed to open, as cost/100, so a cost of 30 adds 0.3.
      int teamID = ( value == 1 ) ? 0 : 1;
      if ( !isOpen ) {
        SoundManager.PlaySEIfExists( SEOpen );
        float consumeCost = cost / 100;
        if ( consumeCost != 0 ) {
          gman.AddSpecaPower( teamID, consumeCost );
        }
      }
      isOpen = true;
      gman.SetPowerBoost( teamID, true );
      foreach ( LineRenderer lightning in lightnings ) {
        lightning.SetColors( color, color );
        lightning.gameObject.SetActiveRecursively( true );
      }
    } else {
      if ( isOpen ) {
        // Closing happens only when the balance reaches or crosses zero from the owning side. A
        // drop from 1 to 0.9 keeps the spot open.
        if ( ( balance > 0 && value <= 0 ) || ( balance < 0 && value >= 0 ) ) {
          isOpen = false;
          gman.SetPowerBoost( ( balance > 0 ) ? 0 : 1, false );
          foreach ( LineRenderer lightning in lightnings ) {
            lightning.gameObject.SetActiveRecursively( false );
          }
        }
      }
    }
    balance = value;
    // The number of lit fires scales with |balance|. With 4 fires and balance 0.6, floor(2.4) = 2
    // fires play and the rest are stopped.
    int number = Mathf.FloorToInt( Mathf.Abs( value * fires.Length ) );
    for ( int i = 0; i < fires.Length; ++i ) {
      ParticleSystem particle = fires[ i ];
      if ( i < number ) {
        if ( !particle.isPlaying ) {
          // The fire sound plays only if the fire's parent renderer is on screen.
          if ( particle.transform.parent.renderer.isVisible ) {
            SoundManager.PlaySEIfExists( SEFire );
          }
          particle.startColor = color;
          particle.Play();
          particle.Emit( 3 );
        }
      } else {
        particle.Stop();
      }
    }
    gauge.material.color = color;
    // _Cutoff is 1 - |balance|, so the gauge fills as the balance grows. Start sets it to 1.
    gauge.material.SetFloat( "_Cutoff", 1 - Mathf.Abs( value ) );
  }

  private void Start() {
    gman = FindObjectOfType( typeof( GameManager ) ) as GameManager;
    team = new PartyBehaviour[ 2 ][];
    team[ 0 ] = ( from PartyBehaviour p in gman.team1.GetComponentsInChildren<PartyBehaviour>() select p ).ToArray();
    team[ 1 ] = ( from PartyBehaviour p in gman.team2.GetComponentsInChildren<PartyBehaviour>() select p ).ToArray();
    skillType = new SkillType[ team.Length ][];
    for ( int t = 0; t < team.Length; ++t ) {
      skillType[ t ] = new SkillType[ team[ t ].Length ];
      for ( int i = 0; i < team[ t ].Length; ++i ) {
        SkillFormula[] formulas = team[ t ][ i ].GetComponents<SkillFormula>();
        // A party with several formulas takes the type of the last one returned. A party with none
        // stays None.
        foreach ( SkillFormula formula in formulas ) {
          if ( formula.isEx ) {
            skillType[ t ][ i ] = SkillType.Ex;
          } else {
            skillType[ t ][ i ] = SkillType.Normal;
          }
        }
      }
    }

    gauge.material.SetFloat( "_Cutoff", 1 );
  }

  private void Update() {
    if ( !gman.enabled ) {
      return;
    }
    int[] count = new int[] { 0, 0 };

    float[] multiply = new float[] { 1, 1 };
    float[] cost = new float[] { 0, 0 };

    for ( int t = 0; t < team.Length; ++t ) {
      for ( int i = 0; i < team[ t ].Length; ++i ) {
        if ( team[ t ][ i ].isAlive ) {
          // The squared distance is compared with AREA_RADIUS as it stands, so the actual radius
          // is its square root, 5 units.
          if ( ( team[ t ][ i ].position1 - transform.position ).sqrMagnitude < AREA_RADIUS ) {
            switch ( skillType[ t ][ i ] ) {
              case SkillType.None:
                count[ t ]++;
                break;
              case SkillType.Normal:
                count[ t ]++;
                // Any member with a formula raises the team's rate to 1.5x. cost keeps the highest
                // status cost among Ex members present.
                multiply[ t ] = 1.5f;
                break;
              case SkillType.Ex:
                count[ t ]++;
                multiply[ t ] = 1.5f;
                if ( cost[ t ] < team[ t ][ i ].status.cost ) {
                  cost[ t ] = team[ t ][ i ].status.cost;
                }
                break;
            }
          }
        }
      }
    }

    if ( count[ 0 ] > count[ 1 ] ) {
      // Gain is 0.1 per second times multiply, so an uncontested team fills from 0 to 1 in 10 s,
      // or about 6.7 s at 1.5x. On a tie, including an empty area, the balance decays by 0.05 per
      // second toward zero unless the leading side has an Ex member present.
      UpdateBalance( Mathf.Min( 1, balance + BattleTime.deltaTime * 0.1f * multiply[ 0 ] ), cost[ 0 ] );
    } else if ( count[ 1 ] > count[ 0 ] ) {
      UpdateBalance( Mathf.Max( -1, balance - BattleTime.deltaTime * 0.1f * multiply[ 1 ] ), cost[ 1 ] );
    } else if ( balance > 0 && cost[ 0 ] <= 0 ) {
      UpdateBalance( Mathf.Max( 0, balance - BattleTime.deltaTime * 0.05f ), 0 );
    } else if ( balance < 0 && cost[ 1 ] <= 0 ) {
      UpdateBalance( Mathf.Min( 0, balance + BattleTime.deltaTime * 0.05f ), 0 );
    }

    if ( balance != 0 ) {
      Color color = Color.gray;
      if ( balance > 0 ) {
        color = BattleActor.GetTeamColor( 0 );
      } else if ( balance < 0 ) {
        color = BattleActor.GetTeamColor( 1 );
      }
      // While the lightning is active, the colour pulses by up to 0.1 in brightness. The ring then
      // gets the same colour at half intensity.
      if ( lightnings[ 0 ].gameObject.active ) {
        float flash = 0.05f + Mathf.Sin( BattleTime.time * 10 ) * 0.05f;
        color.r += flash;
        color.g += flash;
        color.b += flash;
      }
      gauge.material.color = color;
      color.r *= 0.5f;
      color.g *= 0.5f;
      color.b *= 0.5f;
      ring.material.SetColor( "_TintColor", color );
    } else {
      ring.material.SetColor( "_TintColor", Color.gray );
    }
  }
}
