/*
 * Builds a Form1 and drives it through its protected input handlers and its menu items, reading
 * private fields by reflection. A WinForms timer on the same message loop watches for message
 * boxes, records their text in Messages and closes them. Pump spins DoEvents, so modal boxes
 * opened by the game are dismissed while a test waits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CryptoGraph.Tests
{
	/// <summary>
	/// Shows Form1 as Program does and drives it as a player does: taps, key presses and the
	/// menu. A timer closes each message box the game opens and keeps its text in Messages.
	/// </summary>
	public class Game : IDisposable
	{
		public readonly Form1 Form;
		public readonly List<string> Messages = new List<string>();
		readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();

		public Game(bool fresh = true)
		{
			// Deleting the tree clears stored stats and key, and false tolerates a missing tree;
			// Game(false) keeps what an earlier game stored, which the reload tests need.
			if(fresh)
				Registry.CurrentUser.DeleteSubKeyTree("Software\\Cryptograph", false);
			closer.Interval = 100;
			closer.Tick += delegate
			{
				foreach(Form f in Application.OpenForms)
					if(f.GetType().DeclaringType == typeof(MessageBox))
					{
						// The box is recognised as a form type nested in MessageBox, and its text
						// is read from that type's private msgbox_text field.
						Messages.Add((string)Field(f, "msgbox_text"));
						f.Close();
						// Only one box is closed per tick; another waits for the next 100 ms tick.
						break;
					}
			};
			closer.Start();
			Form = new Form1();
			Form.Show();
		}

		public static Game Revealed(bool fresh = true)
		{
			Game g = new Game(fresh);
			// The start test shows rtimer stops when the clock starts running, so this returns
			// with the phrase fully revealed.
			Pump(() => !g.Get<System.Windows.Forms.Timer>("rtimer").Enabled);
			return g;
		}

		public static string[] Phrases
		{
			// Upper-casing makes entries comparable with the Original field, which tests match
			// against the first five lines.
			get { return new StreamReader(typeof(Form1).Assembly.GetManifestResourceStream("CryptoGraph.Phrases.txt")).ReadToEnd().ToUpper().Split('\n'); }
		}

		public static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public T Get<T>(string name)
		{
			return (T)Field(Form, name);
		}

		public Clockdisp Clock
		{
			get { return Get<Clockdisp>("clock"); }
		}

		public static void Pump(Func<bool> until)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while(!until() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			// The final assert fails the test if the condition is still false after ten seconds.
			Assert.True(until());
		}

		/// <summary>Where Form1_Paint draws phrase cell index, in the client area.</summary>
		public Point Cell(int index)
		{
			string[] lines = Get<string[]>("lines");
			int row = 0;
			// Each line is followed by one separator cell, so index skips Length + 1 per row: for
			// lines "AB CD" and "EFG", index 6 lands at row 1, index 0.
			for(; index >= lines[row].Length + 1; row++)
				index -= lines[row].Length + 1;
			Size c = Form.ClientSize;
			// Cells are 12 px wide and centred on the row, and rows are 30 px apart, centred
			// vertically: in a 240x268 client that cell is at (108, 129).
			return new Point(c.Width / 2 + 6 - lines[row].Length * 6 + index * 12, c.Height / 2 - 15 * lines.Length - 5 + row * 30);
		}

		/// <summary>Where the alphabet strip draws letter's guess, at the bottom of the client area.</summary>
		public Point Strip(char letter)
		{
			// The width is split into 26 columns, multiplying before dividing: with width 240, 'Z'
			// is 25*240/26+4 = 234.
			return new Point((letter - 'A') * Form.ClientSize.Width / 26 + 4, Form.ClientSize.Height - 12);
		}

		public void Tap(Point p)
		{
			// Invoking Control's protected OnMouseDown raises Form1's mouse handling without real
			// window input.
			Raise("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
		}

		public void Type(char key)
		{
			Raise("OnKeyPress", new KeyPressEventArgs(key));
		}

		public void Guess(char cipher, char plain)
		{
			Tap(Strip(cipher));
			Type(plain);
		}

		public void Menu(string text)
		{
			// Both top-level items and their direct children are matched by text, and every match
			// is clicked.
			foreach(MenuItem top in Form.Menu.MenuItems)
			{
				if(top.Text == text)
					top.PerformClick();
				foreach(MenuItem item in top.MenuItems)
					if(item.Text == text)
						item.PerformClick();
			}
		}

		void Raise(string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { e });
		}

		public void Dispose()
		{
			closer.Stop();
			// OpenForms is copied first because disposing a form removes it from that collection.
			foreach(Form f in new System.Collections.ArrayList(Application.OpenForms))
				f.Dispose();
		}
	}
}
