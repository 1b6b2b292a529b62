// Stand-in for the Facebook SDK's namespace, which PlayerData imports and does not use.
namespace Facebook.Unity
{
    public static class FB { }
}
