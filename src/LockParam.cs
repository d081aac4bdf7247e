using System;

/// <summary>
/// What a ship needs to be unlocked: the player's saved level, damage and last hits must each reach
/// these.
/// </summary>
[Serializable]
public class LockParam
{
    public int level;
    public int damage;
    public int lastHits;
}
