/*
 * Skill component base: caches the object's PartyBehaviour on Awake; subclasses implement normal
 * and extra setup.
 */
using UnityEngine;

public abstract class SkillBase : MonoBehaviour {
	public bool isEx { get; protected set; }
	protected PartyBehaviour party;

	protected SkillBase() {
	}

	void Awake()
	{
		party = GetComponent<PartyBehaviour> ();
	}

	public abstract void InitNormal ();
	public abstract void InitExtra ();
}
