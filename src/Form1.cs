/*
 * Plans how much of each listed item to buy within a cargo volume limit and a money limit, using a
 * grid of items loaded from BT_Shipper.ini when the form is built. Each row holds a name, volume,
 * value, ratio and current amount. Compute checks every row, works out each item's fill percentage
 * and amount to balance, and saves the inputs back into the file. It then shares the budget out
 * under the scheme chosen in comboBox1. Numbers are kept as comma-grouped text, so the helpers
 * strip commas to parse and add them back, cutting extra decimals.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;


namespace BriviRex
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label17;
		/// <summary>
		/// Compute compares the combo text with the scheme names exactly, so the default prompt
		/// text, or any typed text that matches none of them, ends Compute after the file is saved.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBox1;
		/// <summary>
		/// Money limit for Compute, held as comma-grouped text; LoseFocus reformats it and marks it
		/// maroon when it is zero or unreadable.
		/// </summary>
		private System.Windows.Forms.TextBox textBox1;
		/// <summary>
		/// Cargo volume limit for Compute, handled the same way as textBox1.
		/// </summary>
		private System.Windows.Forms.TextBox textBox51;
		private System.Windows.Forms.Button button2;
		/// <summary>
		/// textBox52 to textBox57 are read-only outputs: 57 and 56 show the volume and value of
		/// current stock, 55 and 54 the volume and value needed to balance, and 52 and 53 the
		/// volume and value of the amounts to buy.
		/// </summary>
		private System.Windows.Forms.TextBox textBox56;
		private System.Windows.Forms.TextBox textBox57;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox textBox54;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox textBox55;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox textBox53;
		private System.Windows.Forms.TextBox textBox52;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label18;	
		/// <summary>
		/// Its columns are added in the order Item, Volume (hidden), Value, Ratio, Current Amount,
		/// %, Amount to Balance, Amount to Buy, %, so cell indexes 0 to 8 follow that order and
		/// button2_Click reads cells by those indexes.
		/// </summary>
		private System.Windows.Forms.DataGridView dataGridView1;
		/// <summary>
		/// When checked, ratios are relative weights measured against the best-stocked item; when
		/// clear, each ratio is that item's target amount. Saved to the file as Relative:1 or
		/// Relative:0.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column9;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column8;
		/// <summary>
		/// InitializeComponent never assigns it, so it stays null and the null check in Dispose
		/// skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;
	
		public Form1()
		{
			InitializeComponent();
		
			// The controls must exist before loadModules fills the grid and the limit boxes, which
			// is why it runs after InitializeComponent.
			loadModules();
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose; the base class call
			// runs in both cases.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	  
		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the controls and wires the events: CellEndEdit goes to ValidateCell, the grid's
		/// Resize to ResizeGridView, the Compute button to button2_Click, and both limit boxes'
		/// Enter and Leave to GainFocus and LoseFocus. The closing ResumeLayout calls apply the
		/// suspended layout once.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.textBox56 = new System.Windows.Forms.TextBox();
			this.textBox57 = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.textBox54 = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.textBox55 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.textBox53 = new System.Windows.Forms.TextBox();
			this.button2 = new System.Windows.Forms.Button();
			this.textBox52 = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label18 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox51 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(67)), ((System.Byte)(78)), ((System.Byte)(84)));
			this.groupBox1.Controls.Add(this.checkBox1);
			this.groupBox1.Controls.Add(this.dataGridView1);
			this.groupBox1.Controls.Add(this.textBox56);
			this.groupBox1.Controls.Add(this.textBox57);
			this.groupBox1.Controls.Add(this.label14);
			this.groupBox1.Controls.Add(this.textBox54);
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Controls.Add(this.textBox55);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.textBox53);
			this.groupBox1.Controls.Add(this.button2);
			this.groupBox1.Controls.Add(this.textBox52);
			this.groupBox1.Controls.Add(this.label17);
			this.groupBox1.Controls.Add(this.label19);
			this.groupBox1.Controls.Add(this.comboBox1);
			this.groupBox1.Controls.Add(this.label18);
			this.groupBox1.Controls.Add(this.textBox1);
			this.groupBox1.Controls.Add(this.textBox51);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.ForeColor = System.Drawing.Color.White;
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(918, 496);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "BriviRex";
			// 
			// checkBox1
			// 
			this.checkBox1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.checkBox1.AutoSize = true;
			this.checkBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBox1.Location = new System.Drawing.Point(18, 348);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.checkBox1.Size = new System.Drawing.Size(79, 22);
			this.checkBox1.TabIndex = 87;
			this.checkBox1.Text = "Relative";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.dataGridView1.BackgroundColor = System.Drawing.Color.Black;
			this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Black;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
																								   this.Column1,
																								   this.Column9,
																								   this.Column2,
																								   this.Column3,
																								   this.Column4,
																								   this.Column5,
																								   this.Column6,
																								   this.Column7,
																								   this.Column8});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.Black;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridView1.EnableHeadersVisualStyles = false;
			this.dataGridView1.GridColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.dataGridView1.Location = new System.Drawing.Point(18, 112);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridView1.RowHeadersVisible = false;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.Black;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(32)), ((System.Byte)(32)), ((System.Byte)(32)));
			this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle4;
			this.dataGridView1.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.Black;
			this.dataGridView1.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(32)), ((System.Byte)(32)), ((System.Byte)(32)));
			this.dataGridView1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridView1.Size = new System.Drawing.Size(880, 230);
			this.dataGridView1.TabIndex = 85;
			this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.ValidateCell);
			this.dataGridView1.Resize += new System.EventHandler(this.ResizeGridView);
			// 
			// Column1
			// 
			this.Column1.HeaderText = "Item";
			this.Column1.MinimumWidth = 145;
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			this.Column1.Width = 145;
			// 
			// Column9
			// 
			this.Column9.HeaderText = "Volume";
			this.Column9.Name = "Column9";
			this.Column9.Visible = false;
			// 
			// Column2
			// 
			this.Column2.HeaderText = "Value";
			this.Column2.MinimumWidth = 92;
			this.Column2.Name = "Column2";
			this.Column2.Width = 92;
			// 
			// Column3
			// 
			this.Column3.HeaderText = "Ratio";
			this.Column3.MinimumWidth = 104;
			this.Column3.Name = "Column3";
			this.Column3.Width = 104;
			// 
			// Column4
			// 
			this.Column4.HeaderText = "Current Amount";
			this.Column4.MinimumWidth = 136;
			this.Column4.Name = "Column4";
			this.Column4.Width = 136;
			// 
			// Column5
			// 
			this.Column5.HeaderText = "%";
			this.Column5.MinimumWidth = 60;
			this.Column5.Name = "Column5";
			this.Column5.ReadOnly = true;
			this.Column5.Width = 60;
			// 
			// Column6
			// 
			this.Column6.HeaderText = "Amount to Balance";
			this.Column6.MinimumWidth = 150;
			this.Column6.Name = "Column6";
			this.Column6.ReadOnly = true;
			this.Column6.Width = 150;
			// 
			// Column7
			// 
			this.Column7.HeaderText = "Amount to Buy";
			this.Column7.MinimumWidth = 130;
			this.Column7.Name = "Column7";
			this.Column7.ReadOnly = true;
			this.Column7.Width = 130;
			// 
			// Column8
			// 
			this.Column8.HeaderText = "%";
			this.Column8.MinimumWidth = 60;
			this.Column8.Name = "Column8";
			this.Column8.ReadOnly = true;
			this.Column8.Width = 60;
			// 
			// textBox56
			// 
			this.textBox56.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox56.BackColor = System.Drawing.SystemColors.Desktop;
			this.textBox56.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox56.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox56.ForeColor = System.Drawing.SystemColors.Window;
			this.textBox56.Location = new System.Drawing.Point(349, 458);
			this.textBox56.MaxLength = 30;
			this.textBox56.Name = "textBox56";
			this.textBox56.ReadOnly = true;
			this.textBox56.Size = new System.Drawing.Size(168, 19);
			this.textBox56.TabIndex = 84;
			this.textBox56.TabStop = false;
			this.textBox56.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// textBox57
			// 
			this.textBox57.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox57.BackColor = System.Drawing.SystemColors.Desktop;
			this.textBox57.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox57.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox57.ForeColor = System.Drawing.SystemColors.Window;
			this.textBox57.Location = new System.Drawing.Point(349, 433);
			this.textBox57.MaxLength = 30;
			this.textBox57.Name = "textBox57";
			this.textBox57.ReadOnly = true;
			this.textBox57.Size = new System.Drawing.Size(168, 19);
			this.textBox57.TabIndex = 83;
			this.textBox57.TabStop = false;
			this.textBox57.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label14
			// 
			this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label14.AutoSize = true;
			this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label14.Location = new System.Drawing.Point(722, 403);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(114, 20);
			this.label14.TabIndex = 74;
			this.label14.Text = "Amount to Buy";
			// 
			// textBox54
			// 
			this.textBox54.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox54.BackColor = System.Drawing.SystemColors.Desktop;
			this.textBox54.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox54.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox54.ForeColor = System.Drawing.SystemColors.Window;
			this.textBox54.Location = new System.Drawing.Point(523, 457);
			this.textBox54.MaxLength = 30;
			this.textBox54.Name = "textBox54";
			this.textBox54.ReadOnly = true;
			this.textBox54.Size = new System.Drawing.Size(168, 19);
			this.textBox54.TabIndex = 82;
			this.textBox54.TabStop = false;
			this.textBox54.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label12
			// 
			this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label12.AutoSize = true;
			this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label12.Location = new System.Drawing.Point(534, 403);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(145, 20);
			this.label12.TabIndex = 73;
			this.label12.Text = "Amount to Balance";
			// 
			// textBox55
			// 
			this.textBox55.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox55.BackColor = System.Drawing.SystemColors.Desktop;
			this.textBox55.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox55.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox55.ForeColor = System.Drawing.SystemColors.Window;
			this.textBox55.Location = new System.Drawing.Point(523, 432);
			this.textBox55.MaxLength = 30;
			this.textBox55.Name = "textBox55";
			this.textBox55.ReadOnly = true;
			this.textBox55.Size = new System.Drawing.Size(168, 19);
			this.textBox55.TabIndex = 81;
			this.textBox55.TabStop = false;
			this.textBox55.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label10
			// 
			this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label10.AutoSize = true;
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label10.Location = new System.Drawing.Point(373, 403);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(122, 20);
			this.label10.TabIndex = 72;
			this.label10.Text = "Current Amount";
			// 
			// textBox53
			// 
			this.textBox53.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox53.BackColor = System.Drawing.SystemColors.Desktop;
			this.textBox53.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox53.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox53.ForeColor = System.Drawing.SystemColors.Window;
			this.textBox53.Location = new System.Drawing.Point(697, 457);
			this.textBox53.MaxLength = 30;
			this.textBox53.Name = "textBox53";
			this.textBox53.ReadOnly = true;
			this.textBox53.Size = new System.Drawing.Size(168, 19);
			this.textBox53.TabIndex = 80;
			this.textBox53.TabStop = false;
			this.textBox53.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// button2
			// 
			this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button2.BackColor = System.Drawing.Color.Black;
			this.button2.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.button2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.button2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Green;
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.button2.Location = new System.Drawing.Point(800, 357);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(89, 28);
			this.button2.TabIndex = 71;
			this.button2.Text = "Compute";
			this.button2.UseVisualStyleBackColor = false;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// textBox52
			// 
			this.textBox52.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox52.BackColor = System.Drawing.SystemColors.Desktop;
			this.textBox52.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox52.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox52.ForeColor = System.Drawing.SystemColors.Window;
			this.textBox52.Location = new System.Drawing.Point(697, 432);
			this.textBox52.MaxLength = 30;
			this.textBox52.Name = "textBox52";
			this.textBox52.ReadOnly = true;
			this.textBox52.Size = new System.Drawing.Size(168, 19);
			this.textBox52.TabIndex = 79;
			this.textBox52.TabStop = false;
			this.textBox52.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label17
			// 
			this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label17.AutoSize = true;
			this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label17.Location = new System.Drawing.Point(697, 48);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(103, 20);
			this.label17.TabIndex = 69;
			this.label17.Text = "Buy Scheme:";
			// 
			// label19
			// 
			this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label19.AutoSize = true;
			this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label19.Location = new System.Drawing.Point(243, 457);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(89, 20);
			this.label19.TabIndex = 78;
			this.label19.Text = "Total Value";
			// 
			// comboBox1
			// 
			this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox1.BackColor = System.Drawing.Color.Black;
			this.comboBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBox1.ForeColor = System.Drawing.Color.White;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Items.AddRange(new object[] {
														   "Priority",
														   "Balanced",
														   "Fullest",
														   "Emptiest",
														   "Cheapest",
														   "Expensive"});
			this.comboBox1.Location = new System.Drawing.Point(701, 73);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(158, 24);
			this.comboBox1.TabIndex = 68;
			this.comboBox1.Text = "Choose a scheme...";
			// 
			// label18
			// 
			this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label18.AutoSize = true;
			this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label18.Location = new System.Drawing.Point(243, 432);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(102, 20);
			this.label18.TabIndex = 77;
			this.label18.Text = "Total Volume";
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.BackColor = System.Drawing.Color.Black;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox1.ForeColor = System.Drawing.Color.White;
			this.textBox1.Location = new System.Drawing.Point(511, 78);
			this.textBox1.MaxLength = 30;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(168, 19);
			this.textBox1.TabIndex = 64;
			this.textBox1.Text = "2,000,000,000";
			this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBox1.Leave += new System.EventHandler(this.LoseFocus);
			this.textBox1.Enter += new System.EventHandler(this.GainFocus);
			// 
			// textBox51
			// 
			this.textBox51.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox51.BackColor = System.Drawing.Color.Black;
			this.textBox51.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox51.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox51.ForeColor = System.Drawing.Color.White;
			this.textBox51.Location = new System.Drawing.Point(511, 48);
			this.textBox51.MaxLength = 30;
			this.textBox51.Name = "textBox51";
			this.textBox51.Size = new System.Drawing.Size(168, 19);
			this.textBox51.TabIndex = 63;
			this.textBox51.Text = "902,750";
			this.textBox51.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBox51.Leave += new System.EventHandler(this.LoseFocus);
			this.textBox51.Enter += new System.EventHandler(this.GainFocus);
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(399, 77);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(106, 20);
			this.label2.TabIndex = 3;
			this.label2.Text = "Available ISK:";
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(339, 47);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(166, 20);
			this.label1.TabIndex = 2;
			this.label1.Text = "Available Cargospace:";
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(67)), ((System.Byte)(78)), ((System.Byte)(84)));
			this.ClientSize = new System.Drawing.Size(942, 520);
			this.Controls.Add(this.groupBox1);
			this.Name = "Form1";
			this.Text = "BriviRex";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		
		#region my functions
		/// <summary>
		/// Strips every comma, so "1,234,567.5" becomes "1234567.5"; the string must not be null.
		/// </summary>
		private string removeCommas(string commas)
		{
			return commas.Replace(",", "");
		}
		
		/// <summary>
		/// Groups the integral digits in threes from the left and keeps any point and fraction
		/// unchanged. It expects unsigned digits, because its callers strip the sign first. Example
		/// "1234567.89": the point is at 7, so r = 1 and chunk = 2, giving "1" + ",234" + ",567" +
		/// ".89".
		/// </summary>
		private string addCommas(string number)
		{
			string withCommas = null;
			
			//find where the integral part ends
			int indexDecimal = number.IndexOf('.');
			// Without a point the whole string is the integral part, and length below becomes -1.
			if (indexDecimal == -1) { indexDecimal = number.Length; }
			
			//remove a missing decimal
			int length = number.Length - indexDecimal - 1;
			// A point with nothing after it is dropped, so "12." becomes "12" before grouping.
			if (length == 0)
			{
				number = number.Substring(0, number.Length - 1);
				
				//it might have been right
				indexDecimal = number.IndexOf('.');
				if (indexDecimal == -1) { indexDecimal = number.Length; }
			}
			
			//find the size of the integral part
			int r = indexDecimal % 3;
			int chunk = indexDecimal/3;
			
			// The leading r digits form a first group without a comma. When r is 0 the first full
			// chunk starts the string, which is why a comma is added only once withCommas is
			// non-empty: "123456" gives r = 0 and chunk = 2, so the result is "123,456".
			withCommas = number.Substring(0, r);
			
			for (int i = 0; i < chunk; i++)
			{
				if (withCommas.Length > 0) { withCommas = withCommas + ","; }
				withCommas = withCommas + number.Substring(i*3 + r, 3);
			}
			
			// Substring(indexDecimal) is the point and fraction, or empty when there is none.
			withCommas = withCommas + number.Substring(indexDecimal);
			
			return withCommas;
		}
		
		/// <summary>
		/// Used wherever a quantity is treated as a magnitude, so a sign typed into a cell is
		/// ignored.
		/// </summary>
		private double getAbsDoubleValue(string text)
		{
			double val = getDoubleValue(text);
			
			if (val < 0) { val = -val; }
			
			return val;
		}
		
		/// <summary>
		/// Parses with the current culture after stripping commas. Any parse failure gives 0, so
		/// callers cannot tell unreadable text from a real zero. The removeCommas call sits outside
		/// the try, so a null string is not absorbed.
		/// </summary>
		private double getDoubleValue(string text)
		{
			double val;
			
			string textValue = removeCommas(text);
			val = 0;
			
			try
			{
				val = Convert.ToDouble(textValue);
			}
			catch (Exception)
			{
			}
			return val;
		}
		
		/// <summary>
		/// Drops one leading minus sign and formats the rest, so "-1,234.5678" with 2 places gives
		/// "1,234.56".
		/// </summary>
		private string absConvertToString(string number, int decimalPlaces)
		{
			string s = removeCommas(number);
			
			if (s.StartsWith("-")) { s = s.Substring(1); }
			
			s = convertToString(s, decimalPlaces);
			
			return s;
		}
		
		/// <summary>
		/// Formats a signed number string. It strips commas and the sign, groups the digits with
		/// addCommas, cuts the fraction to decimalPlaces digits without rounding, and then puts the
		/// sign back. Because it truncates, callers that want rounding add 0.5 first.
		/// </summary>
		private string convertToString(string number, int decimalPlaces)
		{
			string halfWay;
			int length;
			string given = removeCommas(number);
			
			bool negative = false;
			if (given.StartsWith("-"))
			{
				negative = true;
				given = given.Substring(1);	
			}
			
			halfWay = addCommas(given);
			
			//find where the integral part ends
			int indexDecimal = halfWay.IndexOf('.');
			if (indexDecimal == -1) { indexDecimal = halfWay.Length; }
			
			//find the difference between input precision and wanted precision
			length = halfWay.Length - indexDecimal - 1;
			// Fractions shorter than decimalPlaces are kept as they are, not padded. Example
			// "1234.5678" with 2 places: halfWay is "1,234.5678" and length is 4, so 2 digits are
			// cut, giving "1,234.56".
			if (length == 0)
			{
				halfWay = halfWay.Substring(0, halfWay.Length-1);
			}
			else if (length > 0 && length > decimalPlaces)
			{
				//simple removal of digits to the right of the point
				halfWay = halfWay.Substring(0, halfWay.Length-length+decimalPlaces);
				
				//0 means no precision should be displayed
				if (decimalPlaces == 0)
				{
					// Cutting every fraction digit leaves the point, as in "1,234.", so the string
					// is cut again at the point.
					halfWay = halfWay.Substring(0, indexDecimal);
				}
			}
			
			if (negative)
			{
				halfWay = "-"+halfWay;
			}
			
			return halfWay;
		}
		
		/// <summary>
		/// Enter handler for both limit boxes; its body is empty, so focusing a box changes
		/// nothing.
		/// </summary>
		private void GainFocus(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Leave handler for both limit boxes. It reformats the text to two decimals without a sign
		/// and marks zero or unreadable text maroon.
		/// </summary>
		private void LoseFocus(object sender, System.EventArgs e)
		{
			string converted;
			double converter;
			
			string text = removeCommas( ((TextBox)sender).Text);
			converted = absConvertToString(text, 2);
			
			converter = 0;
			try
			{
				converter = Convert.ToDouble(converted);
				if (converter == 0)
				{
					((TextBox)sender).BackColor = Color.Maroon;
				}
				else
				{
					((TextBox)sender).BackColor = Color.Black;
				}
			}
			catch (Exception)
			{
				((TextBox)sender).BackColor = Color.Maroon;
				return;
			}
			
			((TextBox)sender).Text = converted;
		}
		
		/// <summary>
		/// Runs after each cell edit, but only for the Value, Ratio and Current Amount columns,
		/// matched by name. It formats the entry to 2, 6 or 0 decimals without a sign. The cell
		/// turns maroon if the result will not parse or, for Value only, is zero, which matches the
		/// value rule in checkRow.
		/// </summary>
		private void ValidateCell(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			DataGridViewCell cell = null;
			string d = null;
			double result;
			if (dataGridView1.Columns[e.ColumnIndex].Name.Equals("Column2")
			    || dataGridView1.Columns[e.ColumnIndex].Name.Equals("Column3")
			    || dataGridView1.Columns[e.ColumnIndex].Name.Equals("Column4")
			   )
			{
				cell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
				// An emptied cell has a null Value. Setting it to an empty string lets
				// removeCommas run; the empty text then fails to parse and the cell turns maroon.
				if (cell.Value == null) { cell.Value = ""; }
				d = removeCommas(cell.Value as string);
				
				if (dataGridView1.Columns[e.ColumnIndex].Name.Equals("Column2"))
				{
					cell.Value = absConvertToString(d, 2);
				}
				if (dataGridView1.Columns[e.ColumnIndex].Name.Equals("Column3"))
				{
					cell.Value = absConvertToString(d, 6);
				}
				if (dataGridView1.Columns[e.ColumnIndex].Name.Equals("Column4"))
				{
					cell.Value = absConvertToString(d, 0);
				}	
				
				//determine whether we can color it black
				
				result = 0;
				try
				{
					// cell.Value now holds the comma-grouped text, and that is what is parsed
					// here.
					result = Convert.ToDouble(cell.Value);
					cell.Style.BackColor = Color.Black;
					if (result == 0 && dataGridView1.Columns[e.ColumnIndex].Name.Equals("Column2"))
					{
						cell.Style.BackColor = Color.Maroon;
					}
				}
				catch (Exception)
				{
					cell.Style.BackColor = Color.Maroon;
				}
			}
		}
		
		/// <summary>
		/// Fills the grid and the limit boxes from BT_Shipper.ini in the working directory. Lines
		/// that are empty or start with //, a space or a tab are skipped. Three prefixed lines set
		/// the cargo limit, the money limit and the mode, and every other line is an item. If
		/// anything in the read throws, a missing file for example, the file is rewritten with
		/// defaults and seven default rows are added.
		/// </summary>
		private void loadModules()
		{
			StreamReader r;
			string s = null;
			
			//this is to remove all rows
			dataGridView1.Rows.Clear();
			
			// Rows are cleared before the try, so rows already added when a failure occurs stay,
			// and the default rows are appended after them.
			try
			{
				r = new StreamReader("BT_Shipper.ini");
				
				while(r.Peek() != -1)
				{
					s = r.ReadLine();
					if (s.StartsWith("//")||s.StartsWith(" ")||s.StartsWith("\t")||s.Length==0)
					{
						continue;	
					}
					else if (s.StartsWith("Available Cargo:"))
					{
						//get cargo space
						string full = null;
						string amt = null;
						
						// 16 is the length of "Available Cargo:", so full is the text after the
						// colon.
						full = s.Substring(16);
						amt = removeCommas(full);
						
						double amount = 0;
						try
						{
							// The parse only sets the colour; the box always gets the formatted
							// text, even when the parse failed.
							amount = Convert.ToDouble(amt);
							textBox51.BackColor = Color.Black;
						}
						catch (Exception)
						{
							textBox51.BackColor = Color.Maroon;
						}
						
						textBox51.Text = absConvertToString(amt, 2);
					}
					else if (s.StartsWith("Available ISK:"))
					{
						//get isk
						string full = null;
						string amt = null;
						
						// 14 is the length of the "Available ISK:" prefix.
						full = s.Substring(14);
						amt = removeCommas(full);
						
						double amount = 0;
						try
						{
							amount = Convert.ToDouble(amt);
							textBox1.BackColor = Color.Black;
						}
						catch (Exception)
						{
							textBox1.BackColor = Color.Maroon;
						}
						textBox1.Text = absConvertToString(amt, 2);
					}
					else if (s.StartsWith("Relative:"))
					{
						string taken = s.Substring(9);
						
						// Only the exact text "0" clears the box; anything else, including nothing
						// after the colon, checks it.
						if (string.Compare(taken, "0") == 0)
						{
							checkBox1.Checked = false;
						}
						else
						{
							checkBox1.Checked = true;
						}
						
					}
					else
					{
						//these are the items themselves
						string[] things = null;
						// Fields are Name/Volume/Value/Ratio/CurrentAmount. Trailing fields may be
						// missing; they then stay empty and count as unreadable below.
						things = s.Split('/');
						
						string name, vol, val, ratio, amt;
						name = things[0];
						
						vol = "";
						val = "";
						ratio = "";
						amt = "";
						
						// A row without a readable, nonzero volume would be refused by checkRow at
						// Compute time, so such items are dropped here with a warning instead.
						if (things.Length >= 2)
						{
							vol = things[1];
						}
						else
						{
							System.Windows.Forms.MessageBox.Show("The entry for \""+name+"\" in the config file did not contain volume data and cannot be used. It is being excluded.", "Improperly formatted data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							continue;
						}
						
						if (things.Length >= 3)
						{
							val = things[2];
						}
						
						if (things.Length >= 4)
						{
							ratio = things[3];
						}
						
						if (things.Length >= 5)
						{
							amt = things[4];
						}
						
						DataGridViewRow temp;
						DataGridViewTextBoxCell c1, c2, c3, c4, c5, c6, c7, c8, c9;
						temp = new DataGridViewRow();
						
						c1 = new DataGridViewTextBoxCell();
						c2 = new DataGridViewTextBoxCell();
						c3 = new DataGridViewTextBoxCell();
						c4 = new DataGridViewTextBoxCell();
						c5 = new DataGridViewTextBoxCell();
						c6 = new DataGridViewTextBoxCell();
						c7 = new DataGridViewTextBoxCell();
						c8 = new DataGridViewTextBoxCell();
						c9 = new DataGridViewTextBoxCell();
						
						c1.Value = name;
						
						string tvol = null;
						double dat;
						tvol = removeCommas(vol);
						dat = 0;
						
						try
						{
							dat = Convert.ToDouble(tvol);
							if (dat == 0)
							{
								System.Windows.Forms.MessageBox.Show("The entry for \""+name+"\" in the config file listed a volume of 0. This item is being excluded.", "Items cannot have a volume of 0", MessageBoxButtons.OK, MessageBoxIcon.Warning);
								continue;
							}
						}
						catch (Exception)
						{
							System.Windows.Forms.MessageBox.Show("The entry for \""+name+"\" in the config file had a bad value for volume \""+vol+"\". This item is being excluded.", "Improperly formatted data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							continue;							
						}
						
						// Volume gets 5 decimals, value 2, ratio 6 and amount 0, the same places
						// ValidateCell uses for the edited columns.
						c2.Value = absConvertToString(tvol, 5);
						
						string tval = null;
						tval = removeCommas(val);
						
						dat = 0;
						try
						{
							dat = Convert.ToDouble(tval);
							// A zero or unreadable value turns maroon because checkRow refuses it.
							// Ratio and amount turn maroon only when unreadable, and an empty
							// field counts as unreadable.
							if (dat != 0)
							{
								c3.Style.BackColor = Color.Black;
							}
							else
							{
								c3.Style.BackColor = Color.Maroon;
							}
						}
						catch (Exception)
						{
							c3.Style.BackColor = Color.Maroon;
						}
						c3.Value = absConvertToString(tval, 2);
						
						string tratio = null;
						tratio = removeCommas(ratio);
						
						dat = 0;
						try
						{
							dat = Convert.ToDouble(tratio);
							c4.Style.BackColor = Color.Black;
						}
						catch (Exception)
						{
							c4.Style.BackColor = Color.Maroon;
						}
						c4.Value = absConvertToString(tratio, 6);
						
						string tamt = null;
						tamt = removeCommas(amt);
						
						dat = 0;
						try
						{
							dat = Convert.ToDouble(tamt);
							c5.Style.BackColor = Color.Black;
						}
						catch (Exception)
						{
							c5.Style.BackColor = Color.Maroon;
						}
						c5.Value = absConvertToString(tamt, 0);
						
						c6.Value = "";
						c7.Value = "";
						c8.Value = "";
						c9.Value = "";
						
						//this is to make the format easier in the actual presentation
						c3.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
						c4.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
						c5.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
						c6.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
						c7.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
						c8.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
						c9.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
						
						// Cells are added in the grid's column order, so c2 lands in the hidden
						// Volume column at index 1 and c6 to c9 are the computed outputs; checkRow
						// needs exactly nine cells.
						temp.Cells.Add(c1);
						temp.Cells.Add(c2);
						temp.Cells.Add(c3);
						temp.Cells.Add(c4);
						temp.Cells.Add(c5);
						temp.Cells.Add(c6);
						temp.Cells.Add(c7);
						temp.Cells.Add(c8);
						temp.Cells.Add(c9);
						
						dataGridView1.Rows.Add(temp);
					}
				}
				
				r.Close();
			}
			catch (Exception)
			{
				//something happened in the above it probably doesn't exist
				System.IO.StreamWriter w = new StreamWriter("BT_Shipper.ini");
				// The fallback writes the same layout the reader expects, with seven items that
				// have only a volume.
				w.WriteLine("////////////////////////////////////////////////////////////////////////////");
				w.WriteLine("//     This is the config file for the BriviRex      //");
				w.WriteLine("//   Empty lines, or lines starting with \"//\" are ignored by the reader   //");
				w.WriteLine("////////////////////////////////////////////////////////////////////////////");
				w.WriteLine("");
				// These defaults go only into the file. The limit boxes keep their designer text,
				// and the next Compute writes that text back over these lines.
				w.WriteLine("Available Cargo:902,750");
				w.WriteLine("Available ISK:150,000,000");
				w.WriteLine("Relative:0");
				w.WriteLine("");
				w.WriteLine("// Items are listed as \"Name/Volume/Value/Ratio/CurrentAmount\"");
				w.WriteLine("Tritanium/.01");
				w.WriteLine("Pyerite/.01");
				w.WriteLine("Mexallon/.01");
				w.WriteLine("Isogen/.01");
				w.WriteLine("Nocxium/.01");
				w.WriteLine("Zydrine/.01");
				w.WriteLine("Megacyte/.01");
				w.WriteLine("");
				w.Close();
				
				// The default rows mirror the item lines just written: a name and volume .01, with
				// the other inputs empty and maroon, so Compute stops at checkRow until values are
				// entered.
				for (int i = 0; i < 7; i++)
				{
					DataGridViewRow temp;
					DataGridViewTextBoxCell c1, c2, c3, c4, c5, c6, c7, c8, c9;
					
					temp = new DataGridViewRow();
					
					c1 = new DataGridViewTextBoxCell();
					c2 = new DataGridViewTextBoxCell();
					c3 = new DataGridViewTextBoxCell();
					c4 = new DataGridViewTextBoxCell();
					c5 = new DataGridViewTextBoxCell();
					c6 = new DataGridViewTextBoxCell();
					c7 = new DataGridViewTextBoxCell();
					c8 = new DataGridViewTextBoxCell();
					c9 = new DataGridViewTextBoxCell();
					
					switch(i)
					{
						case 0: c1.Value = "Tritanium"; break;
						case 1: c1.Value = "Pyerite"; break;
						case 2: c1.Value = "Mexallon"; break;
						case 3: c1.Value = "Isogen"; break;
						case 4: c1.Value = "Nocxium"; break;
						case 5: c1.Value = "Zydrine"; break;
						case 6: c1.Value = "Megacyte"; break;
					}
					
					c2.Value = ".01";
					c3.Value = "";
					c4.Value = "";
					c5.Value = "";
					c6.Value = "";
					c7.Value = "";
					c8.Value = "";
					c9.Value = "";
					
					c3.Style.BackColor = Color.Maroon;
					c4.Style.BackColor = Color.Maroon;
					c5.Style.BackColor = Color.Maroon;
					c3.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
					c4.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
					c5.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
					c6.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
					c7.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
					c8.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
					c9.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
					
					temp.Cells.Add(c1);
					temp.Cells.Add(c2);
					temp.Cells.Add(c3);
					temp.Cells.Add(c4);
					temp.Cells.Add(c5);
					temp.Cells.Add(c6);
					temp.Cells.Add(c7);
					temp.Cells.Add(c8);
					temp.Cells.Add(c9);
					
					dataGridView1.Rows.Add(temp);
				}
			}
		}
		
		#endregion
		
		
		
		/// <summary>
		/// Returns false when the row lacks exactly nine cells, when its volume, value or ratio
		/// cell (indexes 1 to 3) is unreadable, or when its volume or value is zero. A zero ratio
		/// passes, and the current amount at index 4 is not checked. Only the cell count case shows
		/// a message.
		/// </summary>
		private bool checkRow(DataGridViewRow row)
		{
			bool isValid = true;
			
			//check to make sure this is even valid
			if (row.Cells.Count != 9)
			{
				//Halt!
				if (row.Cells.Count >= 1)
				{
					System.Windows.Forms.MessageBox.Show("There was an internal error with row \""+row.Cells[0].Value+"\" only having "+row.Cells.Count+" cells", "Improper cell count", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("There was an internal error with a row having "+row.Cells.Count+" cells", "Improper cell count", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				
				isValid = false;
			}
			else
			{
				for (int i = 1; i < 4; i++)
				{
					string text = removeCommas((string)row.Cells[i].Value);
					
					double outcome = 0;
					try
					{
						outcome = Convert.ToDouble(text);
						if (outcome == 0)
						{
							if (i == 2 || i == 1)
							{
								isValid = false;
								break;
							}
						}
					}
					catch (Exception)
					{
						//the given data is bad
						isValid = false;
						break;
					}
				}
			}
			
			return isValid;
		}

		/// <summary>
		/// Its body is empty, and InitializeComponent attaches no event to it.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{

		}
		
		/// <summary>
		/// Compute handler. It clears the outputs and stops at the first row checkRow refuses. It
		/// then shows stock totals and each item's percentage and balance, and stops silently if
		/// either limit is zero or unreadable. Otherwise it saves the inputs to the file, fills the
		/// amounts to buy under the chosen scheme, and shows them with final percentages.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			ArrayList amounts, items, vols, vals, ratio;
			ArrayList startAmounts, balances;
			ArrayList amtRatio;
			
			textBox52.Text = "";
			textBox53.Text = "";
			textBox54.Text = "";
			textBox55.Text = "";
			textBox56.Text = "";
			textBox57.Text = "";
			
			DataGridViewRow cleared, temp, itemRow;
			
			// Old results are blanked first, so an early return leaves no figures from an earlier
			// run.
			for (int i = 0; i < dataGridView1.Rows.Count; i++)
			{
				cleared = dataGridView1.Rows[i];
				cleared.Cells[5].Value = "";
				cleared.Cells[6].Value = "";
				cleared.Cells[7].Value = "";
				cleared.Cells[8].Value = "";
			}
			
			for (int i = 0; i < dataGridView1.Rows.Count; i++)
			{
				temp = dataGridView1.Rows[i];
				// checkRow shows no message for bad values, so a bad row just ends Compute with
				// the outputs cleared; the maroon marks from loading and editing show which cell
				// is at fault.
				if (!checkRow(temp)) { return; }
			}
			
			//show total value and total volume
			double vtotal, mtotal;
			DataGridViewRow line;
			vtotal = 0;
			mtotal = 0;
			for (int i = 0; i < dataGridView1.Rows.Count; i++)
			{
				line = dataGridView1.Rows[i];
				double x = getDoubleValue((string)line.Cells[4].Value);
				double y = getAbsDoubleValue((string)line.Cells[2].Value);
				double z = getAbsDoubleValue((string)line.Cells[1].Value);
				
				// vtotal is the value of current stock and mtotal its volume; amounts are stored
				// unsigned, so the plain parse gives no negatives here.
				vtotal += x*y;
				mtotal += x*z;
			}
			// textBox56 sits on the Total Value row and textBox57 on the Total Volume row.
			textBox56.Text = convertToString(System.Convert.ToString(vtotal), 0);
			textBox57.Text = convertToString(System.Convert.ToString(mtotal), 0);
			
			// Absolute mode: each ratio is the target amount. Percent is amount over ratio, and
			// balance is ratio minus amount, which is negative when over target. Example: ratio
			// 1000 and amount 250 give 25% and a balance of 750. A zero ratio shows 100%.
			if (!checkBox1.Checked)
			{
				DataGridViewRow row;
				
				//the amount it yields is based off of ratio of it to 100%
				for (int i = 0; i < dataGridView1.Rows.Count; i++)
				{
					row = dataGridView1.Rows[i];
					double a, graduated;
					double b, bL;
					string percent;
					
					a = getAbsDoubleValue((string)row.Cells[4].Value);
					b = getAbsDoubleValue((string)row.Cells[3].Value);
					
					graduated = 100;
					if (b != 0)
					{
						graduated = 100*a/b;
					}
					
					// Truncates to two decimals, so 33.3333 becomes 33.33.
					graduated = (long)(graduated*100)/100.0;
					
					percent = absConvertToString(System.Convert.ToString(graduated), 2);
					percent = percent+"%";
					row.Cells[5].Value = percent;				
					
					//balance
					bL = b - a;
					
					row.Cells[6].Value = convertToString(System.Convert.ToString(bL), 0);
				}
			}
			else
			{
				// Relative mode: level is amount over ratio, and the highest level sets the
				// target. Percent is level over top, and balance is what raises the item to top
				// times its ratio. Example: A with ratio 2 and amount 10 has level 5, and B with
				// ratio 1 and amount 2 has level 2. Top is 5, so B shows 40% and a balance of 3,
				// while A shows 100% and 0.
				double top;
				int topi;
				DataGridViewRow aref;
				
				//each relative item is based off of its ratio to the most contributed ratio, which will be 100%
				
				top = 0;
				topi = 0;
				
				// first loop: determine biggest ratio
				amtRatio = new ArrayList();
				for (int i = 0; i < dataGridView1.Rows.Count; i++)
				{
					aref = dataGridView1.Rows[i];
					
					// -1 marks a zero ratio; such rows get 100% and a balance of 0 below.
					double level = -1;
					if (getAbsDoubleValue((string)aref.Cells[3].Value) != 0)
					{
						level = getAbsDoubleValue((string)aref.Cells[4].Value)/getAbsDoubleValue((string)aref.Cells[3].Value); //Item / Ratio
					}
					
					// Because the test is >=, a later row with an equal level becomes topi, and
					// with top starting at 0 any row at level 0 also moves topi.
					if (level >= top)
					{
						top = level;
						topi = i;
					}
					amtRatio.Add(level);
				}
				
				// second loop: get percentages off ratio to biggest ratio
				for (int i = 0; i < dataGridView1.Rows.Count; i++)
				{
					double amount, itemRatio, graduated, target, balance;
					string percent;
					
					aref = dataGridView1.Rows[i];
					amount = getAbsDoubleValue((string)aref.Cells[4].Value);
					itemRatio = getAbsDoubleValue((string)aref.Cells[3].Value);
					graduated = 100;
					if (top != 0 && (double)amtRatio[i] != -1 && topi != i)
					{
						graduated = (double)amtRatio[i]*100/top;
					}
					
					graduated = (long)(graduated*100)/100.0;
					
					percent = absConvertToString(System.Convert.ToString(graduated), 2);
					percent = percent+"%";
					aref.Cells[5].Value = percent;
					
					//balance
					target = top*itemRatio;
					if (topi == i || (double)amtRatio[i] == -1 || top == 0)
					{
						balance = 0;
					}
					else
					{
						balance = target - amount;
					}
					
					aref.Cells[6].Value = convertToString(System.Convert.ToString(balance), 0);
				}
			}
			
			// costs and vole are the money and volume needed to bring every under-target item to
			// its balance; negative balances add nothing. Each balance is read back from its cell
			// text, already cut to a whole number, so these sums use whole amounts.
			double costs, vole;
			costs = 0;
			vole = 0;
			DataGridViewRow root;
			for (int i = 0; i < dataGridView1.Rows.Count; i++)
			{
				root = dataGridView1.Rows[i];
				double cu = getDoubleValue((string)root.Cells[6].Value);
				
				if (cu >= 0)
				{
					double nv = getAbsDoubleValue((string)root.Cells[2].Value);
					double ni = getAbsDoubleValue((string)root.Cells[1].Value);
					costs += cu*nv;
					vole += cu*ni;
				}
			}
			
			textBox54.Text = absConvertToString(System.Convert.ToString(costs), 0);
			textBox55.Text = absConvertToString(System.Convert.ToString(vole), 0);
			
			double limitVol, limitVal;
			string cargoText, iskText;
			
			// Both limits must parse and be positive. Otherwise Compute stops here, with totals,
			// percentages and balances shown but nothing saved.
			cargoText  = removeCommas(textBox51.Text);
			limitVol = 0;
			try
			{
				limitVol = Convert.ToDouble(cargoText);
				if (limitVol <= 0)
				{
					return; //no cargospace
				}
			}
			catch (Exception)
			{
				return;
			}
			
			iskText  = removeCommas(textBox1.Text);
			limitVal = 0;
			try
			{
				limitVal = Convert.ToDouble(iskText);
				if (limitVal <= 0)
				{
					return;
				}
			}
			catch (Exception)
			{
				return;
			}
			
			//since we passed all tests we can write to the file
			try
			{
				// Saving rewrites the known lines in place and leaves every other line, comments
				// included, as it was.
				StreamReader streamr = new StreamReader("BT_Shipper.ini");
				
				ArrayList lines;
				lines = new ArrayList();
				
				//read in the data
				while(streamr.Peek() != -1)
				{
					string s;
					s = streamr.ReadLine();
					lines.Add(s);
				}
				
				streamr.Close();
				
				for (int i = 0; i < lines.Count; i++)
				{
					string primer, composite;
					primer = (string)lines[i];
					// The box text is written as shown, commas included; the reader strips them
					// again on load.
					if (primer.StartsWith("Available Cargo:"))
					{
						composite = "Available Cargo:"+textBox51.Text;
						lines[i] = composite;
					}
					else if (primer.StartsWith("Available ISK:"))
					{
						composite = "Available ISK:"+textBox1.Text;
						lines[i] = composite;
					}
					else if (primer.StartsWith("Relative:"))
					{
						composite = "Relative:";
						if (checkBox1.Checked)
						{
							composite = composite + "1";
						}
						else
						{
							composite = composite + "0";
						}
						lines[i] = composite;
					}
				}
				
				// Each row replaces the first non-comment line whose first field equals its name
				// exactly. A row with no such line is not added to the file, and a line for an
				// item missing from the grid stays.
				for (int j = 0; j < dataGridView1.Rows.Count; j++)
				{
					itemRow = dataGridView1.Rows[j];
					
					string item = (string)itemRow.Cells[0].Value;
					for (int i = 0; i < lines.Count; i++)
					{
						string primer;
						
						primer = (string)lines[i];
						if (primer.StartsWith("//")||primer.StartsWith(" ")||primer.StartsWith("\t")||primer.Length==0)
						{
							continue;
						}
						
						char[] separators = {'/'};
						string[] things = primer.Split(separators);
						
						string name;
						name = things[0];
						
						if (string.Compare(name, item) == 0)
						{
							// Cell values are written as displayed, so saved numbers keep their
							// commas.
							string composite = ""+item+"/"+itemRow.Cells[1].Value+"/"+itemRow.Cells[2].Value+"/"+itemRow.Cells[3].Value+"/"+itemRow.Cells[4].Value;
							lines[i] = composite;
							break;
						}
					}
				}
				
				//write the data
				StreamWriter streamw = new StreamWriter("BT_Shipper.ini");
				
				for (int i = 0; i < lines.Count; i++)
				{
					streamw.WriteLine(lines[i]);
				}
				
				streamw.Close();
			}
			catch (Exception ex)
			{
				string msg = ex.Message;
				System.Windows.Forms.MessageBox.Show(msg+"\n\nPlease restart the program to recreate the config file", "Error saving file", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			
			//list the items we receive
			amounts = new ArrayList();
			items = new ArrayList();
			vols = new ArrayList();
			vals = new ArrayList();
			ratio = new ArrayList();
			startAmounts = new ArrayList();
			balances = new ArrayList();
			double ratios = 0;
			
			// The lists below are parallel by row index. amounts starts at 0 and collects what
			// each scheme decides to buy on top of the current amounts.
			for (int i = 0; i < dataGridView1.Rows.Count; i++)
			{
				//Items are listed as "Name/Vol/Val/Ratio/CurrentAmount"
				DataGridViewRow current;
				current = dataGridView1.Rows[i];
				
				amounts.Add(0d);
				items.Add(current.Cells[0].Value);
				vols.Add(getAbsDoubleValue((string)current.Cells[1].Value));
				vals.Add(getAbsDoubleValue((string)current.Cells[2].Value));
				ratio.Add(getAbsDoubleValue((string)current.Cells[3].Value));
				// ratios is the total of all ratios, used only by the early return below.
				ratios += (double)ratio[i];
				
				startAmounts.Add(getAbsDoubleValue((string)current.Cells[4].Value));
				
				// balances holds the positive balance of each item, or 0 when the item is
				// already over target. The schemes buy against this.
				double c = getDoubleValue((string)current.Cells[6].Value);
				if (c < 0)
				{
					balances.Add(0d);
				}
				else
				{
					balances.Add(c);
				}
			}
			
			//divide by zero review
			// With every balance at 0, relative mode still spreads the money and space by
			// ratio, so it goes on while any item has a ratio.
			if ((costs == 0 || vole == 0) && (checkBox1.Checked == false || ratios == 0))
			{
				return;
			}
			
			//this one fills by proportions
			if (comboBox1.Text.Equals("Balanced"))
			{
				// Balanced scales every balance by one shared factor, and mn is the fraction of
				// all balances that the tighter limit allows. Example: costs 200 and vole 50
				// against limits of 100 and 100 give mna 0.5 and mnb 2, so mn is 0.5 and each item
				// buys half its balance.
				double mna, mnb, mn;
				double cst, vl;
				
				// A costs or vole of 0 makes the division give infinity rather than throw, so that
				// side counts as unlimited.
				mna = limitVal/costs;
				mnb = limitVol/vole;
				
				if (mna < mnb)
				{
					mn = mna;
				}
				else
				{
					mn = mnb;
				}
				
				cst = 0;
				vl = 0;
				if (mn >= 1)
				{
					//we can fill every order fully
					
					for (int i = 0; i < amounts.Count; i++)
					{
						amounts[i] = (double)balances[i];
						cst += (double)balances[i]*(double)vals[i];
						vl += (double)balances[i]*(double)vols[i];
					}
					
					double spaceLeft, iskLeft, m, mx;
					
					// Relative mode then spends what is left in one block shaped like the ratios.
					// m and mx are the cost and volume of one ratio unit, and ms is how many units
					// the tighter limit allows. Example: ratios 2 and 1 with values 10 and 30 make
					// m 50, so 500 left buys 10 units if space allows, that is 20 and 10 items.
					if (checkBox1.Checked)
					{
						m = 0;
						mx = 0;
						
						for (int i = 0; i < amounts.Count; i++)
						{
							m += (double)ratio[i]*(double)vals[i];
							mx += (double)ratio[i]*(double)vols[i];
						}
						
						iskLeft = limitVal-cst;
						spaceLeft = limitVol-vl;
						
						double sms, sMs, ms;
						
						sms = iskLeft/m;
						sMs = spaceLeft/mx;
						
						if (sms < sMs)
						{
							ms = sms;
						}
						else
						{
							ms = sMs;
						}
						
						for (int i = 0; i < amounts.Count; i++)
						{
							amounts[i] = (double)amounts[i] + ms*(double)ratio[i];
						}
					}
				}
				else
				{
					for (int i = 0; i < amounts.Count; i++)
					{
						// With too little room, each item gets mn of its balance, so money and
						// volume both stay within the limits.
						amounts[i] = (double)amounts[i] + mn*(double)balances[i];
					}
				}
			}
			else if (comboBox1.Text.Equals("Priority"))
			{
				// Priority fills as Balanced does when every balance fits. When they do not all
				// fit, it raises the emptiest items first by level (held amount over ratio),
				// lifting the lowest group to the next level up until a limit runs out.
				double mna, mnb, mn;
				double cst, vl;
				
				mna = limitVal/costs;
				mnb = limitVol/vole;

				if (mna < mnb)
				{
					mn = mna;
				}
				else
				{
					mn = mnb;
				}
				
				cst = 0;
				vl = 0;
				
				if (mn >= 1)
				{
					//we can fill every order fully
					for (int i = 0; i < amounts.Count; i++)
					{
						amounts[i] = (double)balances[i];
						cst = cst + (double)balances[i]*(double)vals[i];
						vl = vl + (double)balances[i]*(double)vols[i];
					}
					
					double spaceLeft, iskLeft, mnsp, mnis;
					
					if (checkBox1.Checked)
					{
						mnis = 0;
						mnsp = 0;
						
						for (int i = 0; i < amounts.Count; i++)
						{
							mnis = mnis + (double)ratio[i]*(double)vals[i];
							mnsp = mnsp + (double)ratio[i]*(double)vols[i];
						}
						
						iskLeft = limitVal-cst;
						spaceLeft = limitVol-vl;
						
						double sms, sMs, mq;
						
						sms = iskLeft/mnis;
						sMs = spaceLeft/mnsp;
					
						if (sms < sMs)
						{
							mq = sms;
						}
						else
						{
							mq = sMs;
						}
						
						for (int i = 0; i < amounts.Count; i++)
						{
							amounts[i] = (double)amounts[i] + mq*(double)ratio[i];
						}
					}
				}
				else
				{
					// levels holds each row's level, or -1 for a zero ratio, and in absolute mode
					// levels stop at 1, the target. mFil is the lowest level. Every amount is
					// still 0 here, so levels come from the current amounts alone.
					ArrayList levels = new ArrayList();
					double mFil = double.MaxValue;
					
					for (int i = 0; i < dataGridView1.Rows.Count; i++)
					{
						double fills;
						
						fills = -1;
						if ((double)ratio[i] != 0)
						{
							fills = ((double)amounts[i] + (double)startAmounts[i])/(double)ratio[i];
							
							if (checkBox1.Checked == false && fills > 1)
							{
								fills = 1;
							}
							
							if (fills < mFil && fills != -1) { mFil = fills; }
						}
						
						levels.Add(fills);
					}
					
					// No row has a nonzero ratio, so there is nothing to fill.
					if (mFil == double.MaxValue)
					{
						return;
					}
					
					while (true)
					{
						// sFil becomes the smallest level above the current lowest one.
						double sFil = double.MaxValue;
						
						for (int i = 0; i < dataGridView1.Rows.Count; i++)
						{
							if ((double)levels[i] != mFil && (double)levels[i] < sFil && (double)levels[i] != -1)
							{
								sFil = (double)levels[i];
							}
						}
						
						// In absolute mode the target, level 1, is the next level when every item
						// already stands at the same level.
						if (checkBox1.Checked == false && sFil > 1)
						{
							sFil = 1;
						}
						
						double needCost = 0;
						double needVol = 0;
						
						// needCost and needVol are what it would take to raise every row below
						// sFil up to sFil, where fill is the gap in levels times the ratio.
						// Example: ratio 100, level 0.2 and sFil 0.6 need 40 items.
						for (int i = 0; i < dataGridView1.Rows.Count; i++)
						{
							if ((double)levels[i] == -1 || (double)levels[i] >= sFil) { continue; }
							
							double rat = ((double)amounts[i] + (double)startAmounts[i])/(double)ratio[i];
							double rat2 = sFil - rat;
							double fill = rat2 * (double)ratio[i];
							
							needCost = needCost + (double)vals[i] * fill;
							needVol = needVol + (double)vols[i] * fill;
						}
						
						// cst and vl hold what earlier rounds spent; in this branch they start at
						// 0.
						double byIsk = (limitVal - cst)/needCost;
						double bySpace = (limitVol - vl)/needVol;
						double scale;
						
						if (byIsk < bySpace)
						{
							scale = byIsk;
						}
						else
						{
							scale = bySpace;
						}
						
						// If both limits cover the need, those rows reach sFil, which becomes the
						// new lowest level, and the loop looks for the next one. Otherwise every
						// such row gets the same fraction, scale, of its gap, and filling ends
						// with the tighter limit used up.
						if (scale >= 1)
						{
							for (int i = 0; i < dataGridView1.Rows.Count; i++)
							{
								if ((double)levels[i] == -1 || (double)levels[i] >= sFil) { continue; }
								
								double rat = ((double)amounts[i] + (double)startAmounts[i])/(double)ratio[i];
								double rat2 = sFil - rat;
								double fill = rat2 * (double)ratio[i];
								
								amounts[i] = (double)amounts[i] + fill;
								
								cst = cst + (double)vals[i] * fill;
								vl = vl + (double)vols[i] * fill;
								levels[i] = sFil;
							}

							mFil = sFil;
						}
						else
						{
							for (int i = 0; i < dataGridView1.Rows.Count; i++)
							{
								if ((double)levels[i] == -1 || (double)levels[i] >= sFil) { continue; }
								
								double rat = ((double)amounts[i] + (double)startAmounts[i])/(double)ratio[i];
								double rat2 = sFil - rat;
								double fill = rat2 * (double)ratio[i] * scale;
								
								amounts[i] = (double)amounts[i] + fill;
								
								cst = cst + (double)vals[i] * fill;
								vl = vl + (double)vols[i] * fill;
							}
							
							break;
						}
					}
				}
			}
			else if (comboBox1.Text.Equals("Fullest"))
			{
				// Fullest first buys every balance when they all fit. In relative mode the rest is
				// spread by ratio when space is the tighter limit. When money is tighter, rows
				// with the highest ratio times volume over value are filled first. When not every
				// balance fits, it fills by level exactly as Priority does.
				double mna, mnb, mn;
				double cst, vle;
				
				mna = limitVal/costs;
				mnb = limitVol/vole;
				if (mna < mnb)
				{
					mn = mna;
				}
				else
				{
					mn = mnb;
				}
				
				cst = 0;
				vle = 0;
				
				if (mn >= 1)
				{
					//we can fill every order fully
					for (int i = 0; i < amounts.Count; i++)
					{
						amounts[i] = (double)balances[i];
						cst = cst + (double)balances[i]*(double)vals[i];
						vle = vle + (double)balances[i]*(double)vols[i];
					}
					
					if (checkBox1.Checked)
					{
						double mnis, mnsp;
						mnis = 0;
						mnsp = 0;
						for (int i = 0; i < amounts.Count; i++)
						{
							mnis = mnis + (double)ratio[i]*(double)vals[i];
							mnsp = mnsp + (double)ratio[i]*(double)vols[i];
						}
						
		                double iskLeft = limitVal-cst;
		                double spaceLeft = limitVol-vle;
		                double mniski = iskLeft/mnis;
		                double mnsize = spaceLeft/mnsp;
		                
		                double mintomin;
		                if (mniski < mnsize)
		                {
		                   	mintomin = mniski;
		                }
		                else
		                {
		                	mintomin = mnsize;
		                }
		                
		                // Space runs out no later than money, so one ratio-shaped block fills it,
		                // as in Balanced.
		                if (mnsize == mintomin)
		                {
		                	for (int i = 0; i < amounts.Count; i++)
		                    {
		                    	amounts[i] = (double)amounts[i] + mintomin*(double)ratio[i];
		                    }
		                }
		                else
		                {
							//we not only need the ones with the most bang for their buck first,
							//but if the ship gets full, we need the ones less than the most bang
							//for their buck, at exactly 'b4' cost

							double b4;
							b4 = 0;
							double bangBuck;
							
							ArrayList bangs;
							bangs = new ArrayList();
							
							for (int i = 0; i < amounts.Count; i++)
							{
								// vals are nonzero here because checkRow refuses a zero value; b4
								// ends as the highest of these figures.
								bangBuck = (double)ratio[i]*(double)vols[i]/(double)vals[i];
								bangs.Add(bangBuck);
								if (bangBuck > b4)
								{
									b4 = bangBuck;
								}
							}
							
							double lastB4 = b4;
							
							double prevTopCost, prevTopVol, prevRestCost, prevRestVol;
							prevTopCost = 0;
							prevTopVol = 0;
							prevRestCost = 0;
							prevRestVol = 0;
							
							// Each round splits the rows into a top group, with figures at or
							// above b4, and the rest, and totals one ratio unit of each. If the
							// top group alone runs out of money first, it is filled by money. If
							// it runs out of space first, b4 steps down to the next figure, and
							// the sums are kept as the prev values so a later round can go back
							// one step.
							while (true)
							{
								double topCost, topVol, restCost, restVol;
								topCost = 0;
								topVol = 0;
								restCost = 0;
								restVol = 0;
								
								for (int i = 0; i < amounts.Count; i++)
								{
									if ((double)bangs[i] >= b4)
									{
										topCost = topCost + (double)ratio[i]*(double)vals[i];
										topVol = topVol + (double)ratio[i]*(double)vols[i];
									}
									else
									{
										restCost = restCost + (double)ratio[i]*(double)vals[i];
										restVol = restVol + (double)ratio[i]*(double)vols[i];
									}
								}
								
								// No row reaches b4, so nothing can be filled.
								if (topCost == 0)
								{
									return;
								}
								
								// The rest adds no volume, because no rows are below b4 or only
								// zero-ratio ones are. The previous top group, or this one in the
								// first round, is filled by its tighter limit, and the search
								// ends.
								if (restVol == 0)
								{
									double maxes, minGets, maxEnd;
									
									// With no earlier round, the previous top group is this one.
									if (prevTopCost == 0)
									{
										prevTopCost = topCost;
										prevTopVol = topVol;
									}
									
									maxes = iskLeft/prevTopCost;
									minGets = spaceLeft/prevTopVol;
									
									if (maxes < minGets)
									{
										maxEnd = maxes;
									}
									else
									{
										maxEnd = minGets;
									}
									
									for (int i = 0; i < amounts.Count; i++)
									{
										if ((double)bangs[i] >= lastB4)
										{
											amounts[i] = (double)amounts[i] + maxEnd*(double)ratio[i];
										}
									}
									break;
								}
								
								double byIsk, bySpace, useMe;
								
								byIsk = iskLeft/topCost;
								bySpace = spaceLeft/topVol;
								
								if (byIsk < bySpace)
								{
									useMe = byIsk;
								}
								else
								{
									useMe = bySpace;
								}
								
								// When this top group runs out of money first, widening it went
								// one step too far. In the first round the group is simply filled
								// by money; otherwise the previous group is used and part of it is
								// traded for the lower rows.
								if (byIsk < bySpace)
								{
									if (prevRestCost == 0)
									{
										for (int i = 0; i < amounts.Count; i++)
										{
											if ((double)bangs[i] >= b4)
											{
												amounts[i] = (double)amounts[i] + useMe*(double)ratio[i];
											}
										}
										break;
									}
									
									double prevByIsk, prevBySpace, prevUse, iskRest;
									
									prevByIsk = iskLeft/prevTopCost;
									prevBySpace = spaceLeft/prevTopVol;
									
									if (prevByIsk < prevBySpace)
									{
										prevUse = prevByIsk;
									}
									else
									{
										prevUse = prevBySpace;
									}
									
									// iskRest is the money still left after the previous top group
									// takes the space-limited amount prevBySpace per ratio unit.
									iskRest = iskLeft - prevBySpace*prevTopCost;
									
									double sEls;
									// This solves two linear equations at once. The top group
									// gives back s4 units per ratio and the rest gains sEls per
									// ratio, so the extra spend is exactly iskRest and the extra
									// volume is zero. The leftover money then goes into the lower
									// groups without overfilling the hold.
									sEls = iskRest/prevRestCost/(1 - prevRestVol*prevTopCost/(prevTopVol*prevRestCost));
									
									double s4;
									s4 = sEls*prevRestVol/prevTopVol;
									
									// The previous group first takes prevUse per ratio unit, its
									// tighter amount, before the adjustment in the next loop.
									for (int i = 0; i < amounts.Count; i++)
									{
										if ((double)bangs[i] >= lastB4)
										{
											amounts[i] = (double)amounts[i] + prevUse*(double)ratio[i];
										}
									}
									
									for (int i = 0; i < amounts.Count; i++)
									{
										if ((double)bangs[i] >= lastB4)
										{
											amounts[i] = (double)amounts[i] - s4*(double)ratio[i];
										}
										else
										{
											amounts[i] = (double)amounts[i] + sEls*(double)ratio[i];
										}
									}
									
									break; //don't bother rolling back, we filled everything we could
								}
								
								// maxit is the highest figure below b4, the next group edge.
								double maxit = 0;
								for (int i = 0; i < amounts.Count; i++)
								{
									if ((double)bangs[i] >= b4)
									{
										continue;
									}
									else if ((double)bangs[i] >= maxit)
									{
										maxit = (double)bangs[i];
									}
								}
								
								if (maxit == 0)
								{
									for (int i = 0; i < amounts.Count; i++)
									{
										if ((double)bangs[i] >= b4)
										{
											amounts[i] = (double)amounts[i] + useMe*(double)ratio[i];
										}
									}
								}
								else
								{
									// This round becomes the previous one before b4 steps down.
									prevTopCost = topCost;
									prevTopVol = topVol;
									prevRestCost = restCost;
									prevRestVol = restVol;
									lastB4 = b4;
									b4 = maxit;
								}
							}
						}
					}
				}
				else
				{
					// Same level filling as in Priority, with vle holding the volume spent.
					ArrayList levels = new ArrayList();
					double mFil = double.MaxValue;
					
					for (int i = 0; i < dataGridView1.Rows.Count; i++)
					{
						double fills;
						
						fills = -1;
						if ((double)ratio[i] != 0)
						{
							fills = ((double)amounts[i] + (double)startAmounts[i])/(double)ratio[i];
							
							if (checkBox1.Checked == false && fills > 1)
							{
								fills = 1;
							}
							
							if (fills < mFil && fills != -1) { mFil = fills; }
						}
						
						levels.Add(fills);
					}
					
					if (mFil == double.MaxValue)
					{
						return;
					}
					
					while (true)
					{
						double sFil = double.MaxValue;
						
						for (int i = 0; i < dataGridView1.Rows.Count; i++)
						{
							if ((double)levels[i] != mFil && (double)levels[i] < sFil && (double)levels[i] != -1)
							{
								sFil = (double)levels[i];
							}
						}
						
						// In absolute mode the target, level 1, is the next level when every item
						// already stands at the same level.
						if (checkBox1.Checked == false && sFil > 1)
						{
							sFil = 1;
						}
						
						double needCost = 0;
						double needVol = 0;
						
						for (int i = 0; i < dataGridView1.Rows.Count; i++)
						{
							if ((double)levels[i] == -1 || (double)levels[i] >= sFil) { continue; }
							
							double rat = ((double)amounts[i] + (double)startAmounts[i])/(double)ratio[i];
							double rat2 = sFil - rat;
							double fill = rat2 * (double)ratio[i];
							
							needCost = needCost + (double)vals[i] * fill;
							needVol = needVol + (double)vols[i] * fill;
						}
						
						double byIsk = (limitVal - cst)/needCost;
						double bySpace = (limitVol - vle)/needVol;
						double scale;
						
						if (byIsk < bySpace)
						{
							scale = byIsk;
						}
						else
						{
							scale = bySpace;
						}
						
						if (scale >= 1)
						{
							for (int i = 0; i < dataGridView1.Rows.Count; i++)
							{
								if ((double)levels[i] == -1 || (double)levels[i] >= sFil) { continue; }
								
								double rat = ((double)amounts[i] + (double)startAmounts[i])/(double)ratio[i];
								double rat2 = sFil - rat;
								double fill = rat2 * (double)ratio[i];
								
								amounts[i] = (double)amounts[i] + fill;
								
								cst = cst + (double)vals[i] * fill;
								vle = vle + (double)vols[i] * fill;
								levels[i] = sFil;
							}

							mFil = sFil;
						}
						else
						{
							for (int i = 0; i < dataGridView1.Rows.Count; i++)
							{
								if ((double)levels[i] == -1 || (double)levels[i] >= sFil) { continue; }
								
								double rat = ((double)amounts[i] + (double)startAmounts[i])/(double)ratio[i];
								double rat2 = sFil - rat;
								double fill = rat2 * (double)ratio[i] * scale;
								
								amounts[i] = (double)amounts[i] + fill;
								
								cst = cst + (double)vals[i] * fill;
								vle = vle + (double)vols[i] * fill;
							}
							
							break;
						}
					}
				}
			}
			else if (!comboBox1.Text.Equals("Emptiest") && !comboBox1.Text.Equals("Cheapest") && !comboBox1.Text.Equals("Expensive"))
			{
				// Reached when comboBox1 holds none of the six scheme names, the prompt text for
				// example. Emptiest, Cheapest and Expensive skip this and go on with every amount
				// still 0, so Amount to Buy shows zeros.
				return;
			}
			
			double boughtValue, boughtVolume;
			boughtValue = 0;
			boughtVolume = 0;
			
			//start the data!
			for (int i = 0; i < dataGridView1.Rows.Count; i++)
			{
				DataGridViewRow row = dataGridView1.Rows[i];
				// For an amount of zero or more, adding 0.5 before the cast rounds to the nearest
				// whole item, so 12.6 becomes 13. The totals below use these rounded amounts.
				long sum  = (long)((double)amounts[i]+0.5);
				
				row.Cells[7].Value = absConvertToString(System.Convert.ToString(sum), 0);
				
				//accumulate the value and mass used
				boughtValue += sum*(double)vals[i];
				boughtVolume += sum*(double)vols[i];
			}
			
			//initialize the totals
			textBox53.Text = absConvertToString(System.Convert.ToString(boughtValue+0.5), 0);
			textBox52.Text = absConvertToString(System.Convert.ToString(boughtVolume+0.5), 0);
			
			double px;
			int afl;
			
			ArrayList advances;
			
			px = 0;
			afl = 0;
			advances = new ArrayList();
			
			// Relative mode: each row's final percent is its new level over the highest new level,
			// as in the earlier relative percentages. Because the test is a strict >, afl is the
			// first row at the highest level, and that row shows 100%.
			if (checkBox1.Checked)
			{
				for (int i = 0; i < dataGridView1.Rows.Count; i++)
				{
					double da = -1;
					
					if ((double)ratio[i] != 0)
					{
						da = ((double)amounts[i]+(double)startAmounts[i])/(double)ratio[i];
					}
					
					if (da > px)
					{
						px = da;
						afl = i;
					}
					
					advances.Add(da);
				}
				
				//step 2: do it all again, but for percentages using the largest ratio detected as 100%
				for (int i = 0; i < dataGridView1.Rows.Count; i++)
				{
					DataGridViewRow row;
					double pN;
					string percent;
					
					row = dataGridView1.Rows[i];
					pN = 100;
					if (px != 0 && (double)advances[i] != -1 && afl != i)
					{
						pN = (double)advances[i]*100/px;
					}
					pN = (long)(pN*100)/100.0;
					
					//satisfaction
					percent = absConvertToString(System.Convert.ToString(pN), 2);
					percent = percent+"%";
					
					row.Cells[8].Value = percent;
				}
			}
			else
			{
				// Absolute mode: held plus bought over the target ratio. Example: ratio 1000 with
				// 250 held and 750 bought gives 100%. A zero ratio shows 100%.
				for (int i = 0; i < dataGridView1.Rows.Count; i++)
				{
					DataGridViewRow row;
					double total, pN;
					string percent;
					
					row  = dataGridView1.Rows[i];
					total = (double)startAmounts[i] + (double)amounts[i];
					pN = 100;
					
					if ((double)ratio[i] != 0)
					{
						pN = 100*total/(double)ratio[i];
					}
					
					pN = (long)(pN*100)/100.0;
					percent = absConvertToString(System.Convert.ToString(pN), 2);
					percent = percent+"%";
					
					row.Cells[8].Value = percent;
				}
			}
		}
		
		/// <summary>
		/// Its body is empty, and InitializeComponent attaches no event to it.
		/// </summary>
		private void LeaveCell(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
		}
		
		private void ResizeGridView(object sender, System.EventArgs e)
		{
			int total, done, given, share;
			
			total = 0;
			done = 0;
			given = 0;
			
			// Each visible column takes a share of the client width in proportion to its
			// MinimumWidth, never less than it. The running sums hand out every pixel.
			foreach (DataGridViewColumn column in dataGridView1.Columns)
			{
				// Hidden columns such as Volume take no share. If no column is visible, total
				// stays 0, but the second loop then never divides.
				if (column.Visible) { total += column.MinimumWidth; }
			}
			
			foreach (DataGridViewColumn column in dataGridView1.Columns)
			{
				if (!column.Visible) { continue; }
				
				done += column.MinimumWidth;
				// Integer division rounds each running share down, and the last visible column
				// takes the remainder. The visible minimums sum to 877, so at a client width of
				// 1754 every column gets twice its minimum, 290 for Item. At 880, Item gets
				// 880*145/877 = 145.
				share = dataGridView1.ClientSize.Width*done/total - given;
				given += share;
				// Math.Max can widen a column past its share, so when the client is narrower than
				// the minimums the columns together exceed the client width.
				column.Width = Math.Max(share, column.MinimumWidth);
			}
		}
	}
}
