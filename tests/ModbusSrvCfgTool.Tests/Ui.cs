using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ModbusSrvCfgTool.Tests
{
    /// <summary>Drives the program's forms: dialogs and message boxes are met from a watcher thread
    /// and handled on their own UI thread, so a modal loop never blocks a test.</summary>
    static class Ui
    {
        public const string DeviceRoot = "/srv/fpa-device";
        public const string User = "fpauser", Password = "fpapass";

        public static readonly string RepoRoot = FindRepoRoot();

        private static string FindRepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs/device/start.sh")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        /// <summary>Lays the stand-in's mapping anew and removes any uploaded copy.</summary>
        public static void ResetDevice()
        {
            Process p = Process.Start("bash", Path.Combine(RepoRoot, "stubs/device/start.sh"));
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        public static void Click(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        public static MainForm OpenMain(bool offline, string password = Password)
        {
            MainForm main = new MainForm();
            Field<TextBox>(main, "txtDeviceAddress").Text = "127.0.0.1";
            Field<TextBox>(main, "txtDeviceUser").Text = User;
            Field<TextBox>(main, "txtDevicePassword").Text = password;
            Field<CheckBox>(main, "chkOfflineMode").Checked = offline;
            main.Show();
            return main;
        }

        /// <summary>Runs act once on the thread of the first shown form that matches; after 30 s
        /// with none, closes every open form so that the test fails instead of hanging.</summary>
        public static void When(Func<Form, bool> match, Action<Form> act)
        {
            new Thread(() =>
            {
                for (int i = 0; i < 300; i++)
                {
                    Thread.Sleep(100);
                    Form form = OpenForms().FirstOrDefault(f => f.Visible && Matches(match, f));
                    if (form != null)
                    {
                        form.BeginInvoke(act, form);
                        return;
                    }
                }
                foreach (Form f in OpenForms().Where(f => !(f is MainForm)))
                    f.BeginInvoke(new Action(f.Close));
            }) { IsBackground = true }.Start();
        }

        /// <summary>A form read while its thread changes it may throw: that counts as no match.</summary>
        private static bool Matches(Func<Form, bool> match, Form form)
        {
            try { return match(form); }
            catch (InvalidOperationException) { return false; }
            catch (ArgumentException) { return false; }
        }

        private static Form[] OpenForms()
        {
            try { return Application.OpenForms.Cast<Form>().ToArray(); }
            catch (InvalidOperationException) { return new Form[0]; }
        }

        private static bool IsBox(Form f)
        {
            return f.GetType().Name == "MessageBoxForm";
        }

        /// <summary>Answers the next message box and records its text and the thread it runs on.</summary>
        public static void AnswerBox(DialogResult answer, List<string> texts, List<Thread> threads = null)
        {
            When(IsBox, f =>
            {
                texts.Add(Field<string>(f, "msgbox_text"));
                threads?.Add(Thread.CurrentThread);
                f.DialogResult = answer;
            });
        }

        /// <summary>Clicks the main window's button, runs check inside the dialog that it opens,
        /// closes the dialog and rethrows what check raised.</summary>
        public static void InDialog<T>(MainForm main, string button, Action<T> check) where T : Form
        {
            Exception error = null;
            Action<Form> run = null;
            run = f =>
            {
                // A message box open in the dialog's Load runs this in the box's loop: wait for it.
                if (OpenForms().Any(IsBox))
                {
                    When(g => g == f, run);
                    return;
                }
                try { check((T)f); }
                catch (Exception e) { error = e; }
                finally { f.Close(); }
            };
            When(f => f is T, run);
            Click(main, button);
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
