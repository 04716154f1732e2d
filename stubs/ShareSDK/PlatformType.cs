// Stand-in for the share SDK's PlatformType, the platform that its listeners in src/cn/sharesdk name.
// The SDK has no service here: no call of the game reaches it, so no platform is named.
namespace cn.sharesdk.unity3d
{
	public enum PlatformType
	{
	}
}
