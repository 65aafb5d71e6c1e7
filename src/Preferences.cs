/*
 * Keeps three display profiles and a selected index as JSON, falling back to defaults when no file
 * exists. Read rejects files over 32 KB or with any field out of range; Write replaces the file
 * through a uniquely named temporary file.
 */
using System;
using System.IO;
using System.Text.Json;

namespace Mythos;

record Theme(
    string Name,
    string Title = "MYTHOS",
    string Subtitle = "Hybrid Violet",
    int Hue = 0,
    int Brightness = 90,
    int Scale = 100,
    bool Clock = true,
    bool Logo = true,
    bool Picture = true)
{
    internal bool Blank => string.IsNullOrWhiteSpace(Name) || string.IsNullOrWhiteSpace(Title);
}

record Preferences(int Selected, Theme[] Profiles)
{
    internal static Preferences Default() => new(0,
    [
        new("Основной", "MYTHOS", "Hybrid Violet", 0, 90, 100, true, true, true),
        new("Север", "MYTHOS", "Полярная ночь", 1, 75, 100, true, true, true),
        new("Сумерки", "MYTHOS", "После заката", 4, 65, 100, true, true, true),
    ]);

    internal static Preferences Read(string path)
    {
        if (!File.Exists(path)) return Default();
        if (new FileInfo(path).Length > 32 * 1024) throw new InvalidDataException();
        var value = JsonSerializer.Deserialize<Preferences>(File.ReadAllText(path));
        // Exactly three profiles are required, and Selected must index one of them; Subtitle alone
        // may be empty, while Name and Title must hold non-whitespace text.
        if (value is null
            || value.Selected < 0 || value.Selected >= 3
            || value.Profiles?.Length != 3
            || Array.Exists(value.Profiles, p => p is null
                || p.Name is null or { Length: <= 0 or > 22 }
                || p.Title is null or { Length: <= 0 or > 26 }
                || p.Subtitle is null or { Length: > 48 }
                || p.Hue is < 0 or >= 6
                || p.Brightness is < 20 or > 100
                || p.Scale is < 85 or > 120
                || p.Blank))
            throw new InvalidDataException();
        return value;
    }

    internal void Write(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        // Placing the temporary file beside the target keeps the move in one directory, and the
        // GUID gives each write its own name.
        var temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
        try
        {
            File.WriteAllText(temp, JsonSerializer.Serialize(this));
            File.Move(temp, path, true);
        }
        finally
        {
            // The temporary file still exists here only when serialising or moving failed, so no
            // stray file is left behind.
            if (File.Exists(temp)) File.Delete(temp);
        }
    }
}
