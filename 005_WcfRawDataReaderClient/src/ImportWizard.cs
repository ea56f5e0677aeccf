/*
 * Hosts an ordered set of wizard pages in one dialog, showing one page's control at a time inside
 * the page panel. Pages are registered in order with AddPage, which docks each control and hides
 * all but the first. The currentPageIndex field, shared by every handler, selects the visible
 * page. Next and Back go through Navigate, which asks the current page to deactivate, skips pages
 * reporting themselves irrelevant, then activates the new page and refreshes the header and
 * buttons. On the last page Next becomes Import and calls Finish, which runs the OnFinish hook and
 * closes with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using WcfRawDataReaderClient.Properties;

namespace WcfRawDataReaderClient
{
    public class ImportWizard : Form
    {
        /// <summary>
        /// Pages in display order; the index into this list is the wizard's only navigation state.
        /// </summary>
        private readonly System.Collections.Generic.List<IWizardPage> pages = new System.Collections.Generic.List<IWizardPage>();
        /// <summary>
        /// Stays -1 until the first page is added, and CurrentPage indexes pages with it, so a page
        /// must exist before Load or any button click.
        /// </summary>
        private int currentPageIndex = -1;

        public ImportWizard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call before the form is shown. Each page's ValuesChanged is wired to re-evaluate the
        /// Next button, and its control is docked to fill pagePanel. Only the first page added is
        /// made visible and current.
        /// </summary>
        public void AddPage(IWizardPage wizardPage)
        {
            pages.Add(wizardPage);
            wizardPage.ValuesChanged += WizardPageValuesChanged;
            var control = wizardPage.PageControl;
            pagePanel.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            if (pages.Count == 1)
            {
                control.Visible = true;
                currentPageIndex = 0;
            }
            else
            {
                control.Visible = false;    
            }
        }

        /// <summary>
        /// The sender is ignored: the Next button always follows the current page's CanContinue,
        /// whichever page raised the event.
        /// </summary>
        private void WizardPageValuesChanged(object sender, System.EventArgs e)
        {
            nextButton.Enabled = CurrentPage.CanContinue;
        }

        /// <summary>
        /// Sets the header and buttons for the first page; with no pages added, CurrentPage indexes
        /// -1 and throws.
        /// </summary>
        private void ImportWizardLoad(object sender, System.EventArgs e)
        {
            UpdateInterfaceForCurrentPage();
        }

        /// <summary>
        /// On the last page Next acts as Import and finishes. Otherwise it moves forward, and the
        /// three exceptions caught around Navigate are shown as messages. Next is then disabled
        /// until a page raises ValuesChanged while the current page reports CanContinue.
        /// </summary>
        private void NextButtonClick(object sender, System.EventArgs e)
        {
            if (currentPageIndex == pages.Count - 1)
            {
                Finish();
            }
            else
            {
                try
                    {
                        Navigate(WizardDirection.Next);
                    }
                    catch (MassLynxNotInstalledException)
                    {
                        MessageBox.Show(this, "Unable to import selected runs. Please make sure MassLynx is installed on this PC", "Unable to import", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        nextButton.Enabled = false;
                    }
                    catch (UnsupportedRawDataFormatException)
                    {
                        MessageBox.Show(this, "Unable to import selected runs, this data format is not supported. Please contact support for assistance.", "Unable to import", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        nextButton.Enabled = false;
                    } 
                    catch (PreviewFolderException ex)
                    {
                        MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, "Unable to import {0}, an error occurred. Please contact support for assistance.", ex.FileName), "Unable to import", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        nextButton.Enabled = false;
                    }
            }
        }

        /// <summary>
        /// Runs the OnFinish hook before setting DialogResult.OK and closing, so an exception from
        /// OnFinish leaves the dialog open.
        /// </summary>
        private void Finish()
        {
            OnFinish();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Empty hook that subclasses override to act when the user imports from the last page.
        /// </summary>
        protected virtual void OnFinish()
        {
        }

        /// <summary>
        /// Ignores clicks on the first page, which matches the disabled Back button set in
        /// UpdateInterfaceForCurrentPage.
        /// </summary>
        private void BackButtonClick(object sender, System.EventArgs e)
        {
            if (currentPageIndex > 0)
            {
                Navigate(WizardDirection.Back);
            }
        }

        /// <summary>
        /// Does nothing if the current page refuses to deactivate. Otherwise it hides that page and
        /// steps the index with direction.Navigate until a page reports IsRelevant, so irrelevant
        /// pages are skipped. The index is not bounds-checked here, so a relevant page must exist
        /// in the direction of travel.
        /// </summary>
        private void Navigate(WizardDirection direction)
        {
            if (CurrentPage.Deactivate(direction))
            {
                CurrentPage.PageControl.Visible = false;
                do
                {
                    currentPageIndex = direction.Navigate(currentPageIndex);    
                } while (!CurrentPage.IsRelevant);
                CurrentPage.PageControl.Visible = true;
                CurrentPage.Activate(direction);
                UpdateInterfaceForCurrentPage();
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException while currentPageIndex is -1, that is, before any
        /// page is added.
        /// </summary>
        private IWizardPage CurrentPage{ get { return pages[currentPageIndex]; } }

        /// <summary>
        /// Copies header text from the current page and sets the buttons. The last index turns Next
        /// into Import: with 3 pages, index 2 shows "&amp;Import" and indexes 0 and 1 show
        /// "&amp;Next &gt;".
        /// </summary>
        private void UpdateInterfaceForCurrentPage()
        {
            pageTitleLabel.Text = CurrentPage.Title;
            pageSubtitleLabel.Text = CurrentPage.Subtitle;
            backButton.Enabled = currentPageIndex > 0;
            nextButton.Text = currentPageIndex == pages.Count - 1 ? "&Import" : "&Next >";
            nextButton.Enabled = CurrentPage.CanContinue;
        }

        /// <summary>
        /// Disposes the designer components only when called from Dispose rather than from a
        /// finalizer, then lets Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Label pageTitleLabel;
        private System.Windows.Forms.Label pageSubtitleLabel;
        private System.Windows.Forms.Panel headerBottomEdgePanel;
        private System.Windows.Forms.Panel pageTopEdgePanel;
        private System.Windows.Forms.Panel buttonBarPanel;
        private System.Windows.Forms.Panel buttonBarTopEdgePanel;
        private System.Windows.Forms.Panel pageBottomEdgePanel;
        private System.Windows.Forms.Panel pagePanel;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Panel buttonSpacerPanel2;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Panel buttonSpacerPanel1;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.headerPanel = new System.Windows.Forms.Panel();
            this.pageSubtitleLabel = new System.Windows.Forms.Label();
            this.pageTitleLabel = new System.Windows.Forms.Label();
            this.headerBottomEdgePanel = new System.Windows.Forms.Panel();
            this.pageTopEdgePanel = new System.Windows.Forms.Panel();
            this.buttonBarPanel = new System.Windows.Forms.Panel();
            this.backButton = new System.Windows.Forms.Button();
            this.buttonSpacerPanel2 = new System.Windows.Forms.Panel();
            this.nextButton = new System.Windows.Forms.Button();
            this.buttonSpacerPanel1 = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.buttonBarTopEdgePanel = new System.Windows.Forms.Panel();
            this.pageBottomEdgePanel = new System.Windows.Forms.Panel();
            this.pagePanel = new System.Windows.Forms.Panel();
            this.headerPanel.SuspendLayout();
            this.buttonBarPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(233)))), ((int)(((byte)(233)))));
            this.headerPanel.BackgroundImage = global::WcfRawDataReaderClient.Properties.Resources.waters_wizard_header;
            this.headerPanel.Controls.Add(this.pageSubtitleLabel);
            this.headerPanel.Controls.Add(this.pageTitleLabel);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(518, 58);
            this.headerPanel.TabIndex = 0;
            // 
            // pageSubtitleLabel
            // 
            this.pageSubtitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.pageSubtitleLabel.Location = new System.Drawing.Point(28, 25);
            this.pageSubtitleLabel.Name = "pageSubtitleLabel";
            this.pageSubtitleLabel.Size = new System.Drawing.Size(362, 26);
            this.pageSubtitleLabel.TabIndex = 1;
            this.pageSubtitleLabel.Text = "The data for each run is stored in a separate .RAW folder, usually all within the" +
    " same parent folder.";
            // 
            // pageTitleLabel
            // 
            this.pageTitleLabel.AutoSize = true;
            this.pageTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.pageTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pageTitleLabel.Location = new System.Drawing.Point(16, 8);
            this.pageTitleLabel.Name = "pageTitleLabel";
            this.pageTitleLabel.Size = new System.Drawing.Size(99, 13);
            this.pageTitleLabel.TabIndex = 0;
            this.pageTitleLabel.Text = "Select your runs";
            // 
            // headerBottomEdgePanel
            // 
            this.headerBottomEdgePanel.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.headerBottomEdgePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerBottomEdgePanel.Location = new System.Drawing.Point(0, 58);
            this.headerBottomEdgePanel.Name = "headerBottomEdgePanel";
            this.headerBottomEdgePanel.Size = new System.Drawing.Size(518, 1);
            this.headerBottomEdgePanel.TabIndex = 1;
            // 
            // pageTopEdgePanel
            // 
            this.pageTopEdgePanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.pageTopEdgePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.pageTopEdgePanel.Location = new System.Drawing.Point(0, 59);
            this.pageTopEdgePanel.Name = "pageTopEdgePanel";
            this.pageTopEdgePanel.Size = new System.Drawing.Size(518, 1);
            this.pageTopEdgePanel.TabIndex = 2;
            // 
            // buttonBarPanel
            // 
            this.buttonBarPanel.Controls.Add(this.backButton);
            this.buttonBarPanel.Controls.Add(this.buttonSpacerPanel2);
            this.buttonBarPanel.Controls.Add(this.nextButton);
            this.buttonBarPanel.Controls.Add(this.buttonSpacerPanel1);
            this.buttonBarPanel.Controls.Add(this.cancelButton);
            this.buttonBarPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonBarPanel.Location = new System.Drawing.Point(0, 336);
            this.buttonBarPanel.Name = "buttonBarPanel";
            this.buttonBarPanel.Padding = new System.Windows.Forms.Padding(11);
            this.buttonBarPanel.Size = new System.Drawing.Size(518, 45);
            this.buttonBarPanel.TabIndex = 3;
            // 
            // backButton
            // 
            this.backButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.backButton.Location = new System.Drawing.Point(258, 11);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(75, 23);
            this.backButton.TabIndex = 0;
            this.backButton.Text = "< &Back";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += this.BackButtonClick;
            // 
            // buttonSpacerPanel2
            // 
            this.buttonSpacerPanel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonSpacerPanel2.Location = new System.Drawing.Point(333, 11);
            this.buttonSpacerPanel2.Name = "buttonSpacerPanel2";
            this.buttonSpacerPanel2.Size = new System.Drawing.Size(6, 23);
            this.buttonSpacerPanel2.TabIndex = 1;
            // 
            // nextButton
            // 
            this.nextButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.nextButton.Location = new System.Drawing.Point(339, 11);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(75, 23);
            this.nextButton.TabIndex = 2;
            this.nextButton.Text = "&Next >";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += this.NextButtonClick;
            // 
            // buttonSpacerPanel1
            // 
            this.buttonSpacerPanel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonSpacerPanel1.Location = new System.Drawing.Point(414, 11);
            this.buttonSpacerPanel1.Name = "buttonSpacerPanel1";
            this.buttonSpacerPanel1.Size = new System.Drawing.Size(18, 23);
            this.buttonSpacerPanel1.TabIndex = 3;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.cancelButton.Location = new System.Drawing.Point(432, 11);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // buttonBarTopEdgePanel
            // 
            this.buttonBarTopEdgePanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.buttonBarTopEdgePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonBarTopEdgePanel.Location = new System.Drawing.Point(0, 335);
            this.buttonBarTopEdgePanel.Name = "buttonBarTopEdgePanel";
            this.buttonBarTopEdgePanel.Size = new System.Drawing.Size(518, 1);
            this.buttonBarTopEdgePanel.TabIndex = 4;
            // 
            // pageBottomEdgePanel
            // 
            this.pageBottomEdgePanel.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.pageBottomEdgePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pageBottomEdgePanel.Location = new System.Drawing.Point(0, 334);
            this.pageBottomEdgePanel.Name = "pageBottomEdgePanel";
            this.pageBottomEdgePanel.Size = new System.Drawing.Size(518, 1);
            this.pageBottomEdgePanel.TabIndex = 2;
            // 
            // pagePanel
            // 
            this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pagePanel.Location = new System.Drawing.Point(0, 60);
            this.pagePanel.Name = "pagePanel";
            this.pagePanel.Padding = new System.Windows.Forms.Padding(26, 11, 26, 11);
            this.pagePanel.Size = new System.Drawing.Size(518, 274);
            this.pagePanel.TabIndex = 1;
            // 
            // ImportWizard
            // 
            this.AcceptButton = this.nextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(518, 381);
            this.ControlBox = false;
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.pageBottomEdgePanel);
            this.Controls.Add(this.buttonBarTopEdgePanel);
            this.Controls.Add(this.buttonBarPanel);
            this.Controls.Add(this.pageTopEdgePanel);
            this.Controls.Add(this.headerBottomEdgePanel);
            this.Controls.Add(this.headerPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Import Waters .RAW Data";
            this.Load += this.ImportWizardLoad;
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.buttonBarPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
