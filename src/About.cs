/*
 * Shows the About dialog over Form1. On load it reads form.Registered: a registered copy gets a
 * thank-you line, and the key box and Register button are hidden. Otherwise the dialog shows the
 * device owner name from the current user's ControlPanel\Owner key. Register writes the typed text
 * unchecked as the Key value under Software\Cryptograph, where Game tests read it back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CryptoGraph
{
	/// <summary>
	/// The About page: the program's name and, for an unregistered copy, how to register. The key
	/// typed here is only stored; Form1_Load checks it at the next start.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be set before the form loads, since About_Load dereferences it to read Registered.
		/// </summary>
		public Form1 form;

		private Label title;
		private Label info;
		private TextBox keyBox;
		private Button register;
		private Button close;

		public About()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.title = new System.Windows.Forms.Label();
			this.info = new System.Windows.Forms.Label();
			this.keyBox = new System.Windows.Forms.TextBox();
			this.register = new System.Windows.Forms.Button();
			this.close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// title
			// 
			this.title.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.title.Location = new System.Drawing.Point(8, 8);
			this.title.Size = new System.Drawing.Size(224, 24);
			this.title.Text = "Cryptograph";
			// 
			// info
			// 
			this.info.Location = new System.Drawing.Point(8, 40);
			this.info.Size = new System.Drawing.Size(224, 120);
			// 
			// keyBox
			// 
			this.keyBox.Location = new System.Drawing.Point(8, 168);
			this.keyBox.Size = new System.Drawing.Size(224, 21);
			// 
			// register
			// 
			this.register.Location = new System.Drawing.Point(8, 200);
			this.register.Size = new System.Drawing.Size(100, 24);
			this.register.Text = "Register";
			this.register.Click += new System.EventHandler(this.register_Click);
			// 
			// close
			// 
			this.close.Location = new System.Drawing.Point(132, 200);
			this.close.Size = new System.Drawing.Size(100, 24);
			this.close.Text = "Close";
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// About
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.title);
			this.Controls.Add(this.info);
			this.Controls.Add(this.keyBox);
			this.Controls.Add(this.register);
			this.Controls.Add(this.close);
			this.Name = "About";
			this.Text = "About";
			this.Load += new System.EventHandler(this.About_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void About_Load(object sender, System.EventArgs e)
		{
			if(form.Registered)
			{
				info.Text="This copy is registered. Thank you.";
				keyBox.Visible=false;
				register.Visible=false;
				return;
			}
			// CreateSubKey opens the key or creates it, and GetValue's default gives an empty name
			// when no Name value exists.
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("ControlPanel\\Owner");
			info.Text="This copy is unregistered and only has five phrases.\n\nThe key belongs to the device's owner name, \""+
				(string)regKey.GetValue("Name","")+"\". Type the key for that name below and press Register; it is checked at the next start.";
		}

		private void register_Click(object sender, System.EventArgs e)
		{
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Cryptograph");
			regKey.SetValue("Key",keyBox.Text);
			regKey.Close();
		}

		private void close_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
