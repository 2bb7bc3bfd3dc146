using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;

namespace LORVEBEX {
  /// <summary>
  /// LORVEBEX About Form
  /// </summary>
  public class AboutForm : System.Windows.Forms.Form {
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Panel panel1;
    /// <summary>
    /// UpdateControls overwrites the placeholder text of every label and link label from here down.
    /// The exception is lbRegID, whose designer text changes only for a nonzero user ID.
    /// </summary>
    private System.Windows.Forms.Label lbCopyRight;
    private System.Windows.Forms.Label lbAuthor;
    private System.Windows.Forms.Label lbVersion;
    private System.Windows.Forms.Label lbDescription;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label lbTitle;
    private System.Windows.Forms.LinkLabel llMailTo;
    private System.Windows.Forms.LinkLabel llWWW;
		private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label lbRegID;
		private System.Windows.Forms.Button btOk;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public AboutForm() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      // The components container is disposed only on an explicit Dispose call, where disposing is
      // true; the finalizer path goes straight to base.Dispose.
      if( disposing ) {
        if(components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.lbRegID = new System.Windows.Forms.Label();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.lbCopyRight = new System.Windows.Forms.Label();
			this.lbAuthor = new System.Windows.Forms.Label();
			this.lbVersion = new System.Windows.Forms.Label();
			this.lbDescription = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lbTitle = new System.Windows.Forms.Label();
			this.llMailTo = new System.Windows.Forms.LinkLabel();
			this.llWWW = new System.Windows.Forms.LinkLabel();
			this.btOk = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.AliceBlue;
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(405, 182);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.GhostWhite;
			this.panel1.Controls.Add(this.groupBox2);
			this.panel1.Controls.Add(this.pictureBox2);
			this.panel1.Controls.Add(this.lbCopyRight);
			this.panel1.Controls.Add(this.lbAuthor);
			this.panel1.Controls.Add(this.lbVersion);
			this.panel1.Controls.Add(this.lbDescription);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.lbTitle);
			this.panel1.Controls.Add(this.llMailTo);
			this.panel1.Controls.Add(this.llWWW);
			this.panel1.Location = new System.Drawing.Point(4, 9);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(396, 168);
			this.panel1.TabIndex = 8;
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.Color.AliceBlue;
			this.groupBox2.Controls.Add(this.lbRegID);
			this.groupBox2.Location = new System.Drawing.Point(8, 120);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(112, 32);
			this.groupBox2.TabIndex = 18;
			this.groupBox2.TabStop = false;
			// 
			// lbRegID
			// 
			this.lbRegID.BackColor = System.Drawing.Color.White;
			this.lbRegID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lbRegID.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lbRegID.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(0)));
			this.lbRegID.Location = new System.Drawing.Point(2, 7);
			this.lbRegID.Name = "lbRegID";
			this.lbRegID.Size = new System.Drawing.Size(108, 23);
			this.lbRegID.TabIndex = 18;
			this.lbRegID.Text = "Limited mode";
			this.lbRegID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(336, 96);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(48, 48);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox2.TabIndex = 16;
			this.pictureBox2.TabStop = false;
			// 
			// lbCopyRight
			// 
			this.lbCopyRight.Font = new System.Drawing.Font("Tahoma", 9F);
			this.lbCopyRight.ForeColor = System.Drawing.Color.Navy;
			this.lbCopyRight.Location = new System.Drawing.Point(136, 104);
			this.lbCopyRight.Name = "lbCopyRight";
			this.lbCopyRight.Size = new System.Drawing.Size(192, 16);
			this.lbCopyRight.TabIndex = 15;
			this.lbCopyRight.Text = "lbCopyRight";
			this.lbCopyRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbAuthor
			// 
			this.lbAuthor.Font = new System.Drawing.Font("Tahoma", 9F);
			this.lbAuthor.ForeColor = System.Drawing.Color.Navy;
			this.lbAuthor.Location = new System.Drawing.Point(136, 88);
			this.lbAuthor.Name = "lbAuthor";
			this.lbAuthor.Size = new System.Drawing.Size(192, 16);
			this.lbAuthor.TabIndex = 14;
			this.lbAuthor.Text = "lbAuthor";
			this.lbAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbVersion
			// 
			this.lbVersion.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Italic);
			this.lbVersion.ForeColor = System.Drawing.Color.Navy;
			this.lbVersion.Location = new System.Drawing.Point(112, 64);
			this.lbVersion.Name = "lbVersion";
			this.lbVersion.Size = new System.Drawing.Size(272, 16);
			this.lbVersion.TabIndex = 13;
			this.lbVersion.Text = "lbVersion";
			this.lbVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbDescription
			// 
			this.lbDescription.Font = new System.Drawing.Font("Tahoma", 9F);
			this.lbDescription.ForeColor = System.Drawing.Color.Navy;
			this.lbDescription.Location = new System.Drawing.Point(112, 48);
			this.lbDescription.Name = "lbDescription";
			this.lbDescription.Size = new System.Drawing.Size(272, 16);
			this.lbDescription.TabIndex = 12;
			this.lbDescription.Text = "lbDescription";
			this.lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(96, 81);
			this.pictureBox1.TabIndex = 11;
			this.pictureBox1.TabStop = false;
			// 
			// lbTitle
			// 
			this.lbTitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lbTitle.ForeColor = System.Drawing.Color.Blue;
			this.lbTitle.Location = new System.Drawing.Point(128, 16);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.Size = new System.Drawing.Size(256, 32);
			this.lbTitle.TabIndex = 10;
			this.lbTitle.Text = "lbTitle";
			this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// llMailTo
			// 
			this.llMailTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.llMailTo.Font = new System.Drawing.Font("Tahoma", 9F);
			this.llMailTo.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.llMailTo.Location = new System.Drawing.Point(136, 120);
			this.llMailTo.Name = "llMailTo";
			this.llMailTo.Size = new System.Drawing.Size(192, 16);
			this.llMailTo.TabIndex = 9;
			this.llMailTo.TabStop = true;
			this.llMailTo.Text = "llMailTo";
			this.llMailTo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.llMailTo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llMailTo_LinkClicked);
			// 
			// llWWW
			// 
			this.llWWW.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.llWWW.Font = new System.Drawing.Font("Tahoma", 9F);
			this.llWWW.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.llWWW.Location = new System.Drawing.Point(136, 136);
			this.llWWW.Name = "llWWW";
			this.llWWW.Size = new System.Drawing.Size(192, 16);
			this.llWWW.TabIndex = 8;
			this.llWWW.TabStop = true;
			this.llWWW.Text = "llWWW";
			this.llWWW.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.llWWW.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llWWW_LinkClicked);
			// 
			// btOk
			// 
			this.btOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btOk.Location = new System.Drawing.Point(336, 200);
			this.btOk.Name = "btOk";
			this.btOk.TabIndex = 3;
			this.btOk.Text = "Ok";
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// AboutForm
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.ClientSize = new System.Drawing.Size(422, 233);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = " About";
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
    #endregion
  
    /// <summary>
    /// Shows the about form
    /// </summary>
    /// <param name="aAssembly">The executable or DLL to display its information</param>
    public static void ShowAboutForm(Assembly aAssembly) {
      // An ID of 0 and an empty mode are shown as unregistered.
      uint lRegID = 0;
      string lAccessMode = String.Empty;
      // The access mode is looked up only when both registry calls succeed.
      if (Registry.IsRegisteredUser() && Registry.GetRegisteredUserID(ref lRegID)) {
        // The inner GetAccessMode call's result is passed to another GetAccessMode overload, and
        // that overload's string result is what gets displayed.
        lAccessMode = Registry.GetAccessMode(Registry.GetAccessMode(lRegID));
      }
      ShowAboutForm(lRegID, lAccessMode, aAssembly);
    }

    /// <summary>
    /// Shows the about form
    /// </summary>
    /// <param name="aUserID">User's ID to display</param>
    /// <param name="aAccessMode">Access mode to display</param>
    /// <param name="aAssembly">The executable or DLL to display its information</param>
    private static void ShowAboutForm(uint aUserID, string aAccessMode,
                                     Assembly aAssembly) {
      // ShowDialog blocks until the form is closed by Ok or by the close box.
      using (AboutForm lAboutForm = new AboutForm()) {
        // UpdateControls must run before ShowDialog, because the labels are not filled anywhere
        // else. Reversing the two calls would show the designer placeholders until the dialog
        // closed.
        lAboutForm.UpdateControls(aUserID, aAccessMode, aAssembly);
        lAboutForm.ShowDialog();
      }

    }

    /// <summary>
    /// Updating the form's controls
    /// </summary>
    /// <param name="aUserID">User's ID to display</param>
    /// <param name="aAccessMode">Access mode to display</param>
    /// <param name="aAssembly">The executable or DLL to display its information</param>
    private void UpdateControls(uint aUserID, string aAccessMode, 
                               Assembly aAssembly) {
      // Both branches below assign lVersionInfo. Every displayed field comes from it, except the
      // author, the two links and the ID.
      FileVersionInfo lVersionInfo;

      // A user ID of 0 keeps the designer text "Limited mode". A non-empty access mode is appended
      // to the version line as "Version: x, mode".
      if (aAssembly != null) {
        lVersionInfo = Tools.FileVersionInfo(aAssembly);
      } else {
        lVersionInfo = Tools.FileVersionInfo();
      }
			
			// Main title
      lbTitle.Text = lVersionInfo.ProductName;
      // Description
      lbDescription.Text = lVersionInfo.Comments;
      // Version
      lbVersion.Text = String.Format("Version: {0}", lVersionInfo.ProductVersion);
      // Author
      lbAuthor.Text = String.Format("Author: {0}", Global.AuthorName);
      // Copyright
      lbCopyRight.Text = String.Format("{0}", lVersionInfo.LegalCopyright);
      // WWW / email
      llWWW.Text = Global.WWWLink;
      // The link texts double as targets: the click handlers pass them to the shell unchanged.
      llMailTo.Text = Global.MailtoLink;
      // ID
      if (aUserID != 0) lbRegID.Text = "#" + aUserID.ToString();
			// Modes
			if (!String.IsNullOrEmpty(aAccessMode)) lbVersion.Text += ", " + aAccessMode;
    }

    private void btOk_Click(object sender, System.EventArgs e) {
      // On a modal form, Close ends the ShowDialog call. Disposal is left to the using block in
      // ShowAboutForm.
      Close();
    }

    private void llMailTo_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
      // The event args are ignored, so any click on the label opens the same target.
      System.Diagnostics.Process.Start(llMailTo.Text);
    }

    private void llWWW_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
      System.Diagnostics.Process.Start(llWWW.Text);
    }

  }
}
