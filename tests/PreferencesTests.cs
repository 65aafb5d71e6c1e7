/*
 * Checks Preferences' defaults, round trip and rejections.
 */
using System;
using System.IO;
using Xunit;

namespace Mythos;

public class PreferencesTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own temp file.
    /// </summary>
    readonly string path = Path.GetTempPath() + Guid.NewGuid();

    [Fact]
    public void NoFileGivesDefaults() => Assert.Equivalent(Preferences.Default(), Preferences.Read(path));

    [Fact]
    public void WriteThenReadGivesChangesBack()
    {
        var written = Preferences.Default() with { Selected = 2 };
        // Profiles is a mutable array, so one nested change checks that profile values also
        // round-trip.
        written.Profiles[1] = written.Profiles[1] with { Hue = 5 };
        written.Write(path);
        Assert.Equivalent(written, Preferences.Read(path));
        // Only one file starts with this name, so Write leaves nothing else behind.
        Assert.Single(Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(path) + "*"));
    }

    [Fact]
    public void ReadRejectsBadFiles()
    {
        Preferences.Default().Write(path);
        var json = File.ReadAllText(path);
        // Each variant alters valid output, and all of them must raise exactly
        // InvalidDataException.
        foreach (var bad in new[] { json.Replace(":100", ":121"), json.Replace("MYTHOS", " "), json.Replace("[", "[{\"Name\":\"x\"},"), json + new string(' ', 32 * 1024) })
        {
            File.WriteAllText(path, bad);
            Assert.Throws<InvalidDataException>(() => Preferences.Read(path));
        }
    }
}
