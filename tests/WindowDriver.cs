using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MelreLix.Tests
{
    /// <summary>
    /// Drives the forms as a user would, on the test's own thread: reads and calls their private
    /// parts, and answers the message boxes they show (Mono's MessageBoxForm) so none blocks a test.
    /// </summary>
    internal static class WindowDriver
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Private).GetValue(target);
        }

        public static void Raise(Control control, string onEvent)
        {
            typeof(Control).GetMethod(onEvent, Private).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Runs the action; each message box it shows is recorded and answered with the button of that text, or closed.</summary>
        public static List<string> Answering(string button, Action action)
        {
            var shown = new List<string>();
            var answered = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && answered.Add(f)).ToList())
                {
                    shown.Add(Get<string>(box, "msgbox_text"));
                    var answer = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text == button);
                    if (answer != null) answer.PerformClick(); else box.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return shown;
        }

        public static List<string> Answering(Action action)
        {
            return Answering("OK", action);
        }

        public static T Open<T>() where T : Form, new()
        {
            Globals.QuitSignal.Reset();
            var form = new T();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Closes the window without its checks (as after a failed load).</summary>
        public static void Discard(Form form)
        {
            if (form is FormMain)
                form.GetType().GetField("loadException", Private).SetValue(form, true);
            form.Close();
            form.Dispose();
            Globals.QuitSignal.Reset();
        }
    }
}
