/// <summary>
/// A bike's attributes; the bonuses are fractions (0.2 is 20%).
/// </summary>
public class MotoModel
{
    public float scoreBonus;
    public float coinsBonus;
    public int unlockCoins;
}
