/*
 * Edits the three game folders and the proxy name and port in a borderless dialog. The constructor
 * fills the folder boxes from the shared GestionModClass and the proxy boxes from the ini file. OK
 * writes all five values to the ini, copies only the three folders back into that shared object,
 * and sets DialogResult so a modal caller gets OK. Cancel writes nothing. InitializeComponent must
 * run before the constructor touches any text box, because the boxes are created there.
 */
namespace EMD {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using MOD;
    /// 
    ///		Options: the three game folders and the proxy, kept in Option.ini beside the program.
    /// 
    public class Option : Form {
        private Label label1;
        private TextBox txt_tmo;
        private TextBox txt_tms;
        private TextBox txt_tmn;
        private TextBox txt_proxyname;
        private TextBox txt_proxyport;
        private Button cmd_ok;
        private Button cmd_cancel;
        /// <summary>
        /// This is the caller's object, not a copy, so the caller sees the new folders as soon as
        /// OK is clicked, without reading the ini again.
        /// </summary>
        private GestionModClass AllMod;
        /// <summary>
        /// The path is fixed when the form is constructed, so every read and write goes to the ini
        /// file beside the running program.
        /// </summary>
        private string inifile = Application.StartupPath + "\\Option.ini";

        public Option(GestionModClass gm) {
            this.InitializeComponent();
            this.AllMod = gm;
            this.txt_tmo.Text = gm.tmopath;
            this.txt_tms.Text = gm.tmspath;
            this.txt_tmn.Text = gm.tmnpath;
            // The proxy values come only from the ini and never from gm; a missing key leaves the
            // box empty.
            this.txt_proxyname.Text = INI.INI.LireINI("PROXY", "NAME", inifile);
            this.txt_proxyport.Text = INI.INI.LireINI("PROXY", "PORT", inifile);
        }

        /// <summary>
        /// Each AddField call places a label and a box at the given y. Both buttons share y 256, at
        /// x 240 and 368.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.txt_tmo = this.AddField("txt_tmo", "TM Original folder", 56);
            this.txt_tms = this.AddField("txt_tms", "TM Sunrise folder", 88);
            this.txt_tmn = this.AddField("txt_tmn", "TM Nation folder", 120);
            this.txt_proxyname = this.AddField("txt_proxyname", "Proxy name", 168);
            this.txt_proxyport = this.AddField("txt_proxyport", "Proxy port", 200);
            this.cmd_ok = this.AddButton("cmd_ok", "OK", 240);
            this.cmd_cancel = this.AddButton("cmd_cancel", "Cancel", 368);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 14.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(16, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(496, 32);
            this.label1.Text = "  Options";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmd_ok.Click += new System.EventHandler(this.cmd_ok_Click);
            this.cmd_cancel.Click += new System.EventHandler(this.cmd_cancel_Click);
            // 
            // Option
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(122)), ((System.Byte)(165)), ((System.Byte)(218)));
            this.ClientSize = new System.Drawing.Size(528, 300);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Option";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The label sits 3 px lower than the box so its text lines up with the box's text. For y
        /// 56, the label goes to (40,59) and the box to (176,56). Only the box gets a Name, so
        /// Controls.Find("txt_tmo") finds the box and not the label.
        /// </summary>
        private TextBox AddField(string name, string text, int y) {
            Label lbl = new Label();
            lbl.BackColor = System.Drawing.Color.Transparent;
            lbl.ForeColor = System.Drawing.Color.White;
            lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            lbl.Location = new System.Drawing.Point(40, y + 3);
            lbl.Size = new System.Drawing.Size(128, 16);
            lbl.Text = text;
            TextBox txt = new TextBox();
            txt.Location = new System.Drawing.Point(176, y);
            txt.Name = name;
            txt.Size = new System.Drawing.Size(312, 20);
            this.Controls.Add(lbl);
            this.Controls.Add(txt);
            return txt;
        }

        /// <summary>
        /// Buttons are 120 wide, so OK spans x 240 to 360 and Cancel starts at 368, leaving an 8 px
        /// gap.
        /// </summary>
        private Button AddButton(string name, string text, int x) {
            Button cmd = new Button();
            cmd.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(228)));
            cmd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            cmd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            cmd.ForeColor = System.Drawing.Color.White;
            cmd.Location = new System.Drawing.Point(x, 256);
            cmd.Name = name;
            cmd.Size = new System.Drawing.Size(120, 24);
            cmd.Text = text;
            this.Controls.Add(cmd);
            return cmd;
        }

        /// <summary>
        /// The ini is written before the shared object is updated. The proxy values are only saved
        /// to the ini. Setting DialogResult closes the form when it was shown with ShowDialog.
        /// </summary>
        private void cmd_ok_Click(object sender, EventArgs e) {
            INI.INI.EcrireINI("PATH", "TMO", this.txt_tmo.Text, inifile);
            INI.INI.EcrireINI("PATH", "TMS", this.txt_tms.Text, inifile);
            INI.INI.EcrireINI("PATH", "TMN", this.txt_tmn.Text, inifile);
            INI.INI.EcrireINI("PROXY", "NAME", this.txt_proxyname.Text, inifile);
            INI.INI.EcrireINI("PROXY", "PORT", this.txt_proxyport.Text, inifile);
            this.AllMod.tmopath = this.txt_tmo.Text;
            this.AllMod.tmspath = this.txt_tms.Text;
            this.AllMod.tmnpath = this.txt_tmn.Text;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Closing without setting DialogResult makes a modal ShowDialog return Cancel, and the ini
        /// and shared paths stay unchanged.
        /// </summary>
        private void cmd_cancel_Click(object sender, EventArgs e) {
            this.Close();
        }
    }
}
