using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using WindowStyles;

namespace WindowStyles.Tests
{
    /// <summary>
    /// Runs each test's window work on one thread, with a shown form, a front control and a
    /// manager, and drives the pointer and keyboard through xdotool as a person would.
    /// </summary>
    public class Ui : IDisposable
    {
        static readonly Thread s_thread;
        static Action s_work;
        static Exception s_error;
        static readonly AutoResetEvent s_start = new AutoResetEvent(false);
        static readonly AutoResetEvent s_done = new AutoResetEvent(false);

        static Ui()
        {
            s_thread = new Thread(() =>
            {
                // An exception inside an event handler fails the test that caused it
                Application.ThreadException += (sender, e) => { if (s_error == null) s_error = e.Exception; };
                while (true)
                {
                    s_start.WaitOne();
                    s_error = null;
                    try { s_work(); }
                    catch (Exception e) { if (s_error == null) s_error = e; }
                    s_done.Set();
                }
            });
            s_thread.IsBackground = true;
            s_thread.SetApartmentState(ApartmentState.STA);
            s_thread.Start();
        }

        /// <summary>
        /// Runs a test body with a new form and manager, and disposes them after.
        /// </summary>
        public static void Run(Action<Ui> test)
        {
            s_work = () => { using (Ui ui = new Ui()) test(ui); };
            s_start.Set();
            s_done.WaitOne();
            if (s_error != null)
                throw new Exception(s_error.Message, s_error);
        }

        public readonly Form Form;
        public readonly TextBox Front;
        public readonly DockingManager Manager;

        Ui()
        {
            Form = new Form();
            Form.StartPosition = FormStartPosition.Manual;
            Form.Bounds = new Rectangle(20, 20, 800, 560);
            Front = new TextBox();
            Front.Multiline = true;
            Front.Dock = DockStyle.Fill;
            Form.Controls.Add(Front);
            Manager = new DockingManager();
            Manager.ParentForm = Form;
            Manager.FrontControl = Front;
            Form.Show();
            Pump();
        }

        public void Dispose()
        {
            Form.Dispose();
            Pump();
        }

        /// <summary>
        /// Adds an area around a text box and shows it.
        /// </summary>
        public WindowArea Show(string id)
        {
            WindowArea wa = Manager.AddArea(id, id, new TextBox());
            wa.ShowArea();
            Pump();
            return wa;
        }

        /// <summary>
        /// Moves wa into a new tab area after the last one of onto's board.
        /// </summary>
        public WindowTabArea Stack(WindowArea onto, WindowArea wa)
        {
            wa.HideArea();
            WindowTabArea wta = new WindowTabArea();
            onto.ParentBoard.TabAreas.Add(wta);
            wta.Areas.Add(wa);
            Pump();
            return wta;
        }

        /// <summary>
        /// Moves wa into onto's tab area, as its last tab.
        /// </summary>
        public static void Join(WindowArea onto, WindowArea wa)
        {
            WindowTabArea wta = onto.ParentTabArea;
            wa.HideArea();
            wta.Areas.Add(wa);
        }

        public void Pump(int ms = 150)
        {
            Stopwatch sw = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (sw.ElapsedMilliseconds < ms);
        }

        public void Xdo(string args)
        {
            Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }).WaitForExit();
            Pump();
        }

        /// <summary>
        /// Presses at one screen point, moves in steps to another and releases there.
        /// </summary>
        public void Drag(Point from, Point to)
        {
            Xdo("mousemove " + from.X + " " + from.Y + " mousedown 1");
            for (int i = 1; i <= 4; i++)
                Xdo("mousemove " + (from.X + (to.X - from.X) * i / 4) + " " + (from.Y + (to.Y - from.Y) * i / 4));
            Xdo("mousemove " + (to.X + 1) + " " + to.Y);
            Xdo("mouseup 1");
        }

        public void DoubleClick(Point p)
        {
            Xdo("mousemove " + p.X + " " + p.Y + " click --repeat 2 --delay 80 1");
            Pump(300);
        }

        /// <summary>
        /// The screen point a little inside the top-left corner of a control's title or tab strip.
        /// </summary>
        public static Point TopOf(Control c, int x = 30, int y = 8)
        {
            return c.PointToScreen(new Point(x, y));
        }

        /// <summary>
        /// The tab control a tab area shows its areas in.
        /// </summary>
        public static ComCtrlsNet.TabControlContainer Tabs(WindowTabArea wta)
        {
            return System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<ComCtrlsNet.TabControlContainer>(wta.Controls));
        }

        public static Point Center(Control c)
        {
            return c.PointToScreen(new Point(c.ClientSize.Width / 2, c.ClientSize.Height / 2));
        }

        /// <summary>
        /// Keys go to the window under the pointer, so it is moved onto c first.
        /// </summary>
        public void Key(Control c, string keys)
        {
            c.Focus();
            Point p = c.PointToScreen(new Point(5, 5));
            Xdo("mousemove " + p.X + " " + p.Y + " key " + keys);
        }
    }
}
