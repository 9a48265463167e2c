/*
 * Checks the logging of input and status channels. Ticking a row in a module window adds a named
 * entry to that window's logging list, and samples gathered over time are written by exportLogging
 * as semicolon-separated text. LogTwoInputs sets up the two ticked rows that both tests start
 * from.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using AM_LANVENOR_Config_Tool;
using Xunit;

public class LoggingTests : BusTest
{
    /// <summary>Ticks input rows 0 and 1 of an AI-RTD, as a user clicks them.</summary>
    static CheckedListBox LogTwoInputs(FormDevice device)
    {
        UI.Click(device, "buttonReadInputs");
        var inputs = UI.Find<CheckedListBox>(device, "checkedListBoxIn");
        // Each row is selected before it is ticked, as a click would do; the untick and status
        // steps below keep that order.
        for (int row = 0; row < 2; row++)
        {
            inputs.SelectedIndex = row;
            inputs.SetItemChecked(row, true);
        }
        return UI.Find<CheckedListBox>(device, "checkedListLogging");
    }

    [Fact]
    public void ExportWritesHeaderAndOneRowPerLoggedSlot()
    {
        var device = UI.Open(UI.Scan(bus.Port), 1);
        LogTwoInputs(device);
        // The 3 s timer samples both channels twice.
        string file = Path.GetTempFileName();
        UI.Wait(() => false, 6500);
        device.exportLogging(file);
        string[] lines = File.ReadAllLines(file);
        File.Delete(file);
        // The header starts with Zeit and names each channel as type, address and channel, in
        // ticking order.
        Assert.Equal("Zeit;AI-RTD:1 0;AI-RTD:1 1", lines[0]);
        // There is one header line plus two samples, and each sample ends with the values of
        // channels 0 and 1.
        Assert.Equal(3, lines.Length);
        Assert.EndsWith(";215;220", lines[1]);
        Assert.EndsWith(";215;220", lines[2]);
    }

    [Fact]
    public void TickingAddsLoggingChannelsLoeschenAndNeuRestart()
    {
        var main = UI.Scan(bus.Port);
        var device = UI.Open(main, 1);
        var logging = LogTwoInputs(device);
        var inputs = UI.Find<CheckedListBox>(device, "checkedListBoxIn");
        inputs.SelectedIndex = 1;
        inputs.SetItemChecked(1, false);
        // Unticking row 1 removes its entry, leaving only channel 0.
        Assert.Equal(new object[] { "AI-RTD:1 0" }, logging.Items.Cast<object>());

        var pn = UI.Open(main, 8);
        UI.Click(pn, "buttonReadStatus");
        var status = UI.Find<CheckedListBox>(pn, "checkedListBoxStatus");
        status.SelectedIndex = 12;
        status.SetItemChecked(12, true);
        // Status row 12 of the 2PN appears in that window's own list, written with S before the
        // row number.
        Assert.Equal(new object[] { "2PN:8S12" }, UI.Find<CheckedListBox>(pn, "checkedListLogging").Items.Cast<object>());

        UI.Wait(() => false, 3500);
        UI.Click(device, "button6");
        string file = Path.GetTempFileName();
        device.exportLogging(file);
        // After button6 the export holds only its header line.
        Assert.Single(File.ReadAllLines(file));
        File.Delete(file);
        UI.Click(device, "button4");
        // After button4 the logging list is empty, and no input is ticked after reading the inputs
        // again.
        Assert.Empty(logging.Items);
        UI.Click(device, "buttonReadInputs");
        Assert.Empty(inputs.CheckedItems);
    }
}
