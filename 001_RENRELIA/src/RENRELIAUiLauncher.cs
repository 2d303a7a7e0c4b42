/*
 * Controls native UI screens through the Android "RenreliaUnityUi" class: it launches a
 * RENRELIAUiUri, reports or closes the current view, and keeps UI event listeners in the shared
 * set RENRELIAEventListener.sUiEventListnerSet. Each native call opens and disposes its own
 * wrapper.
 */
using EVDANO.Renrelia;

public class RENRELIAUiLauncher
{
    /// <summary>
    /// Created lazily on the first GetInstance call; the instance itself holds no state, since
    /// listeners live in RENRELIAEventListener.
    /// </summary>
    private static RENRELIAUiLauncher sInstance = null;
    public static RENRELIAUiLauncher GetInstance()
    {
        if (sInstance == null)
        {
            sInstance = new RENRELIAUiLauncher();
        }
        return sInstance;
    }

    public interface RENRELIAUiEventListener
    {
        void OnShow();
        void OnHide();
        void OnClose();
    }

    /// <summary>
    /// A null uri, for example the result of a failed GetUiUri, returns false without touching
    /// Java. Otherwise only uiUri.uiUriNum is sent, and Java's bool is returned.
    /// </summary>
    public bool Launch(RENRELIAUiUri uiUri)
    {
        if (uiUri == null)
        {
            return false;
        }
        return renreliaUilaunch(uiUri.uiUriNum);
    }

    public RENRELIAUiUri GetCurrentView()
    {
        // Each call wraps a new native number in a new RENRELIAUiUri that owns a Java wrapper; dispose
        // it when done. No -1 check is made here.
        return new RENRELIAUiUri(renreliaUiGetCurrentView());
    }

    public void CloseAllView()
    {
        renreliaUiCloseAllView();
    }

    public bool IsShow()
    {
        return renreliaIsUiShow();
    }

    /// <summary>
    /// The listener is stored in a static set owned by RENRELIAEventListener, so it stays
    /// registered beyond this call until RemoveUiEventListener removes it.
    /// </summary>
    public void AddUiEventListener(RENRELIAUiEventListener listener)
    {
        RENRELIAEventListener.sUiEventListnerSet.Add(listener);
    }

    public void RemoveUiEventListener(RENRELIAUiEventListener listener)
    {
        // Removal is attempted only when the set already holds the listener, so removing an
        // unknown listener does nothing.
        if (RENRELIAEventListener.sUiEventListnerSet.Contains(listener))
        {
            bool ret = RENRELIAEventListener.sUiEventListnerSet.Remove(listener);
        }
    }
    /*
     * Private method
     */

    private bool renreliaUilaunch(int uiUriNum)
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnityUi"))
        {
            return androidClass.CallStatic<bool>("renreliaUilaunch", uiUriNum);
        }
    }

    private int renreliaUiGetCurrentView()
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnityUi"))
        {
            return androidClass.CallStatic<int>("renreliaUiGetCurrentView");
        }
    }

    private void renreliaUiCloseAllView()
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnityUi"))
        {
            androidClass.CallStatic("renreliaUiCloseAllView");
        }
    }

    private bool renreliaIsUiShow()
    {
        using (var androidClass = new RENRELIAAndroidManager("RenreliaUnityUi"))
        {
            return androidClass.CallStatic<bool>("renreliaIsUiShow");
        }
    }
}
