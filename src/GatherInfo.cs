using System.Collections.Generic;

[System.Serializable]
public class GatherInfo
{
    /// <summary>
    /// The ids of the objects given on death.
    /// </summary>
    public List<int> drop = new List<int>();
}
