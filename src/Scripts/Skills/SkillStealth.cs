/*
 * Empty skill: the init hooks and frame callbacks do nothing.
 */
using UnityEngine;

public class SkillStealth : SkillBase {

	public SkillStealth() {
	}

	public override void InitNormal() {
	}

	public override void InitExtra() {
	}

	void Start () {
	}
	
	void Update () {
	}
}
