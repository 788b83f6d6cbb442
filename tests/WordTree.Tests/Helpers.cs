using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordTree.Tests
{
    /// <summary>
    /// Shows a Form1 as the program does and drives it through its own handlers. The static
    /// settings of WordTree and Form1 are set back first, so each test starts like a new program.
    /// </summary>
    public class FormTest : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        protected Form1 form;
        string file;

        public FormTest()
        {
            WordTree.sortMode = 0;
            WordTree.showLeafCount = false;
            WordTree.fontSizeCoding = 1;
            WordTree.bezierScaling = 0;
            WordTree.font = new Font("Verdana", 24f);
            typeof(Form1).GetField("playAlphaAnimation", Any).SetValue(null, false);
            typeof(Form1).GetField("playMoveTreeAnimation", Any).SetValue(null, false);
            form = new Form1();
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            if (!form.IsDisposed) form.Close();
            if (file != null) File.Delete(file);
        }

        protected static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        protected static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, Any).SetValue(target, value);
        }

        /// <summary>Calls a handler of the form, as its menu item or control would.</summary>
        protected void Call(string handler, EventArgs e = null)
        {
            typeof(Form1).GetMethod(handler, Any).Invoke(form, new object[] { form, e ?? EventArgs.Empty });
        }

        protected WordTree Tree { get { return Get<WordTree>(form, "wordTree"); } }
        protected WordTree TreeUncut { get { return Get<WordTree>(form, "wordTreeUncut"); } }
        protected SelfDrawPanel Panel { get { return Get<SelfDrawPanel>(form, "panel1"); } }

        /// <summary>
        /// Answers the next modal dialog once it shows: the answer gets the dialog's form.
        /// </summary>
        protected static void AnswerDialog(Action<Form> answer)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null) return;
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        public static T FindIn<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T;
                if (found != null && (match == null || match(found))) return found;
                found = FindIn(c, match);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Datei > Öffnen: writes the text to a .txt file and picks it in the dialog.</summary>
        protected void Open(string text)
        {
            file = Path.Combine(Path.GetTempPath(), "wordtree-test-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, text);
            AnswerDialog(dialog =>
            {
                FindIn<ComboBox>(dialog, c => c.Focused).Text = file;
                FindIn<Button>(dialog, b => b.Text.Contains("Open")).PerformClick();
            });
            Call("öffnenToolStripMenuItem_Click");
        }

        /// <summary>Types the phrase into the box and clicks "Suchen".</summary>
        protected void Search(string phrase)
        {
            Get<TextBox>(form, "textBox").Text = phrase;
            Call("button3_Click");
            Paint();
        }

        /// <summary>Paints the panel until no animation plays any more.</summary>
        protected void Paint()
        {
            for (int i = 0; i < 2000; i++)
            {
                Panel.Refresh();
                if (!Get<bool>(form, "playAlphaAnimation") && !Get<bool>(form, "playMoveTreeAnimation")) break;
            }
        }

        /// <summary>The panel as the user sees it.</summary>
        protected Bitmap Screen()
        {
            Bitmap bitmap = new Bitmap(Panel.Width, Panel.Height);
            Panel.DrawToBitmap(bitmap, new Rectangle(0, 0, Panel.Width, Panel.Height));
            return bitmap;
        }

        public static bool SameImage(Bitmap a, Bitmap b)
        {
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) return false;
            return true;
        }
    }
}
