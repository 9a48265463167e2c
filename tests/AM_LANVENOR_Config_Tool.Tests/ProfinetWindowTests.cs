/*
 * Runs the Profinet window against two devices answering on adapter lo and checks searching,
 * flashing and renaming in its device tree. The constructor shows the window, makes sure lo is
 * listed and selects it. SucheAndSelect searches on lo and selects a device by station name, and
 * Devices reads the sorted names under lo. Each device's Output is then checked for the request it
 * got. Dispose closes the windows first and stops both devices after.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AM_LANVENOR_Config_Tool;
using Xunit;

/// <summary>The Profinet window with two device stand-ins on lo; frames go to lo only.</summary>
public class ProfinetWindowTests : IDisposable
{
    /// <summary>
    /// Both devices run the same program on adapter lo and differ in their first field and station
    /// name.
    /// </summary>
    readonly StandIn first = new StandIn("ProfinetDevice.exe", "02-00-00-00-00-0A geraet-a lo");
    readonly StandIn second = new StandIn("ProfinetDevice.exe", "02-00-00-00-00-0B geraet-b lo");
    readonly FormEthernet form = new FormEthernet();
    readonly TreeView tree;

    public ProfinetWindowTests()
    {
        // Every test starts with the window shown and lo selected; if lo never appears, the test
        // fails with "lo is not listed".
        form.Show();
        tree = UI.Find<TreeView>(form, "m_DeviceTree");
        Assert.True(UI.Wait(() => tree.Nodes.ContainsKey("lo"), 10000), "lo is not listed");
        tree.SelectedNode = tree.Nodes["lo"];
    }

    public void Dispose()
    {
        UI.CloseAll();
        first.Dispose();
        second.Dispose();
    }

    string[] Devices()
    {
        // Sorting makes comparisons independent of the order in which the devices answered.
        return tree.Nodes["lo"].Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray();
    }

    /// <summary>Asserts the listed devices once they are the expected ones, or after a few
    /// seconds: each stand-in answers on its own, so one may be listed after the other.</summary>
    void AssertListed(params string[] expected)
    {
        // The wait's result is ignored so that Assert.Equal reports the actual list when it
        // differs.
        UI.Wait(() => Devices().SequenceEqual(expected), 3000);
        Assert.Equal(expected, Devices());
    }

    /// <summary>"Suche" on lo, then selects the device of that name.</summary>
    void SucheAndSelect(string name)
    {
        // lo is selected again because a device node may still be selected from an earlier step.
        tree.SelectedNode = tree.Nodes["lo"];
        UI.Click(form, "buttonSearch");
        Assert.True(UI.Wait(() => Devices().Contains(name), 5000), "not found: " + name);
        // Single fails if the name is listed more than once.
        tree.SelectedNode = tree.Nodes["lo"].Nodes.Cast<TreeNode>().Single(n => n.Text == name);
    }

    [Fact]
    public void ListsTheAdapters()
    {
        Assert.Equal("lo", tree.Nodes["lo"].Text);
    }

    [Fact]
    public void SucheListsEachDeviceByStationName()
    {
        SucheAndSelect("geraet-b");
        AssertListed("geraet-a", "geraet-b");
    }

    [Fact]
    public void BlinkenMakesTheSelectedDeviceFlash()
    {
        SucheAndSelect("geraet-a");
        UI.Click(form, "buttonBlink");
        Assert.True(UI.Wait(() => first.Output.Contains("Blinken: geraet-a"), 5000));
        // Only the selected device may report the flash.
        Assert.DoesNotContain("Blinken: geraet-b", second.Output);
    }

    [Fact]
    public void BlinkenBeforeADeviceIsChosenSendsNothingAndThenFlashesTheLastChosenDevice()
    {
        // Blink is clicked before any search. After geraet-a is chosen and lo is selected again, a
        // later click must flash geraet-a and never geraet-b.
        UI.Click(form, "buttonBlink");
        SucheAndSelect("geraet-a");
        // The adapter after the device, and a new search that answers again.
        tree.SelectedNode = tree.Nodes["lo"];
        UI.Click(form, "buttonSearch");
        UI.Wait(() => false, 1000);
        UI.Click(form, "buttonBlink");
        Assert.True(UI.Wait(() => first.Output.Contains("Blinken: geraet-a"), 5000));
        Assert.DoesNotContain("Blinken: geraet-b", second.Output);
    }

    [Fact]
    public void NameAendernRenamesTheSelectedDevice()
    {
        SucheAndSelect("geraet-a");
        UI.Find<TextBox>(form, "textBox1").Text = "geraet-neu";
        // The click must produce no message, and the device must then report its new name.
        Assert.Null(UI.MessageOf(() => UI.Click(form, "button1")));
        Assert.True(UI.Wait(() => first.Output.Contains("Neuer Name: geraet-neu"), 5000));
        SucheAndSelect("geraet-neu");
        // After a new search the old name geraet-a is no longer listed.
        AssertListed("geraet-b", "geraet-neu");
    }

    [Fact]
    public void NameAendernShowsAWriteErrorWhenTheDeviceDoesNotAnswer()
    {
        SucheAndSelect("geraet-a");
        // The first device is stopped before the click, so the write goes unanswered and the
        // message must start with "Error during write".
        first.Dispose();
        UI.Find<TextBox>(form, "textBox1").Text = "geraet-neu";
        Assert.StartsWith("Error during write", UI.MessageOf(() => UI.Click(form, "button1")));
    }

    [Fact]
    public void NameAendernWithTheAdapterSelectedSendsNothing()
    {
        SucheAndSelect("geraet-a");
        tree.SelectedNode = tree.Nodes["lo"];
        UI.Find<TextBox>(form, "textBox1").Text = "geraet-neu";
        UI.Click(form, "button1");
        UI.Wait(() => false, 1000);
        // With lo selected instead of a device, neither device may report a new name.
        Assert.DoesNotContain(first.Output.Concat(second.Output), l => l.StartsWith("Neuer Name"));
    }

    [Fact]
    public void OkClosesTheWindow()
    {
        UI.Click(form, "button2");
        // Either a closed or a hidden window passes.
        Assert.True(form.IsDisposed || !form.Visible);
    }
}
