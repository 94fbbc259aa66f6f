using UnityEngine;

public class SkillRejuvenation : SkillBase {
	public SkillRejuvenation() {
	}

	public override void InitNormal() {
		isEx = false;
		party.status.SetRejuvenation(false);
	}
	
	public override void InitExtra() {
		isEx = true;
		party.status.SetRejuvenation(true);
	}

	// Use this for initialization
	void Start () {
		// Init already set the status flag, and nothing is left to do per frame.
		Destroy (this); // This skill has nothing to do.
	}
}
