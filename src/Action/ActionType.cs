/*
 * Lists unit actions: move right, move left, stop, attack, die.
 */
namespace Action
{
    public enum ActionType
    {
        ACTION_MOVE_RIGHT,
        ACTION_MOVE_LEFT,
        ACTION_MOVE_STOP,
        ACTION_ATTACK,
        ACTION_DIE
    }
}
