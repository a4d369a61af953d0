using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using WindowStyles;

namespace Demo
{
    /// <summary>
    /// A host program: a main form with a control in its middle and three docked areas. An
    /// optional argument names a layout file, loaded at start and saved on close.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();

            Form form = new Form();
            form.Text = "WindowStyles Demo";
            form.ClientSize = new System.Drawing.Size(800, 560);

            RichTextBox middle = new RichTextBox();
            middle.Dock = DockStyle.Fill;
            middle.Text = "Drag a title bar or a tab to redock it; double-click it to float or dock it.";
            form.Controls.Add(middle);

            DockingManager manager = new DockingManager();
            manager.ParentForm = form;
            manager.FrontControl = middle;

            TreeView tree = new TreeView();
            tree.Nodes.Add("Solution").Nodes.Add("Project");
            ListBox list = new ListBox();
            list.Items.AddRange(new object[] { "First", "Second", "Third" });
            TextBox text = new TextBox();
            text.Multiline = true;
            text.Text = "Notes";

            manager.AddArea("tree", "Explorer", tree).ShowArea();
            manager.AddArea("list", "Items", list).ShowArea();
            manager.AddArea("text", "Notes", text).ShowArea();

            // The layout is loaded once the form is up, so that floating windows open over it
            string layout = (args.Length > 0) ? args[0] : null;
            if ((layout != null) && File.Exists(layout))
                form.Shown += delegate { manager.LoadLayoutFromFile(layout); };
            if (layout != null)
                form.FormClosing += delegate { manager.SaveLayoutToFile(layout, Encoding.UTF8); };

            Application.Run(form);
        }
    }
}
