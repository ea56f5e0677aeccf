/*
 * Windows Forms dialog that lets the user send a report over the web, by email or to a file, each
 * button building a fresh ReportSubmitter from the current control values. The submission type
 * switches the wording and whether the contact options are shown, and it shrinks the form by their
 * height for requests. The contact choice and email address are loaded from user settings at
 * construction and written back when the form closes. A grey placeholder stands in for an empty
 * address.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using Pritelio.CustomerService.Reporting.Properties;
using FormBorderStyle=System.Windows.Forms.FormBorderStyle;
using Button=System.Windows.Forms.Button;
using Label=System.Windows.Forms.Label;
using Panel=System.Windows.Forms.Panel;
using PaintEventArgs=System.Windows.Forms.PaintEventArgs;

namespace Pritelio.CustomerService.Reporting
{
	public class SubmitForm : System.Windows.Forms.Form, IWinFormsDialog, ICrashReportDialog
	{
		private System.Windows.Forms.ImageList images;
		private System.Windows.Forms.Panel webIcon;
		private System.Windows.Forms.Panel emailIcon;
		private System.Windows.Forms.Panel saveIcon;
		private System.Windows.Forms.Label webLabel;
		private System.Windows.Forms.Label emailLabel;
		private System.Windows.Forms.Label saveLabel;
		private System.Windows.Forms.Button web;
		private System.Windows.Forms.Button email;
		private System.Windows.Forms.Button save;
		private System.Windows.Forms.Label explanation;
		private System.ComponentModel.IContainer components;
		private Report report;
		private System.Windows.Forms.CheckBox includeComputerSpecification;
		private SubmissionType submissionType;
		private System.Windows.Forms.TextBox emailAddress;
		private System.Windows.Forms.Label addressLabel;
		private System.Windows.Forms.CheckBox contactable;
		private readonly int contactableOptionsHeight;
		private readonly int defaultHeight;
		public SubmitForm()
		{
			InitializeComponent();
			submissionType = SubmissionType.Report; // this decides what the title and button captions will be
			// This runs before report is set, so it builds a submitter with a null report only to
			// read its title, which the ReportSubmitter constructor allows.
			UpdateDisplayTextForSubmissionType();

			SettingsAccess.Upgrade();

			// OEM builds hide the whole email option: button, icon and label.
			if (OemSettings.IsOemVersion)
			{
				email.Visible = false;
				emailIcon.Visible = false;
				emailLabel.Visible = false;
			}

			// These are measured from the designer layout. The gap between the contact checkbox
			// and the web icon is what a request hides, and defaultHeight is the full report
			// height the form grows back to.
			contactableOptionsHeight = webIcon.Top - contactable.Top;
			defaultHeight = this.Height;

			contactable.Checked = Settings.Default.Contactable;
			emailAddress.Text = Settings.Default.EmailAddress;
			// A stored address may be the placeholder text itself, because the form saves
			// emailAddress.Text on close; both cases get the grey placeholder style.
			if (NoEmailAddress())
			{
				emailAddress.Text = Resources.YourEmailAddress;
				emailAddress.ForeColor = SystemColors.GrayText;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubmitForm));
			this.webLabel = new System.Windows.Forms.Label();
			this.emailLabel = new System.Windows.Forms.Label();
			this.saveLabel = new System.Windows.Forms.Label();
			this.web = new System.Windows.Forms.Button();
			this.email = new System.Windows.Forms.Button();
			this.save = new System.Windows.Forms.Button();
			this.images = new System.Windows.Forms.ImageList(this.components);
			this.webIcon = new System.Windows.Forms.Panel();
			this.emailIcon = new System.Windows.Forms.Panel();
			this.saveIcon = new System.Windows.Forms.Panel();
			this.explanation = new System.Windows.Forms.Label();
			this.includeComputerSpecification = new System.Windows.Forms.CheckBox();
			this.emailAddress = new System.Windows.Forms.TextBox();
			this.addressLabel = new System.Windows.Forms.Label();
			this.contactable = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// webLabel
			// 
			resources.ApplyResources(this.webLabel, "webLabel");
			this.webLabel.Name = "webLabel";
			// 
			// emailLabel
			// 
			resources.ApplyResources(this.emailLabel, "emailLabel");
			this.emailLabel.Name = "emailLabel";
			// 
			// saveLabel
			// 
			resources.ApplyResources(this.saveLabel, "saveLabel");
			this.saveLabel.Name = "saveLabel";
			// 
			// web
			// 
			resources.ApplyResources(this.web, "web");
			this.web.Name = "web";
			this.web.Click += new System.EventHandler(this.web_Click);
			// 
			// email
			// 
			resources.ApplyResources(this.email, "email");
			this.email.Name = "email";
			this.email.Click += new System.EventHandler(this.email_Click);
			// 
			// save
			// 
			resources.ApplyResources(this.save, "save");
			this.save.Name = "save";
			this.save.Click += new System.EventHandler(this.save_Click);
			// 
			// images
			// 
			this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
			this.images.TransparentColor = System.Drawing.Color.Transparent;
			this.images.Images.SetKeyName(0, "");
			this.images.Images.SetKeyName(1, "");
			this.images.Images.SetKeyName(2, "");
			// 
			// webIcon
			// 
			resources.ApplyResources(this.webIcon, "webIcon");
			this.webIcon.Name = "webIcon";
			this.webIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.webIcon_Paint);
			// 
			// emailIcon
			// 
			resources.ApplyResources(this.emailIcon, "emailIcon");
			this.emailIcon.Name = "emailIcon";
			this.emailIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.emailIcon_Paint);
			// 
			// saveIcon
			// 
			resources.ApplyResources(this.saveIcon, "saveIcon");
			this.saveIcon.Name = "saveIcon";
			this.saveIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.saveIcon_Paint);
			// 
			// explanation
			// 
			resources.ApplyResources(this.explanation, "explanation");
			this.explanation.Name = "explanation";
			// 
			// includeComputerSpecification
			// 
			resources.ApplyResources(this.includeComputerSpecification, "includeComputerSpecification");
			this.includeComputerSpecification.Checked = true;
			this.includeComputerSpecification.CheckState = System.Windows.Forms.CheckState.Checked;
			this.includeComputerSpecification.Name = "includeComputerSpecification";
			this.includeComputerSpecification.UseVisualStyleBackColor = true;
			// 
			// emailAddress
			// 
			resources.ApplyResources(this.emailAddress, "emailAddress");
			this.emailAddress.Name = "emailAddress";
			this.emailAddress.Enter += new System.EventHandler(this.emailAddress_Enter);
			this.emailAddress.Leave += new System.EventHandler(this.emailAddress_Leave);
			// 
			// addressLabel
			// 
			resources.ApplyResources(this.addressLabel, "addressLabel");
			this.addressLabel.Name = "addressLabel";
			// 
			// contactable
			// 
			resources.ApplyResources(this.contactable, "contactable");
			this.contactable.Checked = true;
			this.contactable.CheckState = System.Windows.Forms.CheckState.Checked;
			this.contactable.Name = "contactable";
			this.contactable.UseVisualStyleBackColor = true;
			this.contactable.CheckedChanged += new System.EventHandler(this.contactable_CheckedChanged);
			// 
			// SubmitForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.emailAddress);
			this.Controls.Add(this.addressLabel);
			this.Controls.Add(this.contactable);
			this.Controls.Add(this.includeComputerSpecification);
			this.Controls.Add(this.explanation);
			this.Controls.Add(this.webIcon);
			this.Controls.Add(this.save);
			this.Controls.Add(this.email);
			this.Controls.Add(this.web);
			this.Controls.Add(this.saveLabel);
			this.Controls.Add(this.emailLabel);
			this.Controls.Add(this.webLabel);
			this.Controls.Add(this.emailIcon);
			this.Controls.Add(this.saveIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SubmitForm";
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SubmitForm_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void webIcon_Paint(object sender, PaintEventArgs e)
		{
			PaintIcon(e, images.Images[0]);
		}

		private void emailIcon_Paint(object sender, PaintEventArgs e)
		{
			PaintIcon(e, images.Images[1]);
		}

		private void saveIcon_Paint(object sender, PaintEventArgs e)
		{
			PaintIcon(e, images.Images[2]);
		}

		private static void PaintIcon(PaintEventArgs e, Image image)
		{
			e.Graphics.DrawImageUnscaled(image, 0, 0);
		}

		private void web_Click(object sender, EventArgs e)
		{
			// The form closes only on a successful web send; a refused or failed send leaves it
			// open for another method.
			if (MakeReportSubmitter().SendViaWeb())
			{
				Close();
			}
		}

		private ReportSubmitter MakeReportSubmitter()
		{
			// The placeholder is never sent as an address.
			var address = NoEmailAddress() ? string.Empty : emailAddress.Text;
			return new ReportSubmitter(new TellUserAboutReportSendingFailWithMessageBox(this),
				address, contactable.Checked, report, this.SubmissionType, includeComputerSpecification.Checked)
			{
				BeginSleepCursor = () => this.Cursor = Cursors.WaitCursor,
				EndSleepCursor = () => this.Cursor = Cursors.Default
			};
		}

		private void email_Click(object sender, EventArgs e)
		{
			// The email path never closes the form.
			MakeReportSubmitter().SendViaEmail();
		}

		private void save_Click(object sender, EventArgs e)
		{
			if (MakeReportSubmitter().SendViaFile())
			{
				Close();
			}
		}

		/// <summary>
		/// Empty text and the placeholder both count as no address; the comparison is
		/// culture-sensitive and case-sensitive.
		/// </summary>
		private bool NoEmailAddress()
		{
			if (emailAddress.Text.Length == 0)
			{
				return true;
			}

			if (string.Compare(emailAddress.Text, Resources.YourEmailAddress, StringComparison.CurrentCulture) == 0)
			{
				return true;
			}

			return false;
		}

		private void SaveContactDetails()
		{
			Settings.Default.Contactable = contactable.Checked;
			Settings.Default.EmailAddress = emailAddress.Text;
			SettingsAccess.SaveSettings();
		}

		public Report Report
		{
			get { return report; }
			set
			{
				report = value;
				report.ParentWindow = this;
			}
		}

		public SubmissionType SubmissionType
		{
			get { return submissionType; }
			set
			{
				submissionType = value;
				UpdateDisplayTextForSubmissionType();
			}
		}

		/// <summary>
		/// Besides the texts, this toggles the contact options and resizes the form. For example,
		/// with a defaultHeight of 300 and options 60 tall, a request sets Height to 240, and a
		/// later switch to Report restores 300.
		/// </summary>
		private void UpdateDisplayTextForSubmissionType()
		{
			string requestOrReport;
			if (submissionType == SubmissionType.Report)
			{
				requestOrReport = Resources.ReportWord;
				contactable.Visible = true;
				addressLabel.Visible = true;
				emailAddress.Visible = true;
				// Grows back from a request's height; defaultHeight is still 0 during construction.
				if (Height < defaultHeight)
				{
					Height = defaultHeight;
				}
			}
			else
			{
				requestOrReport = Resources.RequestWord;
				contactable.Visible = false;
				addressLabel.Visible = false;
				emailAddress.Visible = false;
				Height = defaultHeight - contactableOptionsHeight;
			}

			// The title comes from a throwaway submitter, so the form and the sending code share
			// one title rule.
			Text = MakeReportSubmitter().SubmitTitle;
			explanation.Text = String.Format(CultureInfo.CurrentCulture, Resources.ChoosePreferredMethodForSubmitting, requestOrReport);
			webLabel.Text = String.Format(CultureInfo.CurrentCulture, Resources.SendOverInternet, requestOrReport);
			emailLabel.Text = String.Format(CultureInfo.CurrentCulture, Resources.SendViaEmail, requestOrReport);
			if (OemSettings.IsOemVersion)
			{
				saveLabel.Text = String.Format(CultureInfo.CurrentCulture, Resources.SaveToFileOem, requestOrReport);
			}
			else
			{
				saveLabel.Text = String.Format(CultureInfo.CurrentCulture, Resources.SaveToFile, requestOrReport, Resources.EmailAddress);
			}
		}

		private void contactable_CheckedChanged(object sender, EventArgs e)
		{
			// Unticking contact disables the address box; its text is kept and is still saved on
			// close.
			emailAddress.Enabled = contactable.Checked;
		}

		private void emailAddress_Enter(object sender, EventArgs e)
		{
			// Entering the box clears the placeholder and switches to the normal text colour;
			// leaving it empty puts the placeholder back.
			if (NoEmailAddress())
			{
				emailAddress.Text = string.Empty;
				emailAddress.ForeColor = SystemColors.ControlText;
			}
		}

		private void emailAddress_Leave(object sender, EventArgs e)
		{
			if (NoEmailAddress())
			{
				emailAddress.Text = Resources.YourEmailAddress;
				emailAddress.ForeColor = SystemColors.GrayText;
			}
		}

		private void SubmitForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			SaveContactDetails();
		}
		DialogResult IWinFormsDialog.ShowDialog()
		{
			return ShowDialog();
		}
	}
}
