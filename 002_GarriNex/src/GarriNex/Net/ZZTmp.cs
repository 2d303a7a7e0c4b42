// TEMPORARY (lead): stands in until ADX_Control (issue 16) is merged; then MAT_Control is an alias to it and this file goes.
public class MAT_Control { public static MAT_Control instance = new MAT_Control(); public void WriteEvent_HeroSelect() {} }
