using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DSExporter;
using DSExporter.Forms;

namespace BackEnd.Tests.Wizard
{
    /// <summary>
    /// Runs DSExporter's Main on its own UI thread and plays the user: on each page of the wizard whose type has a step,
    /// the step sets the page's controls, then the wizard's Next is performed; password dialogs get the given passwords
    /// in turn, message boxes are recorded and answered Yes.
    /// </summary>
    internal class WizardDriver
    {
        /// <summary>
        /// Steps are keyed by the page type's name.
        /// </summary>
        private readonly Dictionary<string, List<Action<UserControlBase>>> m_Steps = new Dictionary<string, List<Action<UserControlBase>>>();
        public readonly Queue<string> Passwords = new Queue<string>();
        public readonly List<string> Messages = new List<string>();
        public readonly List<string> Pages = new List<string>();
        public int PasswordAsked;
        /// <summary>Called once the first page is loaded; return true to close the wizard there.</summary>
        public Func<UserControlBase, bool> Inspect;
        /// <summary>The page type on which the wizard's Cancel is clicked, once.</summary>
        public string CancelOn;

        /// <summary>Adds a step for the page type: the n-th step runs at the n-th time Next is tried there.</summary>
        public WizardDriver On(string page, Action<UserControlBase> step)
        {
            if (!m_Steps.ContainsKey(page))
            {
                m_Steps[page] = new List<Action<UserControlBase>>();
            }
            m_Steps[page].Add(step);
            return this;
        }

        /// <summary>
        /// A control created on a background thread that pumps messages for the rest of the
        /// process. ready makes sure its handle exists before it is handed out.
        /// </summary>
        private static readonly Lazy<Control> s_Pump = new Lazy<Control>(() =>
        {
            Control pump = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                pump = new Control();
                pump.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.Start();
            ready.WaitOne();
            return pump;
        });

        public int Run(params string[] args)
        {
            // Mono's WindowsFormsSynchronizationContext posts through one control, made on the thread that first used
            // the class, whatever thread posts: for this run it is a control of the run's thread, afterwards one of a
            // thread that keeps pumping, so that programs run later by other tests still get their posts
            FieldInfo invoker = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
            int exitCode = -1;
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Made on the run's thread before Main, so posts during this run are handled
                    // by this thread's loop.
                    Control marshal = new Control();
                    marshal.CreateControl();
                    invoker?.SetValue(null, marshal);
                    // Reset so that a run ending early cannot report the result of an earlier run.
                    ExportResult.Result = ReturnFlags.Failed;
                    // After 90 seconds every form of this run is closed, and Run throws with the
                    // pages seen so far.
                    DateTime deadline = DateTime.Now.AddSeconds(90);
                    UserControlBase shown = null;
                    int tried = 0;
                    bool acting = false;
                    // A Forms timer ticks on this thread, inside the loop Main runs.
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        // forms of this run only: a form an earlier run left open stays in the process-wide list
                        List<Form> forms = Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList();
                        // While a modal form is open the wizard is not driven; only the dialogs
                        // are answered.
                        bool modal = forms.Any(f => f.Modal);
                        foreach (Form form in forms)
                        {
                            if (DateTime.Now > deadline)
                            {
                                Messages.Add("timeout on " + Pages.LastOrDefault());
                                form.Close();
                            }
                            else if (form is FrmWizard wizard && !acting && !modal && wizard.CurrentPage != null && wizard.CurrentPage.Created)
                            {
                                UserControlBase page = wizard.CurrentPage;
                                // tried counts Next attempts on this page object. When a Next
                                // leaves the wizard on the same page, the following step runs; a
                                // different page starts again at the first step.
                                if (page != shown)
                                {
                                    shown = page;
                                    tried = 0;
                                    Pages.Add(page.GetType().Name);
                                    // Inspect sees only the first page.
                                    if (Inspect != null && Pages.Count == 1 && Inspect(page))
                                    {
                                        wizard.Close();
                                        continue;
                                    }
                                }
                                if (page.GetType().Name == CancelOn)
                                {
                                    // Cleared so that Cancel is clicked only once.
                                    CancelOn = null;
                                    // acting blocks any further action until the posted click or
                                    // step has run.
                                    acting = true;
                                    wizard.BeginInvoke(new Action(() =>
                                    {
                                        Ctl<Button>(wizard, "btnCancel").PerformClick();
                                        acting = false;
                                    }));
                                }
                                else if (m_Steps.TryGetValue(page.GetType().Name, out List<Action<UserControlBase>> steps) && tried < steps.Count)
                                {
                                    // posted, so that the message boxes Next may show run their loop outside this tick
                                    acting = true;
                                    Action<UserControlBase> step = steps[tried++];
                                    wizard.BeginInvoke(new Action(() =>
                                    {
                                        step(page);
                                        wizard.PerformNext();
                                        acting = false;
                                    }));
                                }
                            }
                            else if (form is DecryptForm decrypt)
                            {
                                PasswordAsked++;
                                if (Passwords.Count == 0)
                                {
                                    // With no passwords left, the dialog is cancelled.
                                    decrypt.DialogResult = DialogResult.Cancel;
                                    continue;
                                }
                                Ctl<TextBox>(decrypt, "txtPassword").Text = Passwords.Dequeue();
                                Ctl<Button>(decrypt, "btnOK").PerformClick();
                                // A rejected password leaves the dialog open; its error text is
                                // recorded.
                                if (decrypt.DialogResult != DialogResult.OK)
                                {
                                    Messages.Add(Ctl<Label>(decrypt, "lblError").Text);
                                }
                            }
                            else if (form.Modal && !(form is DecryptForm))
                            {
                                // A message box's text is taken from its private msgbox_text field
                                // when it has one; otherwise the caption is recorded.
                                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                                Messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                                // Answering Yes closes the modal form and accepts whatever it
                                // asked.
                                form.DialogResult = DialogResult.Yes;
                            }
                        }
                    };
                    timer.Start();
                    // Main is non-public and runs on this thread until the program exits; its
                    // return value is the exit code.
                    exitCode = (int)typeof(ExportTask).Assembly.GetType("DSExporter.Program")
                        .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
                    timer.Dispose();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            // Windows Forms and its dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // The run's thread no longer pumps, so later posts go to the background pump instead.
            invoker?.SetValue(null, s_Pump.Value);
            if (error != null || Messages.Any(m => m.StartsWith("timeout")))
            {
                throw new Exception("DSExporter failed; pages " + string.Join(",", Pages) + "; messages " + string.Join(" | ", Messages), error);
            }
            return exitCode;
        }

        /// <summary>A private control of a page or form, by its name.</summary>
        public static T Ctl<T>(Control owner, string name) where T : Control
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Starts a server process and waits until its port answers.</summary>
        public static Process StartServer(string file, string arguments, int port)
        {
            // Both outputs are redirected and read asynchronously, so the server cannot block on a
            // full pipe.
            Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            // Up to 100 attempts 100 ms apart, about 10 seconds, before giving up.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return process;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception(file + " " + arguments + " did not start");
        }

        public static string Python
        {
            // The absolute path is used when it exists; otherwise python3 is looked up on the
            // PATH.
            get { return File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3"; }
        }
    }
}
