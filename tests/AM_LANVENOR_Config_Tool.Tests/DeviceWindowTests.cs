/*
 * Drives the module window as a user would: Suchen scans the simulated bus, a double-click opens a
 * module, and a read button fills a list whose rows are compared with what the bus simulator
 * holds. Some tests change module values through bus.Sim.Input or stop the simulator, so each
 * result depends on the order of input, open and click.
 */
using System.Linq;
using System.Windows.Forms;
using AM_LANVENOR_Config_Tool;
using Xunit;

public class DeviceWindowTests : BusTest
{
    /// <summary>
    /// The first Open of a test creates it and later calls reuse it, so a test scans the bus once
    /// however many module windows it opens.
    /// </summary>
    FormMain main;

    /// <summary>The module window as a user reaches it: "Suchen", then a double-click.</summary>
    FormDevice Open(int address)
    {
        if (main == null) main = UI.Scan(bus.Port);
        return UI.Open(main, address);
    }

    static string[] Read(FormDevice device, string button, string list)
    {
        UI.Click(device, button);
        return UI.Items(device, list);
    }

    /// <summary>The 16 "channel - bit" rows of a digital list with the given bits set.</summary>
    static string[] Bits(int count, params int[] set)
    {
        // Row j reads "j - 1" when j is among set, else "j - 0"; Bits(3, 1) gives "0 - 0", "1 -
        // 1", "2 - 0".
        return Enumerable.Range(0, count).Select(j => j + " - " + (set.Contains(j) ? 1 : 0)).ToArray();
    }

    [Fact]
    public void EingaengeEinlesenShowsTheInputsOfEachType()
    {
        Assert.Equal(new[] { "0 - 215", "1 - 220", "2 - 231", "3 - 245", "4 - 198", "5 - 0", "6 - 1000", "7 - 32767" },
            Read(Open(1), "buttonReadInputs", "checkedListBoxIn"));
        Assert.Equal(Bits(16, 0, 2, 5, 7, 8, 9), Read(Open(2), "buttonReadInputs", "checkedListBoxIn"));
        Assert.Equal(Bits(16, 0, 3, 9), Read(Open(6), "buttonReadInputs", "checkedListBoxIn"));
    }

    [Fact]
    public void AIUIInputsShowPercentOfFullScaleOverflowAndK()
    {
        // Percent is the raw value against 27648: 13824 gives 50% and 6912 gives 25%, while 100
        // gives 0% since 100/27648 is about 0.36%.
        Assert.Equal(new[] { "0 - 13824 (50%)", "1 - 27648 (100%)", "2 - 0 (0%)", "3 - 6912 (25%)", "4 - 32767 (Ü)", "5 - 20736 (75%)", "6 - 100 (0%)", "7 - 32768 (K)" },
            Read(Open(3), "buttonReadInputs", "checkedListBoxIn"));
    }

    [Fact]
    public void KonfigurationEinlesenShowsCodesAndCFromItsFirmware()
    {
        var rtd = Open(1);
        Assert.Equal(new[] { "0 - 1 (0)", "1 - 1 (1)", "2 - 2 (0)", "3 - 2 (1)", "4 - 3 (0)", "5 - 4 (1)", "6 - 5 (0)", "7 - 0 (0)" },
            Read(rtd, "buttonReadConf", "listBoxConf"));
        Assert.Equal("C=1234", UI.Find<Label>(rtd, "label5").Text);
        Assert.Equal(new[] { "0 - 1", "1 - 1", "2 - 2", "3 - 3", "4 - 1", "5 - 2", "6 - 3", "7 - 0" },
            Read(Open(3), "buttonReadConf", "listBoxConf"));
        var aq = Open(5);
        Assert.Equal(new[] { "0 - 6", "1 - 6", "2 - 2", "3 - 3", "4 - 0", "5 - 6", "6 - 2", "7 - 3" },
            Read(aq, "buttonReadConf", "listBoxConf"));
        Assert.Equal("C=987", UI.Find<Label>(aq, "label5").Text);
    }

    [Fact]
    public void NoCBelowFirmware53()
    {
        // Sets module 1 to type code 1 and firmware 52 before Open, so the scan that Open runs
        // already reads FW 52 from object 1018.3.
        bus.Sim.Input("1 1 52");
        var rtd = Open(1);
        UI.Click(rtd, "buttonReadConf");
        Assert.DoesNotContain("C=", UI.Find<Label>(rtd, "label5").Text);
    }

    [Fact]
    public void AusgaengeEinlesenShowsTheOutputsOfEachType()
    {
        Assert.Equal(new[] { "0 - 0", "1 - 6144", "2 - 13824", "3 - 19968", "4 - 27648", "5 - 0", "6 - 0", "7 - 0" },
            Read(Open(5), "buttonReadOutput", "checkedListBoxOut"));
        Assert.Equal(Bits(16, 0, 2, 15), Read(Open(4), "buttonReadOutput", "checkedListBoxOut"));
        Assert.Equal(Bits(8, 0, 1), Read(Open(6), "buttonReadOutput", "checkedListBoxOut"));
    }

    [Fact]
    public void SixteenDQShowsItsSecondOutputByteAndClearedBits()
    {
        var dq = Open(4);
        UI.Click(dq, "buttonReadOutput");
        // 6000.2 (inputs) differs from 6200.2 (outputs); outputs 2 and 15 switch off.
        bus.Sim.Input("4 4 20 6000.2=255 6200.1=1 6200.2=1");
        // 6200.1=1 sets output 0 and 6200.2=1 sets output 8, bit 0 of the second byte; had the
        // window read 6000.2=255 instead, outputs 8 to 15 would all be set.
        Assert.Equal(Bits(16, 0, 8), Read(dq, "buttonReadOutput", "checkedListBoxOut"));
    }

    [Fact]
    public void StatusEinlesenShowsTheStatusOfEachType()
    {
        Assert.Equal(new[] { "0 - 1", "1 - 0", "2 - 0", "3 - 1", "4 - 0", "5 - 0", "6 - 0", "7 - 1" },
            Read(Open(6), "buttonReadStatus", "checkedListBoxStatus"));
        Assert.Equal(new[] { "0 - 0", "1 - 1", "2 - 0", "3 - 2", "4 - 0", "5 - 0", "6 - 1", "7 - 0" },
            Read(Open(5), "buttonReadStatus", "checkedListBoxStatus"));
        // Module 8 is expected to show 13 status rows, row j holding j + 1.
        Assert.Equal(Enumerable.Range(0, 13).Select(j => j + " - " + (j + 1)),
            Read(Open(8), "buttonReadStatus", "checkedListBoxStatus"));
    }

    [Fact]
    public void FehlerEinlesenShowsOneBitAChannelInTwoBytes()
    {
        Assert.Equal(new[] { "0 - 1 (0)", "1 - 0 (1)", "2 - 1 (0)", "3 - 0 (0)", "4 - 0 (0)", "5 - 0 (0)", "6 - 0 (0)", "7 - 0 (0)" },
            Read(Open(1), "buttonReadErrors", "checkedListBoxError"));
        Assert.Equal(new[] { "0 - 0 (1)", "1 - 0 (0)", "2 - 0 (0)", "3 - 0 (0)", "4 - 1 (0)", "5 - 0 (0)", "6 - 0 (0)", "7 - 0 (0)" },
            Read(Open(3), "buttonReadErrors", "checkedListBoxError"));
        var dm = Open(6);
        // The error box of the 8DM module must be visible before any read.
        Assert.True(UI.Find<GroupBox>(dm, "groupBoxError").Visible);
        Assert.Equal(new[] { "0 - 0 (0)", "1 - 0 (0)", "2 - 1 (0)", "3 - 0 (1)", "4 - 0 (0)", "5 - 0 (0)", "6 - 0 (0)", "7 - 0 (0)" },
            Read(dm, "buttonReadErrors", "checkedListBoxError"));
    }

    [Fact]
    public void EightAQErrorsHaveTwoBitsAChannel()
    {
        Assert.Equal(new[] { "0 - 0 (1)", "1 - 1 (0)", "2 - 0 (0)", "3 - 0 (0)", "4 - 0 (0)", "5 - 0 (0)", "6 - 0 (0)", "7 - 0 (1)" },
            Read(Open(5), "buttonReadErrors", "checkedListBoxError"));
    }

    [Fact]
    public void EinlesenShowsSchnittstellenfehlerWhenTheModuleDoesNotAnswer()
    {
        var di = Open(2);
        // With the simulator stopped, the read gets no answer, and the click is expected to show
        // Schnittstellenfehler in a message box.
        bus.Sim.Dispose();
        Assert.Equal("Schnittstellenfehler", UI.MessageOf(() => UI.Click(di, "buttonReadInputs")));
    }

    [Fact]
    public void ZyklischFollowsTheBus()
    {
        var dm = Open(6);
        foreach (string box in new[] { "checkBoxReadInputs", "checkBoxReadOutput", "checkBoxReadStatus", "checkBoxReadError" })
            UI.Find<CheckBox>(dm, box).Checked = true;
        // 2000.1=128 is bit 7 of the first output byte, hence Bits(8, 7); 6000.1=1 with 6000.2=0
        // sets only input 0.
        bus.Sim.Input("6 6 30 6000.1=1 6000.2=0 2000.1=128 2002.1=7 2003.3=1 2003.4=0");
        // The update arrives without a click, so the test polls the first error row for up to 7000
        // ms and then checks the other lists once.
        Assert.True(UI.Wait(() => UI.Items(dm, "checkedListBoxError").FirstOrDefault() == "0 - 1 (0)", 7000));
        Assert.Equal(Bits(16, 0), UI.Items(dm, "checkedListBoxIn"));
        Assert.Equal(Bits(8, 7), UI.Items(dm, "checkedListBoxOut"));
        Assert.Equal("0 - 7", UI.Items(dm, "checkedListBoxStatus")[0]);
    }
}
