/*
 * Empty types that tie the generic state machine and states to Game.
 */
namespace Pants
{
	public class GameStateMachine : StateMachine<Game>
	{
	}

	public class GameState : State<Game>
	{
	}

	public class MenuGameState : GameState
	{
	}
}
