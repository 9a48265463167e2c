using System;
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
        Assert.Equal("Zeit;AI-RTD:1 0;AI-RTD:1 1", lines[0]);
        Assert.Equal(3, lines.Length);
        Assert.EndsWith(";215;220", lines[1]);
        Assert.EndsWith(";215;220", lines[2]);
    }
}
