/*
 * Holds the game status string, null until something sets it, reached through SingletonPattern's
 * Instance.
 */
using DraraTix_Developer;

public class GameManager : SingletonPattern<GameManager>
{
	public string GameStatus;
}
