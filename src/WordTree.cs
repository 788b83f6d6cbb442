/*
 * Holds a tree of sentences sharing the same first word, the drawing settings every node reads as
 * statics, and the operations callers use on the tree. Sentences are split on single spaces and
 * merged into the Node tree, while numLeaves and root.leafCount track the number of distinct
 * branches. render and getSubtreeStringList set up the zoom mapping and the root's band, then hand
 * off to Node.drawAllChildren and Node.findNode, which read the static xMax, yMax, fonts and
 * scaling set here. Other methods change the sort order, search and highlight words, build a
 * pruned copy and flag side branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using System.Drawing.Imaging;

namespace WordTree
{
    public class WordTree
    {
        public static Boolean showLeafCount = false;
        public static float resizeableFontSize = 14f;
        public static float fontScale = 0.45f;
        public static Font font = new Font("Verdana", 24f);
        public static Brush brush = new SolidBrush(Color.Black);
        public static float hspace = 20.0f;

        /// <summary>
        /// 1 selects leaf-share font sizing in drawAllChildren; any other value selects square-root
        /// sizing.
        /// </summary>
        public static int fontSizeCoding = 1; //Bestimmt die Art der Encodierung der Fontgrösse
        public Node root;
        /// <summary>
        /// Word node chosen by the last click; it and everything below it are drawn solid while
        /// other words fade with animationAlpha.
        /// </summary>
        public Node lastSplitNode = null;
        public int animationAlpha = 255;
        /// <summary>
        /// Number of leaves in the tree; starts at 1 and grows with each sentence that branches
        /// off.
        /// </summary>
        public int numLeaves;

        public static bool busy;
        public int wordsRendered;

        /// <summary>
        /// Reset by render and set by drawAllChildren once a word lies below the panel, after which
        /// screen-only drawing stops.
        /// </summary>
        public bool clippedBefore;

        public Point rootPosition;
        public static Int32 xMax;
        /// <summary>
        /// Set by render, and by getSubtreeStringList too; Node reads it for vertical clipping and
        /// hit-testing.
        /// </summary>
        public static Int32 yMax;

        /// <summary>
        /// Horizontal gap factor for branches, set from the slider window; 0 by default, which
        /// places children right after their parent's word.
        /// </summary>
        public static Single bezierScaling;

        private WordTree() { }

        /// <summary>
        /// Starts the tree from one sentence as a single chain: the first word is the root, each
        /// inner node gets leafCount 1, and numLeaves starts at 1.
        /// </summary>
        public WordTree(String searchString)
        {
            String[] words = searchString.Split(' ');
            root = new Node(words[0]);
            Node currentNode = root;
            for (int i = 1; i < words.Length; i++)
            {
                Node nextNode = new Node(words[i]);
                currentNode.addChild(nextNode);
                currentNode.leafCount += 1;
                currentNode = nextNode;
            }
            numLeaves = 1;

        }


        /// <summary>
        /// Centres the root vertically in a band of leafCount * font.Size * 2 * fontScale units;
        /// e.g. 10 leaves at size 24 and scale 0.45 give 216 units, so the root sits at (216 - line
        /// height) / 2. It reads root.leafCount, so call it after sentences are added.
        /// </summary>
        public void calcRootPosition()
        {
            float maxHeight = (int)(root.leafCount * font.Size * 2 * fontScale);
            rootPosition = new Point(0, ((int)(maxHeight - font.GetHeight() ) / 2) ); // Root ist links mittig positioniert
        }


        public void addSentence(String sentence)
        {
            addSentence(sentence.Split(' '));
        }

        /// <summary>
        /// Sentences whose first word differs from the root, ignoring case, are dropped;
        /// root.leafCount is copied from numLeaves afterward either way.
        /// </summary>
        public void addSentence(String[] sentence)
        {
            if (CaseInSensitiveEqualityComparer.EqualsStatic(root.getWord(), sentence[0]))
            {
                if (root.addSentence(sentence.Skip(1).ToArray())) numLeaves += 1;
                
            }
            root.leafCount = numLeaves;
        }


        /// <summary>
        /// Draws a frame, the root word and then the whole tree through drawAllChildren, optionally
        /// collecting elements into displayList.
        /// </summary>
        public void render(Graphics g, int panelWidth, int panelHeight, Single zoomFactor, Single zoomWindowLeft, Single zoomWindowTop, DisplayList displayList, bool visible, bool drawMarkedChildrenAlpha)
        {

            xMax = panelWidth;
            float maxHeight = (int)(root.leafCount * font.Size * 2 * fontScale);
            yMax = panelHeight;

            Single halfScreenX = panelWidth / 2.0f;
            Single halfScreenY = panelHeight / 2.0f;
            // After this shift the layout point (zoomWindowLeft + halfScreenX, zoomWindowTop +
            // halfScreenY) lands at the panel centre; with offsets 0 and zoomFactor 1 every point
            // maps to itself.
            zoomWindowLeft += halfScreenX;
            zoomWindowTop += halfScreenY;

            if(visible) using (Pen pen = new Pen(WordTree.brush)) g.DrawRectangle(pen, 0,0,xMax, panelHeight);

            Font f = new Font(WordTree.font.FontFamily, WordTree.font.SizeInPoints);
            Font zoomedFont = new Font(f.FontFamily, f.SizeInPoints * zoomFactor);

            // Top of the root's band; when rootPosition came from calcRootPosition with the same
            // leafCount this is 0, so the band spans 0..maxHeight.
            float rootY = rootPosition.Y - (int)(maxHeight - WordTree.font.GetHeight() ) / 2;

            Point zoomedRootPosition = new Point(
                                               (int)((rootPosition.X - zoomWindowLeft) * zoomFactor + halfScreenX),
                                               (int)((rootPosition.Y - zoomWindowTop) * zoomFactor + halfScreenY)
                                            );

            if (visible && zoomedFont.GetHeight(g) > 0.5)
            {
                if (showLeafCount == true) g.DrawString(root.getWord() + numLeaves.ToString(), zoomedFont, brush, zoomedRootPosition);
                else g.DrawString(root.getWord(), zoomedFont, brush, zoomedRootPosition);
            }

            // The root is recorded unconditionally, in unzoomed coordinates.
            if (displayList != null) displayList.addSourceTextElement(new DisplayNodeText(root.getWord(), rootPosition, f.Size));


            wordsRendered = 0;
            // Reset before each pass because drawAllChildren returns early once it is set.
            clippedBefore = false;

            int textLength = TextRenderer.MeasureText(root.getWord(), f).Width; 
            // The root's children start after its width as measured by TextRenderer, and the band
            // starts from the base font size.
            root.drawAllChildren(g, this, new Point(rootPosition.X, rootPosition.Y + (int)(f.GetHeight() / 2)), textLength, rootY, rootY + maxHeight, WordTree.font.Size, zoomFactor, zoomWindowLeft, zoomWindowTop, halfScreenX, halfScreenY, false, displayList, visible, drawMarkedChildrenAlpha);
            f.Dispose();
            zoomedFont.Dispose();

        }

        /// <summary>
        /// Maps a click to the path of words from the root to the clicked word, using the same zoom
        /// mapping and band as render; returns just the root when the root word is hit, or null
        /// when nothing is hit.
        /// </summary>
        public LinkedList<String> getSubtreeStringList(Graphics g, Int32 x, Int32 y, Single panelWidth, Single panelHeight, Single zoomFactor, Single zoomWindowLeft, Single zoomWindowTop)
        {
            float maxHeight = (int)(root.leafCount * WordTree.font.Size * 2 * WordTree.fontScale);
            // Updated here because findNode's visibility test reads the static yMax.
            yMax = (int)panelHeight;
            Single halfScreenX = panelWidth / 2.0f;
            Single halfScreenY = panelHeight / 2.0f;
            zoomWindowLeft += halfScreenX;
            zoomWindowTop += halfScreenY;

            Font f = new Font(WordTree.font.FontFamily, WordTree.font.SizeInPoints);
            Font zoomedFont = new Font(f.FontFamily, f.SizeInPoints * zoomFactor);

            float rootY = rootPosition.Y - (int)(maxHeight - WordTree.font.GetHeight() ) / 2;

            Point zoomedRootPosition = new Point(
                                               (int)((rootPosition.X - zoomWindowLeft) * zoomFactor + halfScreenX),
                                               (int)((rootPosition.Y - zoomWindowTop) * zoomFactor + halfScreenY)
                                            );

            int rootLength = TextRenderer.MeasureText(root.getWord(), f).Width;
            int zoomedRootLength = TextRenderer.MeasureText(root.getWord(), zoomedFont).Width;

            if (x >= zoomedRootPosition.X && x <= zoomedRootPosition.X + zoomedRootLength && y >= zoomedRootPosition.Y && y <= zoomedRootPosition.Y + zoomedFont.GetHeight(g))
            {
                LinkedList<string> newFound = new LinkedList<string>();
                newFound.AddFirst(root.getWord());
                lastSplitNode = root;
                return newFound;
            }

            return root.findNode(g, this, x, y, new Point(rootPosition.X, rootPosition.Y + (int)(WordTree.font.GetHeight() / 2)), rootLength, rootY, rootY + maxHeight, WordTree.font.Size, zoomFactor, zoomWindowLeft, zoomWindowTop, halfScreenX, halfScreenY);

        }

        //Wie soll es sortiert werden?
        //0: !!nach Reihenfolge der Erstellung
        //1: alphabetisch
        //2: nach Häufigkeit des Wortes

        public enum SortingOrder { Creational = 0, Alphabetical = 1, Frequency = 2 }

        public static int sortMode;
        public void resort(SortingOrder mode)
        {
            // Stored statically so that nodes created later pick the same list.
            sortMode = (int)mode;
            root.resort((int)mode);
        }

        public void createFrequencySorting()
        {
            root.createFrequencySorting();
        }

        /// <summary>
        /// Highlights each non-root node whose word matches, ignoring case, clears the highlight on
        /// all others, and returns their last drawn unzoomed positions in depth-first order;
        /// positions only mean something after a render.
        /// </summary>
        public LinkedList<PointF> searchWord(String word)
        {
            LinkedList<PointF> positions = new LinkedList<PointF>();
            searchWordPrivate(word, root, positions);
            return positions;
        }

        private void searchWordPrivate(String word, Node n, LinkedList<PointF> positions)
        {
            foreach (Node child in n.children) {
                if (CaseInSensitiveEqualityComparer.EqualsStatic(child.getWord(), word))
                {
                    child.setYellow(true);
                    positions.AddLast(child.getLastPosition());
                    
                }
                else child.setYellow(false);
                searchWordPrivate(word, child, positions);
            }
        }

        //erstellt einen neuen Wordtree ohne unbedeutende Knoten
        public WordTree removeUnimportantNodes(int percent) {
            // The private constructor leaves root and numLeaves to be filled here from a cloned
            // root and the recursive leaf count.
            WordTree result = new WordTree();
            result.root = root.clone();
            result.numLeaves = removeUnimportantNodesPrivate(percent, root, result.root);
            return result;
        }

        private int removeUnimportantNodesPrivate(int percent, Node oldNode, Node newNode)
        {
            IEnumerator<Node> it = oldNode.children.GetEnumerator();
            int newLeafCount = 0;
            while (it.MoveNext())
            {   if(it.Current.leafCount * 100 / oldNode.leafCount >= percent || oldNode.children.Count < 9) {
                    Node n = it.Current.clone();
                    newNode.addChild(n);
                    newLeafCount += removeUnimportantNodesPrivate(percent, it.Current, n);
                }
                
            }
            // If every child was dropped, the first one in creation order is kept so the branch
            // still reaches a leaf.
            if (newLeafCount == 0 && oldNode.children.Count > 0)
            {
                Node firstChild = oldNode.children.First.Value;
                Node n = firstChild.clone();
                newNode.addChild(n);
                newLeafCount += removeUnimportantNodesPrivate(percent, firstChild, n);
            }
            newNode.leafCount = newLeafCount;
            // A leaf counts as 1, so an inner node's new count is the number of kept leaves below
            // it.
            if (oldNode.children.Count == 0) return 1;
            else return newLeafCount;
        }

        /// <summary>
        /// array is a path of words starting at the root; every branch leaving that path is flagged
        /// to stay out of the display list, while the path and everything under its last word are
        /// cleared. Matching here is case-sensitive, and a one-word array changes nothing.
        /// </summary>
        public void markAllSideNodes(String[] array)
        {
            markAllSideNodesPrivate(root, array, 1); //die Wurzel ist immer die gleiche
        }

        private void markAllSideNodesPrivate(Node n, String[] array, int index)
        {
            if (index >= array.Length) return;
            foreach (Node child in n.children)
            {
                if (child.getWord().Equals(array[index]))
                {
                    markSubtree(child, false);
                    markAllSideNodesPrivate(child, array, index + 1);
                }
                else markSubtree(child, true);
            }
        }

        private void markSubtree(Node n, bool value)
        {
            n.doNotInsertIntoDisplayList = value;
            foreach(Node child in n.children) markSubtree(child, value);
        }

        /// <summary>
        /// Clears the side-branch flag on every node of the tree.
        /// </summary>
        public void resetSideNodeMarking()
        {
            markSubtree(root, false);
        }
    }
}
