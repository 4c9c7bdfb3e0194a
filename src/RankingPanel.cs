/*
 * Fills one leaderboard row: three named child texts take rank, name and score, and the row's own
 * image shows only for the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingPanel : MonoBehaviour
{
	// The panel's own image highlights the player's row.
	public void SetData(bool isYou, string rank, string name, string score)
	{
		GetComponent<Image>().enabled = isYou;
		transform.Find("Text Rank").GetComponent<Text>().text = rank;
		transform.Find("Text Name").GetComponent<Text>().text = name;
		transform.Find("Text Score").GetComponent<Text>().text = score;
	}
}
