/*
 * Test helpers that start helper programs under mono, link the program under test to the bus
 * simulator through a socat pseudo-terminal pair, and drive Windows Forms windows without a user.
 * StandIn starts an exe and collects its output lines. Bus builds on StandIn: it creates the pair
 * and runs BusSim.exe on the ".bus" end, leaving Port for the code under test. UI pumps the
 * message loop while waiting, finds controls by name, raises double-clicks and captures message
 * boxes. Scan and Open chain these to go from a fresh FormMain to an open FormDevice, and tests
 * run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AM_LANVENOR_Config_Tool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A stand-in program started for one test; its output lines are collected.</summary>
public sealed class StandIn : IDisposable
{
    readonly Process process;
    readonly List<string> output = new List<string>();

    public StandIn(string exe, string arguments)
    {
        process = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + " " + arguments)
        { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
        // Lines arrive on another thread, so the list is locked here and in Output; null Data
        // marks the end of the stream and is skipped.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
        process.BeginOutputReadLine();
        // Startup counts as done at the first output line, which both simulators print once set
        // up.
        Assert.True(UI.Wait(() => Output.Any(), 20000), exe + " did not start");
    }

    public string[] Output { get { lock (output) return output.ToArray(); } }

    public void Input(string line)
    {
        process.StandardInput.WriteLine(line);
        // The pause gives the process time to apply the line; nothing confirms that it did.
        Thread.Sleep(300);
    }

    public void Dispose()
    {
        // Kill throws InvalidOperationException when the process has already exited, and that case
        // is ignored.
        try { process.Kill(); } catch (InvalidOperationException) { }
        process.WaitForExit();
    }
}

/// <summary>A socat pty pair with the bus simulator on its far end.</summary>
public sealed class Bus : IDisposable
{
    /// <summary>
    /// The random suffix keeps links of separate buses apart, for example /tmp/amtest-1a2b3c4d and
    /// /tmp/amtest-1a2b3c4d.bus.
    /// </summary>
    public readonly string Port = "/tmp/amtest-" + Guid.NewGuid().ToString("N").Substring(0, 8);
    readonly Process socat;
    public readonly StandIn Sim;

    public Bus()
    {
        socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + Port + ".bus") { UseShellExecute = false });
        // Only the .bus link is checked, since the simulator opens that end.
        Assert.True(UI.Wait(() => File.Exists(Port + ".bus"), 5000), "socat did not start");
        Sim = new StandIn("BusSim.exe", Port + ".bus");
    }

    public void Dispose()
    {
        Sim.Dispose();
        socat.Kill();
        socat.WaitForExit();
        File.Delete(Port);
        File.Delete(Port + ".bus");
    }
}

public static class UI
{
    /// <summary>Pumps the message loop until the condition holds or the time is up.</summary>
    public static bool Wait(Func<bool> condition, int ms)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.ElapsedMilliseconds > ms) return false;
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }

    public static T Find<T>(Control form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }

    public static void Click(Control form, string name)
    {
        Find<Button>(form, name).PerformClick();
    }

    public static string[] Items(Control form, string name)
    {
        return Find<ListBox>(form, name).Items.Cast<object>().Select(o => o.ToString()).ToArray();
    }

    /// <summary>Selects a row of a list and double-clicks it, as a user does.</summary>
    public static void DoubleClick(Control list, int row)
    {
        if (list is ListView) ((ListView)list).Items[row].Selected = true;
        else ((ListBox)list).SelectedIndex = row;
        // OnMouseDoubleClick is protected, so reflection raises a left-button double click at
        // (5,5), reaching handlers such as listViewModules_MouseDoubleClick.
        typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
    }

    /// <summary>Runs the action and returns the text of the message box it shows (closing it),
    /// or null when it shows none.</summary>
    public static string MessageOf(Action action)
    {
        string text = null;
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        // The tick runs on the UI thread inside the modal box's own loop, finds Mono's box form by
        // type name and reads its private text field.
        timer.Tick += (s, e) =>
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
            {
                text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
            }
        };
        timer.Start();
        // Disposing in finally stops the timer even when the action throws.
        try { action(); } finally { timer.Dispose(); }
        return text;
    }

    public static T Opened<T>() where T : Form
    {
        // Last gives the most recently opened form of that type and throws when none is open.
        return Application.OpenForms.OfType<T>().Last();
    }

    public static void CloseAll()
    {
        // ToArray copies the list first, because disposing a form removes it from OpenForms.
        foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            form.Dispose();
    }

    /// <summary>The main window as Main builds it, after "Suchen" on the given port.</summary>
    public static FormMain Scan(string port)
    {
        var main = new FormMain();
        main.Show();
        // Text is set directly, so a pty path missing from GetPortNames still works;
        // buttonSuchen_Click reads comboBoxPort.Text.
        Find<ComboBox>(main, "comboBoxPort").Text = port;
        Click(main, "buttonSuchen");
        return main;
    }

    /// <summary>Double-clicks the main window's row of the module at this address.</summary>
    public static FormDevice Open(FormMain main, int address)
    {
        var list = Find<ListView>(main, "listViewModules");
        // FindIndex gives -1 when no row shows this address, and Items[-1] then throws.
        DoubleClick(list, list.Items.Cast<ListViewItem>().ToList().FindIndex(i => i.Text == address.ToString()));
        var device = Opened<FormDevice>();
        Application.DoEvents();
        return device;
    }
}
