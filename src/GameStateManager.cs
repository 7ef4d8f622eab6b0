/// <summary>
/// Holds the one current GAME_STATE that the menus, the game and the loader switch on.
/// </summary>
public class GameStateManager
{
	private static GAME_STATE gameState = GAME_STATE.LOAD;
	
	public static GAME_STATE GetGameState()
	{
		return gameState;
	}
	
	public static void SetGameState(GAME_STATE state)
	{
		gameState = state;
	}
}
