/*
 * Drives a wizard control from tests on one shared STA thread. Each Run queues an action to that
 * thread, and the caller blocks until the action finishes, then rethrows any failure. The action
 * builds a form holding a WizardControl, starts a 200 ms timer that answers open dialogs and runs
 * the test body. The body clicks buttons, checks radio buttons and picks list entries, and it
 * pumps messages through WaitFor or Pump so the wizard and the timer get to run. Message boxes get
 * whatever Answer last set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GarteTo.DataModel.UI.Windows.Forms;

namespace Tests
{
    /// <summary>Runs a wizard on its own UI thread as a host does, and clicks through it.</summary>
    internal sealed class WizardDriver
    {
        internal Form Form;
        internal WizardControl Wizard;
        /// <summary>The message boxes answered so far: their captions and texts.</summary>
        internal readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Yes until Answer changes it; the timer uses the value current at the moment it finds a
        /// box.
        /// </summary>
        private DialogResult answer = DialogResult.Yes;
        /// <summary>The new-connection dialog is filled with this connection string and accepted.</summary>
        internal string NewConnection;

        /// <summary>
        /// Run adds actions here, and the one static thread takes and runs them in order, so two
        /// wizards never run at the same time.
        /// </summary>
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> Work = new System.Collections.Concurrent.BlockingCollection<Action>();

        /// <summary>Mono posts the UI thread's work to the first UI thread, so every wizard runs on one thread.</summary>
        static WizardDriver()
        {
            // The thread lives as long as the process, and IsBackground lets the process end while
            // the thread waits for work.
            Thread thread = new Thread(() =>
            {
                // With this context installed, awaits and posted work started on this thread come
                // back to it.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action action in Work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        internal static void Run(Action<WizardDriver> test)
        {
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                Work.Add(() =>
                {
                    WizardDriver driver = new WizardDriver();
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                    try
                    {
                        driver.Form = new Form { Width = 820, Height = 640 };
                        driver.Wizard = new WizardControl { Dock = DockStyle.Fill };
                        driver.Form.Controls.Add(driver.Wizard);
                        driver.Form.Show();
                        // A Windows Forms timer ticks only while this thread pumps messages, so
                        // dialogs are answered only inside WaitFor, Pump or a modal dialog's own
                        // loop.
                        timer.Tick += (s, e) => driver.AnswerMessageBoxes();
                        timer.Start();
                        test(driver);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        timer.Stop();
                        // The form is closed even after a failure, and done is set last, so the
                        // caller resumes only after cleanup.
                        driver.Form.Close();
                        done.Set();
                    }
                });
                done.WaitOne();
            }
            if (error != null)
                throw new Exception(error.Message, error);
        }

        /// <summary>
        /// The context is read from a static member of WizardControl, not from this driver's
        /// Wizard.
        /// </summary>
        internal static WizardContext Context { get { return WizardControl.WizardContext; } }

        internal StepControlBase Step { get { return Context.CurrentStepControl; } }

        internal string Title { get { return Context.CurrentStepControl.HeaderTitle; } }

        /// <summary>Message boxes are answered with this until it is set again.</summary>
        internal void Answer(DialogResult result)
        {
            this.answer = result;
        }

        private void AnswerMessageBoxes()
        {
            // Dialogs are matched by type name. File dialogs are always cancelled and are logged
            // only as "file dialog".
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToList())
            {
                this.Messages.Add("file dialog");
                form.DialogResult = DialogResult.Cancel;
            }
            foreach (AddConnectionForm form in Application.OpenForms.OfType<AddConnectionForm>().ToList())
            {
                var connection = new System.Data.SqlClient.SqlConnectionStringBuilder(this.NewConnection);
                // Only controls placed directly in a TableLayoutPanel count, and their traversal
                // order decides the mapping. The first list gets the data source, the second gets
                // index 1, and the third gets the catalog. The first two text boxes get the user
                // and the password.
                ComboBox[] combos = All<ComboBox>(form).Where(c => c.Parent is TableLayoutPanel).ToArray();
                TextBox[] boxes = All<TextBox>(form).Where(t => t.Parent is TableLayoutPanel).ToArray();
                combos[0].Text = connection.DataSource;
                combos[1].SelectedIndex = 1;
                boxes[0].Text = connection.UserID;
                boxes[1].Text = connection.Password;
                combos[2].Text = connection.InitialCatalog;
                form.DialogResult = DialogResult.OK;
            }
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                // The text is read from the private field msgbox_text; where that field is
                // missing, the entry holds only the caption and a colon.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                this.Messages.Add(form.Text + ": " + (text == null ? string.Empty : text.GetValue(form)));
                form.DialogResult = this.answer;
            }
        }

        /// <summary>
        /// Walks the tree lazily and depth first, yielding a control before its children, so
        /// callers that take First stop early.
        /// </summary>
        internal static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T item in All<T>(child))
                    yield return item;
            }
        }

        internal void Click(string buttonText)
        {
            // Only buttons inside a FlowLayoutPanel count, so buttons with the same text elsewhere
            // are skipped; First throws if no such button exists.
            All<Button>(this.Wizard).First(b => b.Text == buttonText && b.Parent is FlowLayoutPanel).PerformClick();
        }

        internal void Check(string radioButtonText)
        {
            // Only the current step's radio buttons are searched.
            All<RadioButton>(this.Step).First(r => r.Text == radioButtonText).Checked = true;
        }

        /// <summary>Pumps messages until the wizard shows a step with that title.</summary>
        internal void WaitFor(string title)
        {
            // Gives up after 30 seconds and throws with the title it stayed on and every message
            // box seen so far.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (this.Title != title && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            if (this.Title != title)
                throw new Exception("Wizard stays at '" + this.Title + "', messages: " + string.Join(" | ", this.Messages));
        }

        /// <summary>
        /// Keeps the UI thread pumping for a fixed time, for work that changes no title.
        /// </summary>
        internal void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        internal const string SnapshotChoice = "Upload database snapshot from file";

        /// <summary>Chooses a recent snapshot on a database step and goes on.</summary>
        internal void ChooseSnapshot(string file)
        {
            this.Check(SnapshotChoice);
            this.Choose(file);
            this.Click("Next >");
        }

        /// <summary>Chooses the entry, in the current step's lists, whose text contains the given text.</summary>
        internal void Choose(string text)
        {
            foreach (ComboBox combo in All<ComboBox>(this.Step))
            {
                // Lists are tried in traversal order, and the first item whose display text
                // contains the text, compared case-sensitively, wins.
                int index = combo.Items.Cast<object>().ToList().FindIndex(i => combo.GetItemText(i).Contains(text));
                if (index >= 0)
                {
                    // Setting SelectedIndex in code raises SelectedIndexChanged but not
                    // SelectionChangeCommitted, which ComboBox raises only for user picks, so the
                    // latter is called through reflection.
                    combo.SelectedIndex = index;
                    // A user's pick also commits the selection.
                    typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
                    return;
                }
            }
            throw new Exception("No list holds " + text);
        }
    }
}
