/*
 * Tests the file copier's form, whose types are reached through the extern alias Copier. Each test
 * gets a new primary folder holding a.txt and b.txt, and a secondary folder path that exists only
 * once a test creates it. The form is shown, and the constructor waits until it lists both files.
 * The tests click buttons by calling the handler names, answer each message box with "OK", and
 * count how many boxes came up.
 */
extern alias Copier;

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using AppPaths = Copier::AppPaths;

/// <summary>
/// The file copier (002_part): its form, with the card folders pointed at folders of the test's.
/// </summary>
public class CopierTests : IDisposable
{
    private readonly string primary = Ui.TempDir();
    /// <summary>
    /// Not created here, so it starts out missing; a test creates it to make it appear.
    /// </summary>
    private readonly string secondary = Path.Combine(Path.GetTempPath(), "parts-usb-" + Guid.NewGuid().ToString("N"));
    private readonly Copier::MainForm form = new Copier::MainForm();

    public CopierTests()
    {
        // The form is built by the field initializer before these lines run, so these folders
        // count only from Show onward.
        AppPaths.PrimaryFolder = primary + "/";
        AppPaths.SecondaryFolder = secondary + "/";
        File.WriteAllText(Path.Combine(primary, "a.txt"), "alpha");
        File.WriteAllText(Path.Combine(primary, "b.txt"), "beta");
        form.Show();
        // Waits up to 1000 ms for the form's next look at the folder.
        Assert.True(Ui.WaitFor(() => Source.Items.Count == 2, 1000));
    }

    public void Dispose()
    {
        form.Dispose();
        // Tests that delete the primary folder create it again before they end, so this delete
        // still finds it.
        Directory.Delete(primary, true);
        if (Directory.Exists(secondary))
        {
            Directory.Delete(secondary, true);
        }
    }

    /// <summary>
    /// Reads the private list again on each use, so it always returns the form's current control.
    /// </summary>
    private ListBox Source { get { return Ui.Get<ListBox>(form, "sourceFileList"); } }

    private ListBox Selected { get { return Ui.Get<ListBox>(form, "selectedFileList"); } }

    private static string[] Names(ListBox list)
    {
        // Sorted, so a comparison does not depend on the order the form listed the files.
        return list.Items.Cast<string>().OrderBy(n => n).ToArray();
    }

    [Fact]
    public void FolderListingFollowsTheCardFolders()
    {
        // Each change shows within a second (the form looks every half second).
        Assert.Equal(new[] { "a.txt", "b.txt" }, Names(Source));
        Assert.True(form.primaryFolderButton.Enabled);

        Directory.Delete(primary, true);
        // Losing the primary folder empties the list and disables its button.
        Assert.True(Ui.WaitFor(() => Source.Items.Count == 0 && !form.primaryFolderButton.Enabled, 1000));

        Directory.CreateDirectory(secondary);
        File.WriteAllText(Path.Combine(secondary, "c.txt"), "gamma");
        Assert.True(Ui.WaitFor(() => Source.Items.Count == 1, 1000));
        Assert.Equal(new[] { "c.txt" }, Names(Source));
        Assert.True(form.secondaryFolderButton.Enabled);

        Directory.Delete(secondary, true);
        Assert.True(Ui.WaitFor(() => Source.Items.Count == 0 && !form.secondaryFolderButton.Enabled, 1000));
        Directory.CreateDirectory(primary);
    }

    [Fact]
    public void AddAndRemoveBuildTheSelection()
    {
        Source.SelectedItem = "b.txt";
        Ui.Click(form, "AddButton_Click");
        Assert.Equal(new[] { "b.txt" }, Names(Selected));

        // Adding all twice still gives two entries: a file already selected is not added again.
        Ui.Click(form, "AddAllButton_Click");
        Ui.Click(form, "AddAllButton_Click");
        Assert.Equal(new[] { "a.txt", "b.txt" }, Names(Selected));

        Selected.SelectedItem = "a.txt";
        Ui.Click(form, "RemoveButton_Click");
        Assert.Equal(new[] { "b.txt" }, Names(Selected));

        Ui.Click(form, "RemoveAllButton_Click");
        Assert.Empty(Selected.Items);
    }

    [Fact]
    public void CopyPutsTheSelectedFilesInTheProgramFolder()
    {
        // Files are copied into the program's own base directory; the finally block removes the
        // copy.
        string target = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "a.txt");
        Ui.Click(form, "AddAllButton_Click");
        Selected.Items.Remove("b.txt");
        try
        {
            var shown = Ui.Answering(() => Ui.Click(form, "CopyFilesButton_Click"), "OK");
            Assert.Equal("alpha", File.ReadAllText(target));
            Assert.False(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "b.txt")));
            // One file copied gives a progress value of 1, and the one message box is the closing
            // notice.
            Assert.Equal(1, Ui.Get<ProgressBar>(form, "copyProgressBar").Value);
            Assert.Single(shown);
        }
        finally
        {
            File.Delete(target);
        }
    }

    [Fact]
    public void EachFaultGetsANotice()
    {
        Source.ClearSelected();
        // With nothing selected, Add and Remove each raise one notice; Copy with an empty
        // selection raises one too.
        Assert.Single(Ui.Answering(() => Ui.Click(form, "AddButton_Click"), "OK"));
        Assert.Single(Ui.Answering(() => Ui.Click(form, "RemoveButton_Click"), "OK"));
        Assert.Empty(Selected.Items);
        Assert.Single(Ui.Answering(() => Ui.Click(form, "CopyFilesButton_Click"), "OK"));

        // A selected file that is gone by the time of the copy: its own notice, then the closing one.
        Ui.Click(form, "AddAllButton_Click");
        Selected.Items.Remove("b.txt");
        File.Delete(Path.Combine(primary, "a.txt"));
        // a.txt was deleted after it was selected: its own notice plus the closing one, and
        // nothing is counted as copied.
        Assert.Equal(2, Ui.Answering(() => Ui.Click(form, "CopyFilesButton_Click"), "OK", "OK").Count);
        Assert.Equal(0, Ui.Get<ProgressBar>(form, "copyProgressBar").Value);

        // No source folder any more.
        Directory.Delete(primary, true);
        // Copy is tried only after the form has seen that the folder is gone.
        Assert.True(Ui.WaitFor(() => !form.primaryFolderButton.Enabled, 1000));
        Selected.Items.Add("a.txt");
        Assert.Single(Ui.Answering(() => Ui.Click(form, "CopyFilesButton_Click"), "OK"));
        Directory.CreateDirectory(primary);
    }

    [Fact]
    public void ExitClosesTheProgram()
    {
        Ui.Click(form, "ExitButton_Click");
        // Exit disposes the form; the later Dispose call disposes it a second time.
        Assert.True(form.IsDisposed);
    }
}
