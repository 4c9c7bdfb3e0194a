/*
 * Holds constant plugin metadata: the version string and two documentation addresses.
 */
namespace UrbanAirship 
{

	public class PluginInfo
	{
	        public const string Version = "2.0.0";

	        public const string APIDocsURL = "http://docs.urbanairship.com/reference/libraries/unity/2.0.0/index.html";

	        public const string GettingStartedGuideURL = "http://docs.urbanairship.com/platform/unity.html";
	}
}
