/*
 * Runs a window that loads a mod catalogue from a web address, filters it and lists it, then lets
 * the user download, erase, ban or unban mods and make one the default mod of a game environment.
 * AllMod holds the full catalogue and the game paths. Every filter change rebuilds ViewMod from
 * it, and each list row stores its ViewMod index in its Tag. CurrentMod and DMSEnvi follow the
 * selected row. DMSList holds one environment object per configured game environment and reports
 * progress through affmessage. The picture-box buttons keep an image index in their Tag, and a
 * blank Tag means disabled. Form1_Load must run before filtreValue does anything, because
 * filtreValue ignores events while AllMod is null.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using EMD.MOD;
using System.Diagnostics;
using System.Runtime.InteropServices;
using DMS.DMS;
using System.Threading;
using System.Net;
using INI;


namespace EMD
{
	/// <summary>
	/// Description résumée de Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each row's Tag is an index into ViewMod. The list's own Tag counts the checked New or
		/// Update rows, and lst_mods_ItemCheck keeps that count.
		/// </summary>
		private System.Windows.Forms.ListView lst_mods;
		private System.Windows.Forms.ColumnHeader CH_check;
		private System.Windows.Forms.ColumnHeader CH_statut;
		private System.Windows.Forms.ColumnHeader CH_Name;
		private System.Windows.Forms.ColumnHeader CH_Author;
		private System.Windows.Forms.ColumnHeader CH_Note;
		private System.Windows.Forms.ColumnHeader CH_envi;
		private System.Windows.Forms.ComboBox cb_game;
		private System.Windows.Forms.ComboBox cb_envi;
		private System.Windows.Forms.Label lbl_Title;
		private System.Windows.Forms.RichTextBox txt_com;
		private System.Windows.Forms.Label lbl_name;
		private System.Windows.Forms.PictureBox img_mod;
		private System.Windows.Forms.Label lbl_auth;
		private System.Windows.Forms.Label lbl_size;
		private System.Windows.Forms.GroupBox gp_mod;
		private System.Windows.Forms.ImageList IconList;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Like the other picture-box buttons, its Tag is the index of its image in the Button,
		/// Button_press and Button_false lists, which share one index layout. An empty Tag marks
		/// the button disabled.
		/// </summary>
		private System.Windows.Forms.PictureBox cmd_install;
		private System.Windows.Forms.PictureBox cmd_help;
		private System.Windows.Forms.PictureBox cmd_tool;
		private System.Windows.Forms.PictureBox cmd_dms;
		private System.Windows.Forms.PictureBox cmd_reduce;
		private System.Windows.Forms.PictureBox cmd_close;
		/// <summary>
		/// Indexed by the menu buttons' Tags: close 0, DMS 1, help 2, reduce 3, tool 4. Menu_off is
		/// indexed the same way.
		/// </summary>
		private System.Windows.Forms.ImageList Menu_on;
		private System.Windows.Forms.ImageList Menu_off;
		private System.Windows.Forms.ImageList Button;
		private System.Windows.Forms.ImageList Button_press;
		private System.Windows.Forms.ImageList Button_false;
		private System.Windows.Forms.PictureBox cmd_default;
		private System.Windows.Forms.PictureBox cmd_dlall;
		private System.Windows.Forms.PictureBox cmd_delall;
		/// <summary>
		/// A 200 ms one-shot delay between a selection change and the image download thread.
		/// </summary>
		private System.Windows.Forms.Timer toc;
		/// <summary>
		/// Overlay panel holding the progress text. affmessage shows and hides it while an
		/// environment operation runs.
		/// </summary>
		private System.Windows.Forms.Panel PanelMessage;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lbl_message;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ImageList SiteVisite;
		private System.Windows.Forms.PictureBox cmd_info;
		/// <summary>
		/// The mod of the selected row, set in lst_mods_SelectedIndexChanged. The install, default
		/// and info buttons read it, and so does the image thread.
		/// </summary>
		private MOD.ModClass CurrentMod;
		/// <summary>
		/// The full catalogue together with the three game install paths. It is replaced only in
		/// Form1_Load and reloaded in place by cmd_tool_Click.
		/// </summary>
		private MOD.GestionModClass AllMod;
		/// <summary>
		/// The filtered copy of AllMod shown in the list. It is recreated on every filtreValue
		/// call, which invalidates earlier row indices.
		/// </summary>
		private MOD.GestionModClass ViewMod;
		/// <summary>
		/// Holds the environment objects only for games whose path is set. getEnv returns the
		/// environment for a mod's convert2DMS value.
		/// </summary>
		private clsEnvirList DMSList;
		/// <summary>
		/// Environment of the selected mod, used to compare its current mod name with the selected
		/// mod's zip name.
		/// </summary>
		private clsEnvir DMSEnvi;
		private System.Windows.Forms.PictureBox cmd_checkall;
		private System.Windows.Forms.PictureBox cmd_UnCheckall;
		private System.Windows.Forms.ImageList CheckButton;
		private System.Windows.Forms.CheckBox checkNew;
		private System.Windows.Forms.CheckBox checkUpdate;
		private System.Windows.Forms.CheckBox checkInst;
		private System.Windows.Forms.ComboBox cb_statut;
		private System.Windows.Forms.CheckBox checkBan;
		/// <summary>
		/// The most recent image download thread, kept so cmd_close_Click can abort it.
		/// </summary>
		private Thread thzImage;
		/// <summary>
		/// Used with ReleaseCapture by deplace to start a window move from the title label.
		/// </summary>
		[DllImport("User32.dll")]
		private static extern int SendMessage(IntPtr hwnd,int wMsg,int wParam,bool lParam);
		[DllImport("User32.dll")]
		private static extern bool ReleaseCapture();

		/// <summary>
		/// Only the controls are built here. Images, the catalogue and the environments are set up
		/// in Form1_Load.
		/// </summary>
		public Form1()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
		}


		/// <summary>
		/// The components container owns the image lists, the timer and the tooltip, so disposing
		/// it releases them with the form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "",
																													  "a",
																													  "z",
																													  "e",
																													  "r",
																													  "t",
																													  "y"}, 0);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.lst_mods = new System.Windows.Forms.ListView();
			this.CH_check = new System.Windows.Forms.ColumnHeader();
			this.CH_statut = new System.Windows.Forms.ColumnHeader();
			this.CH_Name = new System.Windows.Forms.ColumnHeader();
			this.CH_Author = new System.Windows.Forms.ColumnHeader();
			this.CH_Note = new System.Windows.Forms.ColumnHeader();
			this.CH_envi = new System.Windows.Forms.ColumnHeader();
			this.IconList = new System.Windows.Forms.ImageList(this.components);
			this.cb_game = new System.Windows.Forms.ComboBox();
			this.cb_envi = new System.Windows.Forms.ComboBox();
			this.lbl_Title = new System.Windows.Forms.Label();
			this.gp_mod = new System.Windows.Forms.GroupBox();
			this.cmd_install = new System.Windows.Forms.PictureBox();
			this.txt_com = new System.Windows.Forms.RichTextBox();
			this.lbl_name = new System.Windows.Forms.Label();
			this.img_mod = new System.Windows.Forms.PictureBox();
			this.lbl_auth = new System.Windows.Forms.Label();
			this.lbl_size = new System.Windows.Forms.Label();
			this.cmd_default = new System.Windows.Forms.PictureBox();
			this.cmd_info = new System.Windows.Forms.PictureBox();
			this.Button = new System.Windows.Forms.ImageList(this.components);
			this.cmd_help = new System.Windows.Forms.PictureBox();
			this.cmd_tool = new System.Windows.Forms.PictureBox();
			this.cmd_dms = new System.Windows.Forms.PictureBox();
			this.cmd_reduce = new System.Windows.Forms.PictureBox();
			this.cmd_close = new System.Windows.Forms.PictureBox();
			this.Menu_on = new System.Windows.Forms.ImageList(this.components);
			this.Menu_off = new System.Windows.Forms.ImageList(this.components);
			this.Button_press = new System.Windows.Forms.ImageList(this.components);
			this.Button_false = new System.Windows.Forms.ImageList(this.components);
			this.cmd_dlall = new System.Windows.Forms.PictureBox();
			this.cmd_delall = new System.Windows.Forms.PictureBox();
			this.toc = new System.Windows.Forms.Timer(this.components);
			this.PanelMessage = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lbl_message = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cmd_checkall = new System.Windows.Forms.PictureBox();
			this.cmd_UnCheckall = new System.Windows.Forms.PictureBox();
			this.SiteVisite = new System.Windows.Forms.ImageList(this.components);
			this.CheckButton = new System.Windows.Forms.ImageList(this.components);
			this.checkNew = new System.Windows.Forms.CheckBox();
			this.checkUpdate = new System.Windows.Forms.CheckBox();
			this.checkInst = new System.Windows.Forms.CheckBox();
			this.cb_statut = new System.Windows.Forms.ComboBox();
			this.checkBan = new System.Windows.Forms.CheckBox();
			this.gp_mod.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmd_install)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.img_mod)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_default)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_info)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_help)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_tool)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_dms)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_reduce)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_close)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_dlall)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_delall)).BeginInit();
			this.PanelMessage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_checkall)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_UnCheckall)).BeginInit();
			this.SuspendLayout();
			// 
			// lst_mods
			// 
			this.lst_mods.AllowColumnReorder = true;
			this.lst_mods.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lst_mods.CheckBoxes = true;
			this.lst_mods.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.CH_check,
																					   this.CH_statut,
																					   this.CH_Name,
																					   this.CH_Author,
																					   this.CH_Note,
																					   this.CH_envi});
			this.lst_mods.FullRowSelect = true;
			this.lst_mods.GridLines = true;
			listViewItem1.StateImageIndex = 0;
			this.lst_mods.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					 listViewItem1});
			this.lst_mods.Location = new System.Drawing.Point(64, 104);
			this.lst_mods.Name = "lst_mods";
			this.lst_mods.Size = new System.Drawing.Size(536, 160);
			this.lst_mods.SmallImageList = this.IconList;
			this.lst_mods.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lst_mods.TabIndex = 2;
			this.lst_mods.UseCompatibleStateImageBehavior = false;
			this.lst_mods.View = System.Windows.Forms.View.Details;
			this.lst_mods.SelectedIndexChanged += new System.EventHandler(this.lst_mods_SelectedIndexChanged);
			this.lst_mods.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lst_mods_ItemCheck);
			this.lst_mods.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lst_mods_ColumnClick);
			// 
			// CH_check
			// 
			this.CH_check.Text = "";
			this.CH_check.Width = 42;
			// 
			// CH_statut
			// 
			this.CH_statut.Text = "";
			// 
			// CH_Name
			// 
			this.CH_Name.Text = "Name";
			this.CH_Name.Width = 131;
			// 
			// CH_Author
			// 
			this.CH_Author.Text = "Author";
			this.CH_Author.Width = 144;
			// 
			// CH_Note
			// 
			this.CH_Note.Text = "Note";
			this.CH_Note.Width = 46;
			// 
			// CH_envi
			// 
			this.CH_envi.Text = "Envi";
			this.CH_envi.Width = 89;
			// 
			// IconList
			// 
			this.IconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IconList.ImageStream")));
			this.IconList.TransparentColor = System.Drawing.Color.Transparent;
			this.IconList.Images.SetKeyName(0, "");
			this.IconList.Images.SetKeyName(1, "");
			this.IconList.Images.SetKeyName(2, "TMN.bmp");
			// 
			// cb_game
			// 
			this.cb_game.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb_game.Items.AddRange(new object[] {
														 "All",
														 "TM Original",
														 "TM Sunrise",
														 "TM Nation"});
			this.cb_game.Location = new System.Drawing.Point(264, 72);
			this.cb_game.Name = "cb_game";
			this.cb_game.Size = new System.Drawing.Size(128, 21);
			this.cb_game.TabIndex = 4;
			this.cb_game.SelectedIndexChanged += new System.EventHandler(this.filtreValue);
			// 
			// cb_envi
			// 
			this.cb_envi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb_envi.Items.AddRange(new object[] {
														 "All",
														 "Snow",
														 "Speed",
														 "Rally",
														 "Island",
														 "Bay",
														 "Coast",
														 "Stadium"});
			this.cb_envi.Location = new System.Drawing.Point(431, 72);
			this.cb_envi.Name = "cb_envi";
			this.cb_envi.Size = new System.Drawing.Size(128, 21);
			this.cb_envi.TabIndex = 3;
			this.cb_envi.SelectedIndexChanged += new System.EventHandler(this.filtreValue);
			// 
			// lbl_Title
			// 
			this.lbl_Title.BackColor = System.Drawing.Color.Transparent;
			this.lbl_Title.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbl_Title.ForeColor = System.Drawing.Color.White;
			this.lbl_Title.Location = new System.Drawing.Point(24, 11);
			this.lbl_Title.Name = "lbl_Title";
			this.lbl_Title.Size = new System.Drawing.Size(504, 32);
			this.lbl_Title.TabIndex = 14;
			this.lbl_Title.Text = "   Easy Mod Downloader ";
			this.lbl_Title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbl_Title.Click += new System.EventHandler(this.lbl_Title_Click);
			this.lbl_Title.MouseDown += new System.Windows.Forms.MouseEventHandler(this.deplace);
			// 
			// gp_mod
			// 
			this.gp_mod.BackColor = System.Drawing.Color.Transparent;
			this.gp_mod.Controls.Add(this.cmd_install);
			this.gp_mod.Controls.Add(this.txt_com);
			this.gp_mod.Controls.Add(this.lbl_name);
			this.gp_mod.Controls.Add(this.img_mod);
			this.gp_mod.Controls.Add(this.lbl_auth);
			this.gp_mod.Controls.Add(this.lbl_size);
			this.gp_mod.Controls.Add(this.cmd_default);
			this.gp_mod.Controls.Add(this.cmd_info);
			this.gp_mod.Location = new System.Drawing.Point(32, 296);
			this.gp_mod.Name = "gp_mod";
			this.gp_mod.Size = new System.Drawing.Size(648, 200);
			this.gp_mod.TabIndex = 15;
			this.gp_mod.TabStop = false;
			this.gp_mod.EnabledChanged += new System.EventHandler(this.gp_mod_EnabledChanged);
			// 
			// cmd_install
			// 
			this.cmd_install.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_install.Location = new System.Drawing.Point(584, 88);
			this.cmd_install.Name = "cmd_install";
			this.cmd_install.Size = new System.Drawing.Size(48, 48);
			this.cmd_install.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_install.TabIndex = 20;
			this.cmd_install.TabStop = false;
			this.cmd_install.Tag = "2";
			this.cmd_install.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
			this.cmd_install.Click += new System.EventHandler(this.cmd_install_Click);
			this.cmd_install.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
			// 
			// txt_com
			// 
			this.txt_com.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.txt_com.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_com.Location = new System.Drawing.Point(232, 88);
			this.txt_com.Name = "txt_com";
			this.txt_com.ReadOnly = true;
			this.txt_com.Size = new System.Drawing.Size(336, 96);
			this.txt_com.TabIndex = 17;
			this.txt_com.Text = "";
			// 
			// lbl_name
			// 
			this.lbl_name.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(246)), ((System.Byte)(247)), ((System.Byte)(249)));
			this.lbl_name.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbl_name.Location = new System.Drawing.Point(240, 24);
			this.lbl_name.Name = "lbl_name";
			this.lbl_name.Size = new System.Drawing.Size(144, 16);
			this.lbl_name.TabIndex = 16;
			// 
			// img_mod
			// 
			this.img_mod.BackColor = System.Drawing.Color.Transparent;
			this.img_mod.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.img_mod.Location = new System.Drawing.Point(12, 24);
			this.img_mod.Name = "img_mod";
			this.img_mod.Size = new System.Drawing.Size(208, 160);
			this.img_mod.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.img_mod.TabIndex = 13;
			this.img_mod.TabStop = false;
			// 
			// lbl_auth
			// 
			this.lbl_auth.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(246)), ((System.Byte)(247)), ((System.Byte)(249)));
			this.lbl_auth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.lbl_auth.Location = new System.Drawing.Point(424, 24);
			this.lbl_auth.Name = "lbl_auth";
			this.lbl_auth.Size = new System.Drawing.Size(136, 16);
			this.lbl_auth.TabIndex = 15;
			// 
			// lbl_size
			// 
			this.lbl_size.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(246)), ((System.Byte)(247)), ((System.Byte)(249)));
			this.lbl_size.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.lbl_size.Location = new System.Drawing.Point(240, 64);
			this.lbl_size.Name = "lbl_size";
			this.lbl_size.Size = new System.Drawing.Size(96, 16);
			this.lbl_size.TabIndex = 14;
			// 
			// cmd_default
			// 
			this.cmd_default.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_default.Location = new System.Drawing.Point(584, 144);
			this.cmd_default.Name = "cmd_default";
			this.cmd_default.Size = new System.Drawing.Size(48, 48);
			this.cmd_default.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_default.TabIndex = 20;
			this.cmd_default.TabStop = false;
			this.cmd_default.Tag = "1";
			this.cmd_default.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
			this.cmd_default.Click += new System.EventHandler(this.cmd_default_Click);
			this.cmd_default.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
			// 
			// cmd_info
			// 
			this.cmd_info.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_info.Location = new System.Drawing.Point(584, 32);
			this.cmd_info.Name = "cmd_info";
			this.cmd_info.Size = new System.Drawing.Size(48, 48);
			this.cmd_info.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_info.TabIndex = 20;
			this.cmd_info.TabStop = false;
			this.cmd_info.Tag = "7";
			this.cmd_info.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
			this.cmd_info.Click += new System.EventHandler(this.cmd_info_Click);
			this.cmd_info.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
			// 
			// Button
			// 
			this.Button.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Button.ImageStream")));
			this.Button.TransparentColor = System.Drawing.Color.Transparent;
			this.Button.Images.SetKeyName(0, "");
			this.Button.Images.SetKeyName(1, "");
			this.Button.Images.SetKeyName(2, "");
			this.Button.Images.SetKeyName(3, "");
			this.Button.Images.SetKeyName(4, "");
			this.Button.Images.SetKeyName(5, "");
			this.Button.Images.SetKeyName(6, "");
			this.Button.Images.SetKeyName(7, "");
			// 
			// cmd_help
			// 
			this.cmd_help.BackColor = System.Drawing.Color.Transparent;
			this.cmd_help.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_help.Image = ((System.Drawing.Image)((resources.GetObject("cmd_help.Image"))));
			this.cmd_help.Location = new System.Drawing.Point(600, 11);
			this.cmd_help.Name = "cmd_help";
			this.cmd_help.Size = new System.Drawing.Size(23, 26);
			this.cmd_help.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_help.TabIndex = 21;
			this.cmd_help.TabStop = false;
			this.cmd_help.Tag = "2";
			this.toolTip1.SetToolTip(this.cmd_help, "Help");
			this.cmd_help.MouseLeave += new System.EventHandler(this.Menu_MouseLeave);
			this.cmd_help.Click += new System.EventHandler(this.cmd_help_Click);
			this.cmd_help.MouseEnter += new System.EventHandler(this.Menu_MouseEnter);
			// 
			// cmd_tool
			// 
			this.cmd_tool.BackColor = System.Drawing.Color.Transparent;
			this.cmd_tool.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_tool.Image = ((System.Drawing.Image)((resources.GetObject("cmd_tool.Image"))));
			this.cmd_tool.Location = new System.Drawing.Point(568, 11);
			this.cmd_tool.Name = "cmd_tool";
			this.cmd_tool.Size = new System.Drawing.Size(23, 26);
			this.cmd_tool.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_tool.TabIndex = 21;
			this.cmd_tool.TabStop = false;
			this.cmd_tool.Tag = "4";
			this.toolTip1.SetToolTip(this.cmd_tool, "Option");
			this.cmd_tool.MouseLeave += new System.EventHandler(this.Menu_MouseLeave);
			this.cmd_tool.Click += new System.EventHandler(this.cmd_tool_Click);
			this.cmd_tool.MouseEnter += new System.EventHandler(this.Menu_MouseEnter);
			// 
			// cmd_dms
			// 
			this.cmd_dms.BackColor = System.Drawing.Color.Transparent;
			this.cmd_dms.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_dms.Image = ((System.Drawing.Image)((resources.GetObject("cmd_dms.Image"))));
			this.cmd_dms.Location = new System.Drawing.Point(536, 11);
			this.cmd_dms.Name = "cmd_dms";
			this.cmd_dms.Size = new System.Drawing.Size(23, 26);
			this.cmd_dms.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_dms.TabIndex = 21;
			this.cmd_dms.TabStop = false;
			this.cmd_dms.Tag = "1";
			this.toolTip1.SetToolTip(this.cmd_dms, "DMS restaure environment");
			this.cmd_dms.MouseLeave += new System.EventHandler(this.Menu_MouseLeave);
			this.cmd_dms.Click += new System.EventHandler(this.cmd_dms_Click);
			this.cmd_dms.MouseEnter += new System.EventHandler(this.Menu_MouseEnter);
			// 
			// cmd_reduce
			// 
			this.cmd_reduce.BackColor = System.Drawing.Color.Transparent;
			this.cmd_reduce.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_reduce.Image = ((System.Drawing.Image)((resources.GetObject("cmd_reduce.Image"))));
			this.cmd_reduce.Location = new System.Drawing.Point(632, 11);
			this.cmd_reduce.Name = "cmd_reduce";
			this.cmd_reduce.Size = new System.Drawing.Size(23, 26);
			this.cmd_reduce.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_reduce.TabIndex = 21;
			this.cmd_reduce.TabStop = false;
			this.cmd_reduce.Tag = "3";
			this.toolTip1.SetToolTip(this.cmd_reduce, "Reduce Application");
			this.cmd_reduce.MouseLeave += new System.EventHandler(this.Menu_MouseLeave);
			this.cmd_reduce.Click += new System.EventHandler(this.cmd_reduce_Click);
			this.cmd_reduce.MouseEnter += new System.EventHandler(this.Menu_MouseEnter);
			// 
			// cmd_close
			// 
			this.cmd_close.BackColor = System.Drawing.Color.Transparent;
			this.cmd_close.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_close.Image = ((System.Drawing.Image)((resources.GetObject("cmd_close.Image"))));
			this.cmd_close.Location = new System.Drawing.Point(664, 11);
			this.cmd_close.Name = "cmd_close";
			this.cmd_close.Size = new System.Drawing.Size(23, 26);
			this.cmd_close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_close.TabIndex = 21;
			this.cmd_close.TabStop = false;
			this.cmd_close.Tag = "0";
			this.toolTip1.SetToolTip(this.cmd_close, "Close application");
			this.cmd_close.MouseLeave += new System.EventHandler(this.Menu_MouseLeave);
			this.cmd_close.Click += new System.EventHandler(this.cmd_close_Click);
			this.cmd_close.MouseEnter += new System.EventHandler(this.Menu_MouseEnter);
			// 
			// Menu_on
			// 
			this.Menu_on.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Menu_on.ImageStream")));
			this.Menu_on.TransparentColor = System.Drawing.Color.Transparent;
			this.Menu_on.Images.SetKeyName(0, "");
			this.Menu_on.Images.SetKeyName(1, "");
			this.Menu_on.Images.SetKeyName(2, "");
			this.Menu_on.Images.SetKeyName(3, "");
			this.Menu_on.Images.SetKeyName(4, "");
			// 
			// Menu_off
			// 
			this.Menu_off.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Menu_off.ImageStream")));
			this.Menu_off.TransparentColor = System.Drawing.Color.Transparent;
			this.Menu_off.Images.SetKeyName(0, "");
			this.Menu_off.Images.SetKeyName(1, "");
			this.Menu_off.Images.SetKeyName(2, "");
			this.Menu_off.Images.SetKeyName(3, "");
			this.Menu_off.Images.SetKeyName(4, "");
			// 
			// Button_press
			// 
			this.Button_press.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Button_press.ImageStream")));
			this.Button_press.TransparentColor = System.Drawing.Color.Transparent;
			this.Button_press.Images.SetKeyName(0, "");
			this.Button_press.Images.SetKeyName(1, "");
			this.Button_press.Images.SetKeyName(2, "");
			this.Button_press.Images.SetKeyName(3, "");
			this.Button_press.Images.SetKeyName(4, "");
			this.Button_press.Images.SetKeyName(5, "");
			this.Button_press.Images.SetKeyName(6, "");
			this.Button_press.Images.SetKeyName(7, "");
			// 
			// Button_false
			// 
			this.Button_false.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Button_false.ImageStream")));
			this.Button_false.TransparentColor = System.Drawing.Color.Transparent;
			this.Button_false.Images.SetKeyName(0, "");
			this.Button_false.Images.SetKeyName(1, "");
			this.Button_false.Images.SetKeyName(2, "");
			this.Button_false.Images.SetKeyName(3, "");
			this.Button_false.Images.SetKeyName(4, "");
			this.Button_false.Images.SetKeyName(5, "");
			this.Button_false.Images.SetKeyName(6, "");
			this.Button_false.Images.SetKeyName(7, "");
			// 
			// cmd_dlall
			// 
			this.cmd_dlall.BackColor = System.Drawing.Color.Transparent;
			this.cmd_dlall.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_dlall.Location = new System.Drawing.Point(624, 120);
			this.cmd_dlall.Name = "cmd_dlall";
			this.cmd_dlall.Size = new System.Drawing.Size(48, 48);
			this.cmd_dlall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_dlall.TabIndex = 24;
			this.cmd_dlall.TabStop = false;
			this.cmd_dlall.Tag = "4";
			this.toolTip1.SetToolTip(this.cmd_dlall, "Download all checked mod");
			this.cmd_dlall.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
			this.cmd_dlall.Click += new System.EventHandler(this.cmd_dlall_Click);
			this.cmd_dlall.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
			// 
			// cmd_delall
			// 
			this.cmd_delall.BackColor = System.Drawing.Color.Transparent;
			this.cmd_delall.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_delall.Location = new System.Drawing.Point(624, 200);
			this.cmd_delall.Name = "cmd_delall";
			this.cmd_delall.Size = new System.Drawing.Size(48, 48);
			this.cmd_delall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_delall.TabIndex = 23;
			this.cmd_delall.TabStop = false;
			this.cmd_delall.Tag = "0";
			this.cmd_delall.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
			this.cmd_delall.Click += new System.EventHandler(this.cmd_delall_Click);
			this.cmd_delall.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
			// 
			// toc
			// 
			this.toc.Interval = 200;
			this.toc.Tick += new System.EventHandler(this.toc_Tick);
			// 
			// PanelMessage
			// 
			this.PanelMessage.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(122)), ((System.Byte)(165)), ((System.Byte)(218)));
			this.PanelMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PanelMessage.Controls.Add(this.groupBox1);
			this.PanelMessage.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			this.PanelMessage.Location = new System.Drawing.Point(104, 212);
			this.PanelMessage.Name = "PanelMessage";
			this.PanelMessage.Size = new System.Drawing.Size(512, 136);
			this.PanelMessage.TabIndex = 25;
			this.PanelMessage.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lbl_message);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(8, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(496, 128);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// lbl_message
			// 
			this.lbl_message.Font = new System.Drawing.Font("Arial Black", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbl_message.ForeColor = System.Drawing.Color.White;
			this.lbl_message.Location = new System.Drawing.Point(24, 24);
			this.lbl_message.Name = "lbl_message";
			this.lbl_message.Size = new System.Drawing.Size(456, 40);
			this.lbl_message.TabIndex = 0;
			this.lbl_message.Text = "coucou";
			this.lbl_message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial Black", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(24, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(456, 40);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please wait ...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox1.Location = new System.Drawing.Point(552, 516);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(130, 35);
			this.pictureBox1.TabIndex = 26;
			this.pictureBox1.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBox1, "Visite the Website");
			this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
			// 
			// cmd_checkall
			// 
			this.cmd_checkall.BackColor = System.Drawing.Color.Transparent;
			this.cmd_checkall.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_checkall.Location = new System.Drawing.Point(72, 268);
			this.cmd_checkall.Name = "cmd_checkall";
			this.cmd_checkall.Size = new System.Drawing.Size(93, 24);
			this.cmd_checkall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_checkall.TabIndex = 27;
			this.cmd_checkall.TabStop = false;
			this.cmd_checkall.Tag = "0";
			this.toolTip1.SetToolTip(this.cmd_checkall, "Check all");
			this.cmd_checkall.MouseLeave += new System.EventHandler(this.cmd_checkall_MouseLeave);
			this.cmd_checkall.Click += new System.EventHandler(this.cmd_checkall_Click);
			this.cmd_checkall.MouseEnter += new System.EventHandler(this.cmd_checkall_MouseEnter);
			// 
			// cmd_UnCheckall
			// 
			this.cmd_UnCheckall.BackColor = System.Drawing.Color.Transparent;
			this.cmd_UnCheckall.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmd_UnCheckall.Location = new System.Drawing.Point(176, 268);
			this.cmd_UnCheckall.Name = "cmd_UnCheckall";
			this.cmd_UnCheckall.Size = new System.Drawing.Size(93, 24);
			this.cmd_UnCheckall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.cmd_UnCheckall.TabIndex = 27;
			this.cmd_UnCheckall.TabStop = false;
			this.cmd_UnCheckall.Tag = "2";
			this.toolTip1.SetToolTip(this.cmd_UnCheckall, "Uncheck all");
			this.cmd_UnCheckall.MouseLeave += new System.EventHandler(this.cmd_checkall_MouseLeave);
			this.cmd_UnCheckall.Click += new System.EventHandler(this.cmd_UnCheckall_Click);
			this.cmd_UnCheckall.MouseEnter += new System.EventHandler(this.cmd_checkall_MouseEnter);
			// 
			// SiteVisite
			// 
			this.SiteVisite.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SiteVisite.ImageStream")));
			this.SiteVisite.TransparentColor = System.Drawing.Color.Transparent;
			this.SiteVisite.Images.SetKeyName(0, "");
			this.SiteVisite.Images.SetKeyName(1, "");
			// 
			// CheckButton
			// 
			this.CheckButton.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("CheckButton.ImageStream")));
			this.CheckButton.TransparentColor = System.Drawing.Color.Transparent;
			this.CheckButton.Images.SetKeyName(0, "");
			this.CheckButton.Images.SetKeyName(1, "");
			this.CheckButton.Images.SetKeyName(2, "");
			this.CheckButton.Images.SetKeyName(3, "");
			// 
			// checkNew
			// 
			this.checkNew.AutoSize = true;
			this.checkNew.BackColor = System.Drawing.Color.Transparent;
			this.checkNew.Checked = true;
			this.checkNew.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkNew.Location = new System.Drawing.Point(113, 63);
			this.checkNew.Name = "checkNew";
			this.checkNew.Size = new System.Drawing.Size(48, 17);
			this.checkNew.TabIndex = 28;
			this.checkNew.Text = "New";
			this.checkNew.UseVisualStyleBackColor = false;
			this.checkNew.CheckedChanged += new System.EventHandler(this.filtreValue);
			// 
			// checkUpdate
			// 
			this.checkUpdate.AutoSize = true;
			this.checkUpdate.BackColor = System.Drawing.Color.Transparent;
			this.checkUpdate.Checked = true;
			this.checkUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkUpdate.Location = new System.Drawing.Point(113, 81);
			this.checkUpdate.Name = "checkUpdate";
			this.checkUpdate.Size = new System.Drawing.Size(61, 17);
			this.checkUpdate.TabIndex = 29;
			this.checkUpdate.Text = "Update";
			this.checkUpdate.UseVisualStyleBackColor = false;
			this.checkUpdate.CheckedChanged += new System.EventHandler(this.filtreValue);
			// 
			// checkInst
			// 
			this.checkInst.AutoSize = true;
			this.checkInst.BackColor = System.Drawing.Color.Transparent;
			this.checkInst.Checked = true;
			this.checkInst.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkInst.Location = new System.Drawing.Point(182, 63);
			this.checkInst.Name = "checkInst";
			this.checkInst.Size = new System.Drawing.Size(53, 17);
			this.checkInst.TabIndex = 29;
			this.checkInst.Text = "Install";
			this.checkInst.UseVisualStyleBackColor = false;
			this.checkInst.CheckedChanged += new System.EventHandler(this.filtreValue);
			// 
			// cb_statut
			// 
			this.cb_statut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb_statut.Items.AddRange(new object[] {
														   "All",
														   "New",
														   "Update",
														   "Installed",
														   "Ban"});
			this.cb_statut.Location = new System.Drawing.Point(315, 20);
			this.cb_statut.Name = "cb_statut";
			this.cb_statut.Size = new System.Drawing.Size(128, 21);
			this.cb_statut.TabIndex = 5;
			this.cb_statut.SelectedIndexChanged += new System.EventHandler(this.filtreValue);
			// 
			// checkBan
			// 
			this.checkBan.AutoSize = true;
			this.checkBan.BackColor = System.Drawing.Color.Transparent;
			this.checkBan.Location = new System.Drawing.Point(182, 79);
			this.checkBan.Name = "checkBan";
			this.checkBan.Size = new System.Drawing.Size(45, 17);
			this.checkBan.TabIndex = 29;
			this.checkBan.Text = "Ban";
			this.checkBan.UseVisualStyleBackColor = false;
			this.checkBan.CheckedChanged += new System.EventHandler(this.filtreValue);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(720, 560);
			this.Controls.Add(this.checkUpdate);
			this.Controls.Add(this.checkInst);
			this.Controls.Add(this.checkBan);
			this.Controls.Add(this.checkNew);
			this.Controls.Add(this.PanelMessage);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.cmd_dlall);
			this.Controls.Add(this.cmd_delall);
			this.Controls.Add(this.cmd_help);
			this.Controls.Add(this.gp_mod);
			this.Controls.Add(this.lbl_Title);
			this.Controls.Add(this.cb_statut);
			this.Controls.Add(this.lst_mods);
			this.Controls.Add(this.cb_game);
			this.Controls.Add(this.cb_envi);
			this.Controls.Add(this.cmd_tool);
			this.Controls.Add(this.cmd_dms);
			this.Controls.Add(this.cmd_reduce);
			this.Controls.Add(this.cmd_close);
			this.Controls.Add(this.cmd_UnCheckall);
			this.Controls.Add(this.cmd_checkall);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "EMD";
			this.TransparencyKey = System.Drawing.Color.Magenta;
			this.Load += new System.EventHandler(this.Form1_Load);
			this.gp_mod.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cmd_install)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.img_mod)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_default)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_info)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_help)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_tool)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_dms)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_reduce)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_close)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_dlall)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_delall)).EndInit();
			this.PanelMessage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_checkall)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmd_UnCheckall)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
  
		/// <summary>
		/// Windows Forms and the shell dialogs need a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{
  
			// Run blocks until the form closes. Closing the form ends the process.
			Application.Run(new Form1());
		} 
  
		//Gestion bouton et menu
		private void cmd_close_Click(object sender, System.EventArgs e)
		{
			// The image thread may still be waiting on its request when the window closes.
			if(thzImage != null)
					thzImage.Abort();
			// The ban list is written back on close so bans persist between sessions.
			AllMod.saveBan(Application.StartupPath + "\\ban.lst");
			Close();
		}



		private void deplace(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            // Releasing the mouse capture and sending WM_SYSCOMMAND with the move code lets a drag
            // on the title label move the borderless window.
            ReleaseCapture();
            SendMessage(this.Handle, 0x112, 0xf012, false);
		}

		/// <summary>
		/// The update check runs first. The button images are then set from their Tags, the filters
		/// get defaults, the options and ban files are created if missing, the catalogue loads, the
		/// first list is drawn and the environments are registered.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{


            // A missing key or any value other than "False" turns the update check on.
            if (INI.INI.LireINI("UPDATE", "AUTO", Application.StartupPath + "\\Option.ini") != "False")
            {
                // The update check is left to the EasyUpdate library. The program name key "emd"
                // is passed to each of its calls.
                EasyUpdateDll.EasyUpdate eup = new EasyUpdateDll.EasyUpdate();
                // A new version is offered whenever the local and remote version strings differ.
                if (eup.getMyVersion("emd") != eup.getVersion("emd"))
                {
                    if (MessageBox.Show("A new version is available\nInstall it ?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        eup.DownloadNewVersion("emd");
                    }
                }
                // The version is appended only when the update check ran.
                lbl_Title.Text += eup.getMyVersion("emd");
                this.Text += eup.getMyVersion("emd");
            }


			// Each button's initial image index comes from its designer Tag.
			cmd_install.Image = Button.Images[Convert.ToInt32(cmd_install.Tag)];
			// Download-all uses disabled image 4 and ban uses disabled image 0, because no row is
			// checked yet.
			cmd_dlall.Image = Button_false.Images[Convert.ToInt32(cmd_dlall.Tag)];
			cmd_info.Image = Button.Images[Convert.ToInt32(cmd_info.Tag)];
			cmd_delall.Image = Button_false.Images[Convert.ToInt32(cmd_delall.Tag)];
			// After the disabled image is set, the Tags of the download-all and ban buttons are
			// blanked. This marks them disabled until rows are checked.
			cmd_dlall.Tag = "";
			cmd_delall.Tag = "";
			cmd_default.Image = Button.Images[Convert.ToInt32(cmd_default.Tag)];
			cmd_checkall.Image = CheckButton.Images[Convert.ToInt32(cmd_checkall.Tag)];
			cmd_UnCheckall.Image = CheckButton.Images[Convert.ToInt32(cmd_UnCheckall.Tag)];
			// These fixed indices match the designer Tags of the five menu buttons, so
			// Menu_MouseLeave restores the same images later.
			cmd_close.Image= Menu_on.Images[0];
			cmd_dms.Image = Menu_on.Images[1];
			cmd_help.Image = Menu_on.Images[2];
			cmd_reduce.Image = Menu_on.Images[3];
			cmd_tool.Image = Menu_on.Images[4];
			pictureBox1.Image=SiteVisite.Images[0];
			// Changing Enabled raises gp_mod_EnabledChanged, which puts the install, default and
			// info buttons on their disabled images.
			gp_mod.Enabled = false;
			// Each SelectedIndex assignment raises filtreValue, but AllMod is still null here, so
			// nothing is filtered until the explicit filtre call below.
			cb_envi.SelectedIndex = 0;
			cb_game.SelectedIndex = 0;
			cb_statut.SelectedIndex = 0;
			// On first run Option.ini is created with empty paths. An empty path means that game
			// is not configured, and its environments are skipped below.
			if(File.Exists(Application.StartupPath + "\\Option.ini") == false)
			{
				File.Create(Application.StartupPath + "\\Option.ini").Close();
				INI.INI.EcrireINI("PATH","TMS","",Application.StartupPath + "\\Option.ini");
				INI.INI.EcrireINI("PATH","TMO","",Application.StartupPath + "\\Option.ini");
				INI.INI.EcrireINI("PATH","TMN","",Application.StartupPath + "\\Option.ini");
				INI.INI.EcrireINI("PROXY","NAME","",Application.StartupPath + "\\Option.ini");
				INI.INI.EcrireINI("PROXY","PORT","",Application.StartupPath + "\\Option.ini");
			}
			// An empty ban list is created so loadFromUrl and saveBan always find the file.
			if(File.Exists(Application.StartupPath + "\\ban.lst") == false)
				File.Create(Application.StartupPath + "\\ban.lst").Close();
			// The paths must be assigned before createPath and loadFromUrl, which run against
			// them.
			AllMod = new MOD.GestionModClass();
			AllMod.tmspath = INI.INI.LireINI("PATH","TMS",Application.StartupPath + "\\Option.ini");
			AllMod.tmopath = INI.INI.LireINI("PATH","TMO",Application.StartupPath + "\\Option.ini");
			AllMod.tmnpath = INI.INI.LireINI("PATH","TMN",Application.StartupPath + "\\Option.ini");
			AllMod.createPath();
			// The catalogue address and the ban list file are both passed to the loader.
			AllMod.loadFromUrl("http://mods.example/dlMod/EMDmodXML.php",Application.StartupPath + "\\ban.lst");
			// ViewMod is built from AllMod and then filtered with all games, environments and
			// statuses for the first display.
			ViewMod = new GestionModClass(AllMod);
			ViewMod.resetfiltre();
			ViewMod.filtre(Game.all,Envi.all,Statut.all,AllMod);
			load_list();

			// Environments are registered only for games whose install path is set. Each
			// environment reports progress through affmessage.
			DMSList = new clsEnvirList(AllMod.tmopath,AllMod.tmspath,AllMod.tmnpath);
			if(AllMod.tmopath != "")
			{
				DMSList.addEnv(EnviName.Snow);
				DMSList.getEnv(EnviName.Snow).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
				DMSList.addEnv(EnviName.Speed);
				DMSList.getEnv(EnviName.Speed).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
				DMSList.addEnv(EnviName.Rally);
				DMSList.getEnv(EnviName.Rally).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
			}
			if(AllMod.tmspath != "")
			{
				DMSList.addEnv(EnviName.Island);
				DMSList.getEnv(EnviName.Island).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
				DMSList.addEnv(EnviName.Bay);
				DMSList.getEnv(EnviName.Bay).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
				DMSList.addEnv(EnviName.Coast);
				DMSList.getEnv(EnviName.Coast).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
			}
			if(AllMod.tmnpath != "")
			{
				DMSList.addEnv(EnviName.Stadium);
				DMSList.getEnv(EnviName.Stadium).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
			}
		}

		/// <summary>
		/// Shared handler for the game, environment and status combos and for the four status
		/// checkboxes. It maps the combo texts to Game and Envi values and rebuilds ViewMod, then
		/// applies the checkbox statuses and reloads the list. For example, "TM Sunrise", "Bay" and
		/// New plus Update ticked make two filtre calls, (TMS, bay, news) and (TMS, bay, update).
		/// The status combo is not read here.
		/// </summary>
		private void filtreValue(object sender, System.EventArgs e)
		{
			// A null AllMod marks either the load phase or a nested call caused by the checkbox
			// changes below, and both are ignored.
			if(AllMod != null)
			{
				// An unmatched combo text keeps the all value, as does a null selection.
				Game filtreG = Game.all;
				if(cb_game.SelectedItem != null)
				{
					switch(cb_game.SelectedItem.ToString().ToLower())
					{
						case "all" :
							filtreG = Game.all;
							// The environment list is rebuilt only when the game combo raised the
							// event. Setting SelectedIndex re-enters filtreValue through cb_envi's
							// handler, and there the sender is not cb_game.
							if(sender.Equals(cb_game))
							{
								cb_envi.Items.Clear();
								cb_envi.Items.AddRange(new object[] {"All","Snow","Speed","Rally","Island","Bay","Coast","Stadium"});
								cb_envi.SelectedIndex = 0;
							}
							break;
						case "tm original" :
							filtreG = Game.TMO;
							if(sender.Equals(cb_game))
							{
								cb_envi.Items.Clear();
								cb_envi.Items.AddRange(new object[] {"All","Snow","Speed","Rally"});
								cb_envi.SelectedIndex = 0;
							}
							break;
						case "tm sunrise" :
							filtreG = Game.TMS;
							if(sender.Equals(cb_game))
							{
								cb_envi.Items.Clear();
								cb_envi.Items.AddRange(new object[] {"All","Island","Bay","Coast"});
								cb_envi.SelectedIndex = 0;
							}
							break;
						case "tm nation" :
							filtreG = Game.TMN;
							if(sender.Equals(cb_game))
							{
								cb_envi.Items.Clear();
								cb_envi.Items.AddRange(new object[] {"All","Stadium"});
								cb_envi.SelectedIndex = 0;
							}
							break;
					}
				}
				Envi filtreE = Envi.all;
				if(cb_envi.SelectedItem != null)
				{
					switch(cb_envi.SelectedItem.ToString().ToLower())
					{
						case "all" :
							filtreE = Envi.all;
							break;
						case "bay" :
							filtreE = Envi.bay;
							break;
						case "coast" :
							filtreE = Envi.coast;
							break;
						case "island" :
							filtreE = Envi.island;
							break;
						case "rally" :
							filtreE = Envi.rally;
							break;
						case "snow" :
							filtreE = Envi.snow;
							break;
						case "speed" :
							filtreE = Envi.speed;
							break;
						case "stadium" :
							filtreE = Envi.stadium;
							break;
					}
				}
				// Keeps the catalogue reference while AllMod is cleared around the checkbox
				// changes.
				GestionModClass tempGestion = AllMod;				
				ViewMod = new GestionModClass(AllMod);
				ViewMod.resetfiltre();

				if(checkBan.Checked)
				{
					// AllMod is cleared while the checkboxes are changed. Each Checked assignment
					// raises CheckedChanged, which re-enters filtreValue, and the nested call does
					// nothing while AllMod is null. The reference is restored from tempGestion
					// afterwards.
					AllMod = null;
					checkNew.Checked=false;
					checkUpdate.Checked = false;
					checkInst.Checked = false;
					AllMod = tempGestion;
					// Tag 6 selects the unban image and Tag 0 the ban image in Button_false. The
					// Tag is blanked again after the image is set.
					cmd_delall.Tag = "6";
					ViewMod.filtre(filtreG,filtreE,Statut.ban,AllMod);		
				}
				else
				{
					AllMod = null;
					checkBan.Checked = false;
					AllMod = tempGestion;
					cmd_delall.Tag = "0";
					// Each ticked status box makes its own filtre call against AllMod. Ban is
					// exclusive and clears the other three boxes.
					if(checkNew.Checked)				
						ViewMod.filtre(filtreG,filtreE,Statut.news,AllMod);
					if(checkInst.Checked)
						ViewMod.filtre(filtreG,filtreE,Statut.installed,AllMod);
					if(checkUpdate.Checked)
						ViewMod.filtre(filtreG,filtreE,Statut.update,AllMod);
				}			
				// The image is picked from the Tag before the Tag is blanked. An empty Tag is what
				// the click and hover handlers treat as disabled.
				cmd_delall.Image = Button_false.Images[Convert.ToInt32(cmd_delall.Tag)];
				cmd_delall.Tag = "";
				// The rebuilt rows start unchecked, so the checked New or Update counter starts
				// again from zero.
				lst_mods.Tag = 0;
				load_list();
			}
		}
		/// <summary>
		/// Walks ViewMod with its reset/next cursor and adds one row per mod. The subitems are
		/// status, name, author, note and environment, in the column order. The first cell stays
		/// empty under the checkbox column.
		/// </summary>
		private void load_list()
		{
			lst_mods.Items.Clear();	
			ViewMod.reset();
			while (ViewMod.next()) 
			{					
				ListViewItem itm = new ListViewItem();
				// The cursor's index is stored so later handlers can find the mod again after a
				// sort.
				itm.Tag=ViewMod.currentId;
				// The game enum value minus one is used as the icon index, so the first game value
				// maps to IconList image 0.
				itm.ImageIndex = (int) ViewMod.current.game-1;

				if(ViewMod.current.statut == Statut.news)
				{
					// The status column text and colour follow statut. A note of -1 is shown as an
					// empty cell.
					itm.SubItems[0].ForeColor = Color.Green;
					itm.SubItems.AddRange(new string[] {"New",
														ViewMod.current.Name,
														ViewMod.current.Author,
														(ViewMod.current.note==-1)?"":ViewMod.current.note.ToString(),
														ViewMod.current.getEnviName()});
				}
				else if(ViewMod.current.statut == Statut.ban)
				{
					itm.SubItems[0].ForeColor = Color.Red;
					itm.SubItems.AddRange(new string[] {"Ban",
														ViewMod.current.Name,
														ViewMod.current.Author,
														(ViewMod.current.note==-1)?"":ViewMod.current.note.ToString(),
														ViewMod.current.getEnviName()});
				}
				else if(ViewMod.current.statut == Statut.update)
				{
					itm.SubItems[0].ForeColor = Color.MidnightBlue;
					itm.SubItems.AddRange(new string[] {"Update",
														   ViewMod.current.Name,
														   ViewMod.current.Author,
														(ViewMod.current.note==-1)?"":ViewMod.current.note.ToString(),
														   ViewMod.current.getEnviName()});
				}
				else
				{
					// Any status other than New, Ban or Update, installed included, gets an empty
					// status text.
					itm.SubItems[0].ForeColor = Color.Chocolate;
					itm.SubItems.AddRange(new string[] {"",
														   ViewMod.current.Name,
														   ViewMod.current.Author,
														   (ViewMod.current.note==-1)?"":ViewMod.current.note.ToString(),
														   ViewMod.current.getEnviName()});
				}								
				lst_mods.Items.Add(itm);
			}
			// Stripes are applied after every row exists, since they depend on the final row
			// positions.
			colorizeList();
		}
		/// <summary>
		/// Paints alternating row colours. With five rows, rows 0, 2 and 4 are blue and rows 1 and
		/// 3 are near-white.
		/// </summary>
		private void colorizeList()
		{
			Color c = Color.FromArgb(158,190,228);
			Color b =Color.FromArgb(250,250,250);
			lst_mods.BackColor = b;
			for(int i = 0; i < lst_mods.Items.Count; i++)
			{
				// Even rows get the blue stripe and odd rows the near-white colour.
				if(i%2 == 0)
				{
					lst_mods.Items[i].BackColor = c;
				}
				else
				{
					lst_mods.Items[i].BackColor = b;
				}
			}	
		}

		/// <summary>
		/// Fills the detail panel for the first selected row and sets up the install and default
		/// buttons. Install or erase follows the status. The default button allows setting the
		/// default, restoring it, or nothing, as traced below.
		/// </summary>
		private void lst_mods_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lst_mods.SelectedItems.Count > 0)
			{
				// The row Tag is looked up in ViewMod, so it stays valid only until the next
				// filtreValue rebuild.
				CurrentMod = ViewMod.getValue(Convert.ToInt32(lst_mods.SelectedItems[0].Tag));			
				if(CurrentMod != null)
				{
					// Restarting the timer delays the image fetch by 200 ms after the last
					// selection change. Rapid clicks through the list therefore start only one
					// download.
					toc.Stop();
					toc.Start();
					lbl_name.Text = CurrentMod.Name;
					lbl_auth.Text = CurrentMod.Author;
					// Bytes are shown as megabytes with two decimals: 3145728 / 1048576 = 3, and
					// 1572864 gives 1.5.
					lbl_size.Text = Math.Round(CurrentMod.size/1048576.0,2).ToString() + " Mo";
					txt_com.Text = CurrentMod.comments;
					// Tag 2 selects the install image and Tag 3 the erase image.
					if(CurrentMod.statut == Statut.news || CurrentMod.statut == Statut.update)
					{
						cmd_install.Tag = "2";
						toolTip1.SetToolTip(cmd_install,"Install the mod");
					}
					else
					{
						cmd_install.Tag = "3";
						toolTip1.SetToolTip(cmd_install,"Erase the mod");
					}
					// The Tag was just set to 2 or 3, so the Convert always succeeds here.
					cmd_install.Image = Button.Images[Convert.ToInt32(cmd_install.Tag)];
					gp_mod.Enabled = true;
					// The environment is looked up before the status checks, because the installed
					// branch compares its mod name.
					DMSEnvi = DMSList.getEnv(CurrentMod.convert2DMS());
					// For a banned mod both actions are disabled by blanking their Tags. The
					// method returns before the default button image is reset.
					if(CurrentMod.statut == Statut.ban)
					{					
						// Disabled images 1 and 2 are used for the default and install buttons.
						cmd_default.Image = Button_false.Images[1];
						cmd_default.Tag = "";
						cmd_install.Image = Button_false.Images[2];
						cmd_install.Tag = "";
						return;
					}
					else if(CurrentMod.statut == Statut.news || CurrentMod.statut == Statut.update)
					{
						cmd_default.Image = Button_false.Images[1];
						cmd_default.Tag = "";
						return;
					}
					else if(CurrentMod.getZipName() == DMSEnvi.GetModName())
					{
						cmd_default.Tag = "5";
						toolTip1.SetToolTip(cmd_default,"Restore default environment");
					}
					else
					{
						cmd_default.Tag = "1";
						toolTip1.SetToolTip(cmd_default,"Install Default Mod");
					}
					cmd_default.Image = Button.Images[Convert.ToInt32(cmd_default.Tag)];


				}
			}
		}
		/// <summary>
		/// Runs on thzImage. It reads CurrentMod as it stands when the thread starts and fetches
		/// the address held in its image field.
		/// </summary>
		private void dlimage()
		{
			
			// The previous mod's image is cleared first so it is not shown while the new one
			// loads. This runs on its own thread, so the picture box is changed on the window's.
			this.BeginInvoke(new MethodInvoker(delegate { img_mod.Image = null; }));
			if(CurrentMod.image != null)
			{
				try
				{
					WebRequest uprq = WebRequest.Create(CurrentMod.image);
					// Any request or decoding failure is swallowed, and the picture then stays
					// empty.
					uprq.Timeout = 3000;
					using(WebResponse rp = uprq.GetResponse())
					{
						System.Drawing.Image img = System.Drawing.Image.FromStream(rp.GetResponseStream());
						// The decoded image is captured in the delegate and assigned on the window
						// thread.
						this.BeginInvoke(new MethodInvoker(delegate { img_mod.Image = img; }));
					}
				}
				catch
				{
					
				}
			}
		}
		/// <summary>
		/// Each header click flips the order between ascending and descending, whichever column is
		/// clicked.
		/// </summary>
		private void lst_mods_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if(lst_mods.Sorting == SortOrder.Ascending)
				lst_mods.Sorting = SortOrder.Descending;
			else
				lst_mods.Sorting = SortOrder.Ascending;
			// The comparer for the clicked column and the new order is installed on the list.
			// Stripes are reapplied because the row order changed.
			lst_mods.Sort();
			this.lst_mods.ListViewItemSorter = new ListViewItemComparer(e.Column,lst_mods.Sorting);
			colorizeList();
		}

		/// <summary>
		/// Keeps the download-all and ban buttons in step with the checked rows. It runs for every
		/// check change, including those made by the check-all buttons.
		/// </summary>
		private void lst_mods_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{			
			// ItemCheck fires before CheckedItems changes, so the count is projected by one. With
			// 2 rows checked, checking a third gives 3 and unchecking one gives 1.
			int count = (e.NewValue == CheckState.Checked)?lst_mods.CheckedItems.Count+1 : lst_mods.CheckedItems.Count-1;

			// The row's Tag, set by load_list, is the ViewMod index, since a sort moves the rows.
			// cmd_dlall_Click and cmd_delall_Click read the checked rows' Tags the same way.
			Statut sSelect = ViewMod.getValue(Convert.ToInt32(lst_mods.Items[e.Index].Tag)).statut;
			if(sSelect == Statut.news || sSelect == Statut.update)
			{
				if(e.NewValue == CheckState.Checked)
					lst_mods.Tag = Convert.ToInt32(lst_mods.Tag)+1;				
				else
					lst_mods.Tag = Convert.ToInt32(lst_mods.Tag)-1;
			}
			// lst_mods.Tag counts the checked New or Update rows and is reset to 0 whenever
			// filtreValue rebuilds the list. Download-all is enabled only while this count is
			// above zero.
			if(Convert.ToInt32(lst_mods.Tag)>0)
			{
				cmd_dlall.Tag = "4";
				cmd_dlall.Image = Button.Images[4];
			}
			else
			{
				cmd_dlall.Tag = "";
				cmd_dlall.Image = Button_false.Images[4];
			}

			// Tag 6 shows the unban image and Tag 0 the ban image. The disabled image is taken
			// from Button_false at the same index.
			int tag;
			if(sSelect == Statut.ban)
			{
				tag = 6;
				toolTip1.SetToolTip(cmd_delall,"Unban selected mod");
			}
			else
			{
				tag = 0;
				toolTip1.SetToolTip(cmd_delall,"Ban selected mod");
			}
			if(count > 0)
			{
				cmd_delall.Tag = tag;
				// The int tag is stored directly. Button_MouseEnter later converts it back through
				// ToString.
				cmd_delall.Image = Button.Images[tag];
			}
			else
			{
				cmd_delall.Tag = "";
				cmd_delall.Image = Button_false.Images[tag];
			}
		}

		/// <summary>
		/// The form has no border, so this button stands in for the system minimise box.
		/// </summary>
		private void cmd_reduce_Click(object sender, System.EventArgs e)
		{
			WindowState=FormWindowState.Minimized;
		}

		/// <summary>
		/// Restores the Menu_on image at the button's Tag index when the pointer leaves.
		/// </summary>
		private void Menu_MouseLeave(object sender, System.EventArgs e)
		{
			PictureBox pt = (PictureBox) sender;
			int tag = Convert.ToInt32(pt.Tag);
			// The leave image is set only when the Menu_on list holds images.
			if(Menu_on.Images.Count > 0)
				pt.Image = Menu_on.Images[tag];			
		}

		/// <summary>
		/// While hovered, the button shows the Menu_off image at the same index.
		/// </summary>
		private void Menu_MouseEnter(object sender, System.EventArgs e)
		{
			PictureBox pt = (PictureBox) sender;
			int tag = Convert.ToInt32(pt.Tag);
			pt.Image = Menu_off.Images[tag];
		}

		/// <summary>
		/// Restores the normal Button image of an enabled button.
		/// </summary>
		private void Button_MouseLeave(object sender, System.EventArgs e)
		{
			PictureBox pt = (PictureBox) sender;
			// A blank Tag marks the button disabled, so hovering leaves its disabled image in
			// place.
			if(pt.Tag.ToString() != "")
				pt.Image = Button.Images[Convert.ToInt32(pt.Tag)];
		}

		/// <summary>
		/// Shows the Button_press image while an enabled button is hovered.
		/// </summary>
		private void Button_MouseEnter(object sender, System.EventArgs e)
		{
			PictureBox pt = (PictureBox) sender;
			if(pt.Tag.ToString() != "")
				pt.Image = Button_press.Images[Convert.ToInt32(pt.Tag)];
		}

		/// <summary>
		/// Switches the three detail buttons between normal and disabled images whenever the detail
		/// group is enabled or disabled.
		/// </summary>
		private void gp_mod_EnabledChanged(object sender, System.EventArgs e)
		{
			// An empty Tag would make Convert.ToInt32 throw. Disabled buttons fall back to indices
			// 1 and 2 before their images are chosen.
			if(cmd_default.Tag.ToString() == "")
				cmd_default.Tag = "1";
			if(cmd_install.Tag.ToString() == "")
				cmd_install.Tag = "2";
			if(gp_mod.Enabled)
			{
				cmd_install.Image = Button.Images[Convert.ToInt32(cmd_install.Tag)];
				cmd_default.Image = Button.Images[Convert.ToInt32(cmd_default.Tag)];
				cmd_info.Image = Button.Images[Convert.ToInt32(cmd_info.Tag)];
			}else
			{
				cmd_install.Image = Button_false.Images[Convert.ToInt32(cmd_install.Tag)];
				cmd_default.Image = Button_false.Images[Convert.ToInt32(cmd_default.Tag)];
				cmd_info.Image = Button_false.Images[Convert.ToInt32(cmd_info.Tag)];
			}
		}

		/// <summary>
		/// Fires once 200 ms after the last selection change. Stop makes each selection produce one
		/// fetch.
		/// </summary>
		private void toc_Tick(object sender, System.EventArgs e)
		{
			// The image is fetched on its own thread so a slow server, up to the 3000 ms timeout,
			// does not block the window.
			thzImage = new Thread(new ThreadStart(this.dlimage));
			thzImage.Start();
			toc.Stop();

		}

		/// <summary>
		/// MSG_END hides the panel. Every other message updates the label and shows the panel.
		/// </summary>
		private void affmessage(DMS.DMS.Message msg,string env, string zip)
		{
			// changeDefautMod reports from its own thread: the message is shown on the window's.
			if(this.InvokeRequired)
			{
				// Invoke blocks the reporting thread until the message is shown, so messages
				// appear in the order they were raised.
				this.Invoke(new clsEnvir.eMsgEventHandler(affmessage), new object[] {msg, env, zip});
				return;
			}
			if(msg != DMS.DMS.Message.MSG_END)
			{
				switch (msg)
				{
					case (DMS.DMS.Message.MSG_BACKUP) :
						lbl_message.Text = "Create Backup for " + env;
						break;
					case (DMS.DMS.Message.MSG_INSTALL) :
						lbl_message.Text = "Install mod " + zip + " for " + env;
						break;
					case(DMS.DMS.Message.MSG_REMOVE) :
						lbl_message.Text = "Uninstall mod " + zip + " for " + env;
						break;
					case(DMS.DMS.Message.MSG_RETORE) :
						lbl_message.Text = "Restore Envrionment " + env;
						break;
					case(DMS.DMS.Message.MSG_EXTRACT) :
						lbl_message.Text = "Extract zip " + zip;
						break;
				}
				PanelMessage.Visible = true;
				// Refresh forces a repaint because the environment work runs inside the caller and
				// no paint message would be handled until it returns.
				this.Refresh();
			}
			else
			{
				PanelMessage.Visible = false; 
			}
		}

		/// <summary>
		/// Runs the environment change on a worker thread so the window can still repaint its
		/// progress panel.
		/// </summary>
		private void cmd_default_Click(object sender, System.EventArgs e)
		{
			if(cmd_default.Tag.ToString() != "")
			{
				// The form stays disabled until changeDefautMod finishes and re-enables it.
				this.Enabled = false;
				Thread th = new Thread(new ThreadStart(this.changeDefautMod));
				th.Start();
			}
		}
		/// <summary>
		/// Runs on a worker thread. Tag 1 sets the default mod and Tag 5 restores the environment.
		/// The new Tag becomes the image index, and the window is re-enabled through Invoke once
		/// the work ends.
		/// </summary>
		private void changeDefautMod()
		{
			if(cmd_default.Tag.ToString() != "")
			{
				// Tag 1 makes the mod the environment's default and flips the Tag to 5. Any other
				// value restores the environment and flips it back to 1.
				if(Convert.ToInt32(cmd_default.Tag) == 1)
				{
					// The environment is looked up again from CurrentMod instead of DMSEnvi.
					DMSList.getEnv(CurrentMod.convert2DMS()).PMod(CurrentMod.getZipName());
					cmd_default.Tag = "5";
				}
				else
				{
					DMSList.getEnv(CurrentMod.convert2DMS()).PRestore();
					cmd_default.Tag = "1";
				}
			}
			// Controls may only be changed on the window thread, so re-enabling and the image swap
			// are marshalled there.
			this.Invoke(new MethodInvoker(delegate
			{
				this.Enabled = true;
				cmd_default.Image = Button.Images[Convert.ToInt32(cmd_default.Tag)];
			}));
		}

		/// <summary>
		/// For an installed mod it asks for confirmation and erases it, restoring its environment
		/// first when needed. Otherwise it opens the download dialog for that single mod. Either
		/// way the list is refiltered and the detail panel cleared.
		/// </summary>
		private void cmd_install_Click(object sender, System.EventArgs e)
		{
			if(cmd_install.Tag.ToString() != "")
			{
				if(CurrentMod.statut == Statut.installed)
				{					
					if(MessageBox.Show("Erase this mod","Confirm",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning)==DialogResult.OK)
					{
						// When the mod being erased is the environment's current default, the
						// environment is restored first.
						if(DMSList.getEnv(CurrentMod.convert2DMS()).GetModName() == CurrentMod.getZipName())
						{
							DMSList.getEnv(CurrentMod.convert2DMS()).PRestore();
						}
						ViewMod.erase(CurrentMod);
					}
				}
				else
				{
					ArrayList t = new ArrayList();
					t.Add(CurrentMod);
					// The dialog takes a list of mods and the three game paths in the order TMS,
					// TMO, TMN.
					Download dl = new Download(t,AllMod.tmspath,AllMod.tmopath,AllMod.tmnpath);
					dl.ShowDialog();
				}
				// A dummy sender makes filtreValue keep the environment list instead of rebuilding
				// it.
				filtreValue(new object(), new System.EventArgs());
				// The selection is gone after refiltering, so the detail panel is emptied and
				// disabled.
				nettoieMod();
			}
		}

		/// <summary>
		/// Collects every checked New or Update row into one list and downloads them in a single
		/// dialog. Afterwards it disables the button and refreshes the list.
		/// </summary>
		private void cmd_dlall_Click(object sender, System.EventArgs e)
		{
			if(cmd_dlall.Tag.ToString() != "")
			{
				ArrayList tomod = new ArrayList();
				// Only checked rows whose status is New or Update are downloaded. Other checked
				// rows are skipped.
				foreach(ListViewItem itm in lst_mods.CheckedItems)
				{						
					int i = Convert.ToInt32(itm.Tag);
					Statut s = ViewMod.getValue(i).statut;
					if(s == Statut.news || s == Statut.update)
						tomod.Add(ViewMod.getValue(i));
				}
				Download dl = new Download(tomod,AllMod.tmspath,AllMod.tmopath,AllMod.tmnpath);
				dl.ShowDialog();
				// The refilter below resets the checked counter, so the button is disabled to
				// match.
				cmd_dlall.Tag = "";
				cmd_dlall.Image = Button_false.Images[4];
				filtreValue(new object(), new System.EventArgs());
				nettoieMod();
			}
				
		}

		/// <summary>
		/// Shows the options dialog, then reloads everything that depends on the game paths.
		/// </summary>
		private void cmd_tool_Click(object sender, System.EventArgs e)
		{
			// The options dialog may change the game paths. The catalogue is cleared and reloaded,
			// and the environment list is rebuilt from the new paths.
			Option opt = new Option(AllMod);
			opt.ShowDialog();
			AllMod.clear();
			AllMod.createPath();
			AllMod.loadFromUrl("http://mods.example/dlMod/EMDmodXML.php",Application.StartupPath + "\\ban.lst");
			filtreValue(new object(), new System.EventArgs());
			// The new environment list replaces the old one, and handlers are attached again only
			// for the games whose paths are now set.
			DMSList = new clsEnvirList(AllMod.tmopath,AllMod.tmspath,AllMod.tmnpath);
			if(AllMod.tmopath != "")
			{
				DMSList.addEnv(EnviName.Snow);
				DMSList.getEnv(EnviName.Snow).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
				DMSList.addEnv(EnviName.Speed);
				DMSList.getEnv(EnviName.Speed).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
				DMSList.addEnv(EnviName.Rally);
				DMSList.getEnv(EnviName.Rally).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
			}
			if(AllMod.tmspath != "")
			{
				DMSList.addEnv(EnviName.Island);
				DMSList.getEnv(EnviName.Island).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
				DMSList.addEnv(EnviName.Bay);
				DMSList.getEnv(EnviName.Bay).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
				DMSList.addEnv(EnviName.Coast);
				DMSList.getEnv(EnviName.Coast).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
			}
			if(AllMod.tmnpath != "")
			{
				DMSList.addEnv(EnviName.Stadium);
				DMSList.getEnv(EnviName.Stadium).eMsg += new clsEnvir.eMsgEventHandler(affmessage);
			}
		}

		/// <summary>
		/// Toggles the ban on checked rows. If the first checked row is banned, only that mod
		/// becomes New again. Otherwise, after confirmation, every checked mod is restored if
		/// needed, erased and marked Ban.
		/// </summary>
		private void cmd_delall_Click(object sender, System.EventArgs e)
		{
			if(cmd_delall.Tag.ToString() != "")
			{
				// Unbanning acts on the first checked row only. Banning erases and bans every
				// checked row.
				ModClass temp = ViewMod.getValue(Convert.ToInt32(lst_mods.CheckedItems[0].Tag));
				if(temp.statut == Statut.ban)
				{
					// Setting the status back to New makes the mod listed and downloadable again
					// on the next filter.
					temp.statut = Statut.news;
				}
				else if(MessageBox.Show("Are you sure to ban this mod ?\nA ban mod is erased, You must download it again","Confirm",MessageBoxButtons.YesNo,MessageBoxIcon.Warning)==DialogResult.Yes)
				{
					foreach(ListViewItem itm in lst_mods.CheckedItems)
					{						
						int i = Convert.ToInt32(itm.Tag);
						// A banned mod that is the environment's default is restored before it is
						// erased.
						if(DMSList.getEnv(ViewMod.getValue(i).convert2DMS()).GetModName() == ViewMod.getValue(i).getZipName())
						{
							DMSList.getEnv(ViewMod.getValue(i).convert2DMS()).PRestore();
						}
						ViewMod.erase(ViewMod.getValue(i));
						// The status is set after erase, so the row is listed under Ban on the
						// next filter.
						ViewMod.getValue(i).statut = Statut.ban;
					}
				}
				filtreValue(new object(), new System.EventArgs());
				nettoieMod();
				// The refilter unchecks every row, so the button is disabled with ban image 0.
				cmd_delall.Tag = "";
				cmd_delall.Image = Button_false.Images[0];
			}
		}
		/// <summary>
		/// Empties the detail labels and picture after the selection is lost through a list
		/// rebuild.
		/// </summary>
		private void nettoieMod()
		{
			lbl_auth.Text = "";
			lbl_name.Text = "";
			lbl_size.Text = "";
			txt_com.Text = "";
			img_mod.Image = null;
			// Disabling the group raises EnabledChanged, which switches its three buttons to their
			// disabled images.
			gp_mod.Enabled = false;
		}

		/// <summary>
		/// Opens the environment restore dialog with the paths in the order TMO, TMS, TMN, the same
		/// order used for clsEnvirList.
		/// </summary>
		private void cmd_dms_Click(object sender, System.EventArgs e)
		{
			DMSform dform = new DMSform(AllMod.tmopath,AllMod.tmspath,AllMod.tmnpath);
			dform.ShowDialog();
		}

		/// <summary>
		/// Opens the manual next to the executable through the shell, which picks the program
		/// associated with the file.
		/// </summary>
		private void cmd_help_Click(object sender, System.EventArgs e)
		{
			Process p = new Process();
			p.EnableRaisingEvents=false;
			p.StartInfo.FileName =Application.StartupPath + "\\manuel.pdf";
			p.Start();
		}

		/// <summary>
		/// Opens the website address through the shell, which hands it to the default browser.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
				Process p = new Process();
				p.EnableRaisingEvents=false;
				p.StartInfo.FileName ="http://tmmod.example";
				p.Start();
		}

		/// <summary>
		/// Index 1 of SiteVisite is the hover image and index 0 the normal one.
		/// </summary>
		private void pictureBox1_MouseEnter(object sender, System.EventArgs e)
		{
			pictureBox1.Image = SiteVisite.Images[1];
		}

		private void pictureBox1_MouseLeave(object sender, System.EventArgs e)
		{
			pictureBox1.Image = SiteVisite.Images[0];
		}

		/// <summary>
		/// Opens the catalogue page of the selected mod. CurrentMod is set only after a row is
		/// selected, and the info button is enabled only then.
		/// </summary>
		private void cmd_info_Click(object sender, System.EventArgs e)
		{
			Process p = new Process();
			p.EnableRaisingEvents=false;
			// The mod's catalogue id is appended to the page address opened in the default
			// browser.
			p.StartInfo.FileName ="http://mods.example/dlMod/index.php?v=view&id="+CurrentMod.id;
			p.Start();
		}

		/// <summary>
		/// Each Checked assignment raises lst_mods_ItemCheck, so the button states and the checked
		/// counter update row by row.
		/// </summary>
		private void cmd_checkall_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem l in lst_mods.Items)
			{
				l.Checked = true;
			}			
		}

		private void cmd_UnCheckall_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem l in lst_mods.Items)
			{
				l.Checked = false;
			}			
		}

		/// <summary>
		/// The hover image is the next index after the Tag: check-all goes from 0 to 1 and
		/// uncheck-all from 2 to 3.
		/// </summary>
		private void cmd_checkall_MouseEnter(object sender, System.EventArgs e)
		{
			PictureBox pt = (PictureBox) sender;
			if(pt.Tag.ToString() != "")
				pt.Image = CheckButton.Images[Convert.ToInt32(pt.Tag)+1];
		}

		private void cmd_checkall_MouseLeave(object sender, System.EventArgs e)
		{
			PictureBox pt = (PictureBox) sender;
			if(pt.Tag.ToString() != "")
				pt.Image = CheckButton.Images[Convert.ToInt32(pt.Tag)];
		}

		private void lbl_Title_Click(object sender, System.EventArgs e)
		{
		}
	}
}
