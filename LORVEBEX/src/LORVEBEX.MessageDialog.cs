/*
 * Shows a modal message box with an icon, a short read-only message and an optional longer
 * read-only description that the user can expand or collapse. Callers use the static Show*
 * helpers, which pass an icon kind to ShowDialog. ShowDialog builds the form through
 * CreateMessageDialog, shows it modally and then disposes it. CreateMessageDialog fills both text
 * boxes, enables the detail toggle only when there is a description, and sets the caption and
 * image from the icon kind. The form opens collapsed, and the detail button switches the window
 * height between the two view modes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LORVEBEX
{
	public class MessageDialog : Form
	{
		#region enum EViewMode
		private enum EViewMode
		{
			Brief,
			Detail
		}
		#endregion
		#region fields
		Panel panel1;
		Button mDetailButton;
		TextBox mMessageTextBox;
		Button mSendButton;
		Button mCloseButton;
		Label mMessageLabel;
		PictureBox mPictureBox;
		private System.ComponentModel.Container components = null;
		private TextBox mDescriptionTextBox;

		/// <summary>
		/// Starts as Detail so that the constructor's assignment of Brief differs from this value
		/// and SetViewMode really shrinks the window; starting as Brief would make that call return
		/// early and leave the full designer size.
		/// </summary>
		private EViewMode mViewMode = EViewMode.Detail;
		/// <summary>
		/// Writes go through SetViewMode, which also resizes the form; reads return the stored
		/// mode.
		/// </summary>
		private EViewMode ViewMode {
			get { return mViewMode; }
			set { SetViewMode(value); }
		}
		#endregion

		#region public MessageDialog()
		public MessageDialog()
		{
			InitializeComponent();
			this.ViewMode	= EViewMode.Brief;
		}
		#endregion
		#region protected override void Dispose( bool disposing )
		protected override void Dispose(bool aDisposing) {
			if (aDisposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(aDisposing);
		}
		#endregion

		#region private void InitializeComponent()
		private void InitializeComponent() {
			#region code
			this.panel1 = new System.Windows.Forms.Panel();
			this.mPictureBox = new System.Windows.Forms.PictureBox();
			this.mMessageLabel = new System.Windows.Forms.Label();
			this.mMessageTextBox = new System.Windows.Forms.TextBox();
			this.mDetailButton = new System.Windows.Forms.Button();
			this.mSendButton = new System.Windows.Forms.Button();
			this.mCloseButton = new System.Windows.Forms.Button();
			this.mDescriptionTextBox = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.mPictureBox);
			this.panel1.Controls.Add(this.mMessageLabel);
			this.panel1.Controls.Add(this.mMessageTextBox);
			this.panel1.Controls.Add(this.mDetailButton);
			this.panel1.Controls.Add(this.mSendButton);
			this.panel1.Controls.Add(this.mCloseButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(12, 12);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(448, 112);
			this.panel1.TabIndex = 3;
			// 
			// mPictureBox
			// 
			this.mPictureBox.Location = new System.Drawing.Point(4, 28);
			this.mPictureBox.Name = "mPictureBox";
			this.mPictureBox.Size = new System.Drawing.Size(32, 32);
			this.mPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.mPictureBox.TabIndex = 8;
			this.mPictureBox.TabStop = false;
			// 
			// mMessageLabel
			// 
			this.mMessageLabel.Location = new System.Drawing.Point(44, 8);
			this.mMessageLabel.Name = "mMessageLabel";
			this.mMessageLabel.Size = new System.Drawing.Size(100, 16);
			this.mMessageLabel.TabIndex = 7;
			this.mMessageLabel.Text = "Message";
			// 
			// mMessageTextBox
			// 
			this.mMessageTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
			this.mMessageTextBox.Location = new System.Drawing.Point(44, 24);
			this.mMessageTextBox.Multiline = true;
			this.mMessageTextBox.Name = "mMessageTextBox";
			this.mMessageTextBox.ReadOnly = true;
			this.mMessageTextBox.Size = new System.Drawing.Size(404, 40);
			this.mMessageTextBox.TabIndex = 6;
			// 
			// mDetailButton
			// 
			this.mDetailButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mDetailButton.Location = new System.Drawing.Point(280, 76);
			this.mDetailButton.Name = "mDetailButton";
			this.mDetailButton.Size = new System.Drawing.Size(80, 23);
			this.mDetailButton.TabIndex = 5;
			this.mDetailButton.Text = "Detail >>";
			this.mDetailButton.Click += new System.EventHandler(this.mDetailButton_Click);
			// 
			// mSendButton
			// 
			this.mSendButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mSendButton.Location = new System.Drawing.Point(152, 76);
			this.mSendButton.Name = "mSendButton";
			this.mSendButton.Size = new System.Drawing.Size(120, 23);
			this.mSendButton.TabIndex = 4;
			this.mSendButton.Text = "Send error repot";
			this.mSendButton.Click += new System.EventHandler(this.mSendButton_Click);
			// 
			// mCloseButton
			// 
			this.mCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCloseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mCloseButton.Location = new System.Drawing.Point(368, 76);
			this.mCloseButton.Name = "mCloseButton";
			this.mCloseButton.Size = new System.Drawing.Size(80, 23);
			this.mCloseButton.TabIndex = 3;
			this.mCloseButton.Text = "Close";
			this.mCloseButton.Click += new System.EventHandler(this.mCloseButton_Click);
			// 
			// mDescriptionTextBox
			// 
			this.mDescriptionTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
			this.mDescriptionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mDescriptionTextBox.Location = new System.Drawing.Point(12, 124);
			this.mDescriptionTextBox.Multiline = true;
			this.mDescriptionTextBox.Name = "mDescriptionTextBox";
			this.mDescriptionTextBox.ReadOnly = true;
			this.mDescriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.mDescriptionTextBox.Size = new System.Drawing.Size(448, 152);
			this.mDescriptionTextBox.TabIndex = 7;
			// 
			// MessageDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.mCloseButton;
			this.ClientSize = new System.Drawing.Size(472, 288);
			this.Controls.Add(this.mDescriptionTextBox);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "MessageDialog";
			this.Padding = new System.Windows.Forms.Padding(12);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = " LORVEBEX :: System Message";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			#endregion

		}
		#endregion
		#region private void SetViewMode(EViewMode)
		/// <summary>
		/// Does nothing when the mode is unchanged; otherwise stores it and sets the outer height
		/// to 320 for Detail or 156 for Brief. The description box fills the space below the
		/// 112-pixel top panel, so a shorter window clips that box rather than hiding it.
		/// </summary>
		private void SetViewMode(EViewMode aValue) {
			if (mViewMode == aValue) {
				return;
			}
			mViewMode = aValue;
			if (mViewMode == EViewMode.Detail) {
				this.Height = 320;
			}
			else {
				this.Height = 156;
			}
		}
		#endregion
		#region private void SetText(MessageBoxIcon)
		/// <summary>
		/// The caption is a leading space, then the solution name and " :: " when
		/// Global.SolutionName is set, then a phrase for the icon kind. For any other icon the
		/// caption is just the solution name, or stays as the designer caption when there is no
		/// solution name.
		/// </summary>
		private void SetText(MessageBoxIcon aMessageBoxIcon)
		{
			string vProductName = string.IsNullOrEmpty(Global.SolutionName) ? string.Empty : Global.SolutionName + " :: ";
			if (aMessageBoxIcon == MessageBoxIcon.Information) {
				this.Text = " " + vProductName + "Information message";
			}
			else if (aMessageBoxIcon == MessageBoxIcon.Question) {
				this.Text = " " + vProductName + "Confirmation";
			}
			else if (aMessageBoxIcon == MessageBoxIcon.Warning) {
				this.Text = " " + vProductName + "Warning";
			}
			else if (aMessageBoxIcon == MessageBoxIcon.Error) {
				this.Text = " " + vProductName + "An error has occured";
			}
			else {
				if (!string.IsNullOrEmpty(Global.SolutionName)) {
					this.Text = " " + Global.SolutionName;
				}
			}
		}
		#endregion
		#region private void SetImage(MessageBoxIcon)
		/// <summary>
		/// The four handled icon kinds load their large image through Tools.LoadImage; any other
		/// kind clears the picture.
		/// </summary>
		private void SetImage(MessageBoxIcon aMessageBoxIcon)
		{
			if (aMessageBoxIcon == MessageBoxIcon.Information) {
				mPictureBox.Image = Tools.LoadImage(Types.EIconSize.Large, ImageIndexes.Information);
			}
			else if (aMessageBoxIcon == MessageBoxIcon.Question) {
				mPictureBox.Image = Tools.LoadImage(Types.EIconSize.Large, ImageIndexes.Question);
			}
			else if (aMessageBoxIcon == MessageBoxIcon.Warning) {
				mPictureBox.Image = Tools.LoadImage(Types.EIconSize.Large, ImageIndexes.Warning);
			}
			else if (aMessageBoxIcon == MessageBoxIcon.Error) {
				mPictureBox.Image = Tools.LoadImage(Types.EIconSize.Large, ImageIndexes.Error);
			}
			else {
				mPictureBox.Image = null;
			}
		}
		#endregion

		#region public MessageDialog CreateMessageDialog(MessageBoxIcon, string, string)
		/// <summary>
		/// Returns a form that has not been shown yet; the caller owns it and must dispose it. A
		/// null or empty description disables the detail button, so the user cannot expand an empty
		/// box.
		/// </summary>
		public static MessageDialog CreateMessageDialog(MessageBoxIcon aMessageBoxIcon, string aMessage, string aDescription)
		{
			MessageDialog vForm = new MessageDialog();

			vForm.mMessageTextBox.Text		= aMessage;
			vForm.mDescriptionTextBox.Text	= aDescription;
			vForm.mDetailButton.Enabled		= !string.IsNullOrEmpty(aDescription);

			vForm.SetText(aMessageBoxIcon);
			vForm.SetImage(aMessageBoxIcon);

			return vForm;
		}
		#endregion
		#region public void ShowDialog(MessageBoxIcon, string, string)
		/// <summary>
		/// The using block disposes the form once the modal loop returns, whichever way the dialog
		/// was closed.
		/// </summary>
		public static void ShowDialog(MessageBoxIcon aMessageBoxIcon, string aMessage, string aDescription) {
			using (MessageDialog vForm = CreateMessageDialog(aMessageBoxIcon, aMessage, aDescription))
				vForm.ShowDialog();
		}
		#endregion
		#region public static void ShowInfo(string, string)
		public static void ShowInfo(string aMessage, string aDescription)
		{
			ShowDialog(MessageBoxIcon.Information, aMessage, aDescription);
		}
		#endregion
		#region public static void ShowInfo(string)
		public static void ShowInfo(string aMessage) {
			// Passes an empty description, so the detail button is disabled.
			ShowDialog(MessageBoxIcon.Information, aMessage, string.Empty);
		}
		#endregion
		#region public static void ShowWarning(string, string)
		public static void ShowWarning(string aMessage, string aDescription)
		{
			ShowDialog(MessageBoxIcon.Warning, aMessage, aDescription);
		}
		#endregion
		#region public static void ShowWarning(string)
		public static void ShowWarning(string aMessage)
		{
			ShowDialog(MessageBoxIcon.Warning, aMessage, string.Empty);
		}
		#endregion
		#region public static void ShowError(string, string)
		public static void ShowError(string aMessage, string aDescription)
		{
			ShowDialog(MessageBoxIcon.Error, aMessage, aDescription);
		}
		#endregion
		#region public static void ShowError(string)
		public static void ShowError(string aMessage)
		{
			ShowDialog(MessageBoxIcon.Error, aMessage, string.Empty);
		}
		#endregion

		#region private void mCloseButton_Click(object, EventArgs)
		/// <summary>
		/// The button's own Cancel result is set before this handler runs, so the dialog ends with
		/// OK instead; pressing Escape clicks the same CancelButton.
		/// </summary>
		private void mCloseButton_Click(object sender, System.EventArgs e) {
			DialogResult	= DialogResult.OK;
		}
		#endregion
		#region private void mDetailButton_Click(object, EventArgs)
		/// <summary>
		/// Only flips the mode; the ViewMode setter does the resizing.
		/// </summary>
		private void mDetailButton_Click(object sender, System.EventArgs e) {
			if (ViewMode == EViewMode.Brief) {
				ViewMode = EViewMode.Detail;
			}
			else {
				ViewMode = EViewMode.Brief;
			}
		}
		#endregion
		#region private void mSendButton_Click(object, EventArgs)
		/// <summary>
		/// The mail body is the current log-format time, then the file description and product
		/// version from Tools.FileVersionInfo, each followed by " :: ", and then the short message
		/// text.
		/// </summary>
		private void mSendButton_Click(object sender, System.EventArgs e) {
			string vResult			= Times.NowAsLogString();
			System.Diagnostics.FileVersionInfo vFileVersionInfo		= Tools.FileVersionInfo();
			vResult					= vResult + " :: " + vFileVersionInfo.FileDescription + " :: " + vFileVersionInfo.ProductVersion + " :: ";

			Tools.MailTo(Global.Mailto, vResult + mMessageTextBox.Text, "<without a description>");
		}
		#endregion
	}
}
