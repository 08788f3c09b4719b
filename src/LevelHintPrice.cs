/// <summary>
/// Returns a flat hint price of 250 whatever the level ID.
/// </summary>
public static class LevelHintPrice{
    public static int getPrice(int levelID) {
        return 250;
    }
}
