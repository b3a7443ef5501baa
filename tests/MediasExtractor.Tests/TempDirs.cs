/*
 * Each NewDir call makes a uniquely named folder and records it, and Dispose deletes those folders
 * after the test. Tests run one at a time because they swap Console.Out and share WinForms
 * application state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test fresh folders under the temp path and removes them afterwards.
/// </summary>
public abstract class TempDirs : IDisposable
{
    private readonly List<string> dirs = new List<string>();

    protected string NewDir()
    {
        // The "N" format gives 32 hex digits with no dashes, so names never clash.
        string dir = Path.Combine(Path.GetTempPath(), "MediasExtractor.Tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        dirs.Add(dir);
        return dir;
    }

    protected static string Touch(params string[] parts)
    {
        string path = Path.Combine(parts);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // The file's content is its own path, so tests can tell where a copy came from.
        File.WriteAllText(path, path);
        return path;
    }

    public void Dispose()
    {
        foreach (string dir in dirs)
        {
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
