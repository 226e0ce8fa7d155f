/*
 * A stopwatch control. start resets the elapsed time and enables a one-second timer, and each tick
 * adds one second and repaints. The paint handler draws the time as separate mm:ss characters,
 * placed from the control's right edge. stop only disables the timer, so getTime still returns the
 * stopped value, and addMinutes adds time whether or not the clock is running.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CryptoGraph
{
	public class Clockdisp : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Counted from timer ticks, not read from a wall clock, so it only advances while the
		/// timer is enabled.
		/// </summary>
		TimeSpan elapsed;
		Timer myticker=new Timer();

		public Clockdisp()
		{
			myticker.Interval=1000;
			myticker.Tick+=new EventHandler(tick);
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				myticker.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Clockdisp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Desktop;
			this.Name = "Clockdisp";
			this.Size=new Size(50,23);
			this.Paint+=new PaintEventHandler(Clockdisp_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		public void start()
		{
			elapsed=new TimeSpan(0);
			myticker.Enabled = true;

		}
		
		public void stop()
		{
			myticker.Enabled = false;
		}

		/// <summary>
		/// Adds to the same count that the ticks advance, so added minutes appear in getTime and on
		/// the display.
		/// </summary>
		public void addMinutes(int min)
		{
			elapsed=elapsed.Add(TimeSpan.FromMinutes(min));
		}

		public bool running()
		{
			return myticker.Enabled;
		}

		public TimeSpan getTime()
		{
			return elapsed;
		}

		private void Clockdisp_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Font font = new Font("SYMBOL",10, FontStyle.Bold);
			StringFormat strformat = new StringFormat();
			strformat.LineAlignment=StringAlignment.Center;
			strformat.Alignment=StringAlignment.Center;
			SolidBrush sb = new SolidBrush(Color.AliceBlue);
			TimeSpan t = elapsed;
			// Only TimeSpan.Minutes (0-59) is shown, so hours drop out. A zero tens digit is
			// blanked, and so is the units digit when the minute value is zero. For example, 7
			// seconds draws blank, blank, ':', '0', '7', and 12:05 draws '1', '2', ':', '0', '5'.
			g.DrawString(((t.Minutes/10>0)?(char)('0'+t.Minutes/10):' ').ToString(), font, sb,
				this.Width-40, 10,strformat);
			g.DrawString(((t.Minutes%10>0 || t.Minutes/10>0)?(char)('0'+t.Minutes%10):' ').ToString(), font, sb,
				this.Width-30, 10,strformat);
			g.DrawString(":", font, sb,
				this.Width-22, 10,strformat);
			g.DrawString(((char)(t.Seconds/10+'0')).ToString(), font, sb,
				this.Width-15, 10,strformat);
			g.DrawString(((char)(t.Seconds%10+'0')).ToString(), font, sb,
				this.Width-5, 10,strformat);
			font.Dispose();
			strformat.Dispose();
			sb.Dispose();
		}

		private void tick(object sender, EventArgs e)
		{
			elapsed=elapsed.Add(TimeSpan.FromSeconds(1));
			this.Refresh();
		}
		
	}
}
