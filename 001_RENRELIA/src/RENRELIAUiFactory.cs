/*
 * Turns an action string into a RENRELIAUiUri by asking the Android "RenreliaUnityUi" class for a
 * native number, and returns null when that class reports -1.
 */
using EVDANO.Renrelia;

public class RENRELIAUiFactory
{
    /// <summary>
    /// The returned RENRELIAUiUri owns a Java wrapper, so callers should dispose it when they are
    /// finished with it.
    /// </summary>
    public static RENRELIAUiUri GetUiUri(string action)
    {
        int uiUriNum = renreliaGetUiUri(action);

        // -1 is the native "not ready" answer; returning null lets a caller pass the result
        // straight into RENRELIAUiLauncher.Launch, which returns false for null instead of
        // throwing.
        if (uiUriNum == -1)
        {
            RENRELIALog.Error("RENRELIAUiFactory is not initialized. RENRELIACore.GetInstance().Login or RENRELIAServiceProperties.LoadServiceProperties have to be called.");
            return null;
        }

        RENRELIAUiUri uiUri = new RENRELIAUiUri(uiUriNum);
        return uiUri;
    }

    private static int renreliaGetUiUri(string action)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnityUi"))
        {
            return androidClass.CallStatic<int>("renreliaGetUiUri", action);
        }
    }
}
