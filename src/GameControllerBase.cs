/*
 * Base for battle controllers: holds three party slots, the current one starting at index 1, and
 * on Awake takes the GameManager from the object named GameManager.
 */
using UnityEngine;

public abstract class GameControllerBase : MonoBehaviour
{
	public PartyBehaviour currentParty
	{
		get { return this.parties[this.currentIndex]; }
	}
	public PartyBehaviour[] parties = new PartyBehaviour[PARTY_SIZE];
	protected int currentIndex = 1;

	public const int PARTY_SIZE = 3;

	protected GameManager gameManager;

	void GameOver(GameManager.FinishState finishState)
	{
		Destroy(gameObject);
	}

	void Awake()
	{
		this.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
}
