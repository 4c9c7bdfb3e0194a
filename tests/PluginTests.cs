/*
 * Tests the plugins on their own: Cooltimer callbacks, OrtoScaler camera sizing, PushMessage
 * parsing and JsonArray wrapping. The assembly attribute turns off test parallelization for the
 * whole assembly, so tests sharing static game state run one after another.
 */
using System.Linq;
using Alrelix;
using UnityEngine;
using UrbanAirship;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
	[Fact]
	public void CooltimerCallsBackOnceAndIsRemovedAndSetAgainReplacesIt()
	{
		var go = new GameObject("Timer");
		int calls = 0;
		Cooltimer.Set(go.transform, 0.5f, () => calls++);
		Player.Run("wait 0.4");
		// With a 0.5 second delay, nothing fires at 0.4 seconds and one call comes at 0.6. The
		// component is then removed, and no second call follows.
		Assert.Equal(0, calls);
		Player.Run("wait 0.2");
		Assert.Equal(1, calls);
		Assert.Null(go.GetComponent<Cooltimer>());
		Player.Run("wait 1");
		Assert.Equal(1, calls);

		int first = 0, second = 0;
		Cooltimer.Set(go.transform, 1, () => first++);
		// The second Set replaces the first timer, so only the 0.2 second callback ever runs.
		Cooltimer.Set(go.transform, 0.2f, () => second++);
		Player.Run("wait 2");
		Assert.Equal((0, 1), (first, second));
	}

	[Fact]
	public void OrtoScalerSizesTheCameraFromTheReferenceResolution()
	{
		var go = new GameObject("Camera");
		var camera = go.AddComponent<Camera>();
		go.AddComponent<OrtoScaler>();
		// Adding the component is enough to set the size, with no further call.
		Assert.Equal(5.76, camera.orthographicSize, 3);
	}

	[Fact]
	public void PushMessageReadsAlertIdentifierAndExtrasAndAnEmptyPayloadIsNull()
	{
		var message = PushMessage.FromJson("{\"alert\":\"Hi\",\"identifier\":\"7\",\"extras\":[{\"key\":\"url\",\"value\":\"home\"}]}");
		Assert.Equal("Hi", message.Alert);
		Assert.Equal("7", message.Identifier);
		Assert.Equal("home", message.Extras["url"]);
		Assert.Null(PushMessage.FromJson("{}"));
	}

	[Fact]
	public void JsonArrayWrapsABareArray()
	{
		Assert.Equal(new[] { 1, 2 }, JsonArray<int>.FromJson("[1,2]").AsEnumerable());
		// A JSON null gives an empty sequence, and ToJson wraps the values under "values".
		Assert.Empty(JsonArray<int>.FromJson("null").AsEnumerable());
		Assert.Equal("{\"values\":[3]}", new JsonArray<int> { values = new[] { 3 } }.ToJson());
	}
}
