using System.Collections.Generic;

/// <summary>
/// A saved level; empty for a new game.
/// </summary>
public class LevelData
{
    public List<int> destroyed_trees = new List<int>();
}
