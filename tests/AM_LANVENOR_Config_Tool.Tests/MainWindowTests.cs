/*
 * Checks the main window. Scanning the bus port lists each answering module, and a wrong port name
 * gives an error. Opening a module shows the group boxes of its type, and the Profinet button
 * opens the Profinet window. BusTest is the shared base that supplies the bus for these tests and
 * for the dialog and logging tests.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AM_LANVENOR_Config_Tool;
using Xunit;

/// <summary>A bus simulator for each test; every window is closed after it.</summary>
public abstract class BusTest : IDisposable
{
    protected readonly Bus bus = new Bus();

    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so every test gets its
    /// own Bus; windows are closed before the bus is disposed.
    /// </summary>
    public void Dispose()
    {
        UI.CloseAll();
        bus.Dispose();
    }
}

public class MainWindowTests : BusTest
{
    [Fact]
    public void SuchenListsEveryModuleWithTypeAndFirmware()
    {
        var main = UI.Scan(bus.Port);
        // Each row is its subitem texts joined by spaces: address, type and firmware.
        var rows = UI.Find<ListView>(main, "listViewModules").Items.Cast<ListViewItem>()
            .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        // Addresses 9-50 do not answer and are not listed.
        Assert.Equal(new[] { "1 AI-RTD 53", "2 16DI 12", "3 AI-UI 40", "4 16DQ 20", "5 8AQ 41", "6 8DM 30", "7 RC 10", "8 2PN 25" }, rows);
    }

    [Fact]
    public void WrongPortShowsSchnittstellenfehler()
    {
        var main = new FormMain();
        main.Show();
        // Appending -fehlt gives a port name that does not exist, so Suchen must fail and list no
        // module.
        UI.Find<ComboBox>(main, "comboBoxPort").Text = bus.Port + "-fehlt";
        Assert.Equal("Schnittstellenfehler", UI.MessageOf(() => UI.Click(main, "buttonSuchen")));
        Assert.Empty(UI.Find<ListView>(main, "listViewModules").Items);
    }

    [Fact]
    public void DoubleClickOpensModuleWindowWithTheBoxesOfItsType()
    {
        var device = UI.Open(UI.Scan(bus.Port), 1);
        Assert.Contains("AI-RTD", device.Text);
        // Only visible group boxes count, sorted by title, so their layout order does not matter.
        var shown = device.Controls.OfType<GroupBox>().Where(g => g.Visible).Select(g => g.Text).OrderBy(t => t);
        Assert.Equal(new[] { "Eingänge", "Fehler", "Konfiguration", "Logging" }, shown);
    }

    [Fact]
    public void ProfinetOpensTheProfinetWindow()
    {
        var main = new FormMain();
        main.Show();
        UI.Click(main, "buttonProfinet");
        Assert.True(UI.Wait(() => Application.OpenForms.OfType<FormEthernet>().Any(f => f.Visible), 5000));
    }
}
