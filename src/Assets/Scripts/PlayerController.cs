/*
 * Turns the local player's input into orders for one of three parties and keeps the field cursors
 * and HUD pieces in step with the selected party. Start caches the Speca area renderer and each
 * party's HP widget, and Update uses that array when the selection moves. Each Update first lets
 * the base class refresh cursorPos, then handles party and leader switching, which also rewrites
 * the Speca display and the power gauge cost. For a living party it then snaps the cursor to the
 * nearest selectable actor, folds buffs into permission flags, and issues move, lock, laser and
 * Speca commands.
 */
using System;
using System.Linq;
using UnityEngine;

public class PlayerController : PlayableController {
    /// <summary>
    /// Last non-zero flattened aiming direction, reused for the Speca area when the cursor sits
    /// exactly on the party.
    /// </summary>
    private Vector3 lastDirection = Vector3.forward;
    private const float SNAP_SIZE = 0.01f;

    public GameObject cursor;
    public GameObject marker;
    public GameObject range;
    public GameObject moveTarget;
    public GameObject lockTarget;
    
    private SpecaAreaRenderer areaRenderer;
    private PartyHP[] partyHP;
    
    /// <summary>
    /// Deactivates each cursor object, skipping any that is unassigned or already inactive.
    /// </summary>
    public void HideCursor() {
        if (cursor != null && cursor.active) {
            cursor.SetActiveRecursively(false);
        }
        
        if (marker != null && marker.active) {
            marker.SetActiveRecursively(false);
        }
        if (range != null && range.active) {
            range.SetActiveRecursively(false);
        }
        if (moveTarget != null && moveTarget.active) {
            moveTarget.SetActiveRecursively(false);
        }
        if (lockTarget != null && lockTarget.active) {
            lockTarget.SetActiveRecursively(false);
        }
    }

    void Start() {
        // The Speca area renderer lives on the main camera; Update feeds it caster, direction,
        // distance and area every frame.
        areaRenderer = gameManager.mainCamera.GetComponent<SpecaAreaRenderer>();
        
        // set custom color
        lockTarget.transform.GetChild(0).renderer.material.SetColor("_TintColor", Color.red);

        // get components of HP UI for each party
        partyHP = new PartyHP[3];
        // Each party's HP widget is found by the object name made of the party name plus " HP";
        // one that is not found leaves its slot null.
        for (int i = 0; i < 3; i++) {
            GameObject uiObject = GameObject.Find(parties[i].name + " HP");
            if (uiObject) {
                partyHP[i] = uiObject.GetComponent<PartyHP>();
            }
        }
        // Highlights the starting party's widget; Update moves this flag whenever the selection
        // changes.
        partyHP[currentIndex].isSelected = true;
    }
    
    /// <summary>
    /// Base colours for the range cursors: blue while the party auto-attacks, green while it holds
    /// fire.
    /// </summary>
    private static readonly Color AUTOATTACK = new Color(0.3f, 0.3f, 1.0f, 1.0f), CEASE_FIRE = new Color(0.2f, 0.5f, 0.2f, 1.00f);
    
    /// <summary>
    /// Only living, uncloaked parties and outposts with no Hiding buff can be snapped to; a single
    /// Hiding buff rejects the actor.
    /// </summary>
    private static bool isSelectableActor(BattleActor actor) {
        // Filter actors
        foreach (BuffEffect b in actor.GetComponents<BuffEffect>()) {
            if (b.type == BuffEffect.Type.Hiding) {
                return false;
            }
        }
        return (actor is PartyBehaviour || actor is OutpostBehaviour) && actor.isAlive && !actor.isCloaked;
    }
    
    override protected void Update() {
        base.Update();
        
        // Update camera position.
        if (!gameManager.mainCamera.isBirdViewMode) {
            // In bird view the camera is left alone; otherwise it tracks the selected party plus
            // the shared offset.
            gameManager.mainCamera.SetTarget(currentParty.position1 + GameManager.CAMERA_TARGET_OFFSET);
        }
        
        // cursorPos <-- in the base class
        cursor.transform.position = cursorPos;
        // Taken before any switch below, so a switch ends the charge on the outgoing party's
        // laser.
        SkillLaser laser = currentParty.GetComponent<SkillLaser>();
        
        // change player actor, cancel charge if necessary
        int nextIndex = currentIndex;
        // Tries the slots after the current one in order and stops at the first active party; if
        // no other party is active, the last try wraps back to currentIndex, so nothing changes.
        // Example: current 2 with party 0 inactive tries 0, then 1.
        if (Input.GetButtonDown("Switch Group")) {
            for (int i = 0; i < 3; i++) {
                nextIndex = (currentIndex + 1 + i) % 3;
                if (parties[nextIndex].gameObject.active) {
                    break;
                }
            }
            
            
        }
        // Direct selection keys override the cycle; if several are pressed in one frame, the
        // highest-numbered active one wins.
        if (Input.GetButtonDown("Select Group 1") && parties[0].gameObject.active) {
            nextIndex = 0;
        }
        if (Input.GetButtonDown("Select Group 2") && parties[1].gameObject.active) {
            nextIndex = 1;
        }
        if (Input.GetButtonDown("Select Group 3") && parties[2].gameObject.active) {
            nextIndex = 2;
        }
        // On a change, any laser charge is ended and the HP highlight moves; the Speca names and
        // gauge cost are then rebuilt from the newly selected party.
        if (currentIndex != nextIndex) {
            if (laser && laser.isCharging) {
                laser.EndCharge();
            }
            
            // change UI
            partyHP[currentIndex].isSelected = false;
            partyHP[nextIndex].isSelected = true;
            {
                currentIndex = nextIndex;
                
                // change Speca area
                SpecaDisplay display = FindObjectOfType(typeof(SpecaDisplay)) as SpecaDisplay;
                // A missing leader or fellow Speca shows as an empty name, so SetText always gets
                // two strings.
                string s1 = string.Empty, s2 = string.Empty;
                if (currentParty.leaderStatus.speca != null) {
                    s1 = currentParty.leaderStatus.speca.GetComponent<SpecaBehaviour>().specaName;
                }
                if (currentParty.fellowStatus.speca != null) {
                    s2 = currentParty.fellowStatus.speca.GetComponent<SpecaBehaviour>().specaName;
                }
                display.SetText(s1, s2);
                
                // change power gauge cost
                PowerGauge gauge = FindObjectOfType(typeof(PowerGauge)) as PowerGauge;
                // The cost is only updated when the party has a Speca; otherwise the previous cost
                // cursor stays.
                if (currentParty.speca != null) {
                    gauge.SetCost(currentParty.speca.cost);
                }
                
                // show/hide cursors
                if (currentParty.isAlive) {
                    cursor.SetActiveRecursively(true);
                
                    // marker
                    var state = currentParty.leader.GetComponent<CharStateMoveTo>();
                    if (state != null) {
                        marker.SetActiveRecursively(true);
                        marker.transform.position = state.destination;
                    } else {
                        marker.SetActiveRecursively(false);
                    }

                    // range
                    range.SetActiveRecursively(true);
                    range.BroadcastMessage("ResetCursorAnim");
                }
            }
        }
        
        // switch leader char
        if (Input.GetButtonDown("Switch Leader")) {
            // SwitchLeaderChar reports whether the swap happened; only then are the display slots
            // swapped and the cost reread from the party's current Speca.
            if (currentParty.SwitchLeaderChar()) {
                // update speca display
                SpecaDisplay display = FindObjectOfType(typeof(SpecaDisplay)) as SpecaDisplay;
                display.Swap();
            
                // change power gauge cost
                PowerGauge gauge = FindObjectOfType(typeof(PowerGauge)) as PowerGauge;
                if (currentParty.speca != null) {
                    gauge.SetCost(currentParty.speca.cost);
                }
            }
        }

        // switch autoattack
        if (Input.GetButtonDown("Switch Auto Attack")) {
            currentParty.SwitchAutoAttack();
        }
        
        // Onmyo Dama
        if (Input.GetButtonDown("Onmyo Dama")) {
            gameManager.InvokeOnmyoDama(currentParty.teamID);
        }
        
        // disable everything if the actor is dead
        if (!currentParty.isAlive) {
            // Returning here skips all later input, so a dead party cannot move, lock, charge or
            // cast; a null areaType hides the Speca area.
            cursor.SetActiveRecursively(false);
            marker.SetActiveRecursively(false);
            range.SetActiveRecursively(false);
            moveTarget.SetActiveRecursively(false);
            lockTarget.SetActiveRecursively(false);
            areaRenderer.areaType = null;
            return;
        }

        // control currentParty actor
        
        // pick target to move
        BattleActor nearestActor = null;
        // The threshold is compared with squared distances and grows with camera distance: at
        // distance 30 it is 1.1 + 0.3 = 1.4, a radius of about 1.18 units around the cursor.
        float snapSizeSqr = 1.1f + (gameManager.mainCamera.distance * SNAP_SIZE);
        // Pairs each actor with its squared distance to the cursor and drops the current party,
        // unselectable actors and anything past the threshold. The rest are sorted nearest first,
        // and the loop keeps only the first; with no match nearestActor stays null.
        foreach (var act in gameManager.allActors
                 .Select(a => new { a, d = (a ? a.position1 - cursorPos : Vector3.zero).sqrMagnitude })
                 .Where(a => a.a != currentParty && isSelectableActor(a.a) && a.d <= snapSizeSqr)
                 .OrderBy(a => a.d)
                 .Select(a => a.a)) {
            nearestActor = act;
            break;
        }
        
        // actor's move state
        bool canMove = !currentParty.isFreezing, canInput = true, canUseSpellCard = true, isHiding = false;
        foreach (var buff in currentParty.GetComponents<BuffEffect>()) {
            switch (buff.type) {
               case BuffEffect.Type.DontMove: canMove = false; break;
               case BuffEffect.Type.Panic: case BuffEffect.Type.Taunted: canInput = false; break;
               case BuffEffect.Type.DontUseSpellcard: canUseSpellCard = false; break;
               case BuffEffect.Type.Hiding: isHiding = true; break;
               // NightBird drops a snapped party but still allows snapping to an outpost.
               case BuffEffect.Type.NightBird: if (nearestActor is PartyBehaviour) { nearestActor = null; } break;
            }
        }
        
        // Update move cursor.
        if (nearestActor != null) {
            foreach (var buff in nearestActor.GetComponents<BuffEffect>()) {
                switch (buff.type) {
                    case BuffEffect.Type.Hiding: nearestActor = null; break;
                }
            }
        }
        // The move target shows the snapped actor, else the party the leader is already following;
        // otherwise it is hidden and parked on the cursor.
        if (nearestActor != null) {
            moveTarget.SetActiveRecursively(true);
            moveTarget.transform.position = nearestActor.position1;
        } else {
            CharStateFollow state = currentParty.leader.GetComponent<CharStateFollow>();
            if (state != null) {
                moveTarget.SetActiveRecursively(true);
                moveTarget.transform.position = state.target.position1;
            } else {
                moveTarget.SetActiveRecursively(false);
                moveTarget.transform.position = cursorPos;
            }
        }
        
        // Update target.
        if (Input.GetButtonDown("Lock Target")) {
            // Only an enemy party can be locked; pressing the key over anything else, including an
            // outpost, an ally or empty ground, clears the lock.
            if (nearestActor != null && nearestActor is PartyBehaviour && nearestActor.teamID != currentParty.teamID) {
                currentParty.LockTarget(nearestActor);
            } else {
                currentParty.LockTarget(null);
            }
        }
        if (currentParty.isTargetLock) {
            lockTarget.SetActiveRecursively(true);
            lockTarget.transform.position = currentParty.lockTarget.position1;
        } else {
            lockTarget.SetActiveRecursively(false);
        }
        
        // move, stop current party
        if (canMove && canInput && !isHiding) {
            if (Input.GetButtonDown("Move")) {
                // Moving onto a snapped actor follows it and hides the destination marker;
                // otherwise the party walks to the cursor point, and the marker is placed there
                // with its animation restarted.
                if (nearestActor != null) {
                    currentParty.Follow(nearestActor);
                    marker.SetActiveRecursively(false);
                } else {
                    currentParty.MoveTo(cursorPos);
                    marker.SetActiveRecursively(true);
                    marker.transform.position = cursorPos;
                    marker.BroadcastMessage("ResetCursorAnim");
                }
            }
            
            if (Input.GetButtonDown("Stop")) {
                currentParty.Stop();
                marker.SetActiveRecursively(false);
            }
            
            // evo 3.5e - Cast "Blazing Star" if "Dash" was casted just now
            if (Input.GetButtonDown("Action Skill")) {
                var dashSkill = currentParty.GetComponent<SkillDash>();
                var scatteringSkill = currentParty.GetComponent<SkillScatteringBullet>();
                // Short-circuiting means FireActionSkill is not called without a SkillDash, and a
                // dash still fires when SkillScatteringBullet is absent.
                if (dashSkill && dashSkill.FireActionSkill() && scatteringSkill) {
                    scatteringSkill.BlazingStar();
                }
            }
        }
        
        // charge/shoot laser
        if (!isHiding && laser && laser.ChargeLaser(Input.GetButton("Action Skill"))
            && cursorPos != currentParty.position1) {
            laser.SetLaserSightDirection(cursorPos - currentParty.position1);
        }
        
        // Update Speca area and targets.
        areaRenderer.caster = currentParty;
        if (canUseSpellCard && !isHiding && currentParty.speca != null) {
            // Directional areas aim at the cursor; other areas face a fixed side, right for team 0
            // and left otherwise. Example: cursor offset (3, 5, 4) flattens to (3, 0, 4), giving
            // distance 5 and direction (0.6, 0, 0.8); a zero offset reuses lastDirection with
            // distance 0.
            Vector3 direction = (currentParty.speca.area.directional)
                ? cursorPos - currentParty.position1
                : (currentParty.teamID == 0)? Vector3.right : Vector3.left;
            direction.y = 0f;
            var distance = direction.magnitude;
            if (distance != 0f) {
                direction /= distance;
                lastDirection = direction;
            } else {
                direction = lastDirection;
            }
            areaRenderer.direction = direction;
            areaRenderer.distance = distance;
            areaRenderer.areaType = currentParty.speca.area;
            areaRenderer.filterType = currentParty.speca.filter;

            // update target markers
            foreach (var actor in gameManager.allActors) {
                if (actor is PartyBehaviour || actor is OutpostBehaviour) {
                    var state = actor.GetComponent<SpecaTargetState>();
                    if (state != null) {
                        state.caster = null;
                    }
                }
            }
            var targets = SpecaBehaviour.FilterSpecaTargets(currentParty.speca, currentParty, gameManager.allActors, direction, distance);
            foreach (var actor in targets) {
                if (actor is PartyBehaviour || actor is OutpostBehaviour) {
                    var state = actor.GetComponent<SpecaTargetState>();
                    if (state == null) {
                        state = actor.gameObject.AddComponent<SpecaTargetState>();
                    }
                    state.caster = this.currentParty;
                }
            }
            
            // cast Speca
            if (Input.GetButtonDown("Spell Card") && (laser == null || !laser.isCharging)) {
                // A frozen or not-ready party shakes the Speca display instead of casting.
                if (currentParty.isFreezing || !currentParty.specaIsReady) {
                    SpecaDisplay display = FindObjectOfType(typeof(SpecaDisplay)) as SpecaDisplay;
                    display.Shake();
                } else {
                    gameManager.InvokeSpeca(currentParty, targets, direction);
                }
            }
        } else {
            // With no Speca, a DontUseSpellcard buff, or hiding, the area stays hidden.
            areaRenderer.areaType = null;
        }
        
        // show/hide cursors and adjust their properties
        cursor.SetActiveRecursively(true);
        if (marker.active) {
            // The destination marker hides once the party is within 0.1 units of it, since the
            // squared distance is compared with 0.01.
            if ((marker.transform.position - currentParty.position1).sqrMagnitude < SNAP_SIZE) {
                marker.SetActiveRecursively(false);
            }
        }
        
        // The range ring is scaled on x and z by coverRange and kept at height 1; coverRange 4
        // gives (4, 1, 4).
        Vector3 scale = Vector3.one * currentParty.status.coverRange;
        scale.y = 1;
        range.transform.localScale = scale;
        range.transform.position = currentParty.position1;
        range.SetActiveRecursively(true);
        
        foreach (var c in range.GetComponentsInChildren<CursorBehaviour>()) {
            c.baseColor = currentParty.isAutoAttack ? AUTOATTACK : CEASE_FIRE;
        }
    }
}
