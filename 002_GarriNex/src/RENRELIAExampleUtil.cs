/// <summary>
/// Texts the RENRELIA samples show for the answers their callbacks get.
/// </summary>
public static class RENRELIAExampleUtil
{
    /// <summary>
    /// The answer's label and value, on one line, or the value on a line of its own.
    /// </summary>
    public static string GetDisplayCallbackResult(string label, bool value, bool valueOnNewLine)
    {
        return string.Format("{0}{1}{2}", label, valueOnNewLine ? "\n" : " ", value);
    }
}
