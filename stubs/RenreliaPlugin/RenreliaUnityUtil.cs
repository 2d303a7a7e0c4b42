// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityUtil.
namespace RenreliaPlugin
{
    public class RenreliaUnityUtil
    {
        public string renreliaGetRenreliaSDKVersion() { return "2.39.0"; }
    }
}
