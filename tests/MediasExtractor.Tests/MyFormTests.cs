/*
 * Drives the real window through its named controls: fill the input and output boxes, click
 * StartBT, then pump messages until StartBT is enabled again. The tests then check the status
 * label and the files under the dated output folder. One test runs Module1.Main and closes the
 * first open form from an Application.Idle handler.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MediasExtractor;
using Xunit;

public class MyFormTests : TempDirs
{
    [Fact]
    public void MainShowsTheWindowAndReturnsZeroOnceItCloses()
    {
        string title = null;
        EventHandler closeOnce = null;
        // The handler removes itself first so it runs only once. Idle fires when Main's message
        // loop has nothing left to do, which is after the form is shown.
        closeOnce = (sender, e) =>
        {
            Application.Idle -= closeOnce;
            Form shown = Application.OpenForms[0];
            title = shown.Text;
            shown.Close();
        };
        Application.Idle += closeOnce;

        Assert.Equal(0, Module1.Main(new string[0]));
        Assert.Equal("MyForm", title);
    }

    [Fact]
    public void StartSortsEveryMediaFileIntoTheOutputAndDeletesTheOriginals()
    {
        string input = NewDir();
        string output = NewDir();
        // Split by '-', this name has an 8-character middle part, 20230415, so it is expected
        // under year 2023, month 04.
        string whatsAppImage = Touch(input, "IMG-20230415-WA0001.jpg");
        // No dated middle part, so it goes to Images/others.
        string holiday = Touch(input, "holiday.png");
        string notes = Touch(input, "notes.txt");
        string video = Touch(input, "sub", "VID-20221201-WA0002.mp4");
        // Reuses the first file's name inside a WhatsApp folder, to reach the duplicate path
        // checked below.
        string repeated = Touch(input, "sub", "WhatsApp", "IMG-20230415-WA0001.jpg");

        using (MyForm form = new MyForm())
        {
            form.Show();
            form.Controls["InputB"].Text = input;
            form.Controls["outputB"].Text = output;
            ((Button)form.Controls["StartBT"]).PerformClick();
            WaitForStart(form);
            Assert.Equal("finished", form.Controls["CurentFileL"].Text);
        }

        string day = Path.Combine(output, DateTime.Now.ToString("dd-MM-yyyy"));
        // Touch writes each file's own path as its content, so reading a copy shows which source
        // file landed there.
        Assert.Equal(whatsAppImage, File.ReadAllText(Path.Combine(day, "Images", "2023", "04", "IMG-20230415-WA0001.jpg")));
        Assert.Equal(holiday, File.ReadAllText(Path.Combine(day, "Images", "others", "holiday.png")));
        Assert.Equal(video, File.ReadAllText(Path.Combine(day, "Video", "2022", "12", "VID-20221201-WA0002.mp4")));
        // The repeated name is the fourth file found (index 3): root files, then sub, then sub/WhatsApp.
        Assert.Equal(repeated, File.ReadAllText(Path.Combine(day, "Copy", "Images", "WhatsApp", "2023", "04", "Copy3IMG-20230415-WA0001.jpg")));
        Assert.Equal(4, Directory.GetFiles(day, "*", SearchOption.AllDirectories).Length);
        // Only the text file is left in the input tree, because every media original is deleted
        // after it is copied.
        Assert.Equal(new[] { notes }, Directory.GetFiles(input, "*", SearchOption.AllDirectories));
    }

    [Fact]
    public void StartAfterCancelWaitsForTheWorkerAndAFailedScanIsNotShownAsFinished()
    {
        string input = NewDir();
        Touch(input, "a.jpg");
        using (MyForm form = new MyForm())
        {
            form.Show();
            form.Controls["InputB"].Text = input;
            form.Controls["outputB"].Text = NewDir();
            Button start = (Button)form.Controls["StartBT"];
            start.PerformClick();
            ((Button)form.Controls["CancelBT"]).PerformClick();
            // The worker is still busy until its completion is handled, so Start must be off.
            Assert.False(start.Enabled);
            start.PerformClick();
            WaitForStart(form);
            Assert.Equal("finished", form.Controls["CurentFileL"].Text);

            // The folder is gone by the time Start is pressed, as when a phone is unplugged.
            form.Controls["InputB"].Text = Path.Combine(input, "gone");
            start.PerformClick();
            WaitForStart(form);
            // A scan that fails reports "failed: " and the reason, rather than "finished".
            Assert.StartsWith("failed: ", form.Controls["CurentFileL"].Text);
        }
    }

    [Fact]
    public void StartWithAnEmptyOutputBoxStartsNothing()
    {
        using (MyForm form = new MyForm())
        {
            form.Show();
            form.Controls["InputB"].Text = NewDir();
            ((Button)form.Controls["StartBT"]).PerformClick();
            // Handles any pending messages so that a start, had it happened, would show in the
            // control states.
            Application.DoEvents();

            Assert.True(form.Controls["StartBT"].Enabled);
            Assert.False(form.Controls["CancelBT"].Enabled);
            // The label was never touched, so it still holds its initial empty text.
            Assert.Equal("", form.Controls["CurentFileL"].Text);
        }
    }

    /// <summary>
    /// Pumps messages every 10 ms so completion work posted to the UI thread can run and enable
    /// Start again. After 30 seconds it gives up and fails the final assert.
    /// </summary>
    private static void WaitForStart(MyForm form)
    {
        DateTime deadline = DateTime.Now.AddSeconds(30);
        while (!form.Controls["StartBT"].Enabled && DateTime.Now < deadline)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        Assert.True(form.Controls["StartBT"].Enabled);
    }
}
