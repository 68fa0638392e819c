using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.CSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the programs' forms on the test's thread and answers every modal form they open,
/// so that no dialog is left waiting.
/// </summary>
public static class Ui
{
    private static Queue<object> replies;
    private static List<string> seen;
    private static List<Form> handled;

    /// <summary>
    /// Runs the action; each modal form that opens meanwhile gets the next reply: a button text to
    /// click, or an Action&lt;Form&gt; that answers it. A form left without a reply is closed.
    /// Returns "title: text" of each, in the order they opened.
    /// </summary>
    public static List<string> Answering(Action action, params object[] answers)
    {
        replies = new Queue<object>(answers);
        seen = new List<string>();
        handled = new List<Form>();
        System.Windows.Forms.Timer timer = Watch();
        try
        {
            action();
        }
        finally
        {
            timer.Dispose();
        }
        return seen;
    }

    private static System.Windows.Forms.Timer Watch()
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            Form form = null;
            foreach (Form open in new ArrayList(Application.OpenForms))
            {
                if (open.Modal && open.Visible && !handled.Contains(open))
                {
                    form = open;
                }
            }
            if (form == null)
            {
                return;
            }
            handled.Add(form);
            seen.Add(Describe(form));
            timer.Stop();
            // A reply may open dialogs of its own: a new watcher answers those.
            System.Windows.Forms.Timer inner = Watch();
            try
            {
                Reply(form, replies.Count > 0 ? replies.Dequeue() : null);
            }
            finally
            {
                inner.Dispose();
                timer.Start();
            }
        };
        timer.Start();
        return timer;
    }

    private static void Reply(Form form, object reply)
    {
        Action<Form> act = reply as Action<Form>;
        if (act != null)
        {
            act(form);
            return;
        }
        Button button = reply == null ? null : FindButton(form, (string)reply);
        if (button == null)
        {
            form.Close();
            return;
        }
        button.PerformClick();
    }

    public static Button FindButton(Control parent, string text)
    {
        foreach (Control control in parent.Controls)
        {
            if (control is Button && control.Text.Replace("&", "") == text)
            {
                return (Button)control;
            }
            Button inner = FindButton(control, text);
            if (inner != null)
            {
                return inner;
            }
        }
        return null;
    }

    /// <summary>
    /// "caption: text" of a message box, "Type: caption" of another form.
    /// </summary>
    public static string Describe(Form form)
    {
        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        if (text != null)
        {
            return form.Text + ": " + text.GetValue(form);
        }
        return form.GetType().Name + ": " + form.Text;
    }

    /// <summary>
    /// How a message box of the message table reads in Spanish: "title: text".
    /// </summary>
    public static string Message(int title, int message)
    {
        return _GetStringIdioma.GetStringIdioma.GetString(0, title) + ": " + _GetStringIdioma.GetStringIdioma.GetString(0, message);
    }

    /// <summary>
    /// Lets the form's timers and events run for the given time.
    /// </summary>
    public static void Wait(int milliseconds)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Waits until the condition holds or the time is up; returns the condition.
    /// </summary>
    public static bool WaitFor(Func<bool> condition, int milliseconds)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (!condition() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return condition();
    }

    public static T Get<T>(object target, string field)
    {
        return (T)Member(target.GetType(), field).GetValue(target);
    }

    public static void Set(object target, string field, object value)
    {
        Member(target.GetType(), field).SetValue(target, value);
    }

    private static FieldInfo Member(Type type, string field)
    {
        FieldInfo info = null;
        for (; info == null && type != null; type = type.BaseType)
        {
            info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        }
        return info;
    }

    /// <summary>
    /// Calls a handler or method of the form, as its event would.
    /// </summary>
    public static object Call(object target, string method, params object[] args)
    {
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
        try
        {
            return info.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    public static object Click(object target, string handler)
    {
        return Call(target, handler, null, EventArgs.Empty);
    }

    /// <summary>
    /// A small managed program built from the source at exe.
    /// </summary>
    public static void MakeExe(string exe, string source)
    {
        CompilerParameters options = new CompilerParameters();
        options.GenerateExecutable = true;
        options.OutputAssembly = exe;
        Assert.Empty(new CSharpCodeProvider().CompileAssemblyFromSource(options, source).Errors);
    }

    public static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "parts-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}
