/// <summary>
/// Fills RecommandModel.fieldList with the studio's promoted games, which come from its ad service.
/// The code does not hold that service's address, so there are no promoted games: the list is left
/// as it is (empty), and the home screen keeps its default icons.
/// </summary>
public static class RecommandHandler
{
    public static void ObtainRecommand()
    {
    }
}
