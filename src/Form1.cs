/*
 * Main window of a word tree viewer. Opening a text file splits it into words and builds a
 * Register, whose top words are drawn until a tree exists. Typing in the text box or pressing
 * Suchen asks the register for matching sentences and builds a WordTree from them. panel1_Paint
 * draws the register view, the tree, or one frame of a two-phase click animation, driven by the
 * static flags playAlphaAnimation and playMoveTreeAnimation; each animated frame invalidates the
 * panel again until the phase ends. Every render call shares zoomFactor, zoomWindowLeft and
 * zoomWindowTop, and wordTreeUncut keeps the full tree that the percent filters derive wordTree
 * from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

namespace WordTree
{
    public class Form1 : Form
    {
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem öffnenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button button3;
        /// <summary>
        /// The drawing surface for both the register view and the tree; all drawing goes through
        /// panel1_Paint.
        /// </summary>
        private SelfDrawPanel panel1;
        private System.Windows.Forms.ToolStripMenuItem optionenToolStripMenuItem;
        private System.Windows.Forms.Label labelFound;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem vorkommnisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alphabetischToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem häufigkeitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem schriftartToolStripMenuItem;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.ToolStripMenuItem bearbeitenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem suchenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem naechstesResultatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem vorherigesResultatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bezierkurvenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ansichtToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zurWurzelSpringenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ganzenBaumZeigenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem häufigkeitscodierungToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem relativZurEbeneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem relativZurGesamtheitToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem zeigeNurKnotenMitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prozentDerVorkommnisseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prozentDerVorkommnisseToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem prozentDerVorkommnisseToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem prozentDerVorkommnisseToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem prozentDerVorkommnisseToolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem prozentDerVorkommnisseToolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem leafCountAnzeigenToolStripMenuItem;

        /// <summary>
        /// wordTree is what paint draws, newWordTree is the target of a click animation until it
        /// ends, and wordTreeUncut is the unfiltered tree from which the percent menu items derive
        /// wordTree.
        /// </summary>
        WordTree wordTree;
        WordTree newWordTree;
        WordTree wordTreeUncut;
        /// <summary>
        /// displayList holds leaf positions that are interpolated during the move phase;
        /// targetHelpList only collects target positions before they are merged into displayList.
        /// </summary>
        DisplayList displayList;
        DisplayList targetHelpList;

        /// <summary>
        /// currentSearchString holds the words that produced wordTree; a click stores its words in
        /// newSearchString, which is adopted only when the animation finishes or, with Ctrl, at
        /// once.
        /// </summary>
        string[] currentSearchString;
        string[] newSearchString;

        /// <summary>
        /// Animation state is static and shared. param runs from 0 to 1 during a move phase, and
        /// step is recomputed each frame from resetStep, so step is reset to resetStep when a phase
        /// ends.
        /// </summary>
        static bool playAlphaAnimation = false;
        static bool playMoveTreeAnimation = false;
        static float param = 0.0f;
        static float resetStep = 0.02f;
        static float step = resetStep;

        /// <summary>
        /// Last mouse position, stored on every move, even without a button held, so that a
        /// right-drag pans by the distance moved since the previous event.
        /// </summary>
        int oldMousePosX;
        int oldMousePosY;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
			this.button1 = new System.Windows.Forms.Button();
			this.textBox = new System.Windows.Forms.TextBox();
			this.button2 = new System.Windows.Forms.Button();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.öffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ansichtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zurWurzelSpringenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ganzenBaumZeigenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.suchenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.naechstesResultatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.vorherigesResultatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optionenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.vorkommnisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.alphabetischToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.häufigkeitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.schriftartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bezierkurvenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.häufigkeitscodierungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.relativZurEbeneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.relativZurGesamtheitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.button3 = new System.Windows.Forms.Button();
			this.labelFound = new System.Windows.Forms.Label();
			this.fontDialog1 = new System.Windows.Forms.FontDialog();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.zeigeNurKnotenMitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.prozentDerVorkommnisseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.prozentDerVorkommnisseToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.prozentDerVorkommnisseToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.prozentDerVorkommnisseToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.prozentDerVorkommnisseToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.prozentDerVorkommnisseToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.leafCountAnzeigenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panel1 = new SelfDrawPanel();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(523, 53);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(25, 29);
			this.button1.TabIndex = 0;
			this.button1.Text = "Neuen Word Tree";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBox
			// 
			this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox.Location = new System.Drawing.Point(12, 27);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(568, 20);
			this.textBox.TabIndex = 1;
			this.textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(554, 55);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(26, 27);
			this.button2.TabIndex = 2;
			this.button2.Text = "Satz zum Word Tree hinzufuegen";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Visible = false;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.ansichtToolStripMenuItem,
            this.bearbeitenToolStripMenuItem,
            this.optionenToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(592, 24);
			this.menuStrip1.TabIndex = 3;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// dateiToolStripMenuItem
			// 
			this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.öffnenToolStripMenuItem,
            this.beendenToolStripMenuItem});
			this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
			this.dateiToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.dateiToolStripMenuItem.Text = "Datei";
			// 
			// öffnenToolStripMenuItem
			// 
			this.öffnenToolStripMenuItem.Name = "öffnenToolStripMenuItem";
			this.öffnenToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
			this.öffnenToolStripMenuItem.Text = "Öffnen";
			this.öffnenToolStripMenuItem.Click += new System.EventHandler(this.öffnenToolStripMenuItem_Click);
			// 
			// beendenToolStripMenuItem
			// 
			this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
			this.beendenToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
			this.beendenToolStripMenuItem.Text = "Beenden";
			this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
			// 
			// ansichtToolStripMenuItem
			// 
			this.ansichtToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zurWurzelSpringenToolStripMenuItem,
            this.ganzenBaumZeigenToolStripMenuItem,
            this.toolStripSeparator1,
            this.zeigeNurKnotenMitToolStripMenuItem,
            this.leafCountAnzeigenToolStripMenuItem});
			this.ansichtToolStripMenuItem.Name = "ansichtToolStripMenuItem";
			this.ansichtToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
			this.ansichtToolStripMenuItem.Text = "Ansicht";
			// 
			// zurWurzelSpringenToolStripMenuItem
			// 
			this.zurWurzelSpringenToolStripMenuItem.Name = "zurWurzelSpringenToolStripMenuItem";
			this.zurWurzelSpringenToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
			this.zurWurzelSpringenToolStripMenuItem.Text = "Wurzel zentrieren";
			this.zurWurzelSpringenToolStripMenuItem.Click += new System.EventHandler(this.zurWurzelSpringenToolStripMenuItem_Click_1);
			// 
			// ganzenBaumZeigenToolStripMenuItem
			// 
			this.ganzenBaumZeigenToolStripMenuItem.Name = "ganzenBaumZeigenToolStripMenuItem";
			this.ganzenBaumZeigenToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
			this.ganzenBaumZeigenToolStripMenuItem.Text = "Ganzen Baum zeigen";
			this.ganzenBaumZeigenToolStripMenuItem.Click += new System.EventHandler(this.ganzenBaumZeigenToolStripMenuItem_Click_1);
			// 
			// bearbeitenToolStripMenuItem
			// 
			this.bearbeitenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.suchenToolStripMenuItem,
            this.naechstesResultatToolStripMenuItem,
            this.vorherigesResultatToolStripMenuItem});
			this.bearbeitenToolStripMenuItem.Name = "bearbeitenToolStripMenuItem";
			this.bearbeitenToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
			this.bearbeitenToolStripMenuItem.Text = "Suchen";
			this.bearbeitenToolStripMenuItem.Click += new System.EventHandler(this.bearbeitenToolStripMenuItem_Click);
			// 
			// suchenToolStripMenuItem
			// 
			this.suchenToolStripMenuItem.Name = "suchenToolStripMenuItem";
			this.suchenToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.suchenToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
			this.suchenToolStripMenuItem.Text = "Suchen";
			this.suchenToolStripMenuItem.Click += new System.EventHandler(this.suchenToolStripMenuItem_Click);
			// 
			// naechstesResultatToolStripMenuItem
			// 
			this.naechstesResultatToolStripMenuItem.Name = "naechstesResultatToolStripMenuItem";
			this.naechstesResultatToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.naechstesResultatToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
			this.naechstesResultatToolStripMenuItem.Text = "Naechstes Resultat";
			this.naechstesResultatToolStripMenuItem.Click += new System.EventHandler(this.naechstesResultatToolStripMenuItem_Click);
			// 
			// vorherigesResultatToolStripMenuItem
			// 
			this.vorherigesResultatToolStripMenuItem.Name = "vorherigesResultatToolStripMenuItem";
			this.vorherigesResultatToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
			this.vorherigesResultatToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
			this.vorherigesResultatToolStripMenuItem.Text = "Vorheriges Resultat";
			this.vorherigesResultatToolStripMenuItem.Click += new System.EventHandler(this.vorherigesResultatToolStripMenuItem_Click);
			// 
			// optionenToolStripMenuItem
			// 
			this.optionenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.schriftartToolStripMenuItem,
            this.bezierkurvenToolStripMenuItem,
            this.häufigkeitscodierungToolStripMenuItem});
			this.optionenToolStripMenuItem.Name = "optionenToolStripMenuItem";
			this.optionenToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
			this.optionenToolStripMenuItem.Text = "Optionen";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.vorkommnisToolStripMenuItem,
            this.alphabetischToolStripMenuItem,
            this.häufigkeitToolStripMenuItem});
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(185, 22);
			this.toolStripMenuItem1.Text = "Sortierung";
			// 
			// vorkommnisToolStripMenuItem
			// 
			this.vorkommnisToolStripMenuItem.Name = "vorkommnisToolStripMenuItem";
			this.vorkommnisToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.vorkommnisToolStripMenuItem.Text = "Vorkommnis";
			this.vorkommnisToolStripMenuItem.Click += new System.EventHandler(this.vorkommnisToolStripMenuItem_Click);
			// 
			// alphabetischToolStripMenuItem
			// 
			this.alphabetischToolStripMenuItem.Name = "alphabetischToolStripMenuItem";
			this.alphabetischToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.alphabetischToolStripMenuItem.Text = "Alphabetisch";
			this.alphabetischToolStripMenuItem.Click += new System.EventHandler(this.alphabetischToolStripMenuItem_Click);
			// 
			// häufigkeitToolStripMenuItem
			// 
			this.häufigkeitToolStripMenuItem.Name = "häufigkeitToolStripMenuItem";
			this.häufigkeitToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.häufigkeitToolStripMenuItem.Text = "Häufigkeit";
			this.häufigkeitToolStripMenuItem.Click += new System.EventHandler(this.häufigkeitToolStripMenuItem_Click);
			// 
			// schriftartToolStripMenuItem
			// 
			this.schriftartToolStripMenuItem.Name = "schriftartToolStripMenuItem";
			this.schriftartToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.schriftartToolStripMenuItem.Text = "Schriftart ...";
			this.schriftartToolStripMenuItem.Click += new System.EventHandler(this.schriftartToolStripMenuItem_Click);
			// 
			// bezierkurvenToolStripMenuItem
			// 
			this.bezierkurvenToolStripMenuItem.Name = "bezierkurvenToolStripMenuItem";
			this.bezierkurvenToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.bezierkurvenToolStripMenuItem.Text = "Bezierkurven ...";
			this.bezierkurvenToolStripMenuItem.Click += new System.EventHandler(this.bezierkurvenToolStripMenuItem_Click);
			// 
			// häufigkeitscodierungToolStripMenuItem
			// 
			this.häufigkeitscodierungToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.relativZurEbeneToolStripMenuItem,
            this.relativZurGesamtheitToolStripMenuItem});
			this.häufigkeitscodierungToolStripMenuItem.Name = "häufigkeitscodierungToolStripMenuItem";
			this.häufigkeitscodierungToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.häufigkeitscodierungToolStripMenuItem.Text = "Häufigkeitscodierung";
			// 
			// relativZurEbeneToolStripMenuItem
			// 
			this.relativZurEbeneToolStripMenuItem.Name = "relativZurEbeneToolStripMenuItem";
			this.relativZurEbeneToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.relativZurEbeneToolStripMenuItem.Text = "Relativ zur Ebene";
			this.relativZurEbeneToolStripMenuItem.Click += new System.EventHandler(this.relativZurEbeneToolStripMenuItem_Click);
			// 
			// relativZurGesamtheitToolStripMenuItem
			// 
			this.relativZurGesamtheitToolStripMenuItem.Name = "relativZurGesamtheitToolStripMenuItem";
			this.relativZurGesamtheitToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.relativZurGesamtheitToolStripMenuItem.Text = "Relativ zur Gesamtheit";
			this.relativZurGesamtheitToolStripMenuItem.Click += new System.EventHandler(this.relativZurGesamtheitToolStripMenuItem_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Text files (*.txt)|*.txt";
			// 
			// button3
			// 
			this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button3.Location = new System.Drawing.Point(217, 53);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(150, 29);
			this.button3.TabIndex = 4;
			this.button3.Text = "Suchen";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// labelFound
			// 
			this.labelFound.AutoSize = true;
			this.labelFound.ForeColor = System.Drawing.Color.Red;
			this.labelFound.Location = new System.Drawing.Point(16, 53);
			this.labelFound.Name = "labelFound";
			this.labelFound.Size = new System.Drawing.Size(0, 13);
			this.labelFound.TabIndex = 7;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(210, 6);
			// 
			// zeigeNurKnotenMitToolStripMenuItem
			// 
			this.zeigeNurKnotenMitToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.prozentDerVorkommnisseToolStripMenuItem5,
            this.toolStripMenuItem2,
            this.prozentDerVorkommnisseToolStripMenuItem,
            this.prozentDerVorkommnisseToolStripMenuItem1,
            this.prozentDerVorkommnisseToolStripMenuItem2,
            this.prozentDerVorkommnisseToolStripMenuItem3,
            this.prozentDerVorkommnisseToolStripMenuItem4});
			this.zeigeNurKnotenMitToolStripMenuItem.Name = "zeigeNurKnotenMitToolStripMenuItem";
			this.zeigeNurKnotenMitToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
			this.zeigeNurKnotenMitToolStripMenuItem.Text = "Zeige nur Knoten mit mind.";
			// 
			// prozentDerVorkommnisseToolStripMenuItem
			// 
			this.prozentDerVorkommnisseToolStripMenuItem.Name = "prozentDerVorkommnisseToolStripMenuItem";
			this.prozentDerVorkommnisseToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
			this.prozentDerVorkommnisseToolStripMenuItem.Text = "1 Prozent der Vorkommnisse";
			this.prozentDerVorkommnisseToolStripMenuItem.Click += new System.EventHandler(this.prozentDerVorkommnisseToolStripMenuItem_Click);
			// 
			// prozentDerVorkommnisseToolStripMenuItem1
			// 
			this.prozentDerVorkommnisseToolStripMenuItem1.Name = "prozentDerVorkommnisseToolStripMenuItem1";
			this.prozentDerVorkommnisseToolStripMenuItem1.Size = new System.Drawing.Size(220, 22);
			this.prozentDerVorkommnisseToolStripMenuItem1.Text = "2 Prozent der Vorkommnisse";
			this.prozentDerVorkommnisseToolStripMenuItem1.Click += new System.EventHandler(this.prozentDerVorkommnisseToolStripMenuItem1_Click);
			// 
			// prozentDerVorkommnisseToolStripMenuItem2
			// 
			this.prozentDerVorkommnisseToolStripMenuItem2.Name = "prozentDerVorkommnisseToolStripMenuItem2";
			this.prozentDerVorkommnisseToolStripMenuItem2.Size = new System.Drawing.Size(220, 22);
			this.prozentDerVorkommnisseToolStripMenuItem2.Text = "3 Prozent der Vorkommnisse";
			this.prozentDerVorkommnisseToolStripMenuItem2.Click += new System.EventHandler(this.prozentDerVorkommnisseToolStripMenuItem2_Click);
			// 
			// prozentDerVorkommnisseToolStripMenuItem3
			// 
			this.prozentDerVorkommnisseToolStripMenuItem3.Name = "prozentDerVorkommnisseToolStripMenuItem3";
			this.prozentDerVorkommnisseToolStripMenuItem3.Size = new System.Drawing.Size(220, 22);
			this.prozentDerVorkommnisseToolStripMenuItem3.Text = "4 Prozent der Vorkommnisse";
			this.prozentDerVorkommnisseToolStripMenuItem3.Click += new System.EventHandler(this.prozentDerVorkommnisseToolStripMenuItem3_Click);
			// 
			// prozentDerVorkommnisseToolStripMenuItem4
			// 
			this.prozentDerVorkommnisseToolStripMenuItem4.Name = "prozentDerVorkommnisseToolStripMenuItem4";
			this.prozentDerVorkommnisseToolStripMenuItem4.Size = new System.Drawing.Size(220, 22);
			this.prozentDerVorkommnisseToolStripMenuItem4.Text = "5 Prozent der Vorkommnisse";
			this.prozentDerVorkommnisseToolStripMenuItem4.Click += new System.EventHandler(this.prozentDerVorkommnisseToolStripMenuItem4_Click);
			// 
			// prozentDerVorkommnisseToolStripMenuItem5
			// 
			this.prozentDerVorkommnisseToolStripMenuItem5.Name = "prozentDerVorkommnisseToolStripMenuItem5";
			this.prozentDerVorkommnisseToolStripMenuItem5.Size = new System.Drawing.Size(220, 22);
			this.prozentDerVorkommnisseToolStripMenuItem5.Text = "0 Prozent der Vorkommnisse";
			this.prozentDerVorkommnisseToolStripMenuItem5.Click += new System.EventHandler(this.prozentDerVorkommnisseToolStripMenuItem5_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(217, 6);
			// 
			// leafCountAnzeigenToolStripMenuItem
			// 
			this.leafCountAnzeigenToolStripMenuItem.Name = "leafCountAnzeigenToolStripMenuItem";
			this.leafCountAnzeigenToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
			this.leafCountAnzeigenToolStripMenuItem.Text = "Leaf Count anzeigen";
			this.leafCountAnzeigenToolStripMenuItem.Click += new System.EventHandler(this.leafCountAnzeigenToolStripMenuItem_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Location = new System.Drawing.Point(12, 88);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(568, 391);
			this.panel1.TabIndex = 5;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
			this.panel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseClick);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(592, 491);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.labelFound);
			this.DoubleBuffered = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "Form1";
			this.Text = "Word Tree";
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseWheel);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
			this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Null until a file is opened; searches, typing and tree clicks do nothing while it is
        /// null.
        /// </summary>
        private Register register = null;
        /// <summary>
        /// Positions returned by wordTree.searchWord; searchListPos is the index of the result in
        /// view, set to -1 so that the first step forward lands on index 0.
        /// </summary>
        private LinkedList<PointF> searchPositions = null;
        private int searchListPos = 0;
        /// <summary>
        /// The pan handler divides pixel deltas by zoomFactor before applying them to
        /// zoomWindowLeft and zoomWindowTop, so the offsets are in unscaled tree units.
        /// </summary>
        private float zoomFactor = 1.0f;
        private float zoomWindowLeft = 0.0f;
        private float zoomWindowTop = 0.0f;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a fresh tree from the text box. The first matching sentence creates the tree and
        /// the rest are added to it. Zoom, pan and search results are reset, then the tree is
        /// sorted by frequency and its root is placed. Nothing happens when no file is loaded or
        /// the text holds no words; the label shows the no-match text only when the search itself
        /// finds nothing.
        /// </summary>
        private void rebuildWordTree()
        {            
            // This method runs on the UI thread, from textBox_KeyPress and button3_Click, so paint
            // never sees a half-built tree; Invoke then runs the label updates at once.
            // WordTree.busy marks the span in which the tree fields are being replaced.
            if (register != null)
            {
                string[] words;
                // The capturing groups make Regex.Split return the separators as entries too.
                // Entries that are empty or begin with white space are dropped afterwards. Captured
                // punctuation such as "." or "," is kept as a word.
                String splitExpression = @"(\.)|(,)|(\s+)|(\n+)|(\r+)|(;)|(:)|(\()|(\))";
                Regex stringRegex = new Regex(splitExpression);
                words = stringRegex.Split(textBox.Text);
                List<string> cleanedWordList = new List<string>(words.Length);
                foreach (var word in words)
                {
                    if (word.Length == 0 || char.IsWhiteSpace(word[0])) continue;
                    cleanedWordList.Add(word);
                }
                words = cleanedWordList.ToArray();
                // Returns when the text box is empty or holds only white space, which leaves every
                // entry empty or starting with white space.
                if (words == null || words.Length == 0) return;
                LinkedList<string> resultList = register.search(words);
                if(resultList.Count > 0)
                {
                    WordTree.busy = true;
                    labelFound.Invoke((MethodInvoker)delegate
                    {
                        labelFound.Text = "";
                    });
                    // Both fields point to the same tree, so paint shows the "found" header and
                    // the percent filters start from this full tree.
                    wordTreeUncut = wordTree = new WordTree(resultList.First.Value);
                    currentSearchString = words;
                    zoomFactor = 1.0f;
                    zoomWindowLeft = zoomWindowTop = 0.0f;
                    searchPositions = null;//reset search
                    foreach (string sentence in resultList.Skip(1))
                    {
                        wordTree.addSentence(sentence);
                    }
                    wordTree.createFrequencySorting();
                    wordTree.calcRootPosition();
                    // Scales the curves by the inverse leaf count: 40 leaves give 0.025.
                    WordTree.bezierScaling = 1.0f / wordTree.numLeaves;
                    WordTree.busy = false;
                    panel1.Invalidate();
                }
                else
                {
                    labelFound.Invoke((MethodInvoker)delegate
                    {
                        labelFound.Text = "Nichts gefunden!";
                    });
                }
            }
        }

        /// <summary>
        /// Builds a tree directly from the whole text box content, bypassing the register.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (Form1.playAlphaAnimation) return;
            wordTree = new WordTree(textBox.Text);
            panel1.Invalidate();
        }

        private void Form1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Splits on single spaces only, so repeated spaces produce empty words; it expects
        /// wordTree to be set already.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (Form1.playAlphaAnimation) return;
            string[] sentence = textBox.Text.Split(' ');
            wordTree.addSentence(sentence);
            panel1.Invalidate();
        }

        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            panel1.Invalidate();
        }

        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Uses the same splitting and cleanup as rebuildWordTree, then builds the register from
        /// the whole file's word list. The top words are drawn once right away, and wordTree is
        /// cleared so that paint falls back to the register view.
        /// </summary>
        private void öffnenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Form1.playAlphaAnimation) return;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                StreamReader sRead = new StreamReader(openFileDialog.FileName);
                string[] words;
                String splitExpression = @"(\.)|(,)|(\s+)|(\n+)|(\r+)|(;)|(:)|(\()|(\))";
                Regex stringRegex = new Regex(splitExpression);
                words = stringRegex.Split(sRead.ReadToEnd());
                sRead.Close();

                List<string> cleanedWordList = new List<string>(words.Length);
                foreach(var word in words)
                {
                    if (word.Length == 0 || char.IsWhiteSpace(word[0])) continue;
                    cleanedWordList.Add(word);
                }
                words = cleanedWordList.ToArray();

                register = new Register(words);
                using (Graphics g = panel1.CreateGraphics())
                    register.renderTopWords(g, panel1.Width - 1, panel1.Height - 1);
                wordTree = null;
                panel1.Invalidate();
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            if (Form1.playAlphaAnimation) return;
            rebuildWordTree();
        }

        /// <summary>
        /// Paint chooses among four states. With no tree it draws the register. With no animation
        /// running it draws the tree and a header. Otherwise it compares the clicked node's leaf
        /// count with the tree's: when the node covers fewer leaves, the old tree fades out and
        /// then moves; when it covers all of them, the layout moves first and the new tree then
        /// fades in.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            if (wordTree == null)
            {
                if (register != null) register.renderTopWords(e.Graphics, panel1.Width - 1, panel1.Height - 1);
            }
            else
            {
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                if (!Form1.playAlphaAnimation && !Form1.playMoveTreeAnimation)
                {
                    wordTree.render(e.Graphics, panel1.Width - 1, panel1.Height - 1, zoomFactor, zoomWindowLeft, zoomWindowTop, null, true, false);
                    try
                    {
                        // When the filtered tree is the full tree, the header gives the total
                        // count; otherwise it shows how many of the full tree's occurrences remain
                        // after filtering.
                        if (wordTree == wordTreeUncut)
                            e.Graphics.DrawString(wordTreeUncut.root.leafCount.ToString() + " Vorkommnisse gefunden, " + 
                                wordTree.wordsRendered.ToString() + " Wörter gerendert",
                                new Font(WordTree.font.FontFamily, 10.0f), WordTree.brush, new Point(0, 0));
                        else
                            e.Graphics.DrawString(wordTree.root.leafCount.ToString() + " von " +
                                wordTreeUncut.root.leafCount.ToString() + " Vorkommnissen angezeigt, " + 
                                wordTree.wordsRendered.ToString() + " Wörter gerendert",
                                new Font(WordTree.font.FontFamily, 10.0f), WordTree.brush, new Point(0, 0));
                    }
                    catch (Exception) { }
                }
                else if(wordTree.lastSplitNode.leafCount < wordTree.numLeaves)
                {
                    // Narrowing case, phase one: fade out the old tree before moving leaves to the
                    // new layout.
                    if (Form1.playAlphaAnimation)
                    {
                        float wordTreeAlphaSpeedFactor;
                        // Larger trees get a smaller factor, so they fade out in fewer frames.
                        // Starting from alpha 100 with factor 0.5, the values run 50, 25, 12, 6,
                        // 3, 1, and the fade ends on the sixth frame.
                        if (wordTree.numLeaves < 100) wordTreeAlphaSpeedFactor = 0.8f;
                        else if (wordTree.numLeaves < 300) wordTreeAlphaSpeedFactor = 0.6f;
                        else if (wordTree.numLeaves < 1000) wordTreeAlphaSpeedFactor = 0.5f;
                        else if (wordTree.numLeaves < 5000) wordTreeAlphaSpeedFactor = 0.3f;
                        else wordTreeAlphaSpeedFactor = 0.1f;
                        wordTree.animationAlpha = (int)(wordTree.animationAlpha * wordTreeAlphaSpeedFactor);
                        wordTree.render(e.Graphics, panel1.Width - 1, panel1.Height - 1, zoomFactor, zoomWindowLeft, zoomWindowTop, null, true, false);//plot with alpha slope
                        panel1.Invalidate();
                        // Once faded, the old tree's positions are written into displayList, which
                        // the click created, and the new tree's positions into targetHelpList.
                        // Merging pairs them up. param restarts at 0, and the return skips the
                        // move code for this frame.
                        if (wordTree.animationAlpha <= 1)//finished alpha animation?
                        {
                            Form1.playAlphaAnimation = false;
                            wordTree.render(e.Graphics, panel1.Width - 1, panel1.Height - 1, zoomFactor, zoomWindowLeft, zoomWindowTop, displayList, false, false);//collect source leaf positions
                            targetHelpList = new DisplayList();
                            newWordTree.render(e.Graphics, panel1.Width - 1, panel1.Height - 1, zoomFactor, zoomWindowLeft, zoomWindowTop, targetHelpList, false, false);//collect target leaf positions
                            displayList.mergeTargetList(targetHelpList);
                            Form1.playMoveTreeAnimation = true;
                            Form1.param = 0.0f;
                            panel1.Invalidate();
                            return;
                        }
                    }
                    // Narrowing case, phase two. When param reaches 1, the new tree replaces both
                    // tree fields and its search words become current, so later frames take the
                    // non-animated path.
                    if (Form1.playMoveTreeAnimation)
                    {
                        // Ease-out: step shrinks as param nears 1. At param 0 it is 0.02, at 0.5
                        // it is 0.01, and at 0.98 the computed 0.0004 is raised to the 0.0005
                        // floor, so the phase always finishes.
                        step = Math.Max(0.0005f, (1.0f - param) * resetStep);
                        param += step;
                        if (param < 1.0f) displayList.update(param);
                        else
                        {
                            Form1.playMoveTreeAnimation = false;
                            step = resetStep;
                            wordTree = newWordTree;
                            wordTreeUncut = wordTree;
                            currentSearchString = newSearchString;
                        }
                        displayList.render(e.Graphics, panel1.Width - 1, panel1.Height - 1, zoomFactor, zoomWindowLeft, zoomWindowTop);
                        panel1.Invalidate();
                    }
                }
                else
                {
                    // Widening case: displayList was filled and reversed in the click handler. The
                    // move runs first, then the new tree fades in from alpha 10.
                    if (Form1.playMoveTreeAnimation)
                    {
                        step = Math.Max(0.0005f, (1.0f - param) * resetStep);
                        param += step;
                        if (param < 1.0f) displayList.update(param);
                        else
                        {
                            Form1.playMoveTreeAnimation = false;
                            step = resetStep;
                            newWordTree.animationAlpha = 10;
                            Form1.playAlphaAnimation = true;
                        }
                        displayList.render(e.Graphics, panel1.Width - 1, panel1.Height - 1, zoomFactor, zoomWindowLeft, zoomWindowTop);
                        panel1.Invalidate();
                    }
                    else if (Form1.playAlphaAnimation)
                    {
                        float wordTreeAlphaSpeedFactor;
                        if (wordTree.numLeaves < 100) wordTreeAlphaSpeedFactor = 0.8f;
                        else if (wordTree.numLeaves < 300) wordTreeAlphaSpeedFactor = 0.6f;
                        else if (wordTree.numLeaves < 1000) wordTreeAlphaSpeedFactor = 0.5f;
                        else if (wordTree.numLeaves < 5000) wordTreeAlphaSpeedFactor = 0.3f;
                        else wordTreeAlphaSpeedFactor = 0.1f;
                        // The inverse factor makes alpha grow. Math.Ceiling keeps small values
                        // rising instead of stalling on truncation. With fewer than 100 leaves the
                        // factor is 1.25, and alpha goes 10, 13, 17, 22, 28, 35, 44, 55, 69, 87,
                        // 109, 137, 172, 215, 269, so it passes 250 after 14 frames. The factor is
                        // chosen from the old tree's leaf count.
                        wordTreeAlphaSpeedFactor = 1.0f / wordTreeAlphaSpeedFactor;
                        newWordTree.animationAlpha = (int)Math.Ceiling(newWordTree.animationAlpha * wordTreeAlphaSpeedFactor);
                        // Anything above 250 is raised to exactly 255, the top of the alpha range,
                        // and the same threshold ends the fade below.
                        if (newWordTree.animationAlpha > 250) newWordTree.animationAlpha = 255;
                        newWordTree.render(e.Graphics, panel1.Width - 1, panel1.Height - 1, zoomFactor, zoomWindowLeft, zoomWindowTop, null, true, true);
                        panel1.Invalidate();
                        // The fade-in is done, so the new tree becomes both the shown and the
                        // unfiltered tree, with full opacity.
                        if (newWordTree.animationAlpha > 250)
                        {
                            step = resetStep;
                            wordTree = newWordTree;
                            wordTreeUncut = wordTree;
                            wordTree.animationAlpha = 255;
                            Form1.playAlphaAnimation = false;
                            currentSearchString = newSearchString;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Right-drag pans opposite to the mouse, divided by zoom: at zoom 2, a 10-pixel drag moves
        /// the window by 5 units.
        /// </summary>
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                zoomWindowLeft -= (e.X - oldMousePosX) / zoomFactor;
                zoomWindowTop -= (e.Y - oldMousePosY) / zoomFactor;
                panel1.Invalidate();
            }
            oldMousePosX = e.X;
            oldMousePosY = e.Y;
        }

        /// <summary>
        /// The wheel handler is attached to the form. A typical notch of ±120 multiplies zoom by
        /// 1.06 or 0.94, so 1.0 becomes 1.06 after one notch up.
        /// </summary>
        private void panel1_MouseWheel(object sender, MouseEventArgs e)
        {
            zoomFactor *= (1.0f + e.Delta / 2000.0f);
            if (zoomFactor < 0.000001f) zoomFactor = 0.000001f;//to avoid messing up big coordinates in distance calculation
            panel1.Invalidate();
        }

        /// <summary>
        /// Keeps the search button horizontally centred as the window width changes.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            button3.Left = (this.Width - button3.Width) / 2;
            panel1.Invalidate();
        }

        private void leafCountAnzeigenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Form1.playAlphaAnimation) return;
            WordTree.showLeafCount = !WordTree.showLeafCount;
            panel1.Invalidate();
        }
        
        /// <summary>
        /// Left-click on a node starts a new search from the clicked words. With Ctrl held, only
        /// the last clicked word is searched, and the new tree replaces the old one at once with no
        /// animation. Without Ctrl, one of the two animation sequences starts and paint drives it.
        /// The Ctrl test uses equality, so Ctrl combined with another modifier counts as a plain
        /// click.
        /// </summary>
        private void panel1_MouseClick(object sender, MouseEventArgs e)
        {
            if (Form1.playAlphaAnimation || Form1.playMoveTreeAnimation || wordTree == null || register == null) return;
            bool complete = false;
            if (ModifierKeys == Keys.Control) complete = true;

            if (e.Button == MouseButtons.Left)
            {
                Graphics g = panel1.CreateGraphics();
                LinkedList<string> wordList = wordTree.getSubtreeStringList(g, e.X, e.Y, panel1.Width, panel1.Height,
                    zoomFactor, zoomWindowLeft, zoomWindowTop);
                // A click that hits no node clears lastSplitNode and changes nothing else.
                if (wordList == null)
                {
                    wordTree.lastSplitNode = null;
                    return;
                }
                else
                {
                    if (complete)
                    {
                        string suffixWord;
                        suffixWord = wordList.Last();
                        wordList.Clear();
                        wordList.AddFirst(suffixWord);
                    }
                    newSearchString = wordList.ToArray();
                    LinkedList<string> resultList = register.search(newSearchString);
                    if (resultList.Count == 0) System.Windows.Forms.MessageBox.Show("Keine Vorkommnisse im Text gefunden.");
                    else
                    {
                        newWordTree = new WordTree(resultList.First.Value);
                        foreach (string sentence in resultList.Skip(1))
                        {
                            newWordTree.addSentence(sentence);
                        }
                        newWordTree.createFrequencySorting();
                        // Places the new tree's root at the clicked node's vertical position, so
                        // both trees line up during the animation. This must happen before the new
                        // tree is rendered for positions.
                        newWordTree.rootPosition = new Point(0, (int)wordTree.lastSplitNode.getLastPosition().Y);
                        if (complete == false)
                        {
                            displayList = new DisplayList();
                            wordTree.resetSideNodeMarking();
                            // Uses the same test as paint. A subtree with fewer leaves starts the
                            // fade-out, and paint later collects the positions. A node covering
                            // all leaves starts the move at once: the new tree supplies the source
                            // positions and the old tree the targets, then reverseSourceTarget
                            // swaps them so the leaves travel from the old layout to the new one.
                            if (wordTree.lastSplitNode.leafCount < wordTree.numLeaves)
                            {
                                Form1.playAlphaAnimation = true;
                            }
                            else
                            {
                                Form1.playMoveTreeAnimation = true;
                                newWordTree.markAllSideNodes(currentSearchString);
                                newWordTree.render(panel1.CreateGraphics(), panel1.Width - 1, panel1.Height - 1,
                                    zoomFactor, zoomWindowLeft, zoomWindowTop, displayList, false, false);//Push source leaf positions
                                targetHelpList = new DisplayList();
                                wordTree.render(panel1.CreateGraphics(), panel1.Width - 1, panel1.Height - 1, zoomFactor, zoomWindowLeft, zoomWindowTop, targetHelpList, false, false);//Get target leaf positions
                                displayList.mergeTargetList(targetHelpList);
                                displayList.reverseSourceTarget();//Invert direction for move back animation step
                                Form1.playMoveTreeAnimation = true;
                                Form1.param = 0.0f;
                            }
                        }
                        else
                        {
                            wordTree = newWordTree;
                            wordTreeUncut = wordTree;
                            currentSearchString = newSearchString;
                        }
                        panel1.Invalidate();
                    }
                }
            } 
        }

        /// <summary>
        /// Space or Enter rebuilds the tree after each typed word. KeyPress fires before the
        /// character is inserted, so the trailing space or newline is not yet part of textBox.Text.
        /// </summary>
        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Form1.playAlphaAnimation || Form1.playMoveTreeAnimation) return;
            if (e.KeyChar == ' ' || e.KeyChar == '\r')
            {
                while (WordTree.busy);
                rebuildWordTree();
            }
        }

        /// <summary>
        /// The three sort handlers reorder the current tree in place. They do nothing during an
        /// animation or before a tree exists.
        /// </summary>
        private void vorkommnisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Form1.playAlphaAnimation || Form1.playMoveTreeAnimation || wordTree == null) return;
            wordTree.resort(WordTree.SortingOrder.Creational);
            panel1.Invalidate();
        }

        private void alphabetischToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Form1.playAlphaAnimation || Form1.playMoveTreeAnimation || wordTree == null) return;
            wordTree.resort(WordTree.SortingOrder.Alphabetical);
            panel1.Invalidate();
        }

        private void häufigkeitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Form1.playAlphaAnimation || Form1.playMoveTreeAnimation || wordTree == null) return;
            wordTree.resort(WordTree.SortingOrder.Frequency);
            panel1.Invalidate();
        }

        /// <summary>
        /// The chosen family is tested by building a 10-point font, the size the paint header uses.
        /// If that throws, the old font stays in place.
        /// </summary>
        private void schriftartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Form1.playAlphaAnimation || Form1.playMoveTreeAnimation) return;
            if (fontDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Font testFont = new Font(fontDialog1.Font.FontFamily, 10.0f);
                }
                catch (Exception)
                {
                    return;
                }
                WordTree.font = fontDialog1.Font;
                panel1.Invalidate();
            }
        }

        /// <summary>
        /// Only the first word typed in the dialog is searched. A render pass into a discarded
        /// DisplayList, using the current panel size and zoom, runs before searchWord, and then the
        /// view jumps to the first result.
        /// </summary>
        private void suchenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Suchfenster sf = new Suchfenster();
            sf.ShowDialog();

            string[] words = sf.searchStringTextBox.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && wordTree != null)
            {
                using (Graphics g = panel1.CreateGraphics())
                    wordTree.render(g, panel1.Width - 1, panel1.Height - 1, zoomFactor, zoomWindowLeft, zoomWindowTop, new DisplayList(), false, false);
                searchPositions = wordTree.searchWord(words[0]);
                searchListPos = -1;
                gotoNextSearchPosition();
                panel1.Invalidate();
            }
        }

        /// <summary>
        /// Centres the view on the next result without wrapping past the last one. For X 800 on a
        /// 568-pixel panel, zoomWindowLeft becomes 800 − 284 = 516. ElementAt walks the linked list
        /// from its start on each call.
        /// </summary>
        private void gotoNextSearchPosition()
        {
            if (searchPositions != null && searchListPos < searchPositions.Count - 1)
            {
                ++searchListPos;
                zoomWindowLeft = searchPositions.ElementAt(searchListPos).X - panel1.Width / 2;
                zoomWindowTop = searchPositions.ElementAt(searchListPos).Y - panel1.Height / 2;
            }
        }

        /// <summary>
        /// Steps back without going below the first result. It uses the same centring as
        /// gotoNextSearchPosition.
        /// </summary>
        private void gotoPreviousSearchPosition()
        {
            if (searchPositions != null && searchListPos > 0)
            {
                --searchListPos;
                zoomWindowLeft = searchPositions.ElementAt(searchListPos).X - panel1.Width / 2;
                zoomWindowTop = searchPositions.ElementAt(searchListPos).Y - panel1.Height / 2;
            }
        }

        private void naechstesResultatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gotoNextSearchPosition();
            panel1.Invalidate();
        }

        private void vorherigesResultatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gotoPreviousSearchPosition();
            panel1.Invalidate();
        }

        private void bearbeitenToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void bezierkurvenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the curve dialog modally, passing the panel and the current bezierScaling
            // value.
            new Form2(panel1, WordTree.bezierScaling).ShowDialog();
        }

        /// <summary>
        /// Fits the whole tree vertically with a 10% margin. For 50 leaves, a font size of 8.25 and
        /// a fontScale of 1, heightDesired is 825; on a 391-pixel panel the zoom becomes 391 /
        /// 907.5 ≈ 0.43. zoomWindowLeft places the root near the left edge after scaling.
        /// </summary>
        private void ganzenBaumZeigenToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (wordTree == null || WordTree.font == null) return;
            float heightDesired = (int)(wordTree.root.leafCount * WordTree.font.Size * 2.0f * WordTree.fontScale);
            zoomFactor = panel1.Height / (1.10f * heightDesired);
            zoomWindowLeft = wordTree.rootPosition.X + 0.5f * panel1.Width / zoomFactor - 0.5f * panel1.Width;
            zoomWindowTop = wordTree.rootPosition.Y + 0.5f * WordTree.font.Size - 0.5f * panel1.Height;
            panel1.Invalidate();
        }

        /// <summary>
        /// Resets zoom to 1 and puts the view origin at the root position.
        /// </summary>
        private void zurWurzelSpringenToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (wordTree == null) return;
            zoomFactor = 1.0f;
            zoomWindowLeft = wordTree.rootPosition.X;
            zoomWindowTop = wordTree.rootPosition.Y;
            panel1.Invalidate();
        }

        /// <summary>
        /// The 0% item drops any filter by showing the full tree again.
        /// </summary>
        private void prozentDerVorkommnisseToolStripMenuItem5_Click(object sender, EventArgs e)
        {
            wordTree = wordTreeUncut;
            panel1.Invalidate();
        }

        /// <summary>
        /// Each threshold prunes a new copy from wordTreeUncut, so thresholds never compound. The
        /// result is then re-sorted by frequency before being drawn.
        /// </summary>
        private void prozentDerVorkommnisseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (wordTreeUncut == null) return;
            wordTree = wordTreeUncut.removeUnimportantNodes(1);
            wordTree.createFrequencySorting();
            panel1.Invalidate();
        }

        private void prozentDerVorkommnisseToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (wordTreeUncut == null) return;
            wordTree = wordTreeUncut.removeUnimportantNodes(2);
            wordTree.createFrequencySorting();
            panel1.Invalidate();
        }

        private void prozentDerVorkommnisseToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (wordTreeUncut == null) return;
            wordTree = wordTreeUncut.removeUnimportantNodes(3);
            wordTree.createFrequencySorting();
            panel1.Invalidate();
        }

        private void prozentDerVorkommnisseToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            if (wordTreeUncut == null) return;
            wordTree = wordTreeUncut.removeUnimportantNodes(4);
            wordTree.createFrequencySorting();
            panel1.Invalidate();
        }

        private void prozentDerVorkommnisseToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            if (wordTreeUncut == null) return;
            wordTree = wordTreeUncut.removeUnimportantNodes(5);
            wordTree.createFrequencySorting();
            panel1.Invalidate();
        }

        /// <summary>
        /// fontSizeCoding 1 scales word sizes relative to their level in the tree, and 2 relative
        /// to the whole tree, as the menu labels state. The value is static and read by WordTree.
        /// </summary>
        private void relativZurEbeneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WordTree.fontSizeCoding = 1;
            panel1.Invalidate();
        }

        private void relativZurGesamtheitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WordTree.fontSizeCoding = 2;
            panel1.Invalidate();
        }
    }
}
