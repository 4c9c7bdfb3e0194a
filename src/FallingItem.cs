/*
 * Applies an item's effect once it touches an object with a SuitcaseMover. The game controller
 * gets the effect when one exists, else the tutorial's, and the item then destroys itself.
 */
using UnityEngine;

public enum FallingType
{
	Money,
	Random,
	Gremlin,
	TravelCard
}

public class FallingItem : MonoBehaviour
{
	public FallingType type;
	public int amount;

	void OnTriggerEnter2D(Collider2D other)
	{
		if(!other.GetComponent<SuitcaseMover>())
			return;

		if(GameController.instance)
		{
			var game = GameController.instance;
			Act(game.AddScore, game.LoseHeart, game.AddHeart);
		}
		else if(TutorialController.instance)
		{
			var tutorial = TutorialController.instance;
			Act(tutorial.AddScore, tutorial.LoseHeart, tutorial.AddHeart);
		}

		Destroy(gameObject);
	}

	void Act(System.Action<int> addScore, System.Action loseHeart, System.Action addHeart)
	{
		switch(type)
		{
			case FallingType.Money:
				addScore(amount);
				break;
			// Random items subtract, so an amount of 20 lowers the score by 20.
			case FallingType.Random:
				addScore(-amount);
				break;
			case FallingType.Gremlin:
				loseHeart();
				break;
			case FallingType.TravelCard:
				addHeart();
				break;
		}
	}
}
