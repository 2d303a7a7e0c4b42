#if UNITY_IPHONE
#endif

namespace EVDANO.Renrelia {
  public class CoreImpl {
    public string testUserKey = null;

    private static CoreImpl _instance = null;

    public static CoreImpl Instance {
      get {
        if (_instance == null) {
          _instance = new CoreImpl ();
        }
        return _instance;
      }
    }

    public long MemberNo { get; set;}

    public string Ticket { get; set;}

    public RENRELIACore.RENRELIALoginType LoginType { get; set;}

    public bool IsLoggedIn { get; set;}

    public RENRELIACore.RENRELIAState State { get; set;}

    public void Login (int handle) {}

    public void Login (int oauthProviderType, int handle) {}

    public void Logout (int handle) {}
  }
}
