/*
 * Scene component that, on Awake, becomes the static Instance, survives scene loads and copies its
 * inspector settings into the static RENRELIAUnityPlugin configuration. It then adds a
 * RENRELIACallbackManager to the same GameObject.
 */
using UnityEngine;
using EVDANO.Renrelia;

public class RENRELIAUnityPluginController : MonoBehaviour {

  public int gameNo;
  public RENRELIALaunchingZoneType launchingZone;
  public string gameId = "GAME_ID";
  public string gameVersion = "1.0.0";
  public LogLevelType logLevel = LogLevelType.INFO;
  public bool useUiForVersionCheck = true;
  public bool useUiForWelcomeMessage = true;
  public bool useUiForMaintenance = true; 

  public static RENRELIAUnityPluginController Instance { get; private set; }

  /// <summary>
  /// Both static helpers dereference Instance, so calling either before Awake has run throws a
  /// NullReferenceException.
  /// </summary>
  public static void AddComponent<T>() where T : Component
  {
    Instance.gameObject.AddComponent<T>();
  }

  public static T GetComponent<T>() where T : Component
  {
    return Instance.gameObject.GetComponent<T>();
  }

  /// <summary>
  ///  Unity lifecycle methods
  /// </summary>
  #region Unity_lifecycle
  void Awake () {
    Instance = this;
    // Keeping the object alive across scenes keeps Instance and the added callback component valid
    // after a scene change.
    GameObject.DontDestroyOnLoad (this.gameObject);

    // ObjectName takes this GameObject's name, so renaming the object in the scene changes the
    // value the plugin holds.
    EVDANO.Renrelia.RENRELIAUnityPlugin.ObjectName = this.name;
    EVDANO.Renrelia.RENRELIAUnityPlugin.GameNo = gameNo;
    EVDANO.Renrelia.RENRELIAUnityPlugin.GameId = gameId;
    EVDANO.Renrelia.RENRELIAUnityPlugin.GameVersion = gameVersion;
    EVDANO.Renrelia.RENRELIAUnityPlugin.LaunchingZone = launchingZone;
    EVDANO.Renrelia.RENRELIAUnityPlugin.LogLevel = logLevel;
    EVDANO.Renrelia.RENRELIAUnityPlugin.UseUiForVersionCheck = useUiForVersionCheck;
    EVDANO.Renrelia.RENRELIAUnityPlugin.UseUiForWelcomeMessage = useUiForWelcomeMessage;
    EVDANO.Renrelia.RENRELIAUnityPlugin.UseUiForMaintenance = useUiForMaintenance;
    // add unity callback component.
    this.gameObject.AddComponent<EVDANO.Renrelia.RENRELIACallbackManager> ();
  }
  #endregion
  void Update () {}

}
