/*
 * Represents one word of a prefix tree of sentences and lays out, draws and hit-tests its subtree.
 * Sentences enter through addSentence, which follows case-insensitively matching children and
 * appends a chain for the unmatched rest while updating leafCount, the count that later decides
 * each child's share of vertical space and font size. drawAllChildren and findNode walk
 * currentChildren with the same geometry, so a click lands on the word drawn there, and findNode
 * flags the hit path for solid drawing. currentChildren points at one of three orderings of the
 * same children, switched by resort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace WordTree
{
    public class Node
    {
        /// <summary>
        /// Set by the tree's word search to draw a yellow box behind this word; copied by clone.
        /// </summary>
        private bool markYellow = false;
        /// <summary>
        /// Set across whole subtrees by the tree's side-node marking; flagged words also fade with
        /// animationAlpha when drawMarkedChildrenAlpha is on.
        /// </summary>
        public bool doNotInsertIntoDisplayList = false; //Variable bestimmt, ob Knoten und Subtree ins DisplayList eingefügt werden soll
        private string word;
        /// <summary>
        /// Children in insertion order; addSentence matches against this list, and resort plus the
        /// tree's search, pruning and marking walks follow it.
        /// </summary>
        public LinkedList<Node> children;
        /// <summary>
        /// Same nodes as children, kept in ascending word order by addChild as each child arrives.
        /// </summary>
        private LinkedList<Node> alphabeticallySortedChildren;
        /// <summary>
        /// Same nodes ordered by descending leafCount; filled only by createFrequencySorting, not
        /// by addChild.
        /// </summary>
        private LinkedList<Node> frequencySortedChildren;
        /// <summary>
        /// Points at one of the three lists above and decides the order in which drawing and
        /// hit-testing visit the children.
        /// </summary>
        private LinkedList<Node> currentChildren;
        /// <summary>
        /// Unzoomed top-left position of this word from the last drawAllChildren pass over its
        /// parent; the tree's word search reports it.
        /// </summary>
        private PointF lastPosition;
        /// <summary>
        /// Set by findNode on the clicked word and on each node on the way up, so those words and
        /// their curves stay fully opaque while others fade.
        /// </summary>
        private bool drawSolid;

        /// <summary>
        /// Number of sentence endings below this node as kept by addSentence: a newly appended
        /// chain gives each inner node 1 and its last word 0, and the count grows by one each time
        /// a sentence branches off somewhere below. Drawing reads it through Math.Max(1, …), so 0
        /// and 1 get the same space.
        /// </summary>
        public int leafCount;

        /// <summary>
        /// Copies only the word and the yellow mark; the copy has no children, leafCount 0 and no
        /// solid flag, and its current list follows the present sortMode.
        /// </summary>
        public Node clone() {  
            Node n = new Node(word);
            n.markYellow = this.markYellow;

            return n;
        }
        

        /// <summary>
        /// currentChildren is picked from the static sortMode, so nodes created after a resort
        /// follow the active order.
        /// </summary>
        public Node(String _word)
        {
            word = _word;
            leafCount = 0;
            children = new LinkedList<Node>();
            alphabeticallySortedChildren = new LinkedList<Node>();
            frequencySortedChildren = new LinkedList<Node>();
            drawSolid = false;
            switch (WordTree.sortMode)
            {
                case (int)WordTree.SortingOrder.Creational: this.currentChildren = children; break;
                case (int)WordTree.SortingOrder.Alphabetical: this.currentChildren = alphabeticallySortedChildren; break;
                case (int)WordTree.SortingOrder.Frequency: this.currentChildren = frequencySortedChildren; break;
            }
        }

        public PointF getLastPosition()
        {
            return lastPosition;
        }

        public void setLastPosition(PointF lastPosition)
        {
            this.lastPosition = lastPosition;
        }

        public void setYellow(Boolean value)
        {
            markYellow = value;
        }


        public void addChild(String word)
        {
            addChild(new Node(word));
        }

        /// <summary>
        /// Appends to the creation-order list and inserts into the alphabetical list before the
        /// first word that compares greater, so equal words stay in arrival order; e.g. adding
        /// "bee" to [ant, cat] gives [ant, bee, cat]. The frequency list is left untouched.
        /// </summary>
        public void addChild(Node node)
        {
            children.AddLast(node);
            LinkedListNode<Node> tmp = alphabeticallySortedChildren.First;
            while (tmp != null)
            {
                if (tmp.Value.getWord().CompareTo(node.getWord()) > 0) //Zeichenkette ist größer
                {
                    alphabeticallySortedChildren.AddBefore(tmp, children.Last.Value);
                    break;
                }
                tmp = tmp.Next;
            }

            // tmp is null only when no greater word was found, so the node goes at the end; this
            // also covers the very first child.
            if (tmp == null) alphabeticallySortedChildren.AddLast(children.Last.Value);
        }

        public String getWord()
        {
            return word;
        }

        /// <summary>
        /// Adds the remaining words of a sentence below this node and returns true only when a new
        /// branch was started beside existing children, which tells the caller to raise its
        /// leafCount. An empty array, a repeated sentence or a sentence that only extends a leaf
        /// returns false, so counts on the path above stay unchanged.
        /// </summary>
        public Boolean addSentence(String[] sentence)
        {
            if (sentence.Length == 0) return false;
            foreach(Node child in children) 
            {
                // Matching ignores case, so a node keeps the spelling of the sentence that first
                // created it.
                if (CaseInSensitiveEqualityComparer.EqualsStatic(child.getWord() , sentence[0]))
                {
                    // Only a new branch somewhere below raises the matched child's count; e.g.
                    // adding "b d" under "a" when "a b c" exists returns true from b and raises b
                    // from 1 to 2.
                    if (child.addSentence(sentence.Skip(1).ToArray()))
                    {
                        child.leafCount += 1;
                        return true;
                    }
                    return false;
                }
                    
            }

            // Evaluated before the new child is added: true means the sentence splits off beside
            // existing children and adds a leaf; false means this node was a leaf and the sentence
            // just extends it.
            bool ret = (children.Count > 0);

            Node newChild = new Node(sentence[0]);
            this.addChild(newChild);

            // Builds the rest as a single chain; each inner node of the chain gets leafCount 1 and
            // the last word stays at 0.
            for (int i = 1; i < sentence.Length; i++) 
            {
                Node curChild = new Node(sentence[i]);
                newChild.addChild(curChild);
                newChild.leafCount += 1;
                newChild = curChild;
            }


            return ret;
        }

        /// <summary>
        /// Recursively lays out and paints this node's children inside the vertical band
        /// yMin..yMax, starting at x = xEndOfPrevious, and records fully opaque, unmarked words and
        /// curves in displayList when one is given. Layout coordinates are unzoomed; each point p
        /// maps to screen as (p - zoomWindowLeft) * zoomFactor + zoomWindowHalfWidth, likewise for
        /// y. A non-null displayList turns off vertical clipping so the whole tree is collected;
        /// solid is true once an ancestor is the last split node.
        /// </summary>
        public void drawAllChildren(Graphics g, WordTree wordTree, PointF rootPosition, Single xEndOfPrevious, Single yMin, Single yMax, Single parentFontSize, Single zoomFactor, Single zoomWindowLeft, Single zoomWindowTop, Single zoomWindowHalfWidth, Single zoomWindowHalfHeight, bool solid, DisplayList displayList, bool visible, bool drawMarkedChildrenAlpha)
        {
            // clippedBefore is set once a word fell below the panel, after which further
            // screen-only calls stop at once; display-list passes ignore it.
            if (wordTree.clippedBefore && displayList == null) return;
            if (currentChildren.Count == 0) return; //Keine Kinder

            Boolean tmpClipped = false;

            float yCurrent = yMin;
            // Largest child leafCount, at least 1, used to scale font sizes relative to the
            // biggest sibling.
            float maxChildLeafCount = 1;
            foreach (Node child in currentChildren)
            {
                if (child.leafCount > maxChildLeafCount) maxChildLeafCount = child.leafCount;
            }

            IEnumerator<Node> it = currentChildren.GetEnumerator();
            while (it.MoveNext())
            {
                // Each child gets a slice of the band proportional to its leaf share, stacked
                // downward from yMin; e.g. a 300-unit band under a parent with leafCount 3 gives
                // children with counts 2 and 1 heights of 200 and 100.
                Single yHeightLeaf = (yMax - yMin) * Math.Max(1, it.Current.leafCount) / Math.Max(1, this.leafCount); // Höhe der Wortblätter zueinander

                Single yTmp = yCurrent;
                yCurrent = yTmp + yHeightLeaf;

                Font wordFont;
                PointF wordPosition;

                // With a single child there is no branch: the word continues on the parent's line
                // at the parent's font size, with no curve and no horizontal gap.
                if (currentChildren.Count == 1) //Nur ein Kind -> kein Knick im Baum
                {

                    //(der angezeigte Wort-Teil ist nur der Restteil)x berechnen
                    wordFont = new Font(WordTree.font.FontFamily, parentFontSize);
                    Font f2 = new Font(WordTree.font.FontFamily, wordFont.SizeInPoints * zoomFactor);

                    // The word is vertically centred in its slice and starts right where the
                    // previous word ended.
                    wordPosition = new PointF(xEndOfPrevious, yTmp + yHeightLeaf / 2 - wordFont.GetHeight(g) / 2);  //Berechne Anfang des Kindwortes
                    Point zoomedWordPosition = new Point(
                                                   (int)((wordPosition.X - zoomWindowLeft) * zoomFactor + zoomWindowHalfWidth),
                                                   (int)((wordPosition.Y - zoomWindowTop) * zoomFactor + zoomWindowHalfHeight)
                                                );

                    it.Current.setLastPosition(wordPosition);

                    // Without a display list, only words whose zoomed top lies between one line
                    // height above the panel and its bottom edge are drawn and counted.
                    if ((displayList != null || zoomedWordPosition.Y < WordTree.yMax) && (displayList != null || zoomedWordPosition.Y >= -1 * f2.GetHeight()))
                    { // nach unten sichtbarkeits-min -> vorher
                        int alpha = 255;
                        // Words fade with animationAlpha unless an ancestor is the last split
                        // node, the word is that node, or it lies on a clicked path; in
                        // marked-children mode the side-node flag alone decides.
                        if (it.Current.Equals(wordTree.lastSplitNode) == false && solid == false && it.Current.drawSolid == false) alpha = wordTree.animationAlpha;

                        if (drawMarkedChildrenAlpha && it.Current.doNotInsertIntoDisplayList) alpha = wordTree.animationAlpha;
                        if (drawMarkedChildrenAlpha && !it.Current.doNotInsertIntoDisplayList) alpha = 255;

                        // Only fully opaque, unmarked words are recorded, so faded words never
                        // reach the display list.
                        if (displayList != null && alpha == 255 && !it.Current.doNotInsertIntoDisplayList) displayList.addSourceTextElement(new DisplayNodeText(it.Current.getWord(), wordPosition, wordFont.Size));

                        Brush brush;
                        // Gray for words with leafCount 0 or 1, black for those with more.
                        if (it.Current.leafCount > 1) brush = new SolidBrush(Color.FromArgb(alpha, Color.Black)); else brush = new SolidBrush(Color.FromArgb(alpha, Color.Gray));
                        
                        // Text whose zoomed line height is 0.5 pixels or less is not painted,
                        // though it still counts toward wordsRendered.
                        if (visible && f2.GetHeight(g) > 0.5)
                        {
                            if (it.Current.markYellow)
                            {
                                float length = g.MeasureString(it.Current.getWord(), f2).Width;
                                g.FillRectangle(Brushes.Yellow, zoomedWordPosition.X, zoomedWordPosition.Y, length, f2.Height);
                            }
                            if (WordTree.showLeafCount == true) g.DrawString(it.Current.getWord() + it.Current.leafCount, f2, brush, zoomedWordPosition);
                            else g.DrawString(it.Current.getWord(), f2, brush, zoomedWordPosition);
                        }
                        wordTree.wordsRendered++;
                    }

                }
                else //normale Berechnung
                {
                    // fontSizeCoding 1 starts from parentFontSize * fontScale and adds
                    // resizeableFontSize scaled by the child's share of the largest sibling,
                    // capped at the parent's size; e.g. parent 24, fontScale 0.45 and a child with
                    // 2 of a maximum 4 give 10.8 + 14 * 2 / 4 = 17.8. Any other value uses the
                    // square root of font.Size times the child's share of the root's leaves, at
                    // least 1.
                    if (WordTree.fontSizeCoding == 1)
                    {
                        //Fontgrösse initial smaller -> großes Wort entsteht:
                        wordFont = new Font(WordTree.font.FontFamily, parentFontSize * WordTree.fontScale);
                        wordFont = new Font(wordFont.FontFamily, Math.Min(parentFontSize, wordFont.Size + WordTree.resizeableFontSize * Math.Max(1, it.Current.leafCount) / maxChildLeafCount));
                    }
                    else
                    {
                        wordFont = new Font(WordTree.font.FontFamily, (float)Math.Max(1, Math.Sqrt((WordTree.font.Size * it.Current.leafCount) / wordTree.root.leafCount)));
                    }

                    //(der angezeigte Wort-Teil ist nur der Restteil)x berechnen
                    wordPosition = new PointF(xEndOfPrevious + (float)(WordTree.bezierScaling * wordTree.numLeaves * WordTree.hspace * Math.Sqrt((float)this.leafCount / wordTree.numLeaves)),
                                                     yTmp + yHeightLeaf / 2 - wordFont.GetHeight(g) / 2);  //Berechne Anfang des Kindwortes
                    // The x just stored lies a gap of bezierScaling * hspace * sqrt(this.leafCount
                    // * numLeaves) after the previous word; e.g. scaling 0.5, hspace 20, 16 leaves
                    // and a parent count of 4 give 0.5 * 16 * 20 * 0.5 = 80 units, while scaling 0
                    // gives no gap.
                    it.Current.setLastPosition(wordPosition);


                    //Kind zeichnen
                    Font f = new Font(WordTree.font.FontFamily, wordFont.SizeInPoints * zoomFactor);
                    Point zoomedWordPosition = new Point(
                                                   (int)((wordPosition.X - zoomWindowLeft) * zoomFactor + zoomWindowHalfWidth),
                                                   (int)((wordPosition.Y - zoomWindowTop) * zoomFactor + zoomWindowHalfHeight)
                                                );

                    // A word below the bottom edge sets tmpClipped, which later stops further
                    // screen-only drawing through clippedBefore.
                    if (displayList != null || zoomedWordPosition.Y < WordTree.yMax)
                    {
                        if (displayList != null || zoomedWordPosition.Y >= -1 * f.GetHeight())
                        { //nach unten Ansichtsbereich-min - vorher

                            Brush brush;
                            // Solid words are plain black and recorded when unmarked; the others
                            // follow the fade rules and are recorded only when animationAlpha is
                            // 255.
                            if (solid || it.Current.Equals(wordTree.lastSplitNode) || it.Current.drawSolid)
                            {
                                brush = new SolidBrush(Color.Black);
                                if (displayList != null && !it.Current.doNotInsertIntoDisplayList) displayList.addSourceTextElement(new DisplayNodeText(it.Current.getWord(), wordPosition, wordFont.Size));
                            }
                            else
                            {
                                if (!drawMarkedChildrenAlpha) brush = new SolidBrush(Color.FromArgb(wordTree.animationAlpha, Color.Black));
                                else
                                if (it.Current.doNotInsertIntoDisplayList) brush = new SolidBrush(Color.FromArgb(wordTree.animationAlpha, Color.Black));
                                else brush = new SolidBrush(Color.FromArgb(255, Color.Black));

                                if (displayList != null && wordTree.animationAlpha == 255 && !it.Current.doNotInsertIntoDisplayList) displayList.addSourceTextElement(new DisplayNodeText(it.Current.getWord(), wordPosition, wordFont.Size));
                            }




                            if (visible && f.GetHeight(g) > 0.5)
                            {
                                if (it.Current.markYellow)
                                {
                                    float length = g.MeasureString(it.Current.getWord(), f).Width;
                                    g.FillRectangle(Brushes.Yellow, zoomedWordPosition.X, zoomedWordPosition.Y, length, f.Height);
                                }
                                if (WordTree.showLeafCount == true) g.DrawString(it.Current.getWord() + it.Current.leafCount, f, brush, zoomedWordPosition);
                                else g.DrawString(it.Current.getWord(), f, brush, zoomedWordPosition);
                            }
                            wordTree.wordsRendered++;
                        }
                    }
                    else
                    {
                        tmpClipped = true;
                    }

                    //zeichne Bezier-Kurve
                    PointF startPointPosition = new PointF(xEndOfPrevious, rootPosition.Y);
                    // The curve runs from the parent's anchor at (xEndOfPrevious, rootPosition.Y)
                    // to the child's left edge at mid-height; both control knots sit halfway
                    // across, one at each end's height, giving a horizontal S shape.
                    Point zoomedStartPointPosition = new Point(
                                                                (int)((startPointPosition.X - zoomWindowLeft) * zoomFactor + zoomWindowHalfWidth),
                                                                (int)((startPointPosition.Y - zoomWindowTop) * zoomFactor + zoomWindowHalfHeight));


                    PointF endPointPosition = new PointF(wordPosition.X, wordPosition.Y + wordFont.GetHeight(g) / 2);
                    Point zoomedEndPointPosition = new Point(
                                                                (int)((endPointPosition.X - zoomWindowLeft) * zoomFactor + zoomWindowHalfWidth),
                                                                (int)((endPointPosition.Y - zoomWindowTop) * zoomFactor + zoomWindowHalfHeight));

                    PointF startKnot = new PointF((wordPosition.X + xEndOfPrevious) / 2, rootPosition.Y); //zeichnet Knoten in Höhe Anfang Kurve
                    Point zoomedStartKnot = new Point(
                                                                (int)((startKnot.X - zoomWindowLeft) * zoomFactor + zoomWindowHalfWidth),
                                                                (int)((startKnot.Y - zoomWindowTop) * zoomFactor + zoomWindowHalfHeight));

                    PointF endKnot = new PointF((wordPosition.X + xEndOfPrevious) / 2, wordPosition.Y + wordFont.GetHeight(g) / 2); //zeichnet Knoten in Höhe Ende Kurve
                    Point zoomedEndKnot = new Point(
                                                                (int)((endKnot.X - zoomWindowLeft) * zoomFactor + zoomWindowHalfWidth),
                                                                (int)((endKnot.Y - zoomWindowTop) * zoomFactor + zoomWindowHalfHeight));


                    // Screen-space vertical extent of the curve's two endpoints, used below to
                    // decide whether to draw it.
                    Single yMinCoord = Math.Min(zoomedStartPointPosition.Y, zoomedEndPointPosition.Y);
                    Single yMaxCoord = Math.Max(zoomedStartPointPosition.Y, zoomedEndPointPosition.Y);

                    int colorAlpha = 80;
                    // Curves use a base alpha of 80, scaled by the fade for non-solid children;
                    // e.g. animationAlpha 128 gives (int)(80 / 255 * 128) = 40.
                    if (solid == false && it.Current.drawSolid == false) colorAlpha = (int)(80f / 255f * wordTree.animationAlpha);

                    if (drawMarkedChildrenAlpha && it.Current.doNotInsertIntoDisplayList) colorAlpha = (int)(80f / 255f * wordTree.animationAlpha);
                    if (drawMarkedChildrenAlpha && !it.Current.doNotInsertIntoDisplayList) colorAlpha = 80;

                    // Only curves at full base alpha from unmarked children are recorded, in
                    // unzoomed coordinates together with both words and the child's position.
                    if (displayList != null && colorAlpha == 80 && !it.Current.doNotInsertIntoDisplayList) displayList.addSourceBezierElement(new DisplayNodeBezier(startPointPosition.X, startPointPosition.Y,
                                                                                                                 endPointPosition.X, endPointPosition.Y,
                                                                                                                 this.getWord(),
                                                                                                                 it.Current.getWord(),
                                                                                                                 wordPosition.X, wordPosition.Y));


                    // The curve is skipped only when its upper endpoint is more than one pixel
                    // above the panel and its lower endpoint is below the bottom edge at the same
                    // time.
                    if (visible && (yMinCoord >= -1.0 || yMaxCoord <= WordTree.yMax)) g.DrawBezier(new Pen(new SolidBrush(Color.FromArgb(colorAlpha, Color.Red))), zoomedStartPointPosition,
                            zoomedStartKnot,
                            zoomedEndKnot,
                            zoomedEndPointPosition);
                }

                // The child's own children start after the child's word plus one space, measured
                // at its unzoomed font.
                float childWordLength = g.MeasureString(it.Current.getWord() + " ", wordFont).Width;
                // A child with exactly one child passes its own font size so an unbranched run
                // keeps one size; otherwise the next level starts from parentFontSize * fontScale.
                // The child's slice becomes the next band, and solid stays true below the last
                // split node.
                if (it.Current.children.Count == 1) it.Current.drawAllChildren(g, wordTree, new PointF(wordPosition.X, wordPosition.Y + (wordFont.GetHeight(g) / 2)), (wordPosition.X + childWordLength), yTmp, (yTmp + yHeightLeaf), wordFont.Size, zoomFactor, zoomWindowLeft, zoomWindowTop, zoomWindowHalfWidth, zoomWindowHalfHeight, solid || it.Current.Equals(wordTree.lastSplitNode), displayList, visible, drawMarkedChildrenAlpha);
                else it.Current.drawAllChildren(g, wordTree, new PointF(wordPosition.X, wordPosition.Y + (wordFont.GetHeight(g) / 2)), (wordPosition.X + childWordLength), yTmp, (yTmp + yHeightLeaf), parentFontSize * WordTree.fontScale, zoomFactor, zoomWindowLeft, zoomWindowTop, zoomWindowHalfWidth, zoomWindowHalfHeight, solid || it.Current.Equals(wordTree.lastSplitNode), displayList, visible, drawMarkedChildrenAlpha);
                // Set only after the recursion, so the current child's subtree is still drawn
                // before later calls stop.
                if (tmpClipped) wordTree.clippedBefore = true;
                
            }
            

        }


        /// <summary>
        /// Hit-tests screen point (x, y) using the same band, offset and fontSizeCoding 1 font
        /// geometry as drawAllChildren, and returns the words from this node down to the hit word,
        /// or null when nothing is hit. On a hit it makes that word the tree's last split node and
        /// sets drawSolid on it and on each node on the way back up, so the next render draws the
        /// path solid.
        /// </summary>
        public LinkedList<String> findNode(Graphics g, WordTree wordTree, int x, int y, PointF rootPosition, Single xEndOfPrevious, Single yMin, Single yMax, Single parentFontSize, Single zoomFactor, Single zoomWindowLeft, Single zoomWindowTop, Single zoomWindowHalfWidth, Single zoomWindowHalfHeight)
        {
            if (children.Count == 0) return null; //Keine Kinder

            float yCurrent = yMin;
            float maxChildLeafCount = 1;
            foreach (Node child in currentChildren)
            {
                if (child.leafCount > maxChildLeafCount) maxChildLeafCount = child.leafCount;
            }
            // Children are checked in display order, each before its own subtree, so the first
            // match in that order wins.
            for (int i = 0; i < currentChildren.Count; i++)
            {

                Single yHeightLeaf = (yMax - yMin) * Math.Max(1, currentChildren.ElementAt(i).leafCount) / Math.Max(1, this.leafCount); // Höhe der Wortblätter zueinander

                Single yTmp = yCurrent;
                yCurrent = yTmp + yHeightLeaf;

                Font wordFont;
                Font f;
                PointF wordPosition;

                if (currentChildren.Count == 1)
                {
                    wordFont = new Font(WordTree.font.FontFamily, parentFontSize);
                    f = new Font(WordTree.font.FontFamily, wordFont.SizeInPoints * zoomFactor);
                    wordPosition = new PointF(xEndOfPrevious, yTmp + yHeightLeaf / 2 - wordFont.GetHeight(g) / 2);

                }
                else
                {
                    //Fontgrösse initial smaller -> großes Wort entsteht:
                    wordFont = new Font(WordTree.font.FontFamily, parentFontSize * WordTree.fontScale);
                    // Base size parentFontSize * fontScale plus the leaf-share bonus, capped at
                    // the parent size, as in drawAllChildren's first font-size mode.
                    wordFont = new Font(wordFont.FontFamily, Math.Min(parentFontSize, wordFont.Size + WordTree.resizeableFontSize * Math.Max(1, currentChildren.ElementAt(i).leafCount) / maxChildLeafCount));
                    f = new Font(WordTree.font.FontFamily, wordFont.SizeInPoints * zoomFactor);

                    //(der angezeigte Wort-Teil ist nur der Restteil)x berechnen
                    wordPosition = new PointF(xEndOfPrevious + (float)(WordTree.bezierScaling * wordTree.numLeaves * WordTree.hspace * Math.Sqrt((float)this.leafCount / wordTree.numLeaves)),
                                                         yTmp + yHeightLeaf / 2 - wordFont.GetHeight(g) / 2);  //Berechne Anfang des Kindwortes
                }

                PointF zoomedWordPosition = new Point(
                                              (int)((wordPosition.X - zoomWindowLeft) * zoomFactor + zoomWindowHalfWidth),
                                              (int)((wordPosition.Y - zoomWindowTop) * zoomFactor + zoomWindowHalfHeight)
                                           );

                // The unzoomed width with a trailing space sets where the child's own children
                // start; the zoomed width without the space is the clickable width.
                float wordLength = g.MeasureString(currentChildren.ElementAt(i).getWord() + " ", wordFont).Width;
                float wordLengthZoomed = g.MeasureString(currentChildren.ElementAt(i).getWord(), f).Width;

                // Only words inside the visible vertical range can be hit, matching the clipping
                // drawAllChildren applies without a display list.
                if (zoomedWordPosition.Y < WordTree.yMax && zoomedWordPosition.Y >= -1 * f.GetHeight(g))
                { //nach unten Ansichtsbereich-min
                    if (x >= zoomedWordPosition.X && x <= zoomedWordPosition.X + wordLengthZoomed && y >= zoomedWordPosition.Y && y <= zoomedWordPosition.Y + f.GetHeight(g))
                    {
                        //Treffer
                        LinkedList<string> newFound = new LinkedList<string>();
                        // Built back to front: the hit child's word, then this word in front; each
                        // caller above prepends its own word.
                        newFound.AddFirst(currentChildren.ElementAt(i).getWord());
                        newFound.AddFirst(this.word);
                        wordTree.lastSplitNode = currentChildren.ElementAt(i);
                        currentChildren.ElementAt(i).drawSolid = true;
                        this.drawSolid = true;
                        return newFound;
                    }
                }

                // Same font-size hand-down as drawAllChildren: a single grandchild keeps the
                // child's size, several restart from parentFontSize * fontScale.
                if (currentChildren.ElementAt(i).children.Count == 1) 
                {
                    LinkedList<String> returnValue = currentChildren.ElementAt(i).findNode(g, wordTree, x, y, new PointF(wordPosition.X, wordPosition.Y + (wordFont.GetHeight(g) / 2)), (wordPosition.X + wordLength), yTmp, (yTmp + yHeightLeaf), wordFont.Size, zoomFactor, zoomWindowLeft, zoomWindowTop, zoomWindowHalfWidth, zoomWindowHalfHeight);
                    
                    if (returnValue != null)
                    {
                        returnValue.AddFirst(this.word);
                        this.drawSolid = true;
                        return returnValue;
                    }
                }

                else
                {
                    LinkedList<String> returnValue = currentChildren.ElementAt(i).findNode(g, wordTree, x, y, new PointF(wordPosition.X, wordPosition.Y + (wordFont.GetHeight(g) / 2)), (wordPosition.X + wordLength), yTmp, (yTmp + yHeightLeaf), parentFontSize * WordTree.fontScale, zoomFactor, zoomWindowLeft, zoomWindowTop, zoomWindowHalfWidth, zoomWindowHalfHeight);
                    if (returnValue != null)
                    {
                        returnValue.AddFirst(this.word);
                        this.drawSolid = true;
                        return returnValue;
                    }
                }
            }
            return null;
        }

        //Wie soll es sortiert werden?
        //0: !!nach Reihenfolge der Erstellung
        //1: alphabetisch
        //2: nach Häufigkeit des Wortes
        public void resort(int mode)
        {
            // Switches this node's list and then every descendant's through the creation-order
            // list; frequency mode shows children only once createFrequencySorting has filled that
            // list.
            switch (mode)
            {
                case (int)WordTree.SortingOrder.Creational: this.currentChildren = children; break;
                case (int)WordTree.SortingOrder.Alphabetical: this.currentChildren = alphabeticallySortedChildren; break;
                case (int)WordTree.SortingOrder.Frequency: this.currentChildren = frequencySortedChildren; break;
            }
            foreach (Node child in children) child.resort(mode);
        }

        /// <summary>
        /// Inserts each child before the first entry with a smaller leafCount, giving descending
        /// counts with ties in creation order, then recurses into that child; e.g. counts 1, 3, 3
        /// in creation order become 3, 3, 1.
        /// </summary>
        public void createFrequencySorting()
        {
            foreach (Node child in children)
            {
                LinkedListNode<Node> tmp = frequencySortedChildren.First;
                while (tmp != null)
                {
                    if (tmp.Value.leafCount < child.leafCount)
                    {
                        frequencySortedChildren.AddBefore(tmp, child);
                        break;
                    }
                    tmp = tmp.Next;
                }

                if (tmp == null) frequencySortedChildren.AddLast(child);
                child.createFrequencySorting();
            }
        }
    }
}
