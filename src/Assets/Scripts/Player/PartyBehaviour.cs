/*
 * Drives one two-character party (a leader and a fellow) as a single battle actor: it builds both
 * character models and their effect emitters, turns their combined base stats into skills, and
 * relays movement, attack, dash, death and respawn orders. Each public order runs locally or goes
 * out as an RPC to the matching private Impl method, so every peer applies the same change. Update
 * handles healing and encouragement near allied outposts, buff-driven visibility, blinking and
 * status effects. Dying starts a coroutine that moves the party home and calls Repop once
 * repopInterval has passed.
 */
using UnityEngine;
using System.Linq;
using System.Collections;

public class PartyBehaviour : BattleActor
{
    /// <summary>
    /// Seconds after death before the party is moved home and shown with the skull mark; if
    /// repopInterval is shorter, ReturnBaseCoroutine skips this wait.
    /// </summary>
    private const float RETURNBASE_DELAY = 2.0f;
    
    /// <summary>
    /// Index of this party within its team, used with teamID to read the BattleConfig team table
    /// and to set the damage marker offset in Update.
    /// </summary>
    public int partyID;
    
    // Character renderers
    private Renderer[] charRenderers;
    
    // Models
    internal static readonly Vector3 MODEL_OFFSET = new Vector3(0f, 0.5f, 0f);
    
    // Start rotation
    public Vector3 startRotation;
    
    // Particle emitters for effects
    public GameObject healEffect;
    public GameObject upperEffect;
    public GameObject downerEffect;
    public GameObject dashEffect;
    /// <summary>
    /// Per-character copies of the effect prefabs; each pair is switched together by the status
    /// properties below.
    /// </summary>
    private GameObject leaderHeal;
    private GameObject fellowHeal;
    private GameObject leaderUpper;
    private GameObject fellowUpper;
    private GameObject leaderDowner;
    private GameObject fellowDowner;
    private GameObject leaderDash;
    private GameObject fellowDash;
    // Particle systems for dash effects
    private ParticleSystem leaderDashParticle;
    private ParticleSystem fellowDashParticle;
    // Trail renderers for dash active effects
    private TrailRenderer leaderDashTrail;
    private TrailRenderer fellowDashTrail;
    
    // Outpost component where the party returns
    public OutpostBehaviour home;
    /// <summary>
    /// Start offsets from the home outpost, rotated by startRotation: the leader stands 2 units
    /// ahead and the fellow 1 unit ahead, so the fellow starts 1 unit behind the leader.
    /// </summary>
    private static readonly Vector3 LEADER_START_OFFSET = Vector3.forward * 2f;
    private static readonly Vector3 FELLOW_START_OFFSET = Vector3.forward * 1f;
    
    // Number of seconds between death and repop
    private float repopInterval = 99f;
    /// <summary>
    /// Seconds since death, written by ReturnBaseCoroutine and read by timeToRepop.
    /// </summary>
    private float repopTimer;

    // Visual effects
    [HideInInspector]
    public GameObject skullMark;
    [HideInInspector]
    public ParticleSystem repopFx;
    
    // Individual state
    public CharDB.ID leaderID = new CharDB.ID();
    public CharDB.ID fellowID = new CharDB.ID();
    private PlayerChar leaderChar;
    private PlayerChar fellowChar;
    private CharStateAutoAttack leaderAttackState;
    private CharStateAutoAttack fellowAttackState;
    /// <summary>
    /// BattleTime at which blink next flips; Update flips blink every 0.02 seconds while the party
    /// is alive.
    /// </summary>
    private float blinkTimer;
    private bool blink;
    
    public override bool isVisible
    {
        get
        {
            // The party counts as visible if either character is.
            return leaderChar.isVisible || fellowChar.isVisible;
        }
    }
    
    /// <summary>
    /// GameObjects holding each character's first SkinnedMeshRenderer; activating or deactivating
    /// them shows or hides a model without touching its container or states. SwitchLeaderCharImpl
    /// swaps them along with the characters.
    /// </summary>
    internal GameObject leaderRendererRoot { get; private set; }
    internal GameObject fellowRendererRoot { get; private set; }

    /// <summary>
    /// Show(true) reactivates both containers and then turns the upper and downer effects off and
    /// re-hides any model a vanish buff still applies to, since reactivating the whole tree would
    /// show them again. Show(false) clears dash particles and deactivates both containers.
    /// </summary>
    public void Show(bool visible)
    {
        if (visible)
        {
            foreach (HitEffectBehaviour hitbehaviour in GetComponentsInChildren<HitEffectBehaviour>())
            { hitbehaviour.enabled = true; }
            leader.SetActiveRecursively(true);
            leaderUpper.SetActiveRecursively(false);
            leaderDowner.SetActiveRecursively(false);
            fellow.SetActiveRecursively(true);
            fellowUpper.SetActiveRecursively(false);
            fellowDowner.SetActiveRecursively(false);
            // The skull mark is shown only while the party is dead.
            skullMark.SetActiveRecursively(isDead);
            foreach (BuffEffect buff in GetComponents<BuffEffect>())
            {
                if (buff.isLeaderVanished) leaderRendererRoot.SetActiveRecursively(false);
                if (buff.isFellowVanished) fellowRendererRoot.SetActiveRecursively(false);
            }
        }
        else
        {
            leaderDashParticle.Clear();
            fellowDashParticle.Clear();
            foreach (HitEffectBehaviour hitbehaviour in GetComponentsInChildren<HitEffectBehaviour>())
            { hitbehaviour.enabled = false; }
            leader.SetActiveRecursively(false);
            fellow.SetActiveRecursively(false);
        }
    }
    
    /// <summary>
    /// Leader position, or Vector3.zero if the leader container does not exist, for example when
    /// Awake deactivated an empty party slot.
    /// </summary>
    public override Vector3 position1
    {
        get
        {
            return leader != null ? leader.transform.position : Vector3.zero;
        }
    }
    
    public override Vector3 position2
    {
        get
        {
            return fellow != null ? fellow.transform.position : Vector3.zero;
        }
    }
    
    public OutpostBehaviour[] allyOutposts { get; private set; }
    /// <summary>
    /// If the assigned home outpost has been destroyed and a GameManager exists, home is replaced
    /// by the team's homebase, so later reads and respawns go there.
    /// </summary>
    public OutpostBehaviour currentHome
    {
        get
        {
            if (home.isDead && gman)
                home = gman.GetHomebase(teamID);
            return home;
        }
    }
    
    public Vector3 homePosition
    {
        get
        {
            // For example with startRotation (0, 90, 0) this is the home position plus 2 units
            // along world +X.
            return currentHome.position1 + Quaternion.Euler(startRotation) * LEADER_START_OFFSET;
        }
    }
    
    public GameObject leader { get; private set; }
    public GameObject fellow { get; private set; }

    /// <summary>
    /// While cloaked, both models are shown again except those still hidden by a vanish buff,
    /// before the base class reveals the actor.
    /// </summary>
    public override void Reveal()
    {
        if (isCloaked)
        {
            bool isLeaderVanished = false, isFellowVanished = false;
            foreach (BuffEffect buff in GetComponents<BuffEffect>())
            {
                if (buff.isLeaderVanished) isLeaderVanished = true;
                if (buff.isFellowVanished) isFellowVanished = true;
            }
            leaderRendererRoot.SetActiveRecursively(!isLeaderVanished);
            fellowRendererRoot.SetActiveRecursively(!isFellowVanished);
        }
        base.Reveal();
    }
    
    /// <summary>
    /// Starts true in Awake and is flipped on every peer by SwitchAutoAttackImpl.
    /// </summary>
    public bool isAutoAttack { get; private set; }
    
    /// <summary>
    /// Only the leader is checked; the fellow's state does not affect idleness, movement or attack
    /// checks.
    /// </summary>
    public bool isIdle
    {
        get
        {
            return !leaderChar.isMoving && !leaderChar.isAttacking;
        }
    }
    
    public override bool isMoving
    {
        get
        {
            return leaderChar.isMoving;
        }
    }
    
    public override bool isAttacking
    {
        get
        {
            return leaderChar.isAttacking;
        }
    }
    
    /// <summary>
    /// The special-attack prefab comes from whoever is currently leader, so it changes when the
    /// characters are switched.
    /// </summary>
    public GameObject specaPrefab
    {
        get
        {
            return leaderChar.baseStatus.speca;
        }
    }
    
    public SpecaBehaviour speca { get; private set; }
    
    /// <summary>
    /// Index 0 means the leader; any other index means the fellow.
    /// </summary>
    public float GetSpecaTimeRatio(int id)
    {
        return id == 0 ? leaderChar.specaTimerRatio : fellowChar.specaTimerRatio;
    }
    
    public void ResetSpecaTimer(int id, float duration)
    {
        if (id == 0) leaderChar.ResetSpecaTimer(duration);
        else fellowChar.ResetSpecaTimer(duration);
    }
    
    public void CancelSpecaTimer(int id)
    {
        if (id == 0) leaderChar.CancelSpecaTimer();
        else fellowChar.CancelSpecaTimer();
    }
    
    public CharStatus leaderStatus
    {
        get
        {
            return leaderChar.baseStatus;
        }
    }

    public CharStatus fellowStatus
    {
        get
        {
            return fellowChar.baseStatus;
        }
    }

    public int timeToRepop
    {
        get
        {
            // Rounded up and never negative, e.g. interval 10 and timer 3.2 give ceil(6.8) = 7.
            return Mathf.CeilToInt(Mathf.Max(0f, repopInterval - repopTimer));
        }
    }
    public void AddRepopTime(float amount)
    {
        // Kept within 0 to 99, e.g. 95 + 10 gives 99. DieImpl resets it from status, so the change
        // lasts only until the next death.
        repopInterval = Mathf.Clamp(repopInterval + amount, 0f, 99f);
    }
    
    /// <summary>
    /// The getter reads the leader emitter's emit flag. The setter fires a burst of 5 particles per
    /// character only when healing starts while the leader is visible, then emits continuously only
    /// for characters that are visible and not in skima.
    /// </summary>
    public bool isHealing
    {
        get
        {
            return leaderHeal.particleEmitter.emit;
        }
        set
        {
            if (value && !isHealing && leaderChar.isVisible)
            {
                leaderHeal.particleEmitter.ClearParticles();
                leaderHeal.particleEmitter.Emit(5);
                fellowHeal.particleEmitter.ClearParticles();
                fellowHeal.particleEmitter.Emit(5);
            }
            leaderHeal.particleEmitter.emit = value && leaderChar.isVisible && !isInSkima;
            fellowHeal.particleEmitter.emit = value && fellowChar.isVisible && !isInSkima;
        }
    }
    
    /// <summary>
    /// Active state of the leader's buff effect object; the setter changes each character's object
    /// only when its state differs, so Update can assign it every frame.
    /// </summary>
    public bool isUpper
    {
        get
        {
            return leaderUpper.active;
        }
        private set
        {
            bool isActive = value && leaderChar.isVisible && !isInSkima;
            if (leaderUpper.active != isActive)
                leaderUpper.SetActiveRecursively(isActive);
            isActive = value && fellowChar.isVisible && !isInSkima;
            if (fellowUpper.active != isActive)
                fellowUpper.SetActiveRecursively(isActive);
        }
    }
    
    public bool isDowner
    {
        get
        {
            return leaderDowner.active;
        }
        private set
        {
            // When the downer effect turns on, old particles are cleared first so a previous burst
            // does not reappear.
            if (value && !isDowner)
            {
              leaderDowner.GetComponent<ParticleSystem>().Clear(); 
              fellowDowner.GetComponent<ParticleSystem>().Clear(); }
            bool isActive = value && leaderChar.isVisible && !isInSkima;
            if (leaderDowner.active != isActive)
                leaderDowner.SetActiveRecursively(isActive);
            isActive = value && fellowChar.isVisible && !isInSkima;
            if (fellowDowner.active != isActive)
                fellowDowner.SetActiveRecursively(isActive);
        }
    }
    
    private bool dashstate = false;
    /// <summary>
    /// Setting true plays the dash sound if the party is visible, restarts both dash particle
    /// systems and gives the trails a 0.5 second length. Setting false stops the particles and sets
    /// the trail time to 0 so no trail is drawn.
    /// </summary>
    public override bool isDashing
    {
        get
        {
            return dashstate;
        }
        protected set
        {
            dashstate = value;
            if (value)
            {
                if (isVisible) gman.soundManager.PlaySE(dashEffect.audio.clip);
                leaderDashParticle.Clear();
                leaderDashParticle.Play();
                leaderDashTrail.time = 0.5f;
                fellowDashParticle.Clear();
                fellowDashParticle.Play();
                fellowDashTrail.time = 0.5f;
            }
            else
            {
                leaderDashParticle.Stop();
                leaderDashTrail.time = 0f;
                fellowDashParticle.Stop();
                fellowDashTrail.time = 0f;
            }
        }
    }
    
    /// <summary>
    /// True while the leader is within 3 units of a live allied outpost; set each frame in Update
    /// and cleared on death.
    /// </summary>
    public bool isInBase { get; private set; }
    
    public bool specaIsReady
    {
        get
        {
            // With a GameManager, the speca is ready when the leader has a speca prefab, the team
            // has at least its cost in speca power, and the leader's timer ratio has reached 1.
            // Without one, a SpecaTester in the scene decides, and otherwise it is never ready.
            if (gman)
                return specaPrefab && gman.GetSpecaPower(teamID) - specaPrefab.GetComponent<SpecaBehaviour>().cost >= 0f && leaderChar.specaTimerRatio >= 1f;
            SpecaTester tester = FindObjectOfType(typeof(SpecaTester)) as SpecaTester;
            if (tester)
                return tester.available;
            return false;
        }
    }
    
    /// <summary>
    /// Stops running coroutines, such as a dash or the return-home wait, and switches every overlay
    /// and status effect off when the match ends.
    /// </summary>
    protected override void GameOver(GameManager.FinishState finishState)
    {
        base.GameOver(finishState);
        StopAllCoroutines();
        SetOverlayColor(Color.clear);
        isHealing = false;
        isUpper = false;
        isDowner = false;
        isDashing = false;
        leaderDashParticle.Clear();
        fellowDashParticle.Clear();
    }

    /// <summary>
    /// Creates an empty container named after the role, parented to the party, and places the
    /// database-built model under it. The PlayerChar gets its skinned mesh as visibility target and
    /// this party as its actor. The container stays the leader or fellow object while the model
    /// inside may later be swapped.
    /// </summary>
    private GameObject CharObjectFactory(out PlayerChar playerChar, string name, CharDB.ID charID)
    {
        GameObject charObject = new GameObject();
        charObject.name = name;
        charObject.transform.parent = transform;
        
        // Instantiate player char
        GameObject instance = (FindObjectOfType(typeof(CharDBHolder)) as CharDBHolder).database.InstantiateChar(charID);
        // Set before parenting, so this is a world position, and Unity keeps the world position
        // when the parent is assigned.
        instance.transform.position = MODEL_OFFSET;
        instance.transform.parent = charObject.transform;
        playerChar = instance.GetComponent<PlayerChar>();
        
        playerChar.SetVisibilityCheckTarget(instance.GetComponentInChildren<SkinnedMeshRenderer>());
        playerChar.actor = this;
        
        return charObject;
    }

    /// <summary>
    /// Clones one effect prefab for each character and puts each copy at the given local offset
    /// under that character's container; leader and fellow must already exist.
    /// </summary>
    private void InstantiateParticleEmitter(out GameObject leaderEmitter, out GameObject fellowEmitter, GameObject prefab, Vector3 offset)
    {
        leaderEmitter = Instantiate(prefab) as GameObject;
        leaderEmitter.transform.parent = leader.transform;
        leaderEmitter.transform.localPosition = offset;
        fellowEmitter = Instantiate(prefab) as GameObject;
        fellowEmitter.transform.parent = fellow.transform;
        fellowEmitter.transform.localPosition = offset;
    }

    private void Awake()
    {
        // GameManager, NetworkManager and BattleConfig are all optional, so the party also works
        // in scenes without them.
        gman = FindObjectOfType(typeof(GameManager)) as GameManager;
        if (gman)
        {
            // Keeps every allied outpost known at this point; Update uses the array for healing
            // and encouragement checks.
            allyOutposts = gman.allActors.Where((o) => o is OutpostBehaviour && o.teamID == teamID).Cast<OutpostBehaviour>().ToArray();
        }
        
        netman = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
        if (netman)
        {
            // The network view ID is looked up by this object's name, so each party name must
            // match what the network manager expects.
            networkView.viewID = netman.RetrieveViewID(name);
        }

        BattleConfig battleConfig = FindObjectOfType(typeof(BattleConfig)) as BattleConfig;
        if (battleConfig != null)
        {
            CharStatus[][][] teams = battleConfig.GetTeams();
            // An empty leader slot means this party is unused: the whole object is deactivated and
            // the rest of setup is skipped. Members that use the characters must not be called on
            // such a party.
            if (teams[teamID][partyID][0] == null)
            {
                gameObject.SetActiveRecursively(false);
                return;
            }
            
            leader = CharObjectFactory(out leaderChar, "Leader", teams[teamID][partyID][0].charID);
            fellow = CharObjectFactory(out fellowChar, "Fellow", teams[teamID][partyID][1].charID);
        }
        else
        {
            leader = CharObjectFactory(out leaderChar, "Leader", leaderID);
            fellow = CharObjectFactory(out fellowChar, "Fellow", fellowID);
        }

        // Instantiate particle emitters
        InstantiateParticleEmitter(out leaderHeal, out fellowHeal, healEffect, Vector3.up * 0.5f);
        InstantiateParticleEmitter(out leaderUpper, out fellowUpper, upperEffect, Vector3.up * 0.2f);
        InstantiateParticleEmitter(out leaderDowner, out fellowDowner, downerEffect, Vector3.up * 0.6f);
        InstantiateParticleEmitter(out leaderDash, out fellowDash, dashEffect, Vector3.zero);
        
        charRenderers = leaderChar.GetComponentsInChildren<SkinnedMeshRenderer>().Cast<Renderer>()
                               .Concat(leaderChar.GetComponentsInChildren<MeshRenderer>().Cast<Renderer>())
                               .Concat(fellowChar.GetComponentsInChildren<SkinnedMeshRenderer>().Cast<Renderer>())
                               .Concat(fellowChar.GetComponentsInChildren<MeshRenderer>().Cast<Renderer>())
                               .ToArray();
        
        // Only the first skinned mesh of each model is toggled when hiding it.
        leaderRendererRoot = leaderChar.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
        fellowRendererRoot = fellowChar.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
        
        leaderDashParticle = leaderDash.GetComponentInChildren<ParticleSystem>();
        fellowDashParticle = fellowDash.GetComponentInChildren<ParticleSystem>();
        leaderDashTrail = leaderDash.GetComponentInChildren<TrailRenderer>();
        fellowDashTrail = fellowDash.GetComponentInChildren<TrailRenderer>();
        // Runs only after the dash particles and trails are found, because the setter uses them;
        // false starts the trails at length 0.
        isDashing = false;

        // Initialize status based on leader and fellow CharStatus
        status = new Status(leaderChar.baseStatus, fellowChar.baseStatus);

        // Initialize speca component if speca exists for leader character
        if (specaPrefab)
            speca = specaPrefab.GetComponent<SpecaBehaviour>();
        else
            speca = null;
        
        // Add Skill Components to this party
        SkillType[] leaderSkills = leaderChar.baseStatus.skill;
        SkillType[] fellowSkills = fellowChar.baseStatus.skill;
        home.ironwall.gameObject.SetActiveRecursively(false);
        // Except and Intersect return distinct values. A skill held by only one character is added
        // once with InitNormal, and a skill held by both is added once with InitExtra. For
        // example, leader {A, B} and fellow {B, C} give normal A, normal C and extra B. Each
        // component is added by the skill's name.
        foreach (SkillType skill in leaderSkills.Except(fellowSkills))
        {
            if (skill == SkillType.None) continue;
            (gameObject.AddComponent(skill.ToString()) as SkillBase).InitNormal();
        }
        foreach (SkillType skill in fellowSkills.Except(leaderSkills))
        {
            if (skill == SkillType.None) continue;
            (gameObject.AddComponent(skill.ToString()) as SkillBase).InitNormal();
        }
        foreach (SkillType skill in leaderSkills.Intersect(fellowSkills))
        {
            if (skill == SkillType.None) continue;
            (gameObject.AddComponent(skill.ToString()) as SkillBase).InitExtra();
        }
        
        // The respawn delay comes from the combined status and is set again on every death.
        repopInterval = status.repopInterval;

        isAutoAttack = true;
        
        // Places both characters at home and fills HP before the first frame.
        ResetPositionImpl();
        ResetHP();
    }
    
    private void Start()
    {
        // Runs after Awake, so the skill components added there also receive the team ID.
        BroadcastMessage("SetTeamID", teamID);
        ResetMoveState();
    }
    
    public void ResetFellowFollowState()
    {
        // The fellow always follows the party, here the leader's position, at 2.5 units.
        fellow.AddComponent<CharStateFollow>().Initialize(status, this, 2.5f);
    }

    private void Update()
    {
        if (isDead)
        {
            // The sine term ranges from -0.2 to 0.2 with a 2 second period, so the black overlay's
            // alpha pulses between 0.3 and 0.7 and the damage marker's grey level between 0.1 and
            // 0.5.
            float blinkSpeed = (Mathf.Sin(BattleTime.time * Mathf.PI)*0.2f);
            SetOverlayColor(new Color(0f, 0f, 0f, 0.5f + blinkSpeed));
            blinkSpeed = (blinkSpeed + 0.3f);
            damageAlert.transform.parent.renderer.material.color = new Color(blinkSpeed, blinkSpeed, blinkSpeed, 1f);
        }
        // Mathf.Sign returns 1 for 0, so on even whole seconds the marker sits above 10 and on odd
        // ones below it. For example partyID 1 and teamID 0 give 12, then 8, a second apart.
        float textOffsetY = 10f + Mathf.Sign(0 - Mathf.FloorToInt(Time.time) % 2) * (partyID + 1 + 3 * teamID);
        damageAlert.transform.parent.localPosition = GameManager.MARKER_OFFSET + Vector3.up * textOffsetY;

        // Stops dash particles that are still playing after the dash has ended.
        if (!isDashing)
        {
            if (leaderDashParticle.isPlaying)
            {
                leaderDashParticle.Stop();
            }
            if (fellowDashParticle.isPlaying)
            {
                fellowDashParticle.Stop();
            }
        }
        
        // Nothing below runs on frames with zero delta time. The local flags start false, so while
        // the party is dead the assignments at the end switch all three effects off.
        if (Time.deltaTime > 0f)
        {
            bool isHealing = false, isUpper = false, isDowner = false;
            if (isAlive)
            {
                if (allyOutposts != null)
                {
                    isInBase = false;
                    // Each live allied outpost is told every frame whether the leader is within 3
                    // units (squared distance under 9): closer ones are encouraged, the rest
                    // abandoned.
                    foreach (OutpostBehaviour o in allyOutposts.Where(o => !o.isDead))
                    {
                        if ((o.position1 - position1).sqrMagnitude < 9f)
                        {
                            isInBase = true;
                            o.EncouragedBy(this);
                        }
                        else
                        {
                            o.AbandonedFrom(this);
                        }
                    }

                    // Only the first live outpost in range heals, because of the break. With no
                    // suppression it heals 100/3 HP per second. Otherwise the rate is max(0, 30 -
                    // (suppression - encouraged) * 5) / 3 per second, e.g. suppression 3 and
                    // encouraged 1 give 20/3, about 6.7 HP per second. Healing is done as negative
                    // damage.
                    foreach (OutpostBehaviour o in allyOutposts.Where(o => !o.isDead && (o.position1 - position1).sqrMagnitude < 9f))
                    {
                        int suppressionLevel = o.suppressionLevel;
                        int encouragedLevel = o.encouragedLevel;
                        if (suppressionLevel == 0)
                        {
                            isHealing = true;
                            DoDamage(o, -(100f / 3f) * BattleTime.deltaTime, false, false);
                        }
                        else
                        {
                            int value = Mathf.Max(0, 30 - (suppressionLevel - encouragedLevel) * 5);
                            if (value > 0)
                            {
                                isHealing = true;
                                DoDamage(o, -(value / 3f) * BattleTime.deltaTime, false, false);
                            }
                        }
                        break;
                    }
                }

                if (blinkTimer < BattleTime.time)
                {
                    blinkTimer = BattleTime.time + 0.02f;
                    blink = !blink;
                }
                
                BuffEffect[] buffs = GetComponents<BuffEffect>();

                bool isLeaderVanished = false, isFellowVanished = false;
                foreach (BuffEffect buff in buffs)
                {
                    if (buff.isLeaderVanished) isLeaderVanished = true;
                    if (buff.isFellowVanished) isFellowVanished = true;
                }
                // Models are first shown or hidden from vanish buffs alone; a Visionary buff below
                // may override this.
                leaderRendererRoot.SetActiveRecursively(!isLeaderVanished);
                fellowRendererRoot.SetActiveRecursively(!isFellowVanished);
                
                bool hasAppliedVisionary = false;
                // Onmyo-cast buffs are skipped. Only the first other Visionary buff counts. Own
                // team and not cloaked: shown normally. Own team cloaked, or enemy not cloaked:
                // models blink. Enemy cloaked: hidden with all status effects off, and the loop
                // stops. Hiding buffs turn on the heal effect; other buffs set upper or downer
                // from their sign.
                foreach (BuffEffect buff in buffs)
                {
                    if (buff.casterType == BuffEffect.CasterType.Onmyo) continue;
                    if (buff.type == BuffEffect.Type.Visionary)
                    {
                        if (hasAppliedVisionary) continue; hasAppliedVisionary = true;
                        if (isMyTeam && !isCloaked)
                        {
                            leaderRendererRoot.SetActiveRecursively(!isLeaderVanished);
                            fellowRendererRoot.SetActiveRecursively(!isFellowVanished);
                        }
                        else if (isMyTeam || !isCloaked)
                        {
                            leaderRendererRoot.SetActiveRecursively(blink && !isLeaderVanished);
                            fellowRendererRoot.SetActiveRecursively(blink && !isFellowVanished);
                        }
                        else
                        {
                            leaderRendererRoot.SetActiveRecursively(false);
                            fellowRendererRoot.SetActiveRecursively(false);
                            isHealing = isUpper = isDowner = false;
                            break;
                        }
                    }
                    else if (buff.type == BuffEffect.Type.Hiding)
                    {
                        isHealing = true;
                    }
                    else
                    {
                        isUpper |= buff.isPositive;
                        isDowner |= buff.isNegative;
                    }
                }
                
                // Allied markers stay visible while blinking even if the leader model is hidden;
                // enemy markers appear only while the leader model is shown.
                if (isMyTeam)
                {
                    minimapMarker.renderer.enabled = blink || leaderRendererRoot.active;
                    minimapNumber.renderer.enabled = blink || leaderRendererRoot.active;
                }
                else
                {
                    minimapMarker.renderer.enabled = leaderRendererRoot.active;
                    minimapNumber.renderer.enabled = leaderRendererRoot.active;
                }
            }
            // The locals shadow the properties, so this. is needed to reach the setters.
            this.isHealing = isHealing;
            this.isUpper = isUpper;
            this.isDowner = isDowner;
        }
    }

    /// <summary>
    /// Through an RPC every peer resets the position, or it resets only locally when there is no
    /// network.
    /// </summary>
    public void ResetPosition()
    {
        if (netman)
            networkView.RPC("ResetPositionImpl", RPCMode.All);
        else
            ResetPositionImpl();
    }
    [RPC]
    private void ResetPositionImpl()
    {
        // Same layout as homePosition: leader 2 units and fellow 1 unit ahead of the current home
        // along the start rotation.
        Quaternion startRot = Quaternion.Euler(startRotation);
        leader.transform.position = currentHome.position1 + startRot * LEADER_START_OFFSET;
        leader.transform.rotation = startRot;
        fellow.transform.position = currentHome.position1 + startRot * FELLOW_START_OFFSET;
        fellow.transform.rotation = startRot;
    }

    /// <summary>
    /// Returns false without switching while any DontChangeLeader buff is on the party; otherwise
    /// the switch is sent to all peers and it returns true.
    /// </summary>
    public bool SwitchLeaderChar()
    {
        foreach (BuffEffect buff in GetComponents<BuffEffect>())
        {
            if (buff.type == BuffEffect.Type.DontChangeLeader) return false;
        }

        if (netman)
            networkView.RPC("SwitchLeaderCharImpl", RPCMode.All);
        else
            SwitchLeaderCharImpl();
        return true;
    }
    [RPC]
    private void SwitchLeaderCharImpl()
    {
        // The HP display is found by the name this party's name plus " HP" and must exist.
        GameObject.Find(name + " HP").GetComponent<PartyHP>().SwitchLeaderChar();

        // The two character models trade position, rotation and parent. The leader and fellow
        // containers and their attached states stay in place, so the former fellow model now
        // carries out the leader's states.
        Vector3 tmpPosition = leaderChar.transform.position;
        Quaternion tmpRotation = leaderChar.transform.rotation;
        Transform tmpParent = leaderChar.transform.parent;
        leaderChar.transform.position = fellowChar.transform.position;
        leaderChar.transform.rotation = fellowChar.transform.rotation;
        leaderChar.transform.parent = fellowChar.transform.parent;
        fellowChar.transform.position = tmpPosition;
        fellowChar.transform.rotation = tmpRotation;
        fellowChar.transform.parent = tmpParent;
        
        GameObject tmpObject = leaderRendererRoot;
        leaderRendererRoot = fellowRendererRoot;
        fellowRendererRoot = tmpObject;
        
        PlayerChar tmpChar = leaderChar;
        leaderChar = fellowChar;
        fellowChar = tmpChar;

        // If the leader container has no ActionState, the new leader model is set to idle.
        if (leader.GetComponent<ActionState>() == null)
        {
            leaderChar.Idle();
        }
        
        // The speca follows the new leader, so it becomes null if that character has none.
        if (specaPrefab)
            speca = specaPrefab.GetComponent<SpecaBehaviour>();
        else
            speca = null;
    }
    
    public void SwitchAutoAttack()
    {
        if (netman)
            networkView.RPC("SwitchAutoAttackImpl", RPCMode.All);
        else
            SwitchAutoAttackImpl();
    }
    [RPC]
    private void SwitchAutoAttackImpl()
    {
        isAutoAttack = !isAutoAttack;
        // Either state may be missing, because ResetMoveState adds auto-attack only for some
        // network roles.
        if (leaderAttackState)
            leaderAttackState.isActive = isAutoAttack;
        if (fellowAttackState)
            fellowAttackState.isActive = isAutoAttack;
    }
    
    public bool isTargetLock
    {
        get
        {
            // True only while the party is alive and the leader's locked target exists and is
            // alive.
            return !isDead && leaderAttackState.lockTarget != null && !leaderAttackState.lockTarget.isDead;
        }
    }
    
    public BattleActor lockTarget
    {
        get
        {
            return leaderAttackState.lockTarget;
        }
    }

    /// <summary>
    /// Both characters get the same target; needs both auto-attack states to exist.
    /// </summary>
    public void LockTarget(BattleActor target)
    {
        leaderAttackState.lockTarget = target;
        fellowAttackState.lockTarget = target;
    }
    
    /// <summary>
    /// Freezing or any DontMove buff blocks movement.
    /// </summary>
    public bool canMove
    {
        get
        {
            if (isFreezing) return false;
            foreach (BuffEffect buff in GetComponents<BuffEffect>())
            {
                if (buff.type == BuffEffect.Type.DontMove) return false;
            }
            return true;
        }
    }
    
    /// <summary>
    /// Panic, Taunted and Hiding buffs block player input, and so does anything that blocks
    /// movement.
    /// </summary>
    public bool canTakeInput
    {
        get
        {
            foreach (BuffEffect buff in GetComponents<BuffEffect>())
            {
                if (buff.type == BuffEffect.Type.Panic || buff.type == BuffEffect.Type.Taunted) return false;
                if (buff.type == BuffEffect.Type.Hiding) return false;
            }
            return canMove;
        }
    }
    
    /// <summary>
    /// Exits every state in the hierarchy, then resets both characters' own state.
    /// </summary>
    public void ClearMoveState()
    {
        foreach (StateBase state in GetComponentsInChildren<StateBase>())
        {
            state.ExitState();
        }
        leaderChar.ResetState();
        fellowChar.ResetState();
    }

    public void ResetMoveState()
    {
        // On a server for team 1, or a client for team 0, no auto-attack states are added here; in
        // every other case, including offline, both characters get one that follows the current
        // isAutoAttack setting.
        if ((UnityEngine.Network.isServer && teamID == 1) || (UnityEngine.Network.isClient && teamID == 0))
        {
        }
        else
        {
            leaderAttackState = leader.AddComponent<CharStateAutoAttack>();
            leaderAttackState.Initialize(this);
            leaderAttackState.isActive = isAutoAttack;

            fellowAttackState = fellow.AddComponent<CharStateAutoAttack>();
            fellowAttackState.Initialize(this);
            fellowAttackState.isActive = isAutoAttack;
        }
        ResetFellowFollowState();
    }

    /// <summary>
    /// Only a move state is stopped. When this peer owns the party, the others are told to move to
    /// where the leader now stands, so remote copies stop at the same place.
    /// </summary>
    public void Stop()
    {
        if (!isAlive)
            return;

        MoveState moveState = leader.GetComponent<MoveState>();
        if (moveState)
        {
            if (netman && networkView.isMine)
                networkView.RPC("MoveToImpl", RPCMode.Others, position1);
            
            moveState.ExitState();
        }
    }
    
    public void MoveTo(Vector3 dest)
    {
        if (!isAlive)
            return;

        if (netman)
            networkView.RPC("MoveToImpl", RPCMode.All, dest);
        else
            MoveToImpl(dest);
    }
    [RPC]
    private void MoveToImpl(Vector3 dest)
    {
        // An existing move-to state is reused with the new destination; otherwise every other move
        // state is exited first so only one drives the leader.
        CharStateMoveTo moveTo = leader.GetComponent<CharStateMoveTo>();
        if (moveTo == null)
        {
            foreach (MoveState state in leader.GetComponents<MoveState>())
            {
                state.ExitState();
            }
            moveTo = leader.AddComponent<CharStateMoveTo>();
        }

        moveTo.Initialize(status, dest);
    }
    
    public void Follow(BattleActor target)
    {
        if (!isAlive)
            return;

        // On a network only the owner sends the order. The target goes as an actor ID that each
        // peer turns back into an actor through the GameManager.
        if (netman)
        {
            if (networkView.isMine)
                networkView.RPC("FollowImpl", RPCMode.All, gman.GetActorID(target));
        }
        else
            FollowImpl(target);
    }
    
    [RPC]
    private void FollowImpl(int actorID)
    {
        FollowImpl(gman.GetActorFromID(actorID));
    }
    
    /// <summary>
    /// Any current move is exited first; a null target just stops the leader. A MissingPower buff
    /// makes the leader follow at 1 unit instead of the usual coverRange - 1.
    /// </summary>
    private void FollowImpl(BattleActor target)
    {
        foreach (MoveState state in leader.GetComponents<MoveState>())
        {
            state.ExitState();
        }
        if (target != null)
        {
            foreach (BuffEffect buff in GetComponents<BuffEffect>())
            {
                if (buff.type == BuffEffect.Type.MissingPower)
                {
                    leader.AddComponent<CharStateFollow>().Initialize(status, target, 1f);
                    return;
                }
            }
            leader.AddComponent<CharStateFollow>().Initialize(status, target, status.coverRange - 1f);
        }
    }
    
    public void JumpTo(Vector3 dest)
    {
        if (!isAlive)
            return;

        if (netman)
        {
            if (networkView.isMine)
                networkView.RPC("JumpToImpl", RPCMode.All, dest);
        }
        else
            JumpToImpl(dest);
    }
    [RPC]
    private void JumpToImpl(Vector3 dest)
    {
        Vector3 vector = dest - position1;
        // With no distance to cover the leader keeps its facing; otherwise it faces the jump
        // direction and the fellow lands 1 unit behind it.
        Quaternion q = Mathf.Approximately(0f, vector.magnitude) ? leader.transform.rotation : Quaternion.LookRotation(vector, Vector3.up);
        leader.transform.position = dest;
        leader.transform.rotation = q;
        fellow.transform.position = dest - q * FELLOW_START_OFFSET;
        fellow.transform.rotation = q;
    }
    
    public void KnockBackTo(Vector3 dest)
    {
        if (!isAlive)
            return;

        if (netman)
        {
            if (networkView.isMine)
                networkView.RPC("KnockBackToImpl", RPCMode.All, dest);
        }
        else
            KnockBackToImpl(dest);
    }
    [RPC]
    private void KnockBackToImpl(Vector3 dest)
    {
        // Both characters move by the same offset, the leader's distance to dest, over 0.5 seconds
        // with ease-out, so their spacing stays the same.
        Vector3 diff = dest - position1;
        Vector3 leaderNewPos = leader.transform.position + diff;
        Vector3 fellowNewPos = fellow.transform.position + diff;
        iTween.MoveTo(leader, iTween.Hash("position", leaderNewPos, "easetype", iTween.EaseType.easeOutQuart, "time", 0.5f));
        iTween.MoveTo(fellow, iTween.Hash("position", fellowNewPos, "easetype", iTween.EaseType.easeOutQuart, "time", 0.5f));
    }
    
    /// <summary>
    /// Only allowed while the leader is moving and not attacking. The dash goes at least 1 unit
    /// toward the move destination or the followed target, and is clipped to the field. Returns
    /// false if no direction can be found.
    /// </summary>
    public bool Dash(float range, float speed)
    {
        if (leaderChar.isAttacking || !leaderChar.isMoving)
        {
            return false;
        }
        range = Mathf.Max(range, 1f);
        
        Vector3 diff = Vector3.zero; // diff = v * t
        MoveState state = leader.GetComponent<MoveState>();
        if (state is CharStateMoveTo)
        {
            Vector3 diff1 = ((CharStateMoveTo)state).destination - position1;
            float diffLength = diff1.magnitude;
            if (Mathf.Approximately(0f, diffLength)) return false;
            // A move destination closer than the dash range is dropped, so the leader does not
            // turn back after the dash; the dash still covers the full range in that direction.
            if (diffLength < range)
            {
                state.ExitState();
            }
            diff = diff1 / diffLength * range;
        }
        else if (state is CharStateFollow)
        {
            Vector3 diff1 = ((CharStateFollow)state).target.position1 - position1;
            float diffLength = diff1.magnitude;
            if (Mathf.Approximately(0f, diffLength)) return false;
            diff = diff1 / diffLength * range;
        }
        else
        {
            return false;
        }
        
        // The GameManager may shorten diff so that position1 + diff stays inside the field.
        gman.ClampInField(position1, ref diff);
        Vector3 dest = position1 + diff;
        
        if (netman)
        {
            if (networkView.isMine)
                networkView.RPC("DashImpl", RPCMode.All, dest, speed);
        }
        else
            DashImpl(dest, speed);
        return true;
    }
    [RPC]
    private void DashImpl(Vector3 destination, float speed)
    {
        StartCoroutine(DashCoroutine(destination, speed));
    }
    private IEnumerator DashCoroutine(Vector3 destination, float speed)
    {
        // The fellow keeps its offset from the leader for the whole dash, and both face the dash
        // direction.
        Vector3 direction = (destination - position1).normalized;
        Vector3 offset = position2 - position1;
        Quaternion rot = Quaternion.LookRotation(direction);
        leader.transform.rotation = rot;
        fellow.transform.rotation = rot;
        leaderChar.Move();
        fellowChar.Move();
        // Half the party velocity is added and the sum rounded down, e.g. speed 20 and velocity 7
        // give floor(23.5) = 23 units per second.
        speed = Mathf.Floor(speed + status.velocity * 0.5f);
        isDashing = true;
        while (true)
        {
            Vector3 velocity = direction * speed * BattleTime.deltaTime;
            float left = (destination - position1).sqrMagnitude;
            // When the remaining squared distance is smaller than this frame's squared step, the
            // leader is put exactly on the destination instead of overshooting it.
            if (Mathf.Approximately(0f, left) || left < velocity.sqrMagnitude)
            {
                leader.transform.position = destination;
                fellow.transform.position = leader.transform.position + offset;
                break;
            }
            leader.transform.position += velocity;
            fellow.transform.position = leader.transform.position + offset;
            yield return null;
        }
        // After arriving both characters idle, and their attack intervals are used up so they do
        // not attack at once.
        isDashing = false;
        leaderChar.Idle();
        leaderChar.ExhaustAttackInterval();
        fellowChar.Idle();
        fellowChar.ExhaustAttackInterval();
    }

    public override void Attack(BattleActor target)
    {
        if (!isAlive)
            return;
        
        // The leader's attack state gets true and the fellow's false; on a network only the owner
        // sends the order, with the target as an actor ID.
        if (netman)
        {
            if (networkView.isMine)
                networkView.RPC("AddAttackStateImpl", RPCMode.All, gman.GetActorID(target));
        }
        else
        {
            leader.AddComponent<CharStateAttack>().Initialize(target, true);
            fellow.AddComponent<CharStateAttack>().Initialize(target, false);
        }
    }
    
    [RPC]
    private void AddAttackStateImpl(int targetActorID)
    {
        BattleActor target = gman.GetActorFromID(targetActorID);
        leader.AddComponent<CharStateAttack>().Initialize(target, true);
        fellow.AddComponent<CharStateAttack>().Initialize(target, false);
    }

    /// <summary>
    /// On a network only the owner sends the death; every peer then runs DieImpl.
    /// </summary>
    public override void Die()
    {
        if (netman)
        {
            if (networkView.isMine)
                networkView.RPC("DieImpl", RPCMode.All);
        }
        else
            DieImpl();
    }
    [RPC]
    private void DieImpl()
    {
        ZeroHP();

        // Every follow state in the scene aimed at this party is ended, so nothing keeps chasing
        // it.
        foreach (CharStateFollow f in (CharStateFollow[])FindObjectsOfType(typeof(CharStateFollow)))
        {
            if (f.target == this)
            {
                f.ExitState();
            }
        }

        nearestEnemyInRange = null;

        damageAlert.transform.parent.renderer.material.color = Color.gray;
        foreach (iTween i in damageAlert.GetComponents<iTween>())
            Destroy(i);
        
        repopFx.Stop();
        repopFx.Clear();
        // The other team (1 - teamID, so team IDs are 0 and 1) gains speca power of the party's
        // cost / 40, e.g. cost 200 gives 5.
        gman.AddSpecaPower(1 - teamID, status.cost / 40f);
        gman.RetreatCutin(this);
        
        isDashing = false;
        isInBase = false;
        
        // The respawn delay goes back to the status value and any AddRepopTime change is dropped.
        repopInterval = status.repopInterval;
        foreach (BuffEffect buff in GetComponents<BuffEffect>())
        {
            buff.Dismiss();
        }
        
        foreach (StateBase state in GetComponentsInChildren<StateBase>())
        {
            state.ExitState();
        }

        foreach (HitEffectBehaviour effect in GetComponentsInChildren<HitEffectBehaviour>())
        {
            effect.PItems();
        }
        
        foreach (OutpostBehaviour o in allyOutposts)
        {
            o.AbandonedFrom(this);
        }
        
        SetOverlayColor(Color.clear);        
        
        ClearMoveState();

        leaderChar.ResetAttackInterval();
        fellowChar.ResetAttackInterval();
        
        // Any dash or earlier return coroutine is stopped before the return-home wait starts, so
        // only one runs.
        StopAllCoroutines();
        StartCoroutine(ReturnBaseCoroutine());
        
        // Both models are hidden; ReturnBaseCoroutine shows them again at home with the skull
        // mark.
        Show(false);
    }
    
    /// <summary>
    /// Usually reached from ReturnBaseCoroutine once the delay has passed; on a network only the
    /// owner sends it.
    /// </summary>
    public void Repop()
    {
        if (netman)
        {
            if (networkView.isMine)
                networkView.RPC("RepopImpl", RPCMode.All);
        }
        else
            RepopImpl();
    }
    [RPC]
    private void RepopImpl()
    {
        damageAlert.transform.parent.renderer.material.color = BattleActor.GetTeamColor(teamID);
        
        repopFx.Play();

        isDashing = false;
        
        // This also ends ReturnBaseCoroutine if the party is brought back before its timer runs
        // out.
        StopAllCoroutines();

        SetOverlayColor(Color.clear);
        
        foreach (StateBase state in GetComponentsInChildren<StateBase>())
        {
            state.ExitState();
        }
        
        ResetHP();

        // Shown before particles are cleared, so effects on the newly active objects are cleared
        // too.
        Show(true);
        
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
        {
            particle.Clear();
        }
        // States are cleared and then rebuilt, which adds new auto-attack and fellow-follow
        // states.
        ClearMoveState();
        ResetMoveState();

        status.Reset();
        
        // Team 0 uses gman.team1 and team 1 uses gman.team2 for the Onmyo effect.
        OnmyoBehaviour onmyo = (teamID == 0 ? gman.team1 : gman.team2).GetComponent<OnmyoBehaviour>();
        if (onmyo)
            onmyo.ApplyYINEffect();
        SkillCharisma charisma = GetComponent<SkillCharisma>();
        // Charisma gives the own team speca power of cost / 40 when isEx is set, otherwise cost /
        // 100, e.g. cost 200 gives 5 or 2.
        if (charisma)
        {
            if (charisma.isEx)
                gman.AddSpecaPower(teamID, status.cost / 40f);
            else
                gman.AddSpecaPower(teamID, status.cost / 100f);
        }
    }
    
    public void Revive(float hp)
    {
        if (netman)
        {
            if (networkView.isMine)
                networkView.RPC("ReviveImpl", RPCMode.All, hp);
        }
        else
            ReviveImpl(hp);
    }
    [RPC]
    private void ReviveImpl(float hp)
    {
        // The party is moved home first, then fully respawned, and the given HP then replaces the
        // full HP set by RepopImpl.
        ResetPositionImpl();
        RepopImpl();
        SetHP(hp);
    }

    private IEnumerator ReturnBaseCoroutine()
    {
        repopTimer = 0f;
        float startTime = BattleTime.time;
        // The wait also continues while battle time is paused. If repopInterval is under 2 seconds
        // this first wait is skipped.
        while (BattleTime.isPaused || BattleTime.time - startTime < RETURNBASE_DELAY)
        {
            if (repopInterval < RETURNBASE_DELAY) break;
            repopTimer = BattleTime.time - startTime;
            yield return null;
        }
        // The models reappear at home in idle pose with the skull mark, which Show(true) later
        // hides because isDead is then false.
        ResetPositionImpl();
        leader.SetActiveRecursively(true);
        leaderUpper.SetActiveRecursively(false);
        leaderDowner.SetActiveRecursively(false);
        fellow.SetActiveRecursively(true);
        fellowUpper.SetActiveRecursively(false);
        fellowDowner.SetActiveRecursively(false);
        leaderChar.Idle();
        fellowChar.Idle();
        skullMark.SetActiveRecursively(true);
        skullMark.animation.Rewind();
        skullMark.animation.Play();
        // repopInterval counts from the moment of death, so the 2 second first wait is part of it.
        while (BattleTime.isPaused || BattleTime.time - startTime < repopInterval)
        {
            repopTimer = BattleTime.time - startTime;
            yield return null;
        }
        Repop();
    }

    /// <summary>
    /// Each character gets its own shadow copy, created 10 units above it and parented to it so it
    /// moves along.
    /// </summary>
    public override void SetShadowBlob(GameObject shadowBlob)
    {
        (Instantiate(shadowBlob, leaderChar.transform.position + 10 * Vector3.up, shadowBlob.transform.rotation) as GameObject)
            .transform.parent = leaderChar.transform;
        (Instantiate(shadowBlob, fellowChar.transform.position + 10 * Vector3.up, shadowBlob.transform.rotation) as GameObject)
            .transform.parent = fellowChar.transform;
    }
    
    public override void SetOverlayColor(Color color)
    {
        // Does nothing if either character is missing. Destroyed renderers in the cached list are
        // skipped; the color goes to each material's _Overlay property.
        if (!leaderChar || !fellowChar) return;

        foreach (Renderer renderer in charRenderers)
        {
            if (renderer)
                renderer.material.SetColor("_Overlay", color);
        }
    }
}
