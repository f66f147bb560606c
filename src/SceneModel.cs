/// <summary>
/// A street's attributes: the player level that unlocks it and its name.
/// </summary>
public class SceneModel
{
    public int unlockLv;
    public string name;
}
