// The more-games web view is not in these files: only the flag that the scripts read.
public class WebViewTest {
	public static bool ismoreGamesShowing;
}
