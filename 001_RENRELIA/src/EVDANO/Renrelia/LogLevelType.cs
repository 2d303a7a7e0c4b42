namespace EVDANO.Renrelia {
  /// <summary>
  /// Level of the SDK's own console log (RENRELIALog): DEBUG shows everything, ERROR only errors.
  /// </summary>
  public enum LogLevelType {
    DEBUG,
    INFO,
    WARN,
    ERROR
  }
}
