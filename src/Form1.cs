/*
 * Runs a cryptogram game. StartNew picks a phrase from an embedded text resource, builds a random
 * letter substitution and starts rtimer, whose ticks reveal cipher cells in a shuffled order
 * before the clock starts. The player taps a cipher cell or an alphabet column to set selected,
 * then types a guess that is stored in decrypt. UpdateAns marks conflicting guesses and rebuilds
 * UserAns; on a full match it stops the clock and saves the counts and times to the registry.
 * Form1_Paint and Form1_MouseDown share one layout (12-pixel cells, 30-pixel rows centred on
 * bot/2, an alphabet strip below bot-30), so a change to one must be mirrored in the other.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;

namespace CryptoGraph
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		
		private Assembly _assembly;
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int  PlaySound(byte[] szSound,int Mod, int flags); 
		/// <summary>
		/// Pins the buffer of the sound playing asynchronously, until the next sound replaces it.
		/// </summary>
		GCHandle playing;
		/// <summary>
		/// Bit values for PlaySound. Only SND_MEMORY and SND_ASYNC are combined here, so the byte
		/// array itself is the sound and the call returns while it plays.
		/// </summary>
		public enum SoundFlags 
		{ 
			SND_SYNC		= 0x0000,	// play synchronously (default) 
			SND_ASYNC		= 0x0001	,	// play asynchronously 
			SND_NODEFAULT	= 0x0002,// silence (!default) if sound not found 
			SND_MEMORY	= 0x0004	,// pszSound points to a memory file 
			SND_LOOP		= 0x0008	,	// loop the sound until next sndPlaySound 
			SND_NOSTOP	= 0x0010	, 	// don't stop any currently playing sound 
			SND_NOWAIT	= 0x2000,// don't wait if the driver is busy 
			SND_ALIAS		= 0x10000,		// name is a registry alias 
			SND_ALIAS_ID	= 0x110000	,	// alias is a predefined ID 
			SND_FILENAME	= 0x20000	, 	// name is file name 
			SND_RESOURCE	= 0x40004	// name is resource name or atom
		} 
		
		/// <summary>
		/// Per-cell arrays, one entry per phrase character: the plain phrase, its cipher, the
		/// player's current reading, and whether the reveal has uncovered that cell.
		/// </summary>
		char[] Original;
		char[] Cryptic;
		char[] UserAns;
		bool[] locked;

		/// <summary>
		/// encrypt maps a plain letter index to a cipher letter. decrypt maps a cipher letter index
		/// to the player's guess, or '_' when there is none. decolor holds each cipher letter's
		/// colour: Aqua normal, Magenta conflict, YellowGreen given by a hint.
		/// </summary>
		char[] encrypt;
		char[] decrypt=new char[26];
		Color[] decolor=new Color[26];
		Random rand;
		
		Clockdisp clock=new Clockdisp();
		string[] lines;
		/// <summary>
		/// A permutation of cell indices that sets the reveal order; entries past the phrase length
		/// are skipped.
		/// </summary>
		int[] rorder=new int[90];

		Stats info;
		public bool Registered=false;
		/// <summary>
		/// bot is the y of the bottom of the usable drawing area. ridx is the next position in
		/// rorder to reveal.
		/// </summary>
		int bot;
		int ridx;

		/// <summary>
		/// The cipher letter index 0-25 picked by the player, or -1 when nothing is picked.
		/// </summary>
		int selected;

		
		public Form1()
		{
			
			_assembly = Assembly.GetExecutingAssembly();
			
			// The drawing area is the client area, known once InitializeComponent sets ClientSize;
			// Form1_Resize moves the clock again when it changes.
			clock.Top=0;
			Controls.Add(clock);
			
			InitializeComponent();
			clock.Left=ClientSize.Width-50;
			bot=ClientSize.Height;
			
		}

		
		
		/// <summary>
		/// While the input panel is open, bot shrinks by its height and the clock is hidden. All
		/// layout reads bot, so a repaint follows.
		/// </summary>
		private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
		{
			bot=ClientSize.Height;
			if(inputPanel1.Enabled)
			{	
				bot-=inputPanel1.Bounds.Height;
				clock.Visible=false;
			}
			else
				clock.Visible=true;
			
			this.Refresh();
		}

		
		/// <summary>
		/// Each tick locks the next four cells in rorder. ridx climbs by 4, and the timer stops on
		/// the tick that takes it past 120 (ridx 124, the 31st tick). After that the clock runs and
		/// Form1_Paint shows the answers.
		/// </summary>
		private void rtimer_Tick(object sender, System.EventArgs e)
		{
			for(int i = 0; i<4; i++) if((i+ridx) < rorder.Length)
				if(rorder[i+ridx]<locked.Length)
					locked[rorder[i+ridx]]=true;
			if(ridx <= rorder.Length) Refresh();
			ridx+=4;
			if(ridx > 120)
			{
				((Timer)sender).Enabled = false;
				clock.start();
				clock.Visible=true;
				this.Refresh();
			}
			
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			info.TotTime=TimeSpan.MinValue;
			info.BestTime=TimeSpan.MinValue;
			
			// The expected key is the first 11 characters of BitConverter's dash-separated hex of
			// an MD5 hash over the owner name plus a fixed suffix. That is the first four hash
			// bytes as "XX-XX-XX-XX", and it must equal the stored Key value.
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("ControlPanel\\Owner");
			byte[] result = System.Text.Encoding.UTF8.GetBytes((string)regKey.GetValue("Name") + "REGISTRATION_SALT_PLACEHOLDER");
			System.Security.Cryptography.HashAlgorithm md = new System.Security.Cryptography.MD5CryptoServiceProvider();
			byte[] Key = md.ComputeHash(result);
			string KeyS =  BitConverter.ToString(Key).Substring(0,11);

			
			regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Cryptograph");
			Registered = KeyS == (string)regKey.GetValue("Key","");
			// Missing values default to zero, so on a first run Best and Total are zero-tick
			// spans.
			info.Completed=(int)regKey.GetValue("Completed",0);
			info.BestTime=new TimeSpan((long)regKey.GetValue("Best",(long)0));
			info.TotTime=new TimeSpan((long)regKey.GetValue("Total",(long)0));
			if(!Registered)
				MessageBox.Show("The unregistered version only has five phrases (and this popup). Goto the about page to see how to register.","Cryptograph");
			
			rand = new Random((int)DateTime.Now.Ticks);
			// rorder must start as the identity so that shuffle turns it into a permutation of
			// 0-89.
			for(int j=0; j < rorder.Length; j++)
				rorder[j]=j;
			StartNew();
		}
		
		/// <summary>
		/// Resets the selection, the reveal position and the clock. It rebuilds Original, Cryptic,
		/// UserAns and locked together, because Paint and MouseDown index all four in step.
		/// </summary>
		private void StartNew()
		{
			selected=-1;
			ridx=0;
			clock.stop();
			clock.Visible=false;

			StreamReader sr = new StreamReader(_assembly.GetManifestResourceStream("CryptoGraph.Phrases.txt"));
			
			// The resource is read twice: first to count lines, then to reach the chosen one.
			// rand.Next(n) gives 0 to n-1, so the i <= lineCount loop stops on that line;
			// unregistered play picks only from the first five lines.
			int lineCount=0;
			while (sr.ReadLine() != null)
				lineCount++;
			sr.Close();
			if(!Registered)
				lineCount=5;
			lineCount=rand.Next(lineCount);

			string line="";
			sr = new StreamReader(_assembly.GetManifestResourceStream("CryptoGraph.Phrases.txt"));
			for(int i=0; i <= lineCount; i++)
				line=sr.ReadLine();
			sr.Close();
			Original=new char[line.Length];
			UserAns=new char[line.Length];
			Cryptic=new char[line.Length];
			locked=new bool[line.Length];
			for(int x=0; x<26; x++)
			{
				 decrypt[x]='_';
				 decolor[x]=Color.Aqua;
			}
			line=line.ToUpper();
			// shuffle must run before the cipher is built because it sets encrypt; it also
			// reshuffles rorder for this puzzle.
			shuffle();
			Original = line.ToCharArray();

			for(int x=0; x < Cryptic.Length; x++)
			{
				// Non-letters pass through unchanged, and letters map through encrypt; for
				// example, 'C' uses encrypt[2].
				if(Original[x] < 'A' || Original[x] > 'Z')
					Cryptic[x]=Original[x];
				else
					Cryptic[x]=encrypt[Original[x]-'A'];

				locked[x]=false;
			}
			// Cells are 12 pixels wide, so a 240-pixel client wraps at 20 characters.
			lines=Wrap(new String(Cryptic),ClientSize.Width/12);
			UpdateAns();
			rtimer.Enabled=true;

			Stream st = _assembly.GetManifestResourceStream("CryptoGraph.new2.wav");
			byte[] wav=new byte[st.Length];
			st.Read(wav,0,(int)st.Length);
			st.Close();
			// The previous handle is freed only after the new sound has started with its buffer
			// pinned.
			GCHandle old=playing;
			playing=GCHandle.Alloc(wav,GCHandleType.Pinned);
			PlaySound(wav,0,(int)(SoundFlags.SND_MEMORY|SoundFlags.SND_ASYNC));
			if(old.IsAllocated)
				old.Free();
		}

		/// <summary>
		/// Swaps each position i of a keyboard-ordered alphabet with a random position from i to
		/// the end. The swap is skipped when the candidate letter's alphabet index equals i. rorder
		/// gets a plain swap shuffle of the same form.
		/// </summary>
		private void shuffle()
		{
			encrypt="QWERTYUIOPASDFGHJKLZXCVBNM".ToCharArray();
			for(int i=0; i < encrypt.Length; i++)
			{	
				char t=encrypt[i];
				int ri=rand.Next(encrypt.Length-i)+i;
				if(encrypt[ri]-'A' != i)
				{
					encrypt[i]=encrypt[ri];
					encrypt[ri]=t;
				}
			}
			for(int i=0; i < rorder.Length; i++)
			{
				int t=rorder[i];
				int ri=rand.Next(rorder.Length-i)+i;
				rorder[i]=rorder[ri];
				rorder[ri]=t;
			}
		}

		private void UpdateAns()
		{
			// Hint colours survive. Every other letter resets to Aqua, then any two cipher letters
			// given the same guess are both marked Magenta.
			for(int i=0; i< 26; i++)
				if(decolor[i] != Color.YellowGreen)
					decolor[i]=Color.Aqua;
			for(int i=0; i< 26; i++)
				if(decrypt[i] != '_')
					for(int j=i+1; j < 26; j++)
						if(decrypt[i]==decrypt[j])
						{
							if(decolor[i]!=Color.YellowGreen)
								decolor[i]=Color.Magenta;
							if(decolor[j]!=Color.YellowGreen)
								decolor[j]=Color.Magenta;
						}
							
			for(int i=0; i< Cryptic.Length; i++)
			{
				if(Cryptic[i] < 'A' || Cryptic[i] > 'Z')
					UserAns[i]=Cryptic[i];
				else
					UserAns[i]=decrypt[Cryptic[i]-'A'];
			}
			Refresh();
			// The phrase counts as solved only when every cell matches, and leaving any '_' fails
			// the match; it is recorded once, while the clock runs.
			for(int i=0; i < Original.Length; i++)
				if(Original[i] != UserAns[i])
					return;
			if(!clock.running())
				return;
			clock.stop();
			Stream st = _assembly.GetManifestResourceStream("CryptoGraph.solve.wav");
			
			byte[] wav=new byte[st.Length];
			st.Read(wav,0,(int)st.Length);
			st.Close();
			GCHandle old=playing;
			playing=GCHandle.Alloc(wav,GCHandleType.Pinned);
			PlaySound(wav,0,(int)(SoundFlags.SND_MEMORY|SoundFlags.SND_ASYNC));
			if(old.IsAllocated)
				old.Free();
			info.Completed+=1;
			// Best is replaced when the new time is lower, or when no best is stored yet (MinValue
			// or zero ticks).
			if(info.BestTime > clock.getTime() || info.BestTime == TimeSpan.MinValue || info.BestTime.Ticks == 0)
				info.BestTime=clock.getTime();
			info.TotTime+=clock.getTime();
			
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Cryptograph");
			regKey.SetValue("Completed",info.Completed, Microsoft.Win32.RegistryValueKind.DWord);
			regKey.SetValue("Best",info.BestTime.Ticks, Microsoft.Win32.RegistryValueKind.QWord);
			regKey.SetValue("Total",info.TotTime.Ticks, Microsoft.Win32.RegistryValueKind.QWord);
			regKey.Close();
			ShowStats(clock.getTime());
		}
		private void Form1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try{
			
			Graphics g = e.Graphics;
			Font font = new Font("SYMBOL",11, FontStyle.Bold);
			
			StringFormat strformat = new StringFormat();
			strformat.LineAlignment=StringAlignment.Center;
			strformat.Alignment=StringAlignment.Center;
			SolidBrush sb = new SolidBrush(Color.AliceBlue);
			int start = 0;
			int row=0;
			// Rows are 30 pixels apart around bot/2. For example, bot 268 with two lines gives top
			// 99, so cipher rows sit at y 99 and 129, with answers 12 pixels lower.
			int top=bot/2-15*lines.Length-5;
			// start is the Cryptic index of the line's first cell. Adding d.Length+1 skips the
			// space that Wrap removed, which assumes single spaces between words.
			foreach(String d in lines)
			{
				for(int i = 0; i < d.Length; i++)
				{
					sb.Color=Color.Green;
					// Until a cell is revealed, a new random letter is drawn on each paint.
					if(locked[i+start])
						g.DrawString(d[i].ToString(), font, sb,
							ClientSize.Width/2+6-d.Length*6+i*12,top+row*30, strformat);
					else
						g.DrawString(((char)(rand.Next(26)+'A')).ToString(), font, sb,
							ClientSize.Width/2+6-d.Length*6+i*12,top+row*30, strformat);
					if(UserAns[i+start] >= 'A' && UserAns[i+start] <= 'Z')
						sb.Color=decolor[Cryptic[i+start]-'A'];
					else if(UserAns[i+start]=='_')
						sb.Color=Color.Aqua;
					else
						sb.Color=Color.GreenYellow;
					// Answers and the selection highlight appear only after the reveal finishes.
					if(!rtimer.Enabled)
					{
						if(Cryptic[i+start]-'A' == selected)
						{
							g.FillRectangle(new SolidBrush(Color.Gray),ClientSize.Width/2+1-d.Length*6+i*12,7+top+row*30,10,14);
						}
					
						g.DrawString(UserAns[i+start].ToString(), font, sb,
							ClientSize.Width/2+6-d.Length*6+i*12,
							12+top+row*30, strformat);
					}
				}
				row+=1;
				start+=d.Length+1;
			}
			
			if(rtimer.Enabled)
				return;

			font = new Font("SYMBOL",9, FontStyle.Bold);
			sb.Color=Color.AliceBlue;
			g.DrawLine(new Pen(Color.AliceBlue,1), 0, bot-30, ClientSize.Width, bot-30);
			// Each column shows a cipher letter in its decolor, above the guess assigned to it.
			for(int i = 0; i < 26; i++)
			{
				sb.Color=decolor[i];
				g.DrawString(((char)('A'+i)).ToString(), font, sb,
					6+i*ClientSize.Width/26,bot-20, strformat);
				if(i == selected)
				{
					g.FillRectangle(new SolidBrush(Color.Gray),2+i*ClientSize.Width/26,bot-14,8,10);
				}
				g.DrawString(decrypt[i].ToString(), font, sb,
					6+i*ClientSize.Width/26,bot-10, strformat);
				
			} }catch(Exception err){Console.WriteLine(err.Message);}
		}

		/// <summary>
		/// Greedy wrap on spaces that drops empty words; a word joins the line only while
		/// currentLength + length + 1 stays below maxLength. With maxLength 20, "THE QUICK BROWN
		/// FOX" gives "THE QUICK BROWN" (count 16), then "FOX", since 16+3+1 is not below 20.
		/// </summary>
		public static string[] Wrap(string text,int maxLength) 
		{
			string[] words = text.Split(new Char [] {' '});       
			int currentLength=0;
			ArrayList list=new ArrayList(text.Length/maxLength);       
			string line="";
			foreach(string s in words) 
			{           
				if(s.Length <= 0)
					continue;
				if(currentLength + s.Length + 1 < maxLength) 
				{                   
					if(line=="")
						line+=s;
					else
						line+=" "+s;
					currentLength+=s.Length+1;
				} 
				else 
				{
					list.Add(line);
					line=s;
					currentLength=s.Length;
				}
			}
			if(line!="")
				list.Add(line);       
			string[] ret=new string[list.Count];
			list.CopyTo(ret,0);
			return ret;   
		}
		
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			StartNew();

		}

		/// <summary>
		/// Costs three minutes on the clock, then fixes the guess for the cipher letter of the
		/// first wrong cell. Only letter cells can mismatch, because UserAns copies non-letters.
		/// For example, plain 'H' (diff 7) with encrypt[7]='J' sets decrypt[9]='H' and marks it
		/// YellowGreen.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			clock.addMinutes(3);
			int i;
			for(i=0; i<Original.Length;i++)
				if(UserAns[i]!=Original[i])
					break;
			if(i >= Original.Length)
				return;
			int diff=Original[i]-'A';
			decrypt[encrypt[diff]-'A']=(char)('A'+diff);
			decolor[encrypt[diff]-'A']=Color.YellowGreen;
			UpdateAns();
		}

		private void Form1_Resize(object sender, System.EventArgs e)
		{
			lines=Wrap(new String(Cryptic),ClientSize.Width/12);
			clock.Left=ClientSize.Width-50;
			// Reuses the input panel handler to recompute bot for the new height.
			inputPanel1_EnabledChanged(sender,e);
		}

		private void Form1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// The key is uppercased so that lower-case input matches. Typing over a hinted letter
			// resets its colour to Aqua, and backspace (8) clears the guess.
			char key=e.KeyChar.ToString().ToUpper().ToCharArray()[0];
			if(key >= 'A' && key <= 'Z')
			{
				if(selected > -1 && selected < 27)
				{
					decrypt[selected]=key;
					decolor[selected]=Color.Aqua;
				}

				UpdateAns();
			}
			else if(key==8)
			{
				if(selected > -1 && selected < 27)
					decrypt[selected]='_';
				UpdateAns();
			}
		}
		
		private void Form1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int picked=selected;
			// A tap in the strip under the separator line at bot-30 picks an alphabet column:
			// ClientSize.Width/26 pixels per letter.
			if(e.Y > bot-30)
			{
				
				// For example, width 240 and x 100 give 2600/240 = 10, which is column 'K'.
				selected=e.X*26/ClientSize.Width;
				
			}
			else
			{
				int idx=0;

				// Inverts Paint's row layout, with +12 reaching down to cover the answer row. With
				// bot 268 and two lines, y 100 gives (100+12-104)/30 = 0.
				int wrap=(e.Y+12-(bot/2-15*lines.Length))/30;
				if(wrap >=0 && wrap < lines.Length)
				{
					for(int i=0; i<wrap; i++)
						idx+=lines[i].Length+1;
					// Cell i of a line spans 12 pixels from ClientSize.Width/2 - len*6 + i*12.
					// With width 240 and a 9-character line, x 90 gives (90-66)/12 = 2.
					int wx=(e.X-(ClientSize.Width/2-lines[wrap].Length*6))/12;
					if(wx >=0 && wx < lines[wrap].Length)
					{
						idx+=wx;
						if(idx <0 || idx > Cryptic.Length)
							selected=-1;
						else
						{
							// Selecting a cell picks its cipher letter, so every cell with that
							// letter is highlighted.
							if(Cryptic[idx] >= 'A' && Cryptic[idx] <= 'Z')
								selected=Cryptic[idx]-'A';
							else
								selected=-1;
						}
					}
					else
						selected=-1;
				}
				else
					selected=-1;
			}
			if(picked!=selected)
			{
				Refresh();
			}
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			About ab=new About();
			ab.form=this;
			ab.Show();
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			ShowStats(new TimeSpan(0));
		}

		/// <summary>
		/// Also clears hint colours, which UpdateAns would keep.
		/// </summary>
		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i < 26; i++)
			{
				decolor[i]=Color.Aqua;
				decrypt[i]='_';
			}
			UpdateAns();
		}

		private void Form1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			
		}

		/// <summary>
		/// The average is total time divided by the completed count, or zero when none are
		/// completed. A zero ts, as sent from the Statistics menu, leaves out the "Your Time" line.
		/// Seconds are not zero-padded, so 65 seconds reads 1:5.
		/// </summary>
		public void ShowStats( TimeSpan ts)
		{
			TimeSpan avg=new TimeSpan(0);
			if(info.Completed != 0)
				avg=new TimeSpan(info.TotTime.Ticks/info.Completed);

			string message="Best Time: "+info.BestTime.Minutes.ToString()+":"+info.BestTime.Seconds+
				"\nAverage Time: "+avg.Minutes.ToString()+":"+avg.Seconds.ToString()+
				"\nCompleted: "+info.Completed.ToString();
			if(ts.Ticks != 0)
				message="Your Time: "+ts.Minutes.ToString()+":"+ts.Seconds.ToString()+"\n"+message;
			MessageBox.Show(message,"Statistics",MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1); 

		}
	}
}
