/// <summary>
/// Names the PlayerPrefs key under which the no-ads purchase state is kept.
/// </summary>
public class gameEnum {
	public const string NoAds="NoAds";
}
