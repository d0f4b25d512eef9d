/// <summary>
/// Tip popup type that inherits all of its behavior from UITips unchanged.
/// </summary>
public class CZTips : UITips {
}
