/*
 * Checks how AndroidSecondaryStorage lays out its files: each key becomes a file under the
 * persistent data path that holds its value as UTF-8 Base64. Each test gets a fresh temporary
 * folder set as EngineHost.PersistentDataPath. Dispose clears the path and deletes the folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AndroidSecondaryStorageTest : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "storage-test-" + Guid.NewGuid());

    public AndroidSecondaryStorageTest() { EngineHost.PersistentDataPath = folder; }

    public void Dispose()
    {
        EngineHost.PersistentDataPath = null;
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    [Fact]
    public void AKeyIsKeptInABase64FileNamedAfterIt()
    {
        // The name is trimmed and its inner space becomes an underscore, so " last page " and
        // "last page" both map to the file last_page.
        AndroidSecondaryStorage.SetKey(" last page ", "pagină 13");
        string file = Path.Combine(folder, "last_page");
        Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("pagină 13")), File.ReadAllText(file));
        Assert.True(AndroidSecondaryStorage.Exists("last_page"));
        Assert.Equal("pagină 13", AndroidSecondaryStorage.GetKey("last page", "none"));
    }

    [Fact]
    public void AMissingOrUnreadableKeyGivesTheDefaultAndABadNameThrows()
    {
        Assert.False(AndroidSecondaryStorage.Exists("missing"));
        Assert.Equal("none", AndroidSecondaryStorage.GetKey("missing", "none"));
        Directory.CreateDirectory(folder);
        // A file whose text is not valid Base64 reads back as the default instead of throwing.
        File.WriteAllText(Path.Combine(folder, "broken"), "not base64!");
        Assert.Equal("none", AndroidSecondaryStorage.GetKey("broken", "none"));
        // Names holding path separators or dots, or made only of blanks, are refused with
        // FormatException.
        Assert.Throws<FormatException>(() => AndroidSecondaryStorage.SetKey("../x", "v"));
        Assert.Throws<FormatException>(() => AndroidSecondaryStorage.GetKey("a.b", "v"));
        Assert.Throws<FormatException>(() => AndroidSecondaryStorage.Exists("  "));
    }
}
