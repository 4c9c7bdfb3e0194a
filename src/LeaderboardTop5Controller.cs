/*
 * Fetches DataManager.leaderboardUrl with a plain request that sends no player data. It fills five
 * ranking panels from the first five board entries, numbered 1 to 5. The panels stay hidden until
 * the reply is parsed; on a network error, only the loading text changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardTop5Controller : MonoBehaviour
{
	private RankingPanel[] rankings;

	private Text textLoading;
	private Text textTopRank;
	
	void Awake()
	{
		textLoading = GameObject.Find("Text Loading").GetComponent<Text>();
		textTopRank = GameObject.Find("Text Top Rank").GetComponent<Text>();
		textTopRank.enabled = false;

		rankings = new RankingPanel[5];
		for (int i = 0; i < rankings.Length; i++)
		{
			rankings[i] = GameObject.Find("Ranking Panel " + (i + 1)).GetComponent<RankingPanel>();
			rankings[i].gameObject.SetActive(false);
		}
		
		StartCoroutine(SubmitData());
	}

	System.Collections.IEnumerator SubmitData()
	{
		WWW www = new WWW(DataManager.leaderboardUrl);
		yield return www;

		if(www.error != null)
		{
			Debug.Log(www.error);
			textLoading.text = "Please connect to the internet to see the leaderboard";
		}
		else
		{
			textLoading.enabled = false;
			textTopRank.enabled = true;

			RankBoard data = JsonUtility.FromJson<RankBoard>(www.text);

			// Indexes board entries 0 to 4, so the reply needs at least five rows.
			for (int i = 0; i < 5; i++)
			{
				rankings[i].SetData(false, (i + 1).ToString(), data.board[i].name, data.board[i].score);
				rankings[i].gameObject.SetActive(true);
			}
		}
	}
}
