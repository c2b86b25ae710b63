/// <summary>
/// An achievement as Facebook knows it: the Graph id of the achievement object.
/// </summary>
public class FacebookAchievement
{
    public string id;

    public FacebookAchievement() { }

    public FacebookAchievement(string id)
    {
        this.id = id;
    }
}
