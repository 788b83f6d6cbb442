/*
 * Modal search dialog with one text box and a Suchen button. The button carries DialogResult.OK
 * and is also the AcceptButton, so a click or Enter closes the dialog with OK and the caller can
 * then read searchStringTextBox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WordTree
{
    /// <summary>
    /// Dialog of Suchen > Suchen. Form1 reads searchStringTextBox after ShowDialog returns.
    /// </summary>
    public class Suchfenster : Form
    {
        public TextBox searchStringTextBox;
        private Button button1;
        private IContainer components = null;

        public Suchfenster()
        {
            InitializeComponent();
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
            this.searchStringTextBox = new TextBox();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // searchStringTextBox
            // 
            this.searchStringTextBox.Location = new Point(12, 12);
            this.searchStringTextBox.Name = "searchStringTextBox";
            this.searchStringTextBox.Size = new Size(250, 20);
            this.searchStringTextBox.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.DialogResult = DialogResult.OK;
            this.button1.Location = new Point(268, 10);
            this.button1.Name = "button1";
            this.button1.Size = new Size(80, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Suchen";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // Suchfenster
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 45);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.searchStringTextBox);
            this.Name = "Suchfenster";
            this.Text = "Suchen";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
