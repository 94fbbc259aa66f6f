/*
 * Casts one speca for an enemy once power and time ratio allow, then removes itself. Start flags a
 * group effect for three listed effect names; each frame Update checks timeout and target
 * validity, waits out freezing and too few allies, then picks direction and distance by filter and
 * calls CastSpeca, which builds targets, queues any event trigger and invokes the speca.
 */
using System;
using System.Linq;
using UnityEngine;

partial class EnemyController
{
	internal class EnemyStateSpeca : AgressiveTacticsBase
	{
		public EventTrigger eventTrigger;

		public SpecaBehaviour speca;
		bool groupEffect;

		void Start()
		{
			if (speca.effect.Contains("Lunasa01")
				|| speca.effect.Contains("Merlin01")
				|| speca.effect.Contains("Lyrica01"))
			{
				groupEffect = true;
			}
		}

		/// <summary>
		/// Removing this state also removes every tactic on the object that shares its owner, this
		/// one included.
		/// </summary>
		void OnDestroy()
		{
			foreach (var tactics in GetComponents<TacticsBase>())
			{
				if (tactics.owner == owner)
				{
					Destroy(tactics);
				}
			}
		}

		void Update()
		{
			if ((timer -= BattleTime.deltaTime) <= 0)
			{
				Destroy(this);
				return;
			}

			var nonTargeting = speca.filter == SpecaBehaviour.FilterType.DeadAlly
				|| speca.filter == SpecaBehaviour.FilterType.DeadEnemy;

			// Here ! binds before ^, so targeting filters stop on a dead target and the dead-actor
			// filters stop on a living one; with an event trigger the state stays and waits.
			if (!owner.isAlive
				|| !target.isAlive ^ nonTargeting
				|| target.isCloaked)
			{
				if (eventTrigger == null)
				{
					Destroy(this);
				}
				return;
			}

			if (owner.isFreezing)
			{
				return;
			}

			if (groupEffect)
			{
				var aliveAllies = 0;
				foreach (var party in controller.allyParties)
				{
					if (party.isAlive)
					{
						++aliveAllies;
					}
				}
				// Group effects wait until at least two allied parties are alive.
				if (aliveAllies < 2)
				{
					return;
				}
			}

			switch (speca.filter)
			{
				case SpecaBehaviour.FilterType.None:
					if (speca.effectType == SpecaBehaviour.EffectType.Summon)
					{
						if (owner.nearestEnemyInRange == null)
						{
							break;
						}

						var r = owner.nearestEnemyInRange.position1 - owner.position1;
						var l = r.magnitude;
						if (l != 0)
						{
							r /= l;
						}
						else
						{
							r = owner.transform.forward;
						}

						// Summons fire only at a party standing within 2 units of the area offset,
						// e.g. offset 5 accepts distances 3 to 7 exclusive.
						if (owner.nearestEnemyInRange is PartyBehaviour
							&& Mathf.Abs(l - speca.area.offset) < 2f)
						{
							if (CastSpeca(r, l, false))
							{
								Destroy(this);
							}
						}
					}
					break;

				case SpecaBehaviour.FilterType.Self:
					if (CastSpeca(Vector3.back, 0, false))
					{
						Destroy(this);
					}
					break;

				case SpecaBehaviour.FilterType.DeadAlly:
				case SpecaBehaviour.FilterType.DeadEnemy:
					{
						if (CastSpeca(Vector3.back, 0, false))
						{
							Destroy(this);
						}
					}
					break;

				default:
					{
						var d = target.position1 - owner.position1;
						var distance = d.magnitude;
						if (distance != 0)
						{
							d /= distance;
						}
						else
						{
							d = owner.transform.forward;
						}
						if (CastSpeca(d, distance, true))
						{
							Destroy(this);
						}
					}
					break;
			}
		}

		bool CastSpeca(Vector3 direction, float distance, bool checkTarget)
		{
			if (gman.GetSpecaPower(owner.teamID) < speca.cost)
			{
				return false;
			}

			if (owner.GetSpecaTimeRatio(0) < 1)
			{
				return false;
			}

			if (owner.isFreezing)
			{
				return false;
			}

			var targets = SpecaBehaviour.FilterSpecaTargets(speca, owner, gman.allActors, direction, distance);

			// With checkTarget only the listed area forms need at least one target; other forms
			// cast even with none.
			if (checkTarget)
			{
				switch (speca.area.form)
				{
					case SpecaBehaviour.AreaType.Form.Square:
					case SpecaBehaviour.AreaType.Form.Circle:
					case SpecaBehaviour.AreaType.Form.Torus:
					case SpecaBehaviour.AreaType.Form.AllySide:
					case SpecaBehaviour.AreaType.Form.EnemySide:
					case SpecaBehaviour.AreaType.Form.BattleField:
						if (targets.Length <= 0) { return false; }
						break;
				}
			}

			// The trigger's check gets the elapsed battle time, limit minus remaining.
			if (eventTrigger != null
				&& eventTrigger.IsCastingSpellcardByEnemy(gman.timeLimit - gman.timeRemain, eventTrigger.target))
			{
				gman.QueueEvent(eventTrigger, true);
			}

			gman.InvokeSpeca(owner, targets, direction);

			return true;
		}
	}

}
