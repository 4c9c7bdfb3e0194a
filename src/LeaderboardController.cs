/*
 * Posts the stored name, email and total score to DataManager.leaderboardUrl, but only when both
 * name and email are non-blank after trimming. The JSON reply is parsed into RankBoard: board
 * supplies the top three rows and rank supplies the player's own place. On a network error, only
 * the loading text changes and the four panels stay hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// JsonUtility fills only fields of serializable types, so these classes mirror the reply's keys:
/// rank and board, plus name and score per row, all read as strings.
/// </summary>
[System.Serializable]
public class RankBoard
{
	public string rank;
	public RankRow[] board;
}

[System.Serializable]
public class RankRow
{
	public string name;
	public string score;
}

public class LeaderboardController : MonoBehaviour
{
	private RankingPanel[] rankings;

	private Text textLoading;
	private Text textYour;
	private Text textTopRank;
	
	void Awake()
	{
		textLoading = GameObject.Find("Text Loading").GetComponent<Text>();
		textYour = GameObject.Find("Text Your").GetComponent<Text>();
		textYour.enabled = false;
		textTopRank = GameObject.Find("Text Top Rank").GetComponent<Text>();
		textTopRank.enabled = false;

		rankings = new RankingPanel[4];
		for (int i = 0; i < rankings.Length; i++)
		{
			rankings[i] = GameObject.Find("Ranking Panel " + (i + 1)).GetComponent<RankingPanel>();
			rankings[i].gameObject.SetActive(false);
		}
		
		if(DataManager.name.Trim() != string.Empty && DataManager.email.Trim() != string.Empty)
		{
			StartCoroutine(SubmitData());
		}
	}

	System.Collections.IEnumerator SubmitData()
	{
		WWWForm form = new WWWForm();
		form.AddField("name", DataManager.name);
		form.AddField("email", DataManager.email);
		form.AddField("score", DataManager.score);

		WWW www = new WWW(DataManager.leaderboardUrl, form);
		yield return www;

		if(www.error != null)
		{
			Debug.Log(www.error);
			textLoading.text = "Please connect to the internet to see the leaderboard";
		}
		else
		{
			textLoading.enabled = false;
			textYour.enabled = true;
			textTopRank.enabled = true;

			// Reads board entries 0 to 2, so the reply needs at least three rows. The fourth panel
			// combines the server's rank with the local name and score.
			RankBoard data = JsonUtility.FromJson<RankBoard>(www.text);

			rankings[0].SetData(false, "1", data.board[0].name, data.board[0].score);
			rankings[1].SetData(false, "2", data.board[1].name, data.board[1].score);
			rankings[2].SetData(false, "3", data.board[2].name, data.board[2].score);
			rankings[3].SetData(true, data.rank, DataManager.name, DataManager.score.ToString());

			for (int i = 0; i < 4; i++)
			{
				rankings[i].gameObject.SetActive(true);
			}
		}
	}
}
