/*
 * Drives Form1 as a user would, one test per job, calling its private handlers through FormTest by
 * reflection. Most tests open the shared sample text, search a phrase, act, and then read the
 * form's private fields or the tree's nodes. Paint runs the animations to their end before drawn
 * positions are compared. StartTest instead runs Main and inspects the window from a timer tick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WordTree.Tests
{
    /// <summary>One test for each job of the program, driven through Form1 as a user drives it.</summary>
    public class JobTests : FormTest
    {
        /// <summary>
        /// Four sentences: three begin with "The cat", "cat sat on" opens two, and a line break
        /// parts "dog sat" from "on the step", so a phrase that spans a line break can be tested.
        /// </summary>
        const string Text = "The cat sat on the mat. The cat sat on the sofa.\r\nThe cat ran home. The dog sat\r\non the step.\n";

        /// <summary>
        /// Pre-order walk over a node and all its descendants; callers subtract one to leave out
        /// the root.
        /// </summary>
        static IEnumerable<Node> Nodes(Node n)
        {
            return new[] { n }.Concat(n.children.SelectMany(Nodes));
        }

        /// <summary>
        /// Children ordered by the Y of their last drawn position, so the branches read top to
        /// bottom as painted.
        /// </summary>
        static string[] OrderOnScreen(Node n)
        {
            return n.children.OrderBy(c => c.getLastPosition().Y).Select(c => c.getWord()).ToArray();
        }

        [Fact]
        public void OpenShowsTopWordsUntilTheFirstSearch()
        {
            Bitmap empty = Screen();
            Open(Text);
            Assert.NotNull(Get<Register>(form, "register"));
            Assert.Null(Tree);
            Assert.False(SameImage(empty, Screen()));
        }

        [Fact]
        public void EnterDrawsTheTreeOfThePhraseOrSaysNothingFound()
        {
            Open(Text);
            TextBox box = Get<TextBox>(form, "textBox");
            Label label = Get<Label>(form, "labelFound");
            box.Text = "cat sat";
            // Enter arrives as a KeyPress of '\r'. "cat sat" stands in two sentences, which gives
            // a tree rooted at "cat" with 2 leaves, and with no filter set the shown tree is the
            // uncut one.
            Call("textBox_KeyPress", new KeyPressEventArgs('\r'));
            Assert.Equal("cat", Tree.root.getWord());
            Assert.Equal(2, Tree.root.leafCount);
            Assert.Same(Tree, TreeUncut);

            box.Text = "Elefant";
            Call("textBox_KeyPress", new KeyPressEventArgs('\r'));
            Assert.Equal("Nichts gefunden!", label.Text);
        }

        [Fact]
        public void LineBreaksAreNoWordsAndAPhraseOverALineBreakIsFound()
        {
            Open(Text);
            Register register = Get<Register>(form, "register");
            Assert.Empty(register.search(new[] { "\r\n" }));
            Assert.Empty(register.search(new[] { "\n" }));
            // The two "cat sat on" places plus "dog sat" and "on" across the line break make 3
            // leaves, and no node holds only whitespace.
            Search("sat on");
            Assert.Equal(3, Tree.root.leafCount);
            Assert.DoesNotContain(Nodes(Tree.root), n => n.getWord().Trim().Length == 0);
        }

        [Fact]
        public void ClickOnAWordNarrowsTheTreeToThePathUpToIt()
        {
            Open(Text);
            Search("The");
            Node cat = Tree.root.children.First(c => c.getWord() == "cat");
            PointF at = cat.getLastPosition();
            // Clicks 3 px right and 5 px below where "cat" was drawn, which is inside its text.
            // After the fade, the phrase is "The cat", whose 3 sentences form the tree.
            Call("panel1_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, (int)at.X + 3, (int)at.Y + 5, 0));
            Assert.True(Get<bool>(form, "playAlphaAnimation"));
            Paint();
            Assert.Equal(new[] { "The", "cat" }, Get<string[]>(form, "currentSearchString"));
            Assert.Equal(3, Tree.root.leafCount);
            Assert.Same(Tree, TreeUncut);
        }

        [Fact]
        public void WheelZoomsRightDragPansAndTheWholeTreeCanBeShown()
        {
            Open(Text);
            Search("The");
            int words = Nodes(Tree.root).Count() - 1;
            Call("panel1_MouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
            // The button-less move sets the start point. Dragging with the right button to (30,
            // 50) then shifts the window against the drag: 10 - 30 = -20 and 10 - 50 = -40.
            Call("panel1_MouseMove", new MouseEventArgs(MouseButtons.Right, 0, 30, 50, 0));
            Assert.Equal(-20f, Get<float>(form, "zoomWindowLeft"));
            Assert.Equal(-40f, Get<float>(form, "zoomWindowTop"));
            // Each +120 notch multiplies zoomFactor by 1.06, so 40 notches give 1.06^40 ≈ 10.29,
            // checked to 3 decimals; at that zoom some words fall off the panel.
            for (int i = 0; i < 40; i++) Call("panel1_MouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
            Assert.Equal(Math.Pow(1.06, 40), Get<float>(form, "zoomFactor"), 3);
            Paint();
            Assert.True(Tree.wordsRendered < words);

            Call("ganzenBaumZeigenToolStripMenuItem_Click_1");
            Paint();
            Assert.Equal(words, Tree.wordsRendered);

            Call("zurWurzelSpringenToolStripMenuItem_Click_1");
            Assert.Equal(1f, Get<float>(form, "zoomFactor"));
            Assert.Equal(Tree.rootPosition.Y, Get<float>(form, "zoomWindowTop"));
        }

        [Fact]
        public void PercentFilterPrunesRareBranchesAndZeroPercentShowsAllAgain()
        {
            string text = "";
            // Under root "a" the b branch holds 9 of the 39 leaves and c holds 30, one per x word.
            // The fourth percentage item keeps only c and, below it, only x1.
            for (int i = 1; i <= 9; i++) text += "a b" + i + ". ";
            for (int i = 1; i <= 30; i++) text += "a c x" + i + ". ";
            Open(text);
            Search("a");
            Assert.Equal(39, TreeUncut.root.leafCount);

            Call("prozentDerVorkommnisseToolStripMenuItem_Click");
            Assert.Equal(39, Tree.root.leafCount);
            Call("prozentDerVorkommnisseToolStripMenuItem4_Click");
            Assert.Equal(new[] { "c" }, Tree.root.children.Select(c => c.getWord()));
            Assert.Equal(new[] { "x1" }, Tree.root.children.First.Value.children.Select(c => c.getWord()));
            Assert.Equal(1, Tree.root.leafCount);
            Paint();

            // Zero percent brings back the uncut tree object itself.
            Call("prozentDerVorkommnisseToolStripMenuItem5_Click");
            Assert.Same(TreeUncut, Tree);
        }

        [Fact]
        public void SearchDialogMarksTheWordAndF3F4StepThroughTheHits()
        {
            Open(Text);
            Search("The");
            // Runs once the modal Suchfenster shows: it types a lower-case "the" and presses the
            // dialog's only button, whose DialogResult closes it.
            AnswerDialog(dialog =>
            {
                ((Suchfenster)dialog).searchStringTextBox.Text = "the";
                FindIn<Button>(dialog).PerformClick();
            });
            Call("suchenToolStripMenuItem_Click");
            PointF[] hits = Get<LinkedList<PointF>>(form, "searchPositions").ToArray();
            // One hit for each node whose word is "the" in any case, minus the root.
            Assert.Equal(Nodes(Tree.root).Count(n => n.getWord().ToLower() == "the") - 1, hits.Length);
            Assert.True(hits.Length >= 2);
            // The hit is centred: the window's left edge lies half a panel width (integer
            // division) before it.
            Assert.Equal(hits[0].X - Panel.Width / 2, Get<float>(form, "zoomWindowLeft"));

            Call("naechstesResultatToolStripMenuItem_Click");
            Assert.Equal(hits[1].Y - Panel.Height / 2, Get<float>(form, "zoomWindowTop"));
            Call("vorherigesResultatToolStripMenuItem_Click");
            Assert.Equal(hits[0].Y - Panel.Height / 2, Get<float>(form, "zoomWindowTop"));
        }

        [Fact]
        public void SortingOrdersTheBranches()
        {
            // Under "Z" the children appear in text order m, a, b, and b has 2 leaves to 1 each.
            // Sorted by frequency, m and a tie and keep their text order.
            Open("Z m. Z a. Z b c. Z b d.");
            Search("Z");
            Call("alphabetischToolStripMenuItem_Click");
            Paint();
            Assert.Equal(new[] { "a", "b", "m" }, OrderOnScreen(Tree.root));
            Call("häufigkeitToolStripMenuItem_Click");
            Paint();
            Assert.Equal(new[] { "b", "m", "a" }, OrderOnScreen(Tree.root));
            Call("vorkommnisToolStripMenuItem_Click");
            Paint();
            Assert.Equal(new[] { "m", "a", "b" }, OrderOnScreen(Tree.root));
        }

        [Fact]
        public void FontDialogSetsTheTreeFont()
        {
            FontDialog dialog1 = Get<FontDialog>(form, "fontDialog1");
            dialog1.Font = new Font(FontFamily.GenericSerif, 12f);
            AnswerDialog(dialog => FindIn<Button>(dialog, b => b.Text == "OK").PerformClick());
            Call("schriftartToolStripMenuItem_Click");
            Assert.Equal(FontFamily.GenericSerif.Name, WordTree.font.FontFamily.Name);
        }

        [Fact]
        public void BezierSliderWidensTheGapBeforeAFork()
        {
            Open(Text);
            Search("The");
            Node cat = Tree.root.children.First.Value;
            float before = cat.getLastPosition().X;
            AnswerDialog(dialog =>
            {
                FindIn<TrackBar>(dialog).Value = 250;
                // Setting Value raises no Scroll event, so the handler is invoked directly; the
                // assert below shows that 250 maps to a bezierScaling of 0.25.
                typeof(Form2).GetMethod("trackBar1_Scroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                dialog.Close();
            });
            Call("bezierkurvenToolStripMenuItem_Click");
            Assert.Equal(0.25f, WordTree.bezierScaling);
            Paint();
            Assert.True(cat.getLastPosition().X > before);
        }

        [Fact]
        public void FontSizeCodingRelativeToTheWholeTreeShrinksRareWords()
        {
            Open(Text);
            Search("The");
            Node mat = Tree.root.children.First(c => c.getWord() == "mat");
            float atLevel = mat.getLastPosition().Y;
            // Sizing fonts against the whole tree instead of per level moves "mat", a one-leaf
            // branch, lower; switching back restores its exact Y.
            Call("relativZurGesamtheitToolStripMenuItem_Click");
            Paint();
            Assert.True(mat.getLastPosition().Y > atLevel);
            Call("relativZurEbeneToolStripMenuItem_Click");
            Paint();
            Assert.Equal(atLevel, mat.getLastPosition().Y);
        }

        [Fact]
        public void LeafCountMenuItemTogglesTheCounts()
        {
            Open(Text);
            Search("The");
            Bitmap plain = Screen();
            ToolStripMenuItem item = Get<ToolStripMenuItem>(form, "leafCountAnzeigenToolStripMenuItem");
            Assert.Contains(item, Get<ToolStripMenuItem>(form, "ansichtToolStripMenuItem").DropDownItems.Cast<ToolStripItem>());
            item.PerformClick();
            Assert.True(WordTree.showLeafCount);
            Assert.False(SameImage(plain, Screen()));
            // The second click turns the counts off again, and the panel is pixel-identical to
            // before.
            item.PerformClick();
            Assert.False(WordTree.showLeafCount);
            Assert.True(SameImage(plain, Screen()));
        }

        [Fact]
        public void BeendenClosesTheWindow()
        {
            Call("beendenToolStripMenuItem_Click");
            Assert.True(form.IsDisposed);
        }
    }

    public class StartTest
    {
        [Fact]
        public void MainOpensTheWordTreeWindow()
        {
            Form1 shown = null;
            string[] menus = null;
            Control box = null, button = null;
            // Invoking Main does not return while its window is open. The window is therefore
            // found and inspected from this timer's tick on the same thread, and the tick then
            // closes it so Main can return.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                shown = Application.OpenForms.OfType<Form1>().FirstOrDefault();
                if (shown == null) return;
                timer.Dispose();
                menus = shown.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                box = FormTest.FindIn<TextBox>(shown);
                button = FormTest.FindIn<Button>(shown, b => b.Visible && b.Text == "Suchen");
                shown.Close();
            };
            timer.Start();
            typeof(Form1).Assembly.GetType("WordTree.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Assert.Equal("Word Tree", shown.Text);
            Assert.Equal(new[] { "Datei", "Ansicht", "Suchen", "Optionen" }, menus);
            Assert.NotNull(box);
            Assert.NotNull(button);
        }
    }
}
