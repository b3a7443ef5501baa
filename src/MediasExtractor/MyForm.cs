/*
 * A Windows Forms window where the user picks an input folder and an output folder, then runs a
 * FileHandler on a BackgroundWorker that explores the input and copies files to the output,
 * deleting each one afterward if the checkbox is ticked. Start locks the selection controls and
 * shows a marquee bar while scanning. The worker's progress reports turn it into a percentage bar
 * with a status line. Completion or Cancel unlocks the controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MediasExtractor
{
    public class MyForm : Form
    {
        private Label InputL;
        private Label ouputL;
        private CheckBox DeleteFileCB;
        private ProgressBar progressBar1;
        private Button CancelBT;
        private Button StartBT;
        private TextBox InputB;
        private TextBox outputB;
        private Button SelectInputBT;
        private Label CurentFileL;
        private BackgroundWorker backgroundWorker1;
        private Button SelectOutputBT;
        private Container components;

        public MyForm()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SelectOutputBT = new Button();
            this.InputL = new Label();
            this.ouputL = new Label();
            this.DeleteFileCB = new CheckBox();
            this.progressBar1 = new ProgressBar();
            this.CancelBT = new Button();
            this.StartBT = new Button();
            this.InputB = new TextBox();
            this.outputB = new TextBox();
            this.SelectInputBT = new Button();
            this.CurentFileL = new Label();
            this.backgroundWorker1 = new BackgroundWorker();
            this.SuspendLayout();
            this.SelectOutputBT.Location = new Point(244, 93);
            this.SelectOutputBT.Name = "SelectOutputBT";
            this.SelectOutputBT.Size = new Size(24, 23);
            this.SelectOutputBT.TabIndex = 11;
            this.SelectOutputBT.Text = "...";
            this.SelectOutputBT.UseVisualStyleBackColor = true;
            this.SelectOutputBT.Click += this.SelectOutputBT_Click;
            this.InputL.AutoSize = true;
            this.InputL.Location = new Point(38, 21);
            this.InputL.Name = "InputL";
            this.InputL.Size = new Size(37, 13);
            this.InputL.TabIndex = 0;
            this.InputL.Text = "Input :";
            this.ouputL.AutoSize = true;
            this.ouputL.Location = new Point(38, 75);
            this.ouputL.Name = "ouputL";
            this.ouputL.Size = new Size(45, 13);
            this.ouputL.TabIndex = 1;
            this.ouputL.Text = "Output :";
            this.DeleteFileCB.AutoSize = true;
            this.DeleteFileCB.Checked = true;
            this.DeleteFileCB.CheckState = CheckState.Checked;
            this.DeleteFileCB.Location = new Point(41, 135);
            this.DeleteFileCB.Name = "DeleteFileCB";
            this.DeleteFileCB.Size = new Size(73, 17);
            this.DeleteFileCB.TabIndex = 4;
            this.DeleteFileCB.Text = "Delete file";
            this.DeleteFileCB.UseVisualStyleBackColor = true;
            this.progressBar1.Location = new Point(12, 194);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(285, 23);
            this.progressBar1.TabIndex = 5;
            this.progressBar1.Visible = false;
            this.CancelBT.Enabled = false;
            this.CancelBT.Location = new Point(193, 238);
            this.CancelBT.Name = "CancelBT";
            this.CancelBT.Size = new Size(75, 23);
            this.CancelBT.TabIndex = 6;
            this.CancelBT.Text = "Cancel";
            this.CancelBT.UseVisualStyleBackColor = true;
            this.CancelBT.Click += this.CancelBT_Click;
            this.StartBT.Location = new Point(41, 238);
            this.StartBT.Name = "StartBT";
            this.StartBT.Size = new Size(75, 23);
            this.StartBT.TabIndex = 7;
            this.StartBT.Text = "Start";
            this.StartBT.UseVisualStyleBackColor = true;
            this.StartBT.Click += this.StartBT_Click;
            this.InputB.Enabled = false;
            this.InputB.Location = new Point(41, 39);
            this.InputB.Name = "InputB";
            this.InputB.Size = new Size(197, 20);
            this.InputB.TabIndex = 8;
            this.outputB.Enabled = false;
            this.outputB.Location = new Point(41, 96);
            this.outputB.Name = "outputB";
            this.outputB.Size = new Size(197, 20);
            this.outputB.TabIndex = 9;
            this.SelectInputBT.Location = new Point(244, 36);
            this.SelectInputBT.Name = "SelectInputBT";
            this.SelectInputBT.Size = new Size(24, 23);
            this.SelectInputBT.TabIndex = 10;
            this.SelectInputBT.Text = "...";
            this.SelectInputBT.UseVisualStyleBackColor = true;
            this.SelectInputBT.Click += this.SelectInputBT_Click;
            this.CurentFileL.AutoSize = true;
            this.CurentFileL.Location = new Point(40, 178);
            this.CurentFileL.Name = "CurentFileL";
            this.CurentFileL.Size = new Size(0, 13);
            this.CurentFileL.TabIndex = 12;
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += this.backgroundWorker1_DoWork;
            this.backgroundWorker1.ProgressChanged += this.BWChange;
            this.backgroundWorker1.RunWorkerCompleted += this.BWFinish;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(309, 284);
            this.Controls.Add(this.CurentFileL);
            this.Controls.Add(this.SelectOutputBT);
            this.Controls.Add(this.SelectInputBT);
            this.Controls.Add(this.outputB);
            this.Controls.Add(this.InputB);
            this.Controls.Add(this.StartBT);
            this.Controls.Add(this.CancelBT);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.DeleteFileCB);
            this.Controls.Add(this.ouputL);
            this.Controls.Add(this.InputL);
            this.Name = "MyForm";
            this.Text = "MyForm";
            this.Load += this.MyForm_Load;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void MyForm_Load(object sender, EventArgs e)
        {
        }

        private void SelectInputBT_Click(object sender, EventArgs e)
        {
            this.SetPath(this.InputB);
        }

        private void SelectOutputBT_Click(object sender, EventArgs e)
        {
            this.SetPath(this.outputB);
        }

        /// <summary>
        /// The text box keeps its old path if the dialog is closed without OK. The two path boxes
        /// are disabled in InitializeComponent, so this dialog is the only way to fill them.
        /// </summary>
        private void SetPath(TextBox SelTextBox)
        {
            FolderBrowserDialog FolderBD = new FolderBrowserDialog();
            if (FolderBD.ShowDialog() == DialogResult.OK)
                SelTextBox.Text = FolderBD.SelectedPath;
        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {
        }

        private void StartBT_Click(object sender, EventArgs e)
        {
            // Both folders must be chosen; otherwise the click does nothing.
            if (this.InputB.Text != "" && this.outputB.Text != "")
            {
                this.CancelBT.Enabled = true;
                // Disabling Start matters because RunWorkerAsync throws InvalidOperationException
                // if the worker is still busy.
                this.StartBT.Enabled = false;
                this.progressBar1.Value = 0;
                this.progressBar1.Visible = true;
                this.SelectInputBT.Enabled = false;
                this.SelectOutputBT.Enabled = false;
                this.DeleteFileCB.Enabled = false;
                this.CurentFileL.Text = "Scaning...";
                // No percentage is known while the input is scanned, so the bar animates until the
                // first progress report arrives.
                this.progressBar1.Style = ProgressBarStyle.Marquee;
                this.backgroundWorker1.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a worker thread. An exception from exploring or copying ends the work and
        /// reaches BWFinish as e.Error.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            FileHandler fileHandler = new FileHandler(this.InputB.Text, this.outputB.Text);
            fileHandler.StartExplore();
            fileHandler.CopyFiles(this.DeleteFileCB.Checked, this.backgroundWorker1);
        }

        /// <summary>
        /// Runs on the UI thread. ProgressPercentage must lie within the bar's default 0–100 range,
        /// and UserState must be non-null, or these assignments throw.
        /// </summary>
        private void BWChange(object sender, ProgressChangedEventArgs e)
        {
            // The first report marks the end of scanning, so the bar switches to blocks once and
            // stays that way.
            if (this.progressBar1.Style == ProgressBarStyle.Marquee)
            {
                this.progressBar1.Style = ProgressBarStyle.Blocks;
            }
            this.progressBar1.Value = e.ProgressPercentage;
            this.CurentFileL.Text = e.UserState.ToString();
        }

        private void BWFinish(object sender, RunWorkerCompletedEventArgs e)
        {
            this.CancelBT.Enabled = false;
            this.StartBT.Enabled = true;
            this.progressBar1.Visible = false;
            this.SelectInputBT.Enabled = true;
            this.SelectOutputBT.Enabled = true;
            this.DeleteFileCB.Enabled = true;
            // This runs when the worker ends, cancelled or not, so it replaces "canceled" with
            // "finished", or with the error that stopped the worker.
            this.CurentFileL.Text = e.Error == null ? "finished" : "failed: " + e.Error.Message;
        }

        private void CancelBT_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending, so the copy stops only when CopyFiles
            // checks it. The UI resets at once, but Start stays off until BWFinish, as the worker
            // may still be copying its current file.
            this.backgroundWorker1.CancelAsync();
            this.CancelBT.Enabled = false;
            this.StartBT.Enabled = false;
            this.progressBar1.Visible = false;
            this.SelectInputBT.Enabled = true;
            this.SelectOutputBT.Enabled = true;
            this.DeleteFileCB.Enabled = true;
            this.CurentFileL.Text = "canceled";
        }
    }
}
