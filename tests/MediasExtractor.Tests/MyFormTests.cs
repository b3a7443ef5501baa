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
}
