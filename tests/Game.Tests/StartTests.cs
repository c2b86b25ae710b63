using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartPathReachesLevelSelectionAndWritesTheSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
        Assert.True(Program.Start(dir));
        Assert.Equal(new[] { "Preloading", "Splash", "LanguageSelection", "Title", "LevelSelection" }, Scenes.entered);
        Assert.True(File.Exists(Path.Combine(dir, "GameData.dat")));
        Assert.NotNull(DataSerializer.DeserializeBinaryData(Path.Combine(dir, "GameData.dat")) as GameData);
    }
}
