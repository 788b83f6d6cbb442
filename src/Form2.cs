/*
 * Small window with one slider that sets the shared horizontal Bezier scaling factor for the word
 * tree and repaints the panel passed in on each scroll, so the change shows immediately.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WordTree
{
    public class Form2 : Form
    {
        Panel panel1;
        private TrackBar trackBar1;
        private Label label1;
        private IContainer components = null;

        public Form2(Panel _panel1, Single initialValue)
        {
            this.panel1 = _panel1;
            InitializeComponent();
            // InitializeComponent must run first because it creates the slider and sets its
            // Maximum to 1000; an initial value of 0.25 becomes slider position 250.
            this.trackBar1.Value = (int)(initialValue * this.trackBar1.Maximum);
        }

        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            WordTree.bezierScaling = (Single)this.trackBar1.Value / this.trackBar1.Maximum;
            panel1.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.trackBar1 = new TrackBar();
            this.label1 = new Label();
            ((ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBar1
            // 
            this.trackBar1.Location = new Point(128, 12);
            this.trackBar1.Maximum = 1000;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new Size(220, 45);
            this.trackBar1.TabIndex = 0;
            this.trackBar1.Scroll += new EventHandler(this.trackBar1_Scroll);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(9, 21);
            this.label1.Name = "label1";
            this.label1.Size = new Size(113, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Horizontale Skalierung";
            // 
            // Form2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 60);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.trackBar1);
            this.Name = "Form2";
            this.Text = "Beizerkurven";
            ((ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
