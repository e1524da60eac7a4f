/*
 * Level state holding the IDs of trees already destroyed.
 */
using System.Collections.Generic;

public class LevelData
{
    public List<int> destroyed_trees = new List<int>();
}
