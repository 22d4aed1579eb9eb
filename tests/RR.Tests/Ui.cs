using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace RR.Tests
{
    /// <summary>
    /// Runs test code on one UI thread (all forms of the run live there) and answers the modal dialogs it opens:
    /// each message box is recorded and answered Yes/OK unless onDialog handles it; other modal forms go to onDialog
    /// (called from the form's message loop, so it may click buttons that open further dialogs).
    /// </summary>
    public static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            Thread t = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        /// <summary>A field of a form or control, private ones too, looked up through its base types</summary>
        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (fi != null)
                    return (T)fi.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static void Click(object o, string button)
        {
            Get<Button>(o, button).PerformClick();
        }

        /// <summary>Answers a Mono file dialog (open or save) as the user does: types the path, clicks Открыть/Сохранить; false for other forms</summary>
        public static bool AnswerFile(Form f, string path)
        {
            FieldInfo owner = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic).GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
            if (!owner.DeclaringType.IsInstanceOfType(f) || !(owner.GetValue(f) is FileDialog))
                return false;
            FileDialog d = (FileDialog)owner.GetValue(f);
            Get<ComboBox>(d, "fileNameComboBox").Text = path;
            Click(d, "openSaveButton");
            return true;
        }

        /// <summary>Text of a message box form, null for other forms</summary>
        public static string MessageText(Form f)
        {
            FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return fi == null ? null : (string)fi.GetValue(f);
        }

        static DialogResult Answer(Form box)
        {
            switch ((MessageBoxButtons)box.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box))
            {
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.YesNoCancel:
                    return DialogResult.Yes;
                case MessageBoxButtons.RetryCancel:
                    return DialogResult.Retry;
                case MessageBoxButtons.AbortRetryIgnore:
                    return DialogResult.Ignore;
                default:
                    return DialogResult.OK;
            }
        }

        public static List<string> Run(Action action, Func<Form, bool> onDialog = null)
        {
            List<string> messages = new List<string>();
            Exception err = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                Thread.CurrentThread.CurrentCulture = FStart.GCultureInfo;
                HashSet<Form> seen = new HashSet<Form>();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Modal || !f.Visible || seen.Contains(f))
                            continue;
                        seen.Add(f);
                        string text = MessageText(f);
                        if (text != null)
                        {
                            messages.Add(text);
                            if (onDialog == null || !onDialog(f))
                                f.DialogResult = Answer(f);
                        }
                        else // outside the tick, so that the dialogs the handler opens are answered in turn
                            f.BeginInvoke((Action)(() => { if (onDialog == null || !onDialog(f)) seen.Remove(f); }));
                    }
                };
                timer.Start();
                try { action(); }
                catch (Exception ex) { err = ex; }
                finally { timer.Stop(); timer.Dispose(); done.Set(); }
            });
            if (!done.Wait(120000))
                throw new TimeoutException("UI action did not finish: a dialog left unanswered? Messages: " + string.Join(" | ", messages));
            if (err != null)
                ExceptionDispatchInfo.Capture(err).Throw();
            return messages;
        }
    }
}
