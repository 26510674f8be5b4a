/*
 * Runs Form1 under xUnit by writing its settings file, building the form, then setting control
 * values and calling its private handlers through reflection. Open writes the file and builds the
 * form. Get and Call reach private members by name. Grid, Text, Column and Colors read what is
 * shown. Compute and Bought wrap a full calculation run. Form1 reads and writes its file by
 * relative name, so the constructor must change directory before any Form1 exists, and Dispose
 * must change back before deleting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;


namespace BriviRex
{
	/// <summary>
	/// Each test runs the real Form1 in its own temporary working directory, with a BT_Shipper.ini
	/// that the test writes, and reads what the window shows through its private fields.
	/// </summary>
	public class Form1Tests : IDisposable
	{
		/// <summary>
		/// Both flags are needed. Without Instance, GetField and GetMethod return null for these
		/// private members, and Get or Call then throws.
		/// </summary>
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// This is the directory before the test. Dispose restores it so later tests do not run
		/// inside a deleted folder.
		/// </summary>
		private string home;
		private string dir;
		
		public Form1Tests()
		{
			home = Directory.GetCurrentDirectory();
			// A random name under the temp path gives each test instance its own folder, so one
			// test's settings file never reaches another.
			dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			Directory.SetCurrentDirectory(dir);
			// Invariant culture fixes the group comma and decimal dot, so expected strings such as
			// 1,234,567.89 hold on any machine.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		}
		
		public void Dispose()
		{
			// The directory must be left before it can be deleted. The recursive delete also
			// removes whatever file the form wrote.
			Directory.SetCurrentDirectory(home);
			Directory.Delete(dir, true);
		}
		
		private static Form1 Open(params string[] lines)
		{
			// The file is written before construction because the tests expect Form1 to read it
			// while being built.
			File.WriteAllLines("BT_Shipper.ini", lines);
			return new Form1();
		}
		
		private static T Get<T>(Form1 form, string name)
		{
			// A missing field makes GetValue throw, and a wrong T fails the cast, so a renamed
			// control fails the test at once.
			return (T)typeof(Form1).GetField(name, Private).GetValue(form);
		}
		
		private static void Call(Form1 form, string name, params object[] args)
		{
			// Exceptions thrown by the handler arrive wrapped in TargetInvocationException.
			typeof(Form1).GetMethod(name, Private).Invoke(form, args);
		}
		
		private static DataGridView Grid(Form1 form)
		{
			return Get<DataGridView>(form, "dataGridView1");
		}
		
		private static string Text(Form1 form, string box)
		{
			return Get<TextBox>(form, box).Text;
		}
		
		/// <summary>
		/// One column of every row, joined by spaces.
		/// </summary>
		private static string Column(Form1 form, int column)
		{
			// An empty cell's Value is null, which string.Join writes as nothing, so a blank
			// column of seven rows reads as six spaces.
			return string.Join(" ", Grid(form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value));
		}
		
		private static string Colors(Form1 form, int column)
		{
			// Name gives a known color's name, so each cell's color reads as a word such as Black
			// or Maroon.
			return string.Join(" ", Grid(form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Style.BackColor.Name));
		}
		
		private static Form1 Compute(string scheme, string cargo, string isk, string relative, params string[] items)
		{
			Form1 form = Open(new[] { "Available Cargo:"+cargo, "Available ISK:"+isk, "Relative:"+relative }.Concat(items).ToArray());
			// An unknown scheme such as Choose a scheme... still fills the balances but leaves the
			// bought columns blank.
			Get<ComboBox>(form, "comboBox1").Text = scheme;
			// Per the saving test, this click both computes and saves the file.
			Call(form, "button2_Click", form, EventArgs.Empty);
			return form;
		}
		
		/// <summary>
		/// Amount to Buy, final %, and the bought value and volume totals.
		/// </summary>
		private static string Bought(Form1 form)
		{
			return Column(form, 7)+" | "+Column(form, 8)+" | "+Text(form, "textBox53")+" "+Text(form, "textBox52");
		}
		
		[Fact]
		public void StartReadsSettingsAndItems()
		{
			Form1 form = Open("// a comment", "", "Available Cargo:1234567.891", "Available ISK:-2500", "Relative:1",
			                  "A/1.123456789/1234.5678/0.1234567891/1500.7", "B/2/0/x/abc");
			
			// Numbers are cut, not rounded, and the sign is dropped. So 1234567.891 shows as
			// 1,234,567.89, and -2500 shows as 2,500.
			Assert.Equal("1,234,567.89", Text(form, "textBox51"));
			Assert.Equal("2,500", Text(form, "textBox1"));
			Assert.Equal(Color.Black, Get<TextBox>(form, "textBox1").BackColor);
			Assert.True(Get<CheckBox>(form, "checkBox1").Checked);
			Assert.Equal("A B", Column(form, 0));
			// Each column keeps its own number of places: five in column 1, two in column 2, six
			// in column 3 and none in column 4. For example, 1500.7 becomes 1,500.
			Assert.Equal("1.12345 2", Column(form, 1));
			Assert.Equal("1,234.56 0", Column(form, 2));
			Assert.Equal("0.123456 x", Column(form, 3));
			Assert.Equal("1,500 abc", Column(form, 4));
			// Row B keeps its 0, x and abc as written, and all three are marked Maroon.
			Assert.Equal("Black Maroon", Colors(form, 2));
			Assert.Equal("Black Maroon", Colors(form, 3));
			Assert.Equal("Black Maroon", Colors(form, 4));
		}
		
		[Fact]
		public void FirstStartWritesDefaultFile()
		{
			// No settings file exists in the fresh folder, so this start writes the defaults.
			Form1 form = new Form1();
			
			string[] lines = File.ReadAllLines("BT_Shipper.ini");
			Assert.Contains("Available Cargo:902,750", lines);
			Assert.Contains("Available ISK:150,000,000", lines);
			Assert.Contains("Relative:0", lines);
			Assert.Equal("Tritanium Pyerite Mexallon Isogen Nocxium Zydrine Megacyte", Column(form, 0));
			Assert.Equal("      ", Column(form, 2));
			Assert.Equal("Maroon Maroon Maroon Maroon Maroon Maroon Maroon", Colors(form, 3));
			
			// the written file reads back as the same seven items
			form = new Form1();
			Assert.Equal("Tritanium Pyerite Mexallon Isogen Nocxium Zydrine Megacyte", Column(form, 0));
			Assert.Equal(".01 .01 .01 .01 .01 .01 .01", Column(form, 1));
			Assert.Equal("150,000,000", Text(form, "textBox1"));
		}
		
		[Fact]
		public void UnusableItemsAreLeftOutWithAWarning()
		{
			List<string> warnings = new List<string>();
			// Form1 opens a window for each unusable line while it is being built. This timer runs
			// inside that window's message loop every 50 ms, records the window's title and closes
			// it, so construction can finish.
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 50;
			closer.Tick += delegate
			{
				// ToArray copies the list first, because closing a form changes
				// Application.OpenForms.
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is Form1)).ToArray())
				{
					warnings.Add(box.Text);
					box.Close();
				}
			};
			closer.Start();
			
			// NoVolume has no fields and Bad has a non-numeric volume, so both give the format
			// warning. Zero has volume 0. Only Good reaches the grid.
			Form1 form = Open("NoVolume", "Zero/0/1/1/1", "Bad/x/1/1/1", "Good/1/1/1/1");
			closer.Stop();
			
			Assert.Equal("Good", Column(form, 0));
			Assert.Equal(new[] { "Improperly formatted data", "Items cannot have a volume of 0", "Improperly formatted data" }, warnings);
		}
		
		[Fact]
		public void EditedCellsAreFormattedAndMarked()
		{
			Form1 form = Open("A/1/1/1/1", "B/1/1/1/1");
			DataGridView grid = Grid(form);
			string[][] edits = { new[] { "-1234.5678", "1,234.1234567", "12.9" }, new[] { "0", "0", "x" } };
			
			for (int row = 0; row < 2; row++)
			{
				for (int column = 2; column <= 4; column++)
				{
					grid.Rows[row].Cells[column].Value = edits[row][column - 2];
					// Setting Value from code raises no edit events, so ValidateCell is called
					// directly.
					Call(form, "ValidateCell", grid, new DataGridViewCellEventArgs(column, row));
				}
			}
			
			// Edits are formatted as on load: -1234.5678 becomes 1,234.56, the comma in
			// 1,234.1234567 is accepted, and 12.9 becomes 12.
			Assert.Equal("1,234.56 0", Column(form, 2));
			Assert.Equal("1,234.123456 0", Column(form, 3));
			Assert.Equal("12 x", Column(form, 4));
			Assert.Equal("Black Maroon", Colors(form, 2));
			// A 0 is marked Maroon in column 2 but stays Black in column 3.
			Assert.Equal("Black Black", Colors(form, 3));
			Assert.Equal("Black Maroon", Colors(form, 4));
		}
		
		[Fact]
		public void LeavingABoxReformatsIt()
		{
			Form1 form = Open("A/1/1/1/1");
			TextBox box = Get<TextBox>(form, "textBox51");
			
			string[] typed = { "-1234567.891", "0", "abc" };
			string[] shown = { "1,234,567.89", "0", "abc" };
			Color[] marked = { Color.Black, Color.Maroon, Color.Maroon };
			for (int i = 0; i < typed.Length; i++)
			{
				box.Text = typed[i];
				// The box is the sender. A 0 keeps its text but is marked Maroon, like
				// non-numbers.
				Call(form, "LoseFocus", box, EventArgs.Empty);
				Assert.Equal(shown[i], box.Text);
				Assert.Equal(marked[i], box.BackColor);
			}
		}
		
		[Fact]
		public void ComputeShowsAbsoluteBalances()
		{
			Form1 form = Compute("Choose a scheme...", "1000", "1000", "0", "A/1.5/2/1000/250", "B/2/3/500/600", "C/1/4/3/2", "D/1/1/0/10");
			
			// Each total is a sum over rows of column 4 times a per-row factor. With column 2 as
			// the factor: 2·250+3·600+4·2+1·10 = 2,318. With column 1: 1.5·250+2·600+2+10 = 1,587.
			Assert.Equal("2,318", Text(form, "textBox56"));
			Assert.Equal("1,587", Text(form, "textBox57"));
			Assert.Equal("25% 120% 66.66% 100%", Column(form, 5));
			// Column 6 is column 3 minus column 4, for example 500-600 = -100. The totals in
			// textBox54 and textBox55 count only positive balances: 2·750+4·1 = 1,504.
			Assert.Equal("750 -100 1 -10", Column(form, 6));
			Assert.Equal("1,504", Text(form, "textBox54"));
			Assert.Equal("1,126", Text(form, "textBox55"));
		}
		
		[Fact]
		public void ComputeShowsRelativeBalances()
		{
			Form1 form = Compute("Choose a scheme...", "1000", "1000", "1", "A/1/2/10/50", "B/1/3/30/50", "C/1/1/0/5");
			
			// Fill is measured against the fullest item. A holds 5 times its target, so B (50 of
			// 30) stands at 33.33% and needs 100 more to reach 150. C, with a 0 target, counts as
			// 100%.
			Assert.Equal("100% 33.33% 100%", Column(form, 5));
			Assert.Equal("0 100 0", Column(form, 6));
			Assert.Equal("300", Text(form, "textBox54"));
			Assert.Equal("100", Text(form, "textBox55"));
		}
		
		[Fact]
		public void ComputeSavesTheSettingsAndItems()
		{
			Form1 form = Open("// head", "Available Cargo:1000", "", "Available ISK:500", "Relative:0", " indented", "A/1/2/10/5", "B/1/1/10/0");
			Get<TextBox>(form, "textBox51").Text = "2,000";
			Get<TextBox>(form, "textBox1").Text = "700";
			Get<CheckBox>(form, "checkBox1").Checked = true;
			Grid(form).Rows[0].Cells[4].Value = "20";
			Call(form, "button2_Click", form, EventArgs.Empty);
			
			string[] saved = { "// head", "Available Cargo:2,000", "", "Available ISK:700", "Relative:1", " indented", "A/1/2/10/20", "B/1/1/10/0" };
			// Comment, blank and indented lines keep their place. Only setting and item lines are
			// rewritten.
			Assert.Equal(saved, File.ReadAllLines("BT_Shipper.ini"));
			
			// no cargo space: the balances are shown, nothing is saved
			Get<TextBox>(form, "textBox51").Text = "0";
			Call(form, "button2_Click", form, EventArgs.Empty);
			// Relative is now on and A holds twice its target of 10, so B needs 20 to match and A
			// needs 0.
			Assert.Equal("0 20", Column(form, 6));
			Assert.Equal(saved, File.ReadAllLines("BT_Shipper.ini"));
			
			// a value of 0 stops before any result
			Get<TextBox>(form, "textBox51").Text = "5";
			Grid(form).Rows[0].Cells[2].Value = "0";
			Call(form, "button2_Click", form, EventArgs.Empty);
			// The balances from the previous run are cleared.
			Assert.Equal(" ", Column(form, 6));
			Assert.Equal("", Text(form, "textBox57"));
			Assert.Equal(saved, File.ReadAllLines("BT_Shipper.ini"));
		}
		
		[Fact]
		public void SchemesBuyWhenEverythingFits()
		{
			foreach (string scheme in new[] { "Balanced", "Priority", "Fullest" })
			{
				// A needs 10-4 = 6, and B already meets its target. Six are bought: value 6·2 = 12
				// and volume 6.
				Assert.Equal("6 0 | 100% 100% | 12 6", Bought(Compute(scheme, "1000", "1000", "0", "A/1/2/10/4", "B/2/1/5/5")));
			}
			foreach (string scheme in new[] { "Balanced", "Priority" })
			{
				// B needs 10 to match A's ratio. The other 30 ISK then go 1:2 by target, so
				// purchases spend exactly 40.
				Assert.Equal("10 30 | 100% 100% | 40 40", Bought(Compute(scheme, "100", "40", "1", "A/1/1/1/10", "B/1/1/2/10")));
			}
			// Fullest puts all 40 on B, so A ends at 40% of B's fill.
			Assert.Equal("0 40 | 40% 100% | 40 40", Bought(Compute("Fullest", "100", "40", "1", "A/1/1/1/10", "B/1/1/2/10")));
			// nothing held yet: every balance is 0 and the money still goes by ratio
			Assert.Equal("10 20 | 100% 100% | 30 30", Bought(Compute("Balanced", "100", "30", "1", "A/1/1/1/0", "B/1/1/2/0")));
			
			// Fullest, money binding once the group has widened
			Assert.Equal("3 33 13", Column(Compute("Fullest", "80", "600", "1", "A/1/10/1/10", "B/2/10/1/0", "C/1/20/1/0"), 7));
			
			foreach (string scheme in new[] { "Emptiest", "Cheapest", "Expensive" })
			{
				// These schemes buy nothing here, and A stays at its starting 4 of 10.
				Assert.Equal("0 0 | 40% 100% | 0 0", Bought(Compute(scheme, "1000", "1000", "0", "A/1/2/10/4", "B/2/1/5/5")));
			}
			Assert.Equal("|  |", Bought(Compute("Choose a scheme...", "1000", "1000", "0", "A/1/2/10/4")).Trim());
		}
		
		[Fact]
		public void SchemesShareWhatIsShort()
		{
			// money short: Balanced scales every balance alike
			Assert.Equal("4 2 | 40% 70% | 10 6", Bought(Compute("Balanced", "1000", "10", "0", "A/1/2/10/0", "B/1/1/10/5")));
			// space short: Fullest raises the emptiest item first
			Assert.Equal("3 0 | 30% 50% | 6 3", Bought(Compute("Fullest", "3", "1000", "0", "A/1/2/10/0", "B/1/1/10/5")));
		}
		
		[Fact]
		public void LevellingGoesOnToTheTargetOnceLevelsMeet()
		{
			foreach (string scheme in new[] { "Priority", "Fullest" })
			{
				Assert.Equal("500 500 | 50% 50% | 1,000 1,000", Bought(Compute(scheme, "100,000", "1,000", "0", "A/1/1/1000/0", "B/1/1/1000/0")));
				// A starts at 50%. The first 50 ISK raise B to 50, and the last 30 are shared 15
				// each, ending both at 65%.
				Assert.Equal("15 65 | 65% 65%", Bought(Compute(scheme, "100000", "80", "0", "A/1/1/100/50", "B/1/1/100/0")).Substring(0, 15));
			}
		}
		
		[Fact]
		public void FullestTakesMoneyWhenEveryItemIsInTheTopGroup()
		{
			Assert.Equal("3 13 | 100% 100%", Bought(Compute("Fullest", "1,000", "150", "1", "A/1/10/1/10", "B/1/10/1/0")).Substring(0, 16));
		}
		
		[Fact]
		public void ResizingTheWindowFillsTheGridWithColumns()
		{
			Form1 form = Open("A/1/1/1/1");
			DataGridView grid = Grid(form);
			DataGridViewColumn[] visible = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).ToArray();
			
			int before = grid.Width;
			form.Width += 300;
			Assert.Equal(before + 300, grid.Width);
			Assert.Equal(grid.ClientSize.Width, visible.Sum(c => c.Width));
			Assert.Equal(8, visible.Length);
			// Visible columns fill the client width in proportion to their minimum widths, each at
			// most one pixel over its share.
			Assert.All(visible, c => Assert.InRange(c.Width, c.MinimumWidth, c.MinimumWidth*grid.ClientSize.Width/visible.Sum(v => v.MinimumWidth) + 1));
			
			// never narrower than the design widths
			form.Width = 300;
			Assert.All(visible, c => Assert.Equal(c.MinimumWidth, c.Width));
		}
	}
}
