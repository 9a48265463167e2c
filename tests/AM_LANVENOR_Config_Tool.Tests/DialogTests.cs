/*
 * Drives the configuration and output dialogs of module windows and checks the result by reading
 * the module's list again. Each test opens a dialog from one row of a module window through
 * OpenDialog, then picks entries and presses "Setzen" through Setzen. It then compares the re-read
 * rows with what the simulated bus should now hold.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AM_LANVENOR_Config_Tool;
using Xunit;

public class DialogTests : BusTest
{
    /// <summary>Reads the list of a module window and double-clicks one of its rows.</summary>
    T OpenDialog<T>(FormDevice device, string button, string list, int row) where T : Form
    {
        UI.Click(device, button);
        // The row picks the channel the dialog is for, and that same number leads the row text
        // asserted afterwards.
        UI.DoubleClick(UI.Find<ListBox>(device, list), row);
        return UI.Opened<T>();
    }

    /// <summary>Chooses entries in a dialog's two boxes and clicks "Setzen".</summary>
    static void Setzen(Form dialog, string valueBox, int value, int channel = -1)
    {
        // A negative channel, the default, leaves comboBoxChannel as the dialog opened it; only
        // ConfigSetzenWithAlleWritesAllEightChannels passes one (index 1).
        if (channel >= 0) UI.Find<ComboBox>(dialog, "comboBoxChannel").SelectedIndex = channel;
        UI.Find<ComboBox>(dialog, valueBox).SelectedIndex = value;
        UI.Click(dialog, "ButtonSetzen");
    }

    [Fact]
    public void ConfigSetzenWritesOneChannel()
    {
        var rtd = UI.Open(UI.Scan(bus.Port), 1);
        // PT1000 3-Leiter on channel 2: codes 2 and (1).
        Setzen(OpenDialog<FormConfig>(rtd, "buttonReadConf", "listBoxConf", 2), "comboBoxConfig", 3);
        UI.Click(rtd, "buttonReadConf");
        // Only the first four rows are compared: row 2 must carry the new codes, and rows 0, 1 and
        // 3 keep theirs.
        Assert.Equal(new[] { "0 - 1 (0)", "1 - 1 (1)", "2 - 2 (1)", "3 - 2 (1)" }, UI.Items(rtd, "listBoxConf").Take(4));
    }

    [Fact]
    public void ConfigSetzenWithAlleWritesAllEightChannels()
    {
        var ui = UI.Open(UI.Scan(bus.Port), 3);
        // Value index 2 with channel index 1 must reach every channel. After re-reading, all eight
        // rows show code 3, and the whole list is compared.
        Setzen(OpenDialog<FormConfig>(ui, "buttonReadConf", "listBoxConf", 0), "comboBoxConfig", 2, 1);
        UI.Click(ui, "buttonReadConf");
        Assert.Equal(Enumerable.Range(0, 8).Select(j => j + " - 3"), UI.Items(ui, "listBoxConf"));
    }

    [Fact]
    public void SetzenWithoutChoiceSendsNothing()
    {
        var aq = UI.Open(UI.Scan(bus.Port), 5);
        // Both dialogs are confirmed with no box chosen, so the simulator's output may hold
        // nothing beyond its first entry.
        UI.Click(OpenDialog<FormConfig>(aq, "buttonReadConf", "listBoxConf", 0), "ButtonSetzen");
        UI.Click(OpenDialog<FormOutput>(aq, "buttonReadOutput", "checkedListBoxOut", 0), "ButtonSetzen");
        Assert.Empty(bus.Sim.Output.Skip(1));
    }

    [Fact]
    public void SetzenShowsSchnittstellenfehlerWhenTheModuleDoesNotAnswerOrThePortIsGone()
    {
        var aq = UI.Open(UI.Scan(bus.Port), 5);
        var config = OpenDialog<FormConfig>(aq, "buttonReadConf", "listBoxConf", 0);
        var output = OpenDialog<FormOutput>(aq, "buttonReadOutput", "checkedListBoxOut", 0);
        // The simulator is stopped while the port path still exists, which covers a module that
        // does not answer; deleting the port next covers a missing port with the same two dialogs.
        bus.Sim.Dispose();
        Assert.Equal("Schnittstellenfehler", UI.MessageOf(() => Setzen(config, "comboBoxConfig", 0)));
        Assert.Equal("Schnittstellenfehler", UI.MessageOf(() => Setzen(output, "comboBoxOutval", 0)));
        File.Delete(bus.Port);
        Assert.Equal("Schnittstellenfehler", UI.MessageOf(() => Setzen(config, "comboBoxConfig", 0)));
        Assert.Equal("Schnittstellenfehler", UI.MessageOf(() => Setzen(output, "comboBoxOutval", 0)));
    }

    [Fact]
    public void OutputSetzenSwitchesDigitalOutputsAndSetsAnalogPercent()
    {
        var main = UI.Scan(bus.Port);
        var dq = UI.Open(main, 4);
        // 9 EIN, then 8 EIN keeps 9 and 15 on; 0 AUS.
        Setzen(OpenDialog<FormOutput>(dq, "buttonReadOutput", "checkedListBoxOut", 9), "comboBoxOutval", 0);
        Setzen(OpenDialog<FormOutput>(dq, "buttonReadOutput", "checkedListBoxOut", 8), "comboBoxOutval", 0);
        Setzen(OpenDialog<FormOutput>(dq, "buttonReadOutput", "checkedListBoxOut", 0), "comboBoxOutval", 1);
        UI.Click(dq, "buttonReadOutput");
        // Rows 2 and 15 are not written here yet are expected on, rows 8 and 9 are both on, and
        // row 0 is off after AUS.
        Assert.Equal(Enumerable.Range(0, 16).Select(j => j + " - " + (new[] { 2, 8, 9, 15 }.Contains(j) ? 1 : 0)), UI.Items(dq, "checkedListBoxOut"));

        var dm = UI.Open(main, 6);
        Setzen(OpenDialog<FormOutput>(dm, "buttonReadOutput", "checkedListBoxOut", 7), "comboBoxOutval", 0);
        UI.Click(dm, "buttonReadOutput");
        // On the 8DM only row 7 is checked; value index 0 reads back as 1, as on the 16DQ.
        Assert.Equal("7 - 1", UI.Items(dm, "checkedListBoxOut")[7]);

        var aq = UI.Open(main, 5);
        Setzen(OpenDialog<FormOutput>(aq, "buttonReadOutput", "checkedListBoxOut", 0), "comboBoxOutval", 2);
        UI.Click(aq, "buttonReadOutput");
        // On the 8AQ, value index 2 must read back in row 0 as 13824.
        Assert.Equal("0 - 13824", UI.Items(aq, "checkedListBoxOut")[0]);
    }
}
