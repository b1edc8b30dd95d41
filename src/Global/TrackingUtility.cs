/// <summary>
/// Static tracking entry points; both method bodies are empty, so calls do nothing.
/// </summary>
public class TrackingUtility
{
  public static void TrackInit()
  {
  }
  
  public static void TrackEvent( string actionName )
  {
  }
}
