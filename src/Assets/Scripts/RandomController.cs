/*
 * Drives team 1's three parties at random. Each living, idle party waits 1 to 5 seconds, then may
 * swap leader and may cast its Speca if team 1's power covers the cost. It then follows the
 * same-numbered player party when team 0 leads in HP, or walks to a random point.
 */
using UnityEngine;

public class RandomController : GameControllerBase {
    private BattleConfig battleConfig;
    private float[] waitTimer = new float[3];
    
    // Use this for initialization
    void Start() {
        battleConfig = FindObjectOfType(typeof(BattleConfig)) as BattleConfig;
        for (int i = 0; i < 3; i++) {
            waitTimer[i] = Random.Range(1f, 2f);
        }
    }
    
    void Update() {
        // Points use x in ±offset.x plus sign.x and z in ±offset.y times sign.y: by default x
        // -18..-2 and z -14..14. Chapters below 2 narrow z to -4..4; under 30% HP gives x 16..20
        // and z -2..2; with 100 or less time left, x is -18..-10.
        Vector2 offset = new Vector2(8, 7);
        if (battleConfig != null && battleConfig.SelectedChapter < 2) {
            offset.y = 2;
        }
        Vector2 sign = new Vector2(-10, 2);
        if (gameManager.GetTeamHPRatio(1) < 0.3f) {
            offset.x = 2;
            offset.y = 2;
            sign.x = 18;
            sign.y = 1;
        } else if (gameManager.timeRemain <= 100) {
            offset.x = 4;
            sign.x = -14;
        }
        
        bool speca = false;
        for (int i = 0; i < 3; i++) {
            if (!parties[i].isAlive) {
                continue;
            }
            // Only parties without a MoveState tick their timer, so the wait counts from when a
            // move ends.
            if (parties[i].leader.GetComponent<BattleActor.MoveState>() == null) {
                if (waitTimer[i] <= 0) {
                    if (!parties[i].canTakeInput) {
                        continue;
                    }
                    // The speca flag limits casting to one party per frame.
                    if (!speca) {
                        if (Random.Range(0, 3) == 0) {
                            parties[i].SwitchLeaderChar();
                        }
                        SpecaBehaviour s = parties[i].speca;
                        if (s.cost <= gameManager.GetSpecaPower(1)) {
                            speca = true;
                            BattleActor[] targetList = SpecaBehaviour.FilterSpecaTargets(s, parties[i], gameManager.allActors, Vector3.left, 1);
                            gameManager.InvokeSpeca(parties[i], targetList, Vector3.left);
                        }
                    }
                    waitTimer[i] = Random.Range(1f, 5f);
                    PartyBehaviour party = GameObject.Find("Party " + (i + 1)).GetComponent<PartyBehaviour>();
                    if (party.isAlive && gameManager.GetTeamHP(0) > gameManager.GetTeamHP(1)) {
                        parties[i].Follow(party);
                    } else {
                        parties[i].MoveTo(new Vector3(
                            Random.Range(-offset.x, offset.x) + sign.x,
                            0,
                            Random.Range(-offset.y, offset.y) * sign.y
                        ));
                    }
                } else {
                    waitTimer[i] -= BattleTime.deltaTime;
                }
            }
        }
    }
}
