using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WordTree
{
    public class DisplayNode
    {
        public float sourceBeginX; // linker Rand des Zeichenbereichs
        public float sourceBeginY; // Mitte des Schriftbilds

        public float targetBeginX;
        public float targetBeginY;

        /* Die currentBegin-Koordinaten bestimmen beim Zeichnen die Startposition.
         * Wir merken uns den Startpunkt
         */
        public float currentBeginX;
        public float currentBeginY;
    }

    /* Klasse zum Speichern eines Textelements in der Ergebnisliste mit dem Wort und
     * der aktuellen Schriftgroesse
     */
    public class DisplayNodeText : DisplayNode
    {
        public string word;

        public float sourceFontsize;
        public float targetFontsize;
        public float currentFontsize;

        /// <summary>
        /// Target and current values stay 0 until mergeTargetList and update set them. Rendering
        /// before update therefore draws nothing for this word.
        /// </summary>
        public DisplayNodeText(string _word, PointF startPosition, float _fontsize)
        {
            word = _word;
            sourceBeginX = startPosition.X;
            sourceBeginY = startPosition.Y;
            sourceFontsize = _fontsize;
        }
    }

    /* Klasse zum Speichern einer Kurve entweder in der Ergebnisliste oder
     * in der Datenstruktur, da wir danach unterscheiden koennen muessen,
     * ob eine Verbindungslinie zwischen Woertern gezeichnet werden soll oder
     * die Interpolation verwendet werden muss
     */
    public class DisplayNodeBezier : DisplayNode
    {
        public float sourceEndX;
        public float sourceEndY;

        public float targetEndX;
        public float targetEndY;

        public float currentEndX;
        public float currentEndY;

        public string wordFrom;
        public string wordTo;

        /* Diese beiden Parameter geben an, bei welchem Wort das hier gespeicherte
         * Bezier-Element im Ursprungsbaum endete und wo in der Ergebnisliste der 
         * aktuelle Zeichenmittelpunkt des Wortes eingetragen wurde
         */
        public float wordToSourceX;
        public float wordToSourceY;

        /// <summary>
        /// The begin and end points form the source curve. wordToSourceX/Y must equal the
        /// sourceBeginX/Y of the wordTo node for the shrink-onto-word step in mergeTargetList to
        /// find it.
        /// </summary>
        public DisplayNodeBezier(float b0X, float b0Y, float b3X, float b3Y,
                                 string _wordFrom, string _wordTo, 
                                 float _wordToSourceX, float _wordToSourceY)
        {
            sourceBeginX = b0X;
            sourceBeginY = b0Y;
            sourceEndX = b3X;
            sourceEndY = b3Y;
            wordTo = _wordTo;
            wordFrom = _wordFrom;
            wordToSourceX = _wordToSourceX;
            wordToSourceY = _wordToSourceY;
        }
    }

    /* Die DisplayList enthaelt fuer den Start- und Endpunkt eines Wortes die x- und y-Koordinaten
     * und die Schriftgroesse.
     * Damit haben wir aktuelle Koordinaten fuer das Rendering und die Interpolation und Zielkoordinaten, zwischen denen interpoliert wird.
     */
    public class DisplayList
    {
        // einzelnes Wort (als String) und aktuelle Koordinaten und Schriftgroesse
        protected LinkedList<DisplayNodeText> listWords;

        // Verbindungslinie zwischen zwei Woertern UND Kurve vom Ursprungsbaum zu einem neuen Wort im Unterbaum
        protected LinkedList<DisplayNodeBezier> listBeziers;

        public DisplayList()
        {
            listWords = new LinkedList<DisplayNodeText>();
            listBeziers = new LinkedList<DisplayNodeBezier>();
        }

        public void render(Graphics g, int panelWidth, int panelHeight,
            float zoomFactor, float zoomWindowLeft, float zoomWindowTop)
        {
            // Maps tree coordinates to the panel so that the point (zoomWindowLeft + w2,
            // zoomWindowTop + h2) lands at the panel centre and zooming scales around it. For
            // example, with width 800, zoomFactor 2, zoomWindowLeft 0 and x 500, the result is
            // (500 - 400) * 2 + 400 = 600.
            float w2 = (float)panelWidth / 2;
            float h2 = (float)panelHeight / 2;

            zoomWindowLeft += w2;
            zoomWindowTop += h2;

            foreach (DisplayNodeText node in listWords)
            {
                // Words whose scaled size has dropped to 0.5 or less are skipped before a Font is
                // built, so shrinking words disappear instead of being drawn, and a size of 0 (a
                // word rendered before update) never reaches the Font constructor.
                if (node.currentFontsize * zoomFactor <= 0.5) continue; //Schrift kann sanft verschwinden
                Point cpb = new Point((int)((node.currentBeginX - zoomWindowLeft) * zoomFactor + w2),
                    (int)((node.currentBeginY - zoomWindowTop) * zoomFactor + h2));
                using (Font f = new Font(WordTree.font.FontFamily, node.currentFontsize * zoomFactor))
                    g.DrawString(node.word, f, WordTree.brush, cpb);
            }

            foreach (DisplayNodeBezier node in listBeziers)
            {
                PointF nodeCurrentPositionBegin = new PointF(node.currentBeginX, node.currentBeginY);
                Point cpb = new Point((int)((nodeCurrentPositionBegin.X - zoomWindowLeft) * zoomFactor + w2),
                    (int)((nodeCurrentPositionBegin.Y - zoomWindowTop) * zoomFactor + h2));

                PointF nodeCurrentPositionEnd = new PointF(node.currentEndX, node.currentEndY);
                Point cpe = new Point((int)((nodeCurrentPositionEnd.X - zoomWindowLeft) * zoomFactor + w2),
                    (int)((nodeCurrentPositionEnd.Y - zoomWindowTop) * zoomFactor + h2));

                // Both control points lie halfway across in x, at the begin and end heights. This
                // makes the curve leave and enter horizontally.
                PointF control1 = new PointF((nodeCurrentPositionBegin.X + nodeCurrentPositionEnd.X) / 2,
                    nodeCurrentPositionBegin.Y);
                Point cpc1 = new Point((int)((control1.X - zoomWindowLeft) * zoomFactor + w2),
                   (int)((control1.Y - zoomWindowTop) * zoomFactor + h2));

                PointF control2 = new PointF((nodeCurrentPositionBegin.X + nodeCurrentPositionEnd.X) / 2,
                    nodeCurrentPositionEnd.Y);
                Point cpc2 = new Point((int)((control2.X - zoomWindowLeft) * zoomFactor + w2),
                   (int)((control2.Y - zoomWindowTop) * zoomFactor + h2));

                // Alpha 80 draws the connecting lines translucent, so overlapping curves stay
                // readable.
                using (Pen pen = new Pen(Color.FromArgb(80, Color.Red))) g.DrawBezier(pen, cpb, cpc1, cpc2, cpe);
            }

        }

        /* Da die Animation noch laeuft, wird die aktuelle Schriftgroesse
         * und Schrittposition aus dem Fortschrittsfaktor berechnet.
         */
        public void update(float param)
        {
            foreach (DisplayNodeText node in listWords)
            {
                // Linear blend: param 0 gives the source values and 1 gives the target values. For
                // example, param 0.25 with source 100 and target 200 gives 125. Values outside
                // 0..1 extrapolate.
                node.currentFontsize = param * node.targetFontsize + (1 - param) * node.sourceFontsize;
                node.currentBeginX = param * node.targetBeginX + (1-param) * node.sourceBeginX;
                node.currentBeginY = param * node.targetBeginY + (1-param) * node.sourceBeginY;
            }
            foreach (DisplayNodeBezier node in listBeziers)
            {
                node.currentBeginX = param * node.targetBeginX + (1-param) * node.sourceBeginX;
                node.currentBeginY = param * node.targetBeginY + (1 - param) * node.sourceBeginY;
                node.currentEndX = param * node.targetEndX + (1 - param) * node.sourceEndX;
                node.currentEndY = param * node.targetEndY + (1 - param) * node.sourceEndY;
            }

        }

        // wir gehen im einen Baum die Woerter durch,
        // finden wir ein gleiches im anderen Baum, dann passen wir die Ziel-Anzeigeinformationen an
        // andernfalls moechten wir die Bezierkurve vom Mittelpunkt des Ursprungsworts (auf das sie zeigt) zum Mittelpunkt des Ziel-Worts zeichnen
        public void mergeTargetList(DisplayList targetList)
        {
            // Merging consumes targetList: every matched word and curve is removed from it. The
            // words must be merged before the curves, because curves without a match read the
            // targetBeginX/Y and targetFontsize the words receive here.
            foreach (DisplayNodeText node in listWords)
            {
                foreach (DisplayNodeText t in targetList.listWords)
                {
                    if (node.word.Equals(t.word))
                    { // gleiches Wort im anderen Baum
                        node.targetBeginX = t.sourceBeginX;
                        node.targetBeginY = t.sourceBeginY;
                        node.targetFontsize = t.sourceFontsize;
                        // Removing the match means that when a word occurs more than once, each
                        // occurrence pairs with a different target word, in list order. Removing
                        // from the list being iterated is only allowed because the break follows
                        // at once. A word with no match keeps its earlier target values, which are
                        // 0 on a freshly built node. Its font then shrinks toward 0 and fades
                        // through the size check in render.
                        targetList.listWords.Remove(t);
                        break;
                    }
                }
            }

            bool foundOne;
            foreach (DisplayNodeBezier nodeB in listBeziers)
            {
                foundOne = false;
                foreach (DisplayNodeBezier tB in targetList.listBeziers)
                {
                    if (nodeB.wordFrom.Equals(tB.wordFrom) && nodeB.wordTo.Equals(tB.wordTo))
                    { //die gleiche Kurve im anderen Baum
                        nodeB.targetBeginX = tB.sourceBeginX;
                        nodeB.targetBeginY = tB.sourceBeginY;
                        nodeB.targetEndX = tB.sourceEndX;
                        nodeB.targetEndY = tB.sourceEndY;
                        foundOne = true;
                        targetList.listBeziers.Remove(tB);
                        break;
                    }
                }
                if (!foundOne)
                { //wir haben keine passende Kurve im anderen Baum
                    foreach (DisplayNodeText nodeT in listWords)
                    { // Kurve auf das Wort zusammenziehen, auf das sie zeigt
                        // The word alone is not enough because the same word can appear more than
                        // once in the tree. The source position recorded in the curve picks the
                        // exact node. The comparison is exact float equality, so wordToSourceX/Y
                        // must be copied from that node's sourceBeginX/Y. If no word matches, the
                        // curve keeps its earlier target.
                        if (nodeB.wordTo.Equals(nodeT.word) && nodeB.wordToSourceX == nodeT.sourceBeginX && nodeB.wordToSourceY == nodeT.sourceBeginY)
                        {
                            // Begin and end get the same target, so the curve collapses to a
                            // single point. That point sits 0.7 font sizes below the word's start:
                            // with targetFontsize 20 it is 14 units lower.
                            nodeB.targetBeginX = nodeT.targetBeginX;
                            nodeB.targetBeginY = nodeT.targetBeginY + nodeT.targetFontsize * 0.7f;
                            nodeB.targetEndX = nodeT.targetBeginX;
                            nodeB.targetEndY = nodeT.targetBeginY + nodeT.targetFontsize * 0.7f;
                        }
                    }

                }

            }

        }
    

        // da wir im Grunde zwei Baueme verbinden, existieren die Quelle und
        // das Ziel hier noch
        public void reverseSourceTarget()
        {
            float b;
            foreach (DisplayNodeText node in listWords)
            {
                b = node.sourceBeginX;
                node.sourceBeginX = node.targetBeginX;
                node.targetBeginX = b;
                b = node.sourceBeginY;
                node.sourceBeginY = node.targetBeginY;
                node.targetBeginY = b;
                b = node.sourceFontsize;
                node.sourceFontsize = node.targetFontsize;
                node.targetFontsize = b;
            }
            foreach (DisplayNodeBezier node in listBeziers)
            {
                b = node.sourceBeginX;
                node.sourceBeginX = node.targetBeginX;
                node.targetBeginX = b;
                b = node.sourceBeginY;
                node.sourceBeginY = node.targetBeginY;
                node.targetBeginY = b;
                b = node.sourceEndX;
                node.sourceEndX = node.targetEndX;
                node.targetEndX = b;
                b = node.sourceEndY;
                node.sourceEndY = node.targetEndY;
                node.targetEndY = b;
            }
        }

        public void addSourceTextElement(DisplayNodeText elem)
        {
            listWords.AddLast(elem);
        }
        public void addSourceBezierElement(DisplayNodeBezier elem)
        {
            listBeziers.AddLast(elem);
        }
    }
}
