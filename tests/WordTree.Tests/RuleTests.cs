/*
 * Tests the parts beneath Form1 directly, without a window: Register search and top-word drawing,
 * WordTree merging, counting, filtering, layout and hit testing, and DisplayList blending. Each
 * test gets reset static settings and a fresh 600 x 400 bitmap, which Dispose frees.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WordTree.Tests
{
    /// <summary>The rules the jobs rest on: the Register, the tree's counting and layout, the animation list.</summary>
    public class RuleTests : IDisposable
    {
        /// <summary>
        /// Indices 0 to 11: "." stands at 3 and 9 and "," at 7, and the text ends on "Hund" with no
        /// closing ".".
        /// </summary>
        static readonly string[] Words = "Die Katze sitzt . die katze schläft , tief . Der Hund".Split(' ');
        Bitmap bitmap = new Bitmap(600, 400);
        Graphics g;

        public RuleTests()
        {
            WordTree.sortMode = 0;
            WordTree.fontSizeCoding = 1;
            WordTree.bezierScaling = 0;
            WordTree.font = new Font("Verdana", 24f);
            g = Graphics.FromImage(bitmap);
        }

        public void Dispose()
        {
            g.Dispose();
            bitmap.Dispose();
        }

        /// <summary>Opens the lists of a DisplayList to the tests.</summary>
        class OpenDisplayList : DisplayList
        {
            public LinkedList<DisplayNodeText> Texts { get { return listWords; } }
            public LinkedList<DisplayNodeBezier> Curves { get { return listBeziers; } }
        }

        [Fact]
        public void SearchFindsEveryPlaceIgnoringCaseUpToTheEndOfItsSentence()
        {
            Register register = new Register(Words);
            // "die" stands at 0 and 4, and each is followed by "katze" in some case. Each hit runs
            // to the next ".", at 3 and at 9, so the second hit keeps ", tief".
            Assert.Equal(new[] { "Die Katze sitzt .", "die katze schläft , tief ." }, register.search(new[] { "die", "KATZE" }));
            Assert.Equal(new[] { "Hund" }, register.search(new[] { "hund" }));
            Assert.Equal(new[] { "sitzt ." }, register.search(new[] { "sitzt", "." }));
            Assert.Empty(register.search(new[] { "Katze", "tief" }));
            // "Hund" is the last word, so start + 1 reaches the end before "bellt" is compared,
            // and that place is skipped.
            Assert.Empty(register.search(new[] { "Hund", "bellt" }));
            Assert.Empty(register.search(new[] { "Maus" }));
        }

        [Fact]
        public void TopWordsStartWithTheMostFrequentWordAndItsCount()
        {
            Register register = new Register("b a b c b a".Split(' '));
            Font f = new Font(WordTree.font.FontFamily, 10.0f);
            SizeF first = g.MeasureString("b (3)", f);
            // b counts 3, a 2 and c 1. The area fits only "b (3)": the next line overflows the
            // height, and its new column would start past the width, so drawing stops.
            int width = (int)first.Width + 1, height = (int)first.Height + 1;
            Bitmap drawn = new Bitmap(width, height), expected = new Bitmap(width, height);
            using (Graphics gd = Graphics.FromImage(drawn)) register.renderTopWords(gd, width, height);
            using (Graphics ge = Graphics.FromImage(expected)) ge.DrawString("b (3)", f, WordTree.brush, 0, 0);
            Assert.True(FormTest.SameImage(expected, drawn));
        }

        [Fact]
        public void SentencesForkTheTreeAndCountItsLeaves()
        {
            WordTree tree = new WordTree("Die Katze sitzt .");
            // Case is ignored, so "die katze" follows the "Die Katze" path and the tree forks
            // after "Katze" into 2 leaves.
            tree.addSentence("die katze schläft .");
            Assert.Equal(2, tree.numLeaves);
            tree.addSentence("Die Katze sitzt . lange");
            Assert.Equal(2, tree.numLeaves);
            // A sentence that starts with a different word adds no branch: the root keeps one
            // child and 2 leaves.
            tree.addSentence("Der Hund");
            Assert.Equal(2, tree.root.leafCount);
            Node katze = tree.root.children.Single();
            Assert.Equal("Katze", katze.getWord());
            Assert.Equal(new[] { "sitzt", "schläft" }, katze.children.Select(c => c.getWord()));
            Assert.Equal(2, katze.leafCount);
        }

        [Fact]
        public void FilterKeepsSmallForksWhole()
        {
            WordTree tree = new WordTree("a b x .");
            tree.addSentence("a b y .");
            tree.addSentence("a b z .");
            tree.addSentence("a c .");
            // c carries 1 of the 4 leaves (25 %), under the 50 asked, yet both branches stay and
            // the cut tree counts 4 leaves.
            WordTree cut = tree.removeUnimportantNodes(50);
            Assert.Equal(new[] { "b", "c" }, cut.root.children.Select(c => c.getWord()));
            Assert.Equal(4, cut.numLeaves);
            Assert.Equal(4, tree.root.leafCount);
        }

        [Fact]
        public void ForkChildWithMoreLeavesIsDrawnLarger()
        {
            WordTree tree = new WordTree("a b x y .");
            tree.addSentence("a b x z .");
            tree.addSentence("a b x w .");
            tree.addSentence("a c d .");
            tree.createFrequencySorting();
            tree.calcRootPosition();
            OpenDisplayList list = new OpenDisplayList();
            // b leads to 3 leaves and c to only 1, so b gets the larger source font size.
            tree.render(g, 600, 400, 1f, 0, 0, list, false, false);
            float b = list.Texts.First(t => t.word == "b").sourceFontsize;
            float c = list.Texts.First(t => t.word == "c").sourceFontsize;
            Assert.True(b > c);
        }

        [Fact]
        public void ClickOutsideEveryWordHitsNothing()
        {
            WordTree tree = new WordTree("a b .");
            tree.addSentence("a c .");
            tree.calcRootPosition();
            tree.render(g, 600, 400, 1f, 0, 0, null, true, false);
            Assert.Null(tree.getSubtreeStringList(g, 590, 390, 600, 400, 1f, 0, 0));
            Point root = tree.rootPosition;
            // Just inside the root word, the path holds only "a", and the root is recorded as the
            // last split node.
            Assert.Equal(new[] { "a" }, tree.getSubtreeStringList(g, root.X + 3, root.Y + 5, 600, 400, 1f, 0, 0));
            Assert.Same(tree.root, tree.lastSplitNode);
        }

        static LinkedList<string> ClickOn(Graphics g, WordTree tree, Node node)
        {
            PointF at = node.getLastPosition();
            return tree.getSubtreeStringList(g, (int)at.X + 3, (int)at.Y + 5, 600, 400, 1f, 0, 0);
        }

        [Fact]
        public void ClickHitsTheWordWhereItIsDrawn()
        {
            WordTree tree = new WordTree("a b");
            tree.addSentence("a b c");
            tree.calcRootPosition();
            tree.render(g, 600, 400, 1f, 0, 0, null, true, false);
            Assert.Equal(new[] { "a", "b", "c" }, ClickOn(g, tree, tree.root.children.First.Value.children.First.Value));

            tree = new WordTree("a b .");
            tree.createFrequencySorting();
            tree.resort(WordTree.SortingOrder.Frequency);
            tree.addSentence("a c .");
            tree.calcRootPosition();
            // With curve scaling 1, on a tree sorted by frequency before its second sentence came
            // in, a click on the root's first child still returns a, b.
            WordTree.bezierScaling = 1;
            tree.render(g, 600, 400, 1f, 0, 0, null, true, false);
            Assert.Equal(new[] { "a", "b" }, ClickOn(g, tree, tree.root.children.First.Value));
            Assert.Null(tree.getSubtreeStringList(g, 590, 390, 600, 400, 1f, 0, 0));
        }

        [Fact]
        public void AnimationMovesMatchedWordsAndShrinksTheRest()
        {
            OpenDisplayList source = new OpenDisplayList(), target = new OpenDisplayList();
            source.addSourceTextElement(new DisplayNodeText("a", new PointF(0, 0), 10));
            source.addSourceTextElement(new DisplayNodeText("b", new PointF(100, 100), 10));
            source.addSourceBezierElement(new DisplayNodeBezier(10, 5, 100, 105, "a", "b", 100, 100));
            target.addSourceTextElement(new DisplayNodeText("a", new PointF(40, 20), 30));
            // Merging moves the target's entries into the source and empties the target; "a" is in
            // both frames, "b" only in the source.
            source.mergeTargetList(target);
            Assert.Empty(target.Texts);
            source.render(g, 600, 400, 1f, 0, 0);

            // At t = 0.5, "a" is halfway from (0, 0, 10) to (40, 20, 30). "b", absent from the
            // target, sits at half its start values: (50, 50, 5).
            source.update(0.5f);
            DisplayNodeText a = source.Texts.First.Value, b = source.Texts.Last.Value;
            Assert.Equal(new[] { 20f, 10f, 20f }, new[] { a.currentBeginX, a.currentBeginY, a.currentFontsize });
            Assert.Equal(new[] { 50f, 50f, 5f }, new[] { b.currentBeginX, b.currentBeginY, b.currentFontsize });
            DisplayNodeBezier curve = source.Curves.First.Value;
            // The curve's ends are halved too: (10, 5) becomes (5, 2.5) and (100, 105) becomes
            // (50, 52.5).
            Assert.Equal(new[] { 5f, 2.5f, 50f, 52.5f }, new[] { curve.currentBeginX, curve.currentBeginY, curve.currentEndX, curve.currentEndY });

            // After the swap, time 0 shows "a" at what was its target.
            source.reverseSourceTarget();
            source.update(0f);
            Assert.Equal(new[] { 40f, 20f, 30f }, new[] { a.currentBeginX, a.currentBeginY, a.currentFontsize });
        }
    }
}
