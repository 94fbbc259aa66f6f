/*
 * Base for spawned creature actors. Awake registers the creature with the GameManager, adds a
 * shadow blob when one exists, builds the battle status from baseStatus and resets HP. Setup,
 * Follow, Attack and Die run their Impl directly when there is no NetworkManager. When there is
 * one, only the owner of the network view sends an RPC to all peers, which resolve actor IDs
 * through the GameManager and run the same Impl. Subclasses supply SetupImpl and may override
 * AttackImpl and DieImpl. DoFollowMove is a per-frame helper that retargets the nearest enemy and
 * steps toward it.
 */
using UnityEngine;

public abstract class CreatureBehaviour : BattleActor
{
	public Transform  visualRoot;
	public Renderer   charRenderer;
	public GameObject DeadFxPrefab;
	// 出現・死亡時SE
	public AudioClip SpawnSE;
	public AudioClip DeadSE;

	private bool _isMoving;

	public float shadowBlobSize = 1.0f;

	public CharStatus baseStatus   = new CharStatus();
	public Material[] teamMaterial = new Material[2];
	public Material[] debriMaterial = new Material[2];
	public GameObject[] bulletPrefab = new GameObject[2];
	public override bool isVisible
	{
		get { return charRenderer.isVisible; }
	}

	public override bool isMoving
	{
		get { return _isMoving; }
	}

	public override Vector3 position1
	{
		get { return transform.position; }
	}

	public override Vector3 position2
	{
		get { return transform.position; }
	}

	protected ParticleEmitter turret     { get; private set; }
	/// <summary>
	/// id indexes teamMaterial and bulletPrefab, so with the default two-element arrays it must be
	/// 0 or 1. The bullet clone sits at visualRoot's origin, and its emitter becomes turret.
	/// </summary>
	protected void SetTeamID(int id)
	{
		teamID = id;
		charRenderer.material = teamMaterial[id];
		if (bulletPrefab[teamID] != null)
		{
			var clone = (GameObject) Instantiate(bulletPrefab[teamID]);
			clone.transform.parent = visualRoot;
			clone.transform.localPosition = Vector3.zero;
			clone.transform.localRotation = Quaternion.identity;
			turret = clone.particleEmitter;
		}
	}

	protected override void GameOver(GameManager.FinishState finishState)
	{
		base.GameOver(finishState);
		Die();
	}

	public void Setup(PartyBehaviour caster, float time)
	{
		if (netman != null)
		{
			// RPCMode.All also runs the call on the sender, so SetupImpl runs once on every peer,
			// while non-owners send nothing here.
			if (networkView.isMine)
			{
				networkView.RPC("SetupImplBridge", RPCMode.All, gman.GetActorID(caster), time);
			}
		}
		else
		{
			SetupImpl(caster, time);
		}
	}

	[RPC]
	private void SetupImplBridge(int actorID, float time)
	{
		SetupImpl((PartyBehaviour)gman.GetActorFromID(actorID), time);
	}

	protected abstract void SetupImpl(PartyBehaviour caster, float time);

	private void Awake()
	{
		gman  = (GameManager)FindObjectOfType(typeof(GameManager));
		gman.AddActor(this);
		if (gman.shadowBlob != null)
		{
			SetShadowBlob(gman.shadowBlob);
		}
		netman = (NetworkManager)FindObjectOfType(typeof(NetworkManager));
		// status is built from baseStatus at the moment Awake runs.
		status      = new BattleActor.Status(baseStatus);
		transform.parent = gman.transform;
		// Starting as moving means the first DoFollowMove uses the threshold lowered by 0.5.
		_isMoving              = true;
		ResetHP();

		// 出現時SE
		if (SpawnSE != null){
			SoundManager.PlaySEIfExists(SpawnSE);
		}
	}

	private const float SEARCH_INTERVAL = 3.0f;
	private const float ROTATION_PER_SEC = 360.0f * 3.0f;

	protected BattleActor followTarget { get; private set; }
	private float searchIntervalTimer;

	public void Follow(BattleActor target)
	{
		if (netman != null)
		{
			if (networkView.isMine)
			{
				networkView.RPC("FollowImplBridge", RPCMode.All, gman.GetActorID(target));
			}
		}
		else
		{
			FollowImpl(target);
		}
	}

	[RPC]
	private void FollowImplBridge(int actorID)
	{
		FollowImpl(gman.GetActorFromID(actorID));
	}

	private void FollowImpl(BattleActor target)
	{
		followTarget = target;
	}

	/// <summary>
	/// Returns the distance to the follow target, 0 when standing on it, or float.MaxValue when
	/// there is no target.
	/// </summary>
	protected float DoFollowMove()
	{
		searchIntervalTimer -= BattleTime.deltaTime;

		if (followTarget != null && !followTarget.isAlive)
		{
			followTarget = null;
		}

		// Retargets when there is no target or the interval has elapsed. The timer is refilled
		// only when enemies are found, so an empty search runs again next frame.
		if (followTarget == null || searchIntervalTimer <= 0.0f)
		{
			BattleActorWithDistance[] targets = FindAllEnemiesInRange(99.0f);
			if (targets != null && targets.Length > 0)
			{
				(searchIntervalTimer) += SEARCH_INTERVAL;
				// Adding to the timer keeps the remainder, so a timer at -0.1 becomes 2.9. Follow
				// uses the network path, so a peer that does not own the view leaves its target
				// unchanged here.
				Follow(targets[0].actor);
			}
		}

		if (followTarget != null)
		{
			var dir = followTarget.position1 - position1;

			float distance = dir.magnitude;
			if (distance == 0.0f)
			{
				(_isMoving) = false;
				return 0.0f;
			}

			var dirNorm = dir / distance;

			(transform).rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dirNorm), ROTATION_PER_SEC * BattleTime.deltaTime);

			// While moving, the creature closes in until it is within range - 0.5, and when
			// stopped it restarts only beyond range. Example: with range 3 it moves down to 2.5
			// and restarts past 3, at half of status.speed.
			if (distance > status.range - (_isMoving ? 0.5f : 0.0f))
			{
				(_isMoving) = true;
				(transform).position += dirNorm * (status.speed * 0.5f) * BattleTime.deltaTime;
			}
			else
			{
				(_isMoving) = false;
			}

			return distance;
		}

		return float.MaxValue;
	}

	public sealed override void Attack(BattleActor target)
	{
		if (netman != null)
		{
			if (networkView.isMine)
			{
				networkView.RPC("AttackImplBridge", RPCMode.All, gman.GetActorID(target));
			}
		}
		else
		{
			AttackImpl(target);
		}
	}

	[RPC]
	private void AttackImplBridge(int actorID)
	{
		AttackImpl(gman.GetActorFromID(actorID));
	}

	protected virtual void AttackImpl(BattleActor target)
	{
	}

	public sealed override void Die()
	{
		// HP is zeroed locally first, then again inside DieImpl on each peer.
		ZeroHP();
		if (netman != null)
		{
			if (networkView.isMine)
			{
				networkView.RPC("DieImplBridge", RPCMode.All);
			}
		}
		else
		{
			DieImpl();
		}
	}

	[RPC]
	private void DieImplBridge()
	{
		DieImpl();
	}

	protected virtual void DieImpl()
	{
		ZeroHP();
		if (DeadFxPrefab)
		{
			var dying = (GameObject)Instantiate(DeadFxPrefab, visualRoot.position, visualRoot.rotation);
			if (debriMaterial[teamID])
			{
				dying.GetComponent<ParticleRenderer>().material = debriMaterial[teamID];
			}
		}

		// 死亡時SE
		if (DeadSE != null) {
			SoundManager.PlaySEIfExists(DeadSE);
		}

		// The server destroys the networked object for everyone, a client only deactivates its
		// copy, and offline play destroys it normally.
		if (Network.isServer)
		{
			Network.Destroy(gameObject);
		}
		else if (Network.isClient)
		{
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public override void SetShadowBlob(GameObject shadowBlob)
	{
		// The projector is spawned 10 units above the creature and parented to it, so it moves
		// with the creature.
		var clone = (GameObject)Instantiate(shadowBlob, position1 + Vector3.up * 10.0f, shadowBlob.transform.rotation);
		clone.transform.parent = transform;
		clone.GetComponent<Projector>().orthoGraphicSize = shadowBlobSize;
	}

	public override void SetOverlayColor(Color color)
	{
		charRenderer.material.SetColor("_Overlay", color);
	}
}
