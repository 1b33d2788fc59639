public class GameController {
	// the game waits paused until the bonus popup is dismissed
	public static bool gamePaused=true;
	public static int timer;
	public static int startTime;
}
