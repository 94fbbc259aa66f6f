/*
 * An outpost is a fixed battle actor that keeps three-slot arrays of the enemy parties pressing on
 * it and the allied parties guarding it. It sums their weights into suppression and encouragement
 * levels and toggles its barrier effect from the allies. When a NetworkManager exists, attacks,
 * death and damage handed to a guarding party go through an RPC that only the owning peer sends to
 * all peers; otherwise they run directly. Awake wires the managers, the network view ID and the
 * status before Start sets the team colour and, on the proper side, adds auto-attack. On death two
 * coroutines sink the model and fire explosion particles.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class OutpostBehaviour : BattleActor
{
    public const float HEAL_RANGE = 3f;
    /// <summary>
    /// Equals HEAL_RANGE squared, 3 × 3.
    /// </summary>
    public const float HEAL_RANGE_SQR = 9f;
    
    public Transform kanameishi;
    public IronWallBehaviour ironwall;
    public GameObject protectEffect;
    public GameObject barrierEffect;
    public AudioClip SEDestroyed;
    public AudioClip SEBarriered;

    Material circleMaterial;

    OutpostChar outpostChar;
    Color teamColor;
    
    public void SuppressedBy(PartyBehaviour party)
    {
        if (!isAlive) return;
        
        // A party that already holds a slot is not added twice.
        if (System.Array.IndexOf(enemiesInRange, party) < 0) {
            // Takes the first of the three empty slots; the code relies on one being free.
            int replaceInd = System.Array.IndexOf(enemiesInRange, null);
            enemiesInRange[replaceInd] = party;
            // Upper parties count 3 toward suppressionLevel and others count 2.
            suppressed[replaceInd] = party.isUpper ? 3 : 2;
        }
    }
    
    public void ReleasedFrom(PartyBehaviour party)
    {
        if (!isAlive) return;
        
        int index = System.Array.IndexOf(enemiesInRange, party);
        if (index >= 0) {
            enemiesInRange[index] = null;
            suppressed[index] = 0;
        }
    }
    
    /// <summary>
    /// Paired by index with suppressed; a null entry marks a free slot.
    /// </summary>
    PartyBehaviour[] enemiesInRange = new PartyBehaviour[3];
    
    int[] suppressed = new int[3];
    
    /// <summary>
    /// The sum of the three slot weights: two upper parties and one other give 3 + 3 + 2 = 8, and
    /// an outpost with no enemies gives 0.
    /// </summary>
    public int suppressionLevel {
        get {
            int sum = 0;
            foreach (var x in suppressed) sum += x;
            return sum;
        }
    }
    
    public void DamageToParty(BattleActor attacker)
    {
        // When networked, only the owner of the network view sends, and RPCMode.All runs the
        // bridge on every peer, the sender included. The attacker travels as a GameManager actor
        // ID.
        if (netman) {
            if (networkView.isMine) {
                networkView.RPC("DamageToPartyBridge", RPCMode.All, gman.GetActorID(attacker));
            }
        } else {
            DamageToPartyImpl(attacker);
        }
    }
    
    [RPC]
    void DamageToPartyBridge(int attackerID)
    {
        DamageToPartyImpl(gman.GetActorFromID(attackerID));
    }
    
    /// <summary>
    /// Picks the guarding ally with the lowest currentHPRatio; dist holds that ratio, not a
    /// distance. Ratios 0.8 and 0.3 plus an empty slot choose the 0.3 party, which takes a forced
    /// hit of 0 from the attacker. With no allies only the sound plays.
    /// </summary>
    void DamageToPartyImpl(BattleActor attacker)
    {       
        int index = -1;
        float dist = float.MaxValue;
        for (int i = 0; i < alliesInRange.Length; i++) {
            if (alliesInRange[i] && alliesInRange[i].currentHPRatio < dist) {
                index = i;
                dist = alliesInRange[i].currentHPRatio;
            }
        }
        if (index >= 0) {
            alliesInRange[index].DoDamage(attacker, 0f, forceDamage: true);
        }
        if (isVisible) SoundManager.PlaySEIfExists(SEBarriered);
    }
    
    public void EncouragedBy(PartyBehaviour party)
    {
        if (!isAlive) return;
        // A party that already holds a slot only has its weight set again, with no new slot taken
        // and no barrier toggle.
        int index = System.Array.IndexOf(alliesInRange, party);
        if (index < 0) {
            index = System.Array.IndexOf(alliesInRange, null);
            alliesInRange[index] = party;
            // Upper allies weigh 2 and others 0, so only upper parties raise encouragedLevel.
            encouraged[index] = party.isUpper ? 2 : 0;
            barrierEffect.SetActiveRecursively(true);
        } else {
            encouraged[index] = party.isUpper ? 2 : 0;
        }
    }
    
    public void AbandonedFrom(PartyBehaviour party)
    {
        if (!isAlive) return;
        int index = System.Array.IndexOf(alliesInRange, party);
        if (index >= 0) {
            alliesInRange[index] = null;
            encouraged[index] = 0;
            // The barrier stays on while any other ally still holds a slot.
            barrierEffect.SetActiveRecursively(isProtectedByParty);
        }
    }
    
    PartyBehaviour[] alliesInRange = new PartyBehaviour[3];
    
    int[] encouraged = new int[3];
    
    public int encouragedLevel {
        get {
            int sum = 0;
            foreach (var x in encouraged) sum += x;
            return sum;
        }
    }
    
    /// <summary>
    /// True when any of the three ally slots is filled.
    /// </summary>
    public bool isProtectedByParty {
        get {
            foreach (PartyBehaviour p in alliesInRange) if (p != null) return true;
            return false;
        }
    }
    
    public override bool isVisible {
        get { return outpostChar.isVisible; }
    }

    public override Vector3 position1 {
        get { return transform.position; }
    }
    
    public override Vector3 position2 {
        get { return transform.position; }
    }
    
    public override bool isMoving {
        get { return false; }
    }

    public override bool isAttacking {
        get { return outpostChar.isAttacking; }
    }

    protected override void GameOver(GameManager.FinishState finishState)
    {
        base.GameOver(finishState);
        protectEffect.SetActiveRecursively(false);
    }
    
    void Awake()
    {
        // Both managers are looked up in the scene; netman stays null when the scene has none,
        // which selects the local branches in the methods below.
        gman = (GameManager)FindObjectOfType(typeof(GameManager));
        netman = (NetworkManager)FindObjectOfType(typeof(NetworkManager));
        // The view ID is fetched by object name, so peers must use the same outpost names for RPCs
        // to reach the same object.
        if (netman) networkView.viewID = netman.RetrieveViewID(name);

        outpostChar = GetComponent<OutpostChar>();
        outpostChar.actor = this;
        
        // Status is built from the OutpostChar's base values, and HP is then reset from it.
        status = new Status(outpostChar.baseStatus);
        ResetHP();
    }
    
    void Start()
    {
        // Passes the team ID to every component on this object and its children that has a
        // SetTeamID method.
        BroadcastMessage("SetTeamID", teamID);
        
        // color material
        teamColor = GetTeamColor(teamID);
        
        protectEffect.SetActiveRecursively(false);
        barrierEffect.SetActiveRecursively(false);
        
        circleMaterial = transform.FindChild("Light").renderer.material;
        circleMaterial.SetColor("_TintColor", teamColor);

        // No auto-attack is added when Network.isServer is true on team 1 or Network.isClient is
        // true on team 0. Offline both flags are false, so every outpost gets one.
        if ((Network.isServer && teamID == 1) || (Network.isClient && teamID == 0)) {
            return;
        }
        gameObject.AddComponent<CharStateAutoAttack>().Initialize(this);
    }
    
    void Update()
    {
        if (!isAlive) return;
        
        // The protect effect shows while exDefense is positive or any AbsorbDamage buff is
        // attached, and it is toggled only when that state changes.
        bool protectedNow = status.exDefense > 0f;
        foreach (BuffEffect buff in GetComponents<BuffEffect>()) {
            protectedNow |= buff.type == BuffEffect.Type.AbsorbDamage;
        }
        if (protectEffect.active != protectedNow) protectEffect.SetActiveRecursively(protectedNow);
        
        // The alpha pulses between 0.3 and 0.5 around 0.4, one cycle about every 1.57 units of
        // BattleTime (2π / 4).
        teamColor.a = 0.4f + Mathf.Sin(BattleTime.time * 4f) * 0.1f;
        circleMaterial.SetColor("_TintColor", teamColor);
    }
    
    public override void Attack(BattleActor target)
    {
        if (netman) {
            if (networkView.isMine) {
                networkView.RPC("AddAttackStateRP", RPCMode.All, gman.GetActorID(target));
            }
        } else {
            gameObject.AddComponent<CharStateAttack>().Initialize(target, true);
        }
    }
    
    [RPC]
    void AddAttackStateRP(int targetActorID)
    {
        gameObject.AddComponent<CharStateAttack>().Initialize(gman.GetActorFromID(targetActorID), true);
    }
    
    public override void Die()
    {
        if (netman) {
            if (networkView.isMine) {
                networkView.RPC("DieImpl", RPCMode.All);
            }
        } else {
            DieImpl();
        }
    }
    
    [RPC]
    void DieImpl()
    {
        ZeroHP();
        
        IronWallBehaviour ironwall = GetComponentInChildren<IronWallBehaviour>();
        if (ironwall) ironwall.Break();
        
        nearestEnemyInRange = null;
        protectEffect.SetActiveRecursively(false);
        circleMaterial.SetColor("_TintColor", Color.clear);

		// Outposts whose name contains "Homebase", and any death after game over, skip the power
		// changes and the cut-in. 1 - teamID names the other team when teams are 0 and 1.
		if (!isGameOver && !name.Contains("Homebase")) {
	        gman.DecreasePowerMax(teamID);
	        gman.AddSpecaPower(1 - teamID, 2f);
	
	        gman.OutpostDestroyedCutin(this);
		}
        
        animation.Stop();
        
        // Running coroutines are stopped before the two death coroutines start, so those two are
        // not stopped by this call.
        StopAllCoroutines();
        
        SetOverlayColor(Color.clear);
        
        foreach (var state in GetComponentsInChildren<StateBase>()) {
            state.ExitState();
        }
        foreach (var effect in GetComponentsInChildren<HitEffectBehaviour>()) {
            effect.enabled = false;
        }
        
        StartCoroutine(Depop());
        StartCoroutine(Explode());
        
        SoundManager.PlaySEIfExists(SEDestroyed);
    }
    
    IEnumerator Depop()
    {
        damageAlert.transform.parent.renderer.enabled = false;
        
        Vector3 basePos = transform.position;
        
        // Sinks the outpost 3 units over 5 seconds, and the loop jitters x and z by up to 0.1
        // every 0.03 seconds while the iTween component is present.
        iTween.MoveAdd(gameObject, iTween.Hash("y", -3, "easeType", "easeInQuart", "time", 5f));
        while (GetComponent<iTween>()) {
            transform.position = new Vector3(basePos.x + Random.Range(-0.1f, 0.1f), transform.position.y, basePos.z + Random.Range(-0.1f, 0.1f));
            yield return StartCoroutine(BattleTime.WaitForSeconds(0.03f));
        }
    }
    
    IEnumerator Explode()
    {
        ParticleEmitter smokeEmitter = transform.FindChild("Detailed Smoke").particleEmitter;
        smokeEmitter.emit = true;
        
        float startTime = Time.time;        
        // Only child emitters whose object name contains "Explosion" fire. Each round waits 0.4,
        // 0.8 or 1.2 seconds, because the int Random.Range(1, 4) returns 1 to 3, until 5 seconds
        // of Time.time pass.
        var emitters = GetComponentsInChildren<ParticleEmitter>().Where(e => e.gameObject.name.Contains("Explosion"));
        while (Time.time - startTime < 5f) {
            foreach (ParticleEmitter emitter in emitters) {
                emitter.Emit();
            }
            yield return StartCoroutine(BattleTime.WaitForSeconds(Random.Range(1, 4) * 0.4f));
        }
        smokeEmitter.emit = false;
    }
    
    public override void SetShadowBlob(GameObject shadowBlob)
    {
        // Spawns the blob 10 units above the outpost, parents it to the outpost and sets the
        // projector size to 2.
        GameObject shadow = (GameObject)Instantiate(shadowBlob, position1 + Vector3.up * 10, shadowBlob.transform.rotation);
        shadow.transform.parent = transform;
        shadow.GetComponent<Projector>().orthoGraphicSize = 2f;
    }
    
    public override void SetOverlayColor(Color color)
    {
        // Without a kanameishi transform no overlay is applied.
        if (!kanameishi) return;
    
        foreach (var r in kanameishi.GetComponentsInChildren<MeshRenderer>()) {
            r.material.SetColor("_Overlay", color);
        }
    }
}
