/*
 * Checks that a first launch into an empty, uniquely named data folder walks the start scenes in
 * order to level selection and leaves a readable GameData save there.
 */
using System.IO;
using System.Reflection;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartPathReachesLevelSelectionAndWritesTheSave()
    {
        // A new process starts without loaded game data.
        typeof(GameDataManager).GetProperty("gameData").GetSetMethod(true).Invoke(null, new object[] { null });
        // A new GUID folder guarantees no earlier save exists, so Start must create one.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
        Assert.True(Program.Start(dir));
        Assert.Equal(new[] { "Preloading", "Splash", "LanguageSelection", "Title", "LevelSelection" }, Scenes.entered);
        Assert.True(File.Exists(Path.Combine(dir, "GameData.dat")));
        // Deserializing the written file proves it holds a GameData object and not just any bytes.
        Assert.NotNull(DataSerializer.DeserializeBinaryData(Path.Combine(dir, "GameData.dat")) as GameData);
    }
}
