/*
 * Serializable list of item IDs; Scenes puts wood IDs here for trees.
 */
using System.Collections.Generic;

[System.Serializable]
public class GatherInfo
{
    public List<int> drop = new List<int>();
}
