/// <summary>
/// The save data of a new game: three shops, only shop 1 (index 0) unlocked, no money, no
/// reputation and no stars.
/// </summary>
[System.Serializable]
public class InitialGameData
{
    public int money;
    public int totalReputation;
    public int[] shopReputation = new int[3];
    public int[] shopStarNumber = new int[3];
    // A true entry means the shop is unlocked.
    public bool[] shopLock = new bool[] { true, false, false };
}
