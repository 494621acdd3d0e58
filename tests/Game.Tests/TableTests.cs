/*
 * Loads copies of lineup.txt rows from a temporary folder to test the table format. With
 * Resources.Root pointed at that folder, LineUpPropertyLoader reads whole rows, still finds the
 * row after a blank line, and rejects a row that is one column short. The old root is restored
 * before the folder is deleted.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The table format that every loader rests on (jobs.md section 2.1).</summary>
public class TableTests
{
    [Fact]
    public void ATableLoadsOnlyWithTheLoadersColumnCountAndSkipsEmptyLines()
    {
        string root = Resources.Root;
        string[] lines = File.ReadAllLines(Path.Combine(root, "GameData", "data", "lineup.txt"));
        string dir = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(dir, "GameData", "data"));
        string file = Path.Combine(dir, "GameData", "data", "t.txt");
        // Every load below resolves GameData/data/t.txt against this root, so the loader reads the
        // file written here rather than the shipped one.
        Resources.Root = dir;
        try
        {
            File.WriteAllText(file, lines[0] + "\n" + lines[1] + "\n" + lines[2]);
            LineUpPropertyLoader loader = new LineUpPropertyLoader();
            Assert.True(loader.LoadProperty("GameData/data/t.txt"));
            Assert.Equal("3-4-3", loader.GetProperty(31001).ToString((uint)eLineUpDataProperty.NAME));
            Assert.Equal(new[] { "90", "102", "114" }, loader.GetProperty(31001).ToMultiString((uint)eLineUpDataProperty.FORWARD_POS, "&"));
            Assert.Null(loader.GetProperty(39999));

            // A blank line between the rows and a trailing newline must be skipped, and
            // GetProperty(31002) shows that the row after the blank line was still read.
            File.WriteAllText(file, lines[0] + "\n" + lines[1] + "\n\n" + lines[2] + "\n");
            loader = new LineUpPropertyLoader();
            Assert.True(loader.LoadProperty("GameData/data/t.txt"));
            Assert.NotNull(loader.GetProperty(31002));

            // Cutting the row at its last tab drops its final column, so the row no longer has the
            // loader's column count and LoadProperty returns false.
            File.WriteAllText(file, lines[0] + "\n" + lines[1].Substring(0, lines[1].LastIndexOf('\t')));
            Assert.False(new LineUpPropertyLoader().LoadProperty("GameData/data/t.txt"));
        }
        finally
        {
            // The root goes back first so that later tests read the real data, and only then is
            // the temporary folder removed.
            Resources.Root = root;
            Directory.Delete(dir, true);
        }
    }
}
