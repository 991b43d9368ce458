/*
 * Holds the plugin version as one integer constant and two string constants.
 */
namespace GooglePlayGames
{
    public class PluginVersion
    {
        public const int VersionInt = 4105;
        public const string VersionString = "0.10.09";
        public const string VersionKey = "01009";
    }
}
