/*
 * Tests for FileHandler that build small trees in fresh temp folders and call StartExplore before
 * CopyFiles or CrateTxt. They then check which files were copied, kept or deleted, the worker's
 * progress reports, and the console listing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Xunit;

public class FileHandlerTests : TempDirs
{
    private static BackgroundWorker Worker()
    {
        // ReportProgress throws unless WorkerReportsProgress is set, and CancelAsync throws unless
        // WorkerSupportsCancellation is set; the cancel test needs both.
        return new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
    }

    [Fact]
    public void CollectsOnlyTheListedLowerCaseExtensionsAndKeepsOriginalsWhenNotErasing()
    {
        string input = NewDir();
        string output = NewDir();
        string[] videos = { Touch(input, "clip-2023-01.mov"), Touch(input, "b.avi"), Touch(input, "c.wmv") };
        // These two are expected to be left out: the JPG because its extension is upper case, the
        // text file because its extension is not listed.
        Touch(input, "upper.JPG");
        Touch(input, "notes.txt");
        List<ProgressChangedEventArgs> reports = new List<ProgressChangedEventArgs>();
        BackgroundWorker bw = Worker();
        bw.ProgressChanged += (sender, e) => reports.Add(e);

        FileHandler handler = new FileHandler(input, output);
        handler.StartExplore();
        handler.CopyFiles(false, bw);

        // A name split by '-' in three parts whose middle is not 8 characters long goes to others.
        string others = Path.Combine(output, DateTime.Now.ToString("dd-MM-yyyy"), "Video", "others");
        // The expected list is exactly the three videos in the others folder, so any extra copy
        // makes the test fail.
        Assert.Equal(videos.Select(v => Path.Combine(others, Path.GetFileName(v))).OrderBy(p => p),
            Directory.GetFiles(output, "*", SearchOption.AllDirectories).OrderBy(p => p));
        // Passing false to CopyFiles must leave all five originals in place.
        Assert.Equal(5, Directory.GetFiles(input).Length);
        // Three files give 1, 2 and 3 thirds of 100, truncated to 33, 66 and 100.
        Assert.Equal(new[] { 33, 66, 100 }, reports.Select(r => r.ProgressPercentage));
        // Both sides are sorted, so the check ignores the order in which files are found.
        Assert.Equal(videos.OrderBy(v => v).Select(v => "coping '" + v + "'"), reports.Select(r => (string)r.UserState).OrderBy(s => s));
    }

    [Fact]
    public void CrateTxtWritesTheCollectedPathsInDiscoveryOrder()
    {
        string input = NewDir();
        string root = Touch(input, "a.jpg");
        Touch(input, "skip.txt");
        string sub = Touch(input, "sub", "b.png");
        string deeper = Touch(input, "sub", "deeper", "c.mp4");
        StringWriter console = new StringWriter();
        TextWriter previous = Console.Out;
        Console.SetOut(console);
        try
        {
            FileHandler handler = new FileHandler(input, NewDir());
            handler.StartExplore();
            handler.CrateTxt();
        }
        finally
        {
            Console.SetOut(previous);
        }

        // Root files come before subfolder files, and skip.txt is absent. The final newline leaves
        // an empty last entry, and TrimEnd removes a '\r' so the check holds for either line
        // ending.
        Assert.Equal(new[] { root, sub, deeper, "" }, console.ToString().Split('\n').Select(l => l.TrimEnd('\r')));
    }

    [Fact]
    public void CancelStopsTheCopyBeforeTheNextFile()
    {
        string input = NewDir();
        string output = NewDir();
        Touch(input, "a.jpg");
        Touch(input, "sub", "b.jpg");
        Touch(input, "sub", "deeper", "c.jpg");
        BackgroundWorker bw = Worker();
        // Cancelling on the first report lets only the first file be copied.
        bw.ProgressChanged += (sender, e) => bw.CancelAsync();

        FileHandler handler = new FileHandler(input, output);
        handler.StartExplore();
        handler.CopyFiles(true, bw);

        Assert.Equal(new[] { "a.jpg" }, Directory.GetFiles(output, "*", SearchOption.AllDirectories).Select(Path.GetFileName));
        // With erase on, only the copied file is removed from the input, so the other two stay.
        Assert.Equal(new[] { "b.jpg", "c.jpg" }, Directory.GetFiles(input, "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(n => n));
    }
}
