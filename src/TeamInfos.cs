/// <summary>
/// A team's score: the keys its players brought to its chest.
/// </summary>
[System.Serializable]
public class TeamInfos
{
    public int KeyInChest;
}
