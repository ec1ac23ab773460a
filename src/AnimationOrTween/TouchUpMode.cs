/*
 * Enums for play direction and for when to enable or disable around playing; in Direction and
 * DisableCondition, -1 goes with reverse, 0 with neither, 1 with forward.
 */
namespace AnimationOrTween
{    
    public enum Direction
    {
        Reverse = -1,        
        Toggle = 0,        
        Forward = 1,        
    }
    
    public enum DisableCondition
    {
        DisableAfterReverse = -1,        
        DoNotDisable = 0,        
        DisableAfterForward = 1,        
    }
    
    public enum EnableCondition
    {
        DoNothing = 0,        
        EnableThenPlay = 1,        
    }
}
