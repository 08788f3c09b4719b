/// <summary>
/// Returns a flat pre-open price of 1000 coins whatever the level ID.
/// </summary>
public static class LevelPreopenPrice{
    public static int getPrice(int levelID) {
        return 1000;
    }
}
