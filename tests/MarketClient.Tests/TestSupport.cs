// Helpers shared by the tests: the stand-in server, UI threads, and the modal dialogs that the
// program opens (message boxes are closed and their texts recorded).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class TestSupport
{
    public const int Port = 18765;
    private static Process server;

    /// <summary>Texts of the message boxes closed so far.</summary>
    public static readonly List<string> MessageTexts = new List<string>();
    /// <summary>The answer given to the next message boxes.</summary>
    public static DialogResult MessageBoxAnswer = DialogResult.OK;
    /// <summary>Called for every other open form while a UI action runs; returns true once it handled that form.</summary>
    public static Func<Form, bool> DialogHandler;

    public static string RepoRoot
    {
        get
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }

    /// <summary>Starts the stand-in server once per run (or uses one already listening).</summary>
    public static void StartServer()
    {
        lock (MessageTexts)
        {
            if (server != null || IsListening()) return;
            string exe = Path.Combine(RepoRoot, "stubs/Server/bin/Debug/net48/StandInServer.exe");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            EventHandler stop = (s, e) => { try { server.Kill(); } catch { } };
            AppDomain.CurrentDomain.ProcessExit += stop;
            AppDomain.CurrentDomain.DomainUnload += stop;
            for (int i = 0; i < 100 && !IsListening(); i++) Thread.Sleep(100);
        }
    }

    private static bool IsListening()
    {
        try { using (var c = new TcpClient("localhost", Port)) return true; }
        catch (SocketException) { return false; }
    }

    /// <summary>
    /// Runs UI code on its own STA thread after the program's start-up, closing the message boxes it
    /// opens (answering MessageBoxAnswer) and handing other dialogs to DialogHandler; rethrows its error.
    /// </summary>
    public static void RunSta(Action action, int timeoutMs = 60000)
    {
        Services.Startup.Initialize();
        Exception error = null;
        var thread = new Thread(() =>
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) => HandleDialogs();
            timer.Start();
            try { action(); }
            catch (Exception ex) { error = ex; }
            finally { timer.Stop(); }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        if (!thread.Join(timeoutMs)) throw new TimeoutException("UI action did not finish");
        if (error != null) throw new Exception("UI action failed", error);
    }

    private static void HandleDialogs()
    {
        foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (text != null)
            {
                lock (MessageTexts) MessageTexts.Add((string)text.GetValue(form));
                form.DialogResult = MessageBoxAnswer;
                form.Close();
            }
            else if (DialogHandler != null && DialogHandler(form)) { }
        }
    }

    /// <summary>Keeps the message loop of the calling UI thread running until the condition holds or the time is up.</summary>
    public static bool WaitFor(Func<bool> condition, int timeoutMs = 15000)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.ElapsedMilliseconds > timeoutMs) return false;
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }

    /// <summary>The last message box text, or null.</summary>
    public static string LastMessage
    {
        get { lock (MessageTexts) return MessageTexts.LastOrDefault(); }
    }

    /// <summary>A private field of a form or control.</summary>
    public static T Get<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>Calls a private method (event handlers take null sender and EventArgs.Empty by default).</summary>
    public static object Call(object target, string method, params object[] args)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m != null)
            {
                try { return m.Invoke(m.IsStatic ? null : target, args); }
                catch (TargetInvocationException ex) { throw ex.InnerException; }
            }
        }
        throw new MissingMethodException(target.GetType().Name, method);
    }
}
