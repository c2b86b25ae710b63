// Stand-in for the SimpleJSON copy the Adjust SDK carries in its own namespace: com.adjust.sdk.JSON hands on to SimpleJSON.JSON.
namespace com.adjust.sdk
{
    public static class JSON
    {
        public static SimpleJSON.JSONNode Parse(string aJSON)
        {
            return SimpleJSON.JSON.Parse(aJSON);
        }
    }
}
