/*
 * Runs the leaderboard scenes against an HttpListener on this machine. The listener answers every
 * request with the fixed Board JSON and records each request's method and body in heard. The
 * constructor points DataManager.leaderboardUrl at a free port and sets a name and email that can
 * be posted. Rows reads each RankingPanel's rank, name and score, which lets a test compare the
 * displayed board with Board.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : System.IDisposable
{
	const string Board = "{\"rank\":\"7\",\"board\":[{\"name\":\"A\",\"score\":\"90\"},{\"name\":\"B\",\"score\":\"80\"},{\"name\":\"C\",\"score\":\"70\"},{\"name\":\"D\",\"score\":\"60\"},{\"name\":\"E\",\"score\":\"50\"}]}";

	readonly HttpListener listener = new HttpListener();
	readonly List<string> heard = new List<string>();

	// The boards' peer: a listener on this machine that answers every request with Board.
	public LeaderboardTests()
	{
		// Port 0 lets the system choose a free port. It is released just before the HttpListener
		// takes the same port.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		DataManager.leaderboardUrl = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		listener.Prefixes.Add(DataManager.leaderboardUrl);
		listener.Start();
		Task.Run(Serve);
		DataManager.name = "Bo";
		DataManager.email = "bo@example.com";
	}

	async Task Serve()
	{
		while (true)
		{
			var context = await listener.GetContextAsync();
			// Serve runs on another thread, so writes to heard are locked.
			lock (heard)
				heard.Add(context.Request.HttpMethod + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
			context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(Board));
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		listener.Close();
	}

	static string[] Rows()
	{
		return Engine.Live<RankingPanel>().Select(panel => string.Join(" ", new[] { "Text Rank", "Text Name", "Text Score" }.Select(text => panel.transform.Find(text).GetComponent<Text>().text))).ToArray();
	}

	[Fact]
	public void LeaderboardPostsTheEntryAndShowsTheTopThreeAndThePlayersRank()
	{
		DataManager.score = 40;
		GameTests.Run("load leaderboard", "wait 5");
		// Single means exactly one request was made; the body is form-encoded, with @ sent as %40.
		Assert.Equal("POST name=Bo&email=bo%40example.com&score=40", heard.Single());
		// The top three come from Board. The player's row takes rank 7 from Board and the local
		// name and score.
		Assert.Equal(new[] { "1 A 90", "2 B 80", "3 C 70", "7 Bo 40" }, Rows());
	}

	[Fact]
	public void TopFiveBoardGetsAndShowsFiveRows()
	{
		GameTests.Run("load leaderboard top5", "wait 5");
		Assert.Equal("GET ", heard.Single());
		Assert.Equal(new[] { "1 A 90", "2 B 80", "3 C 70", "4 D 60", "5 E 50" }, Rows());
	}

	[Fact]
	public void BoardsPostNothingWithoutANameOrEmailAndShowTheConnectMessageWhenNothingAnswers()
	{
		DataManager.name = "";
		GameTests.Run("load leaderboard", "wait 5");
		DataManager.name = "Bo";
		DataManager.email = " ";
		GameTests.Run("load leaderboard", "wait 5");
		// An empty name or a blank email means neither board sends any request.
		Assert.Empty(heard);

		// After closing, requests get no answer, and both boards show the connect message.
		listener.Close();
		DataManager.email = "bo@example.com";
		foreach (var board in new[] { "leaderboard", "leaderboard top5" })
		{
			GameTests.Run("load " + board, "wait 5");
			Assert.Equal("Please connect to the internet to see the leaderboard", GameTests.Text("Text Loading"));
		}
	}
}
