/// <summary>
/// Star goal of a line level: GameController counts the level's stars when it loads it, and
/// StarScript counts them down.
/// </summary>
public class GameManager {
	public static GameManager _gameManager = new GameManager ();
	public int starinlevelcount;
	public bool LevelComplete;
}
