/*
 * Plays the game end to end through Game. It covers the start-up reveal and letter substitution,
 * hit-testing of taps, and the input panel layout. It also covers guesses and colours, hints,
 * solving and stats, the statistics message, a new cypher and the About dialog. Several tests
 * write to the current user's registry and check that a second Game(false) loads it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.WindowsCE.Forms;
using Xunit;

namespace CryptoGraph.Tests
{
	public class GameTests
	{
		/// <summary>
		/// Distinct cipher letters in order of first appearance; non-letters are left out because
		/// they pass through unencrypted.
		/// </summary>
		static char[] CipherLetters(Game g)
		{
			return g.Get<char[]>("Cryptic").Where(c => c >= 'A' && c <= 'Z').Distinct().ToArray();
		}

		[Fact]
		public void StartShowsTheNoticeThenRevealsASubstitutedPhraseThenStartsTheClock()
		{
			using(Game g = new Game())
			{
				Assert.False(g.Form.Registered);
				// Single() also proves exactly one message box appeared during start-up.
				Assert.StartsWith("The unregistered version only has five phrases", g.Messages.Single());
				Assert.True(g.Get<Timer>("rtimer").Enabled);
				Assert.False(g.Clock.running());
				string original = new string(g.Get<char[]>("Original"));
				Assert.Contains(original, Game.Phrases.Take(5));
				char[] cryptic = g.Get<char[]>("Cryptic");
				// Maps plain to cipher letters: non-letters must be copied unchanged, and each
				// plain letter must always give the same cipher letter.
				var map = new System.Collections.Generic.Dictionary<char, char>();
				for(int i = 0; i < original.Length; i++)
				{
					char o = original[i];
					if(o < 'A' || o > 'Z')
						Assert.Equal(o, cryptic[i]);
					else if(map.ContainsKey(o))
						Assert.Equal(map[o], cryptic[i]);
					else
						map[o] = cryptic[i];
				}
				// Equal counts show no two plain letters share a cipher letter, so the
				// substitution is one-to-one.
				Assert.Equal(map.Count, map.Values.Distinct().Count());

				Game.Pump(() => g.Clock.running());
				Assert.False(g.Get<Timer>("rtimer").Enabled);
				Assert.All(g.Get<bool[]>("locked"), Assert.True);
			}
		}

		[Fact]
		public void TapsInTheClientAreaSelectTheCellsAndStripLettersDrawnThere()
		{
			using(Game g = Game.Revealed())
			{
				char[] cryptic = g.Get<char[]>("Cryptic");
				// The last letter exercises Cell's walk onto the final wrapped row. selected holds
				// the cipher letter as 0 to 25, and a tap on neither cells nor strip gives -1.
				int last = Array.FindLastIndex(cryptic, c => c >= 'A' && c <= 'Z');
				g.Tap(g.Cell(last));
				Assert.Equal(cryptic[last] - 'A', g.Get<int>("selected"));
				g.Tap(g.Strip('Z'));
				Assert.Equal(25, g.Get<int>("selected"));
				g.Tap(new Point(2, 2));
				Assert.Equal(-1, g.Get<int>("selected"));
				// The clock must fit inside the client area without making the form scroll.
				Assert.True(g.Form.ClientRectangle.Contains(g.Clock.Bounds));
				Assert.False(g.Form.HorizontalScroll.Visible || g.Form.VerticalScroll.Visible);
			}
		}

		[Fact]
		public void TheInputPanelLiftsTheStripAndHidesTheClockWhileItIsOn()
		{
			using(Game g = Game.Revealed())
			{
				InputPanel panel = g.Get<InputPanel>("inputPanel1");
				panel.Enabled = true;
				// bot is the strip's bottom edge: it rises by the panel's height while the panel
				// is on and returns to the full client height after.
				Assert.Equal(g.Form.ClientSize.Height - panel.Bounds.Height, g.Get<int>("bot"));
				Assert.False(g.Clock.Visible);
				panel.Enabled = false;
				Assert.Equal(g.Form.ClientSize.Height, g.Get<int>("bot"));
				Assert.True(g.Clock.Visible);
			}
		}

		[Fact]
		public void AGuessFillsEveryCellOfItsLetterConflictsTurnMagentaAndBackspaceErases()
		{
			using(Game g = Game.Revealed())
			{
				char[] letters = CipherLetters(g);
				char a = letters[0], b = letters[1];
				// Lower-case input is stored upper-case. Every cell of cipher a shows Q, cells of
				// b still show the '_' placeholder, and other cells stay as they were.
				g.Guess(a, 'q');
				char[] cryptic = g.Get<char[]>("Cryptic"), answers = g.Get<char[]>("UserAns");
				for(int i = 0; i < cryptic.Length; i++)
					Assert.Equal(cryptic[i] == a ? 'Q' : cryptic[i] == b ? '_' : answers[i], answers[i]);
				Assert.Equal(Color.Aqua, g.Get<Color[]>("decolor")[a - 'A']);

				// Giving a second cipher letter the same plain letter turns both Magenta, and
				// erasing b with backspace returns a to Aqua.
				g.Tap(g.Cell(Array.IndexOf(cryptic, b)));
				g.Type('Q');
				Assert.Equal(Color.Magenta, g.Get<Color[]>("decolor")[a - 'A']);
				Assert.Equal(Color.Magenta, g.Get<Color[]>("decolor")[b - 'A']);

				g.Type('\b');
				Assert.Equal('_', g.Get<char[]>("decrypt")[b - 'A']);
				Assert.Equal(Color.Aqua, g.Get<Color[]>("decolor")[a - 'A']);
			}
		}

		[Fact]
		public void AHintCostsThreeMinutesAndFixesTheFirstWrongCellForGood()
		{
			using(Game g = Game.Revealed())
			{
				char[] original = g.Get<char[]>("Original"), cryptic = g.Get<char[]>("Cryptic");
				int first = Array.FindIndex(original, c => c >= 'A' && c <= 'Z');
				g.Guess(cryptic[first], original[first]);
				// With first's letter solved, the first wrong cell is the first letter cell whose
				// plain letter differs.
				int wrong = Array.FindIndex(original, c => c >= 'A' && c <= 'Z' && c != original[first]);
				TimeSpan before = g.Clock.getTime();

				g.Menu("Hint");
				// The 0.1-minute margin allows for seconds ticking while the hint runs.
				Assert.InRange(g.Clock.getTime() - before, TimeSpan.FromMinutes(3), TimeSpan.FromMinutes(3.1));
				int hinted = cryptic[wrong] - 'A';
				Assert.Equal(original[wrong], g.Get<char[]>("decrypt")[hinted]);
				Assert.Equal(Color.YellowGreen, g.Get<Color[]>("decolor")[hinted]);

				// Reusing the hinted plain letter on another cipher letter marks only the guess
				// Magenta; the hinted letter keeps YellowGreen.
				g.Guess(cryptic[first], original[wrong]);
				Assert.Equal(Color.Magenta, g.Get<Color[]>("decolor")[cryptic[first] - 'A']);
				Assert.Equal(Color.YellowGreen, g.Get<Color[]>("decolor")[hinted]);

				// Clear All also empties the hinted letter and resets every colour.
				g.Menu("Clear All");
				Assert.All(g.Get<char[]>("decrypt"), c => Assert.Equal('_', c));
				Assert.All(g.Get<Color[]>("decolor"), c => Assert.Equal(Color.Aqua, c));
			}
		}

		[Fact]
		public void SolvingStopsTheClockAndStoresTheStatsThatTheNextStartLoads()
		{
			TimeSpan time;
			using(Game g = Game.Revealed())
			{
				// The hint adds three minutes, so the stored time includes them.
				g.Menu("Hint");
				char[] original = g.Get<char[]>("Original"), cryptic = g.Get<char[]>("Cryptic");
				foreach(char c in CipherLetters(g))
				{
					// The clock keeps running until the last distinct letter gets its right plain
					// letter.
					Assert.True(g.Clock.running());
					g.Guess(c, original[Array.IndexOf(cryptic, c)]);
				}
				Assert.False(g.Clock.running());
				time = g.Clock.getTime();
				// After one solve, best, average and total all equal the solve time; {0}:{1}
				// prints seconds without zero padding.
				Assert.Equal(string.Format("Your Time: {0}:{1}\nBest Time: {0}:{1}\nAverage Time: {0}:{1}\nCompleted: 1", time.Minutes, time.Seconds), g.Messages.Last());
				// Typing the last guess again leaves the phrase solved, and must not count it twice.
				g.Type(original[Array.IndexOf(cryptic, CipherLetters(g).Last())]);
			}
			RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Cryptograph");
			Assert.Equal(1, key.GetValue("Completed"));
			// Best and Total are stored as 64-bit tick counts, and Total is the sum of solve
			// times.
			Assert.Equal(RegistryValueKind.QWord, key.GetValueKind("Best"));
			Assert.Equal(time.Ticks, key.GetValue("Total"));
			// Game(false) keeps the registry, so the new Form1 loads the saved record into info.
			using(Game again = new Game(false))
			{
				Stats info = again.Get<Stats>("info");
				Assert.Equal(1, info.Completed);
				Assert.Equal(time, info.BestTime);
				Assert.Equal(time, info.TotTime);
			}
		}

		[Fact]
		public void StatisticsShowBestAverageAndCompleted()
		{
			using(Game g = new Game())
			{
				g.Menu("Statistics");
				// With nothing stored every figure is zero, including the average over zero
				// completions.
				Assert.Equal("Best Time: 0:0\nAverage Time: 0:0\nCompleted: 0", g.Messages.Last());
			}
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Cryptograph");
			key.SetValue("Completed", 2, RegistryValueKind.DWord);
			key.SetValue("Best", TimeSpan.FromMinutes(2).Ticks, RegistryValueKind.QWord);
			key.SetValue("Total", TimeSpan.FromMinutes(5).Ticks, RegistryValueKind.QWord);
			// Average is Total divided by Completed: 5 minutes over 2 gives 2:30, and Best prints
			// as 2:0.
			using(Game g = new Game(false))
			{
				g.Menu("Statistics");
				Assert.Equal("Best Time: 2:0\nAverage Time: 2:30\nCompleted: 2", g.Messages.Last());
			}
		}

		[Fact]
		public void NewCypherClearsTheGuessesRevealsAnotherPhraseAndRestartsTheClock()
		{
			using(Game g = Game.Revealed())
			{
				g.Menu("Hint");
				// New Cypher clears guesses and hints, hides and stops the clock, and restarts the
				// reveal.
				g.Menu("New Cypher");
				Assert.All(g.Get<char[]>("decrypt"), c => Assert.Equal('_', c));
				Assert.True(g.Get<Timer>("rtimer").Enabled);
				Assert.False(g.Clock.running() || g.Clock.Visible);
				Assert.Contains(new string(g.Get<char[]>("Original")), Game.Phrases.Take(5));
				Game.Pump(() => g.Clock.running());
				// A time under a minute after the reveal shows the hint's three minutes did not
				// carry over.
				Assert.True(g.Clock.getTime() < TimeSpan.FromMinutes(1));
			}
		}

		[Fact]
		public void AboutShowsHowToRegisterAndStoresTheKeyThatTheNextStartChecks()
		{
			// About_Load reads this owner name for the unregistered text.
			Registry.CurrentUser.CreateSubKey("ControlPanel\\Owner").SetValue("Name", "Pat Owner");
			using(Game g = new Game())
			{
				g.Menu("About");
				About about = Application.OpenForms.OfType<About>().Single();
				Assert.Contains("Pat Owner", ((Label)Game.Field(about, "info")).Text);
				((TextBox)Game.Field(about, "keyBox")).Text = "12-34-56-78";
				((Button)Game.Field(about, "register")).PerformClick();
				((Button)Game.Field(about, "close")).PerformClick();
			}
			Assert.Equal("12-34-56-78", Registry.CurrentUser.OpenSubKey("Software\\Cryptograph").GetValue("Key"));
			// The stored key is kept exactly as typed, and the next start does not accept an
			// arbitrary key.
			using(Game again = new Game(false))
				Assert.False(again.Form.Registered);
		}
	}
}
