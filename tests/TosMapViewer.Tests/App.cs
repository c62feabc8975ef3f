using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TosMapViewer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens Form1 as Program.Main does, with the stand-ins that start.sh sets up: the site on
/// 127.0.0.1 as http_proxy, the browser engine and the registry value.
/// </summary>
static class App
{
    static App()
    {
        string repo = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(repo, "stubs")))
            repo = Path.GetDirectoryName(repo.TrimEnd('/'));
        var site = new SiteServer(Path.Combine(repo, "stubs", "site", "www"), 0);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + site.Port);
        Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(repo, "stubs", "registry"));
        ServicePointManager.DefaultConnectionLimit = 1000; // as src/App.config sets it for the program
        Application.EnableVisualStyles();
    }

    /// <summary>Starts the program in folder (the save file's place) and waits for the map list.</summary>
    public static Form1 Open(string folder = null)
    {
        Environment.CurrentDirectory = folder ?? NewFolder();
        var form = new Form1();
        form.Show();
        Pump(() => Get<DB>(form, "_db").bInited);
        return form;
    }

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "tosmq-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static void Pump(Func<bool> done)
    {
        DateTime until = DateTime.Now.AddSeconds(30);
        while (!done())
        {
            if (DateTime.Now > until)
                throw new TimeoutException();
            Application.DoEvents();
            Thread.Sleep(5);
        }
        Application.DoEvents();
    }

    public static T Get<T>(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null)
                return (T)field.GetValue(target);
        }
        throw new MissingFieldException(name);
    }

    public static void Call(object target, string name, params object[] args)
    {
        target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
    }

    public static MapDB Map(Form1 form, string name)
    {
        return Get<DB>(form, "_db").GetDB().Single(m => m.name == name);
    }

    /// <summary>Clicks the area's list button and waits until its quest page is parsed.</summary>
    public static void Select(Form1 form, string name)
    {
        Control list = form.Controls.Find("QuestListPanel", true)[0];
        list.Controls.Clear();
        ((RadioButton)Map(form, name).controlCache).PerformClick();
        Pump(() => list.Controls.Count > 0);
    }

    /// <summary>Texts of a panel's controls from top to bottom, as the user sees them.</summary>
    public static List<string> Texts(Form1 form, string panel)
    {
        return form.Controls.Find(panel, true)[0].Controls.Cast<Control>().OrderBy(c => c.Top).Select(c => c.Text).ToList();
    }

    public static List<CheckBox> Quests(Form1 form)
    {
        return form.Controls.Find("QuestListPanel", true)[0].Controls.OfType<CheckBox>().OrderBy(c => c.Top).ToList();
    }
}
