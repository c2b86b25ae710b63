/// <summary>
/// Stars and score of one finished play of a level.
/// </summary>
public class LevelResult
{
    public int stars;
    public int score;
}
