/*
 * Two borderless dialogs for game mods. Download takes a list of ModClass entries. Once it is
 * shown, a worker thread fetches each entry over HTTP into its game's Skins folder, writes a .loc
 * file beside it and marks the entry installed. The worker reaches controls only through the
 * Invoke helpers, while a one-second timer turns the shared byte counters into speed and size
 * text. DMSform adds the environments of each game whose folder is given to a
 * DMS.DMS.clsEnvirList, then restores the checked ones and shows the list's progress messages.
 */
namespace EMD {
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Threading;
    using System.Net;
    using System.IO;
    using MOD;
    using System.Runtime.InteropServices;
    /// 
    ///		Description résumée de Download.
    /// 
    public class Download : Form {
        internal GroupBox GroupBox1;
        internal Button cmdCancel;
        internal Label lblprogress;
        internal Label lblspeed;
        internal Label lblName;
        internal ProgressBar pgbprogress;
        internal Label LblAuthor;
        internal System.Windows.Forms.Timer Time;
        internal GroupBox GroupBox2;
        internal CheckedListBox chkDlList;
        private Label label1;
        /// 
        ///		Variable nécessaire au concepteur.
        /// 
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// ModClass entries to fetch. StartDl walks them in the same order Download_Load listed
        /// them, so index i in the loop is also the check box index.
        /// </summary>
        private ArrayList ModList;
        private Thread thz;
        /// <summary>
        /// Root folders of the games, picked by mod.game in StartDl and passed to SkinFilePath.
        /// </summary>
        private string tms;
        private string tmo;
        private string tmn;
        /// <summary>
        /// Text " / N Mo" built by BeginDl from the mod's announced size, which Time_Tick appends
        /// to the received amount.
        /// </summary>
        private string taille;
        /// <summary>
        /// Set by the Cancel button on the UI thread and polled by the worker before each read.
        /// </summary>
        private bool abort;
        /// <summary>
        /// Byte total of the current mod at the previous timer tick. nvdejadl is the running total
        /// raised by DuringDl, and their difference is the bytes of the last second.
        /// </summary>
        private int dejadl;
        private int nvdejadl;
        private PictureBox img_mod;
        /// <summary>
        /// One-shot permission for chkDlList_ItemCheck: the worker sets it just before checking an
        /// item, and the handler clears it, so only that programmatic change goes through.
        /// </summary>
        private bool cancheck;
        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, bool lParam);

        [DllImport("User32.dll")]
        private static extern bool ReleaseCapture();
        /// <summary>
        /// Only stores the list and the three game folders; nothing is downloaded until
        /// Download_Shown starts the worker.
        /// </summary>
        public Download(ArrayList al, string tms, string tmo, string tmn) {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            this.InitializeComponent();
            this.ModList = al;
            this.tmo = tmo;
            this.tms = tms;
            this.tmn = tmn;
        }
        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Code généré par le Concepteur Windows Forms
        /// <summary>
        ///		Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        ///		le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Download));
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.img_mod = new System.Windows.Forms.PictureBox();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.lblprogress = new System.Windows.Forms.Label();
            this.lblspeed = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.pgbprogress = new System.Windows.Forms.ProgressBar();
            this.LblAuthor = new System.Windows.Forms.Label();
            this.Time = new System.Windows.Forms.Timer(this.components);
            this.GroupBox2 = new System.Windows.Forms.GroupBox();
            this.chkDlList = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.GroupBox1.SuspendLayout();
            this.GroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBox1
            // 
            this.GroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.GroupBox1.Controls.Add(this.img_mod);
            this.GroupBox1.Controls.Add(this.cmdCancel);
            this.GroupBox1.Controls.Add(this.lblprogress);
            this.GroupBox1.Controls.Add(this.lblspeed);
            this.GroupBox1.Controls.Add(this.lblName);
            this.GroupBox1.Controls.Add(this.pgbprogress);
            this.GroupBox1.Controls.Add(this.LblAuthor);
            this.GroupBox1.Location = new System.Drawing.Point(184, 50);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(312, 312);
            this.GroupBox1.TabIndex = 12;
            this.GroupBox1.TabStop = false;
            // 
            // img_mod
            // 
            this.img_mod.BackColor = System.Drawing.Color.Transparent;
            this.img_mod.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.img_mod.Location = new System.Drawing.Point(120, 24);
            this.img_mod.Name = "img_mod";
            this.img_mod.Size = new System.Drawing.Size(172, 124);
            this.img_mod.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.img_mod.TabIndex = 17;
            this.img_mod.TabStop = false;
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(228)));
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.Color.White;
            this.cmdCancel.Location = new System.Drawing.Point(168, 256);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(128, 40);
            this.cmdCancel.TabIndex = 16;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // lblprogress
            // 
            this.lblprogress.Location = new System.Drawing.Point(184, 184);
            this.lblprogress.Name = "lblprogress";
            this.lblprogress.Size = new System.Drawing.Size(112, 16);
            this.lblprogress.TabIndex = 14;
            this.lblprogress.Text = "20,32 Mo /30 Mo";
            this.lblprogress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblspeed
            // 
            this.lblspeed.Location = new System.Drawing.Point(16, 184);
            this.lblspeed.Name = "lblspeed";
            this.lblspeed.Size = new System.Drawing.Size(80, 16);
            this.lblspeed.TabIndex = 13;
            this.lblspeed.Text = "250 ko/s";
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 48);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(80, 16);
            this.lblName.TabIndex = 10;
            this.lblName.Text = "Mod LeGo";
            // 
            // pgbprogress
            // 
            this.pgbprogress.Location = new System.Drawing.Point(11, 208);
            this.pgbprogress.Name = "pgbprogress";
            this.pgbprogress.Size = new System.Drawing.Size(288, 24);
            this.pgbprogress.TabIndex = 9;
            // 
            // LblAuthor
            // 
            this.LblAuthor.Location = new System.Drawing.Point(8, 88);
            this.LblAuthor.Name = "LblAuthor";
            this.LblAuthor.Size = new System.Drawing.Size(80, 16);
            this.LblAuthor.TabIndex = 12;
            this.LblAuthor.Text = "J.Doe";
            // 
            // Time
            // 
            this.Time.Enabled = true;
            this.Time.Interval = 1000;
            this.Time.Tick += new System.EventHandler(this.Time_Tick);
            // 
            // GroupBox2
            // 
            this.GroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.GroupBox2.Controls.Add(this.chkDlList);
            this.GroupBox2.Location = new System.Drawing.Point(40, 50);
            this.GroupBox2.Name = "GroupBox2";
            this.GroupBox2.Size = new System.Drawing.Size(120, 312);
            this.GroupBox2.TabIndex = 13;
            this.GroupBox2.TabStop = false;
            // 
            // chkDlList
            // 
            this.chkDlList.HorizontalScrollbar = true;
            this.chkDlList.Location = new System.Drawing.Point(8, 16);
            this.chkDlList.Name = "chkDlList";
            this.chkDlList.Size = new System.Drawing.Size(104, 289);
            this.chkDlList.TabIndex = 3;
            this.chkDlList.ThreeDCheckBoxes = true;
            this.chkDlList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkDlList_ItemCheck);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 14.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(16, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(496, 32);
            this.label1.TabIndex = 14;
            this.label1.Text = "  Download";
            this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.deplace);
            // 
            // Download
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(528, 400);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.GroupBox2);
            this.Controls.Add(this.GroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Download";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TransparencyKey = System.Drawing.Color.Magenta;
            this.Load += new System.EventHandler(this.Download_Load);
            this.Shown += new System.EventHandler(this.Download_Shown);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// The worker sees the flag before its next read, deletes the partial file and closes the
        /// form without going on to later mods.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e) {
            this.abort = true;
        }
        /// <summary>
        /// Bound to MouseDown of the title label of this borderless form; it releases the mouse
        /// capture, then sends the fixed message to this window's handle through User32.
        /// </summary>
        private void deplace(object sender, MouseEventArgs e) {
            ReleaseCapture();
            SendMessage(this.Handle, 0x112, 0xf012, false);
        }
        private void Download_Load(object sender, EventArgs e) {
            // Every entry must be a MOD.ModClass, or the foreach cast throws.
            foreach (MOD.ModClass mod in ModList) {
                chkDlList.Items.Add(mod.Name);
            }
        }
        private void Download_Shown(object sender, EventArgs e) {
            // The download starts once the dialog is on screen: Mono raises Load while the
            // window is still being made, and a worker started then skips Invoke and fails.
            thz = new Thread(new ThreadStart(StartDl));
            thz.Start();
        }
        /// <summary>
        /// Runs on the worker thread: sets up the proxy, then for each mod resets the display,
        /// resolves the target file, fetches it and records its source link, and finally closes the
        /// form.
        /// </summary>
        private void StartDl() {
            HttpWebRequest m_req;
            HttpWebResponse m_resp;
            long m_file_size = 0;
            int bytes_read = 0;
            int i = 0;
            System.IO.FileStream fs;
            Stream ReceiveStream;
            string file;
            // 100 KB read buffer reused for every chunk of every mod.
            byte[] readbuffer = new byte[102400];
            // Proxy settings come from Option.ini next to the executable. The global proxy is
            // replaced only when both the name and the port are non-empty.
            string proxyport = INI.INI.LireINI("PROXY", "PORT", Application.StartupPath + "\\Option.ini");
            string proxyname = INI.INI.LireINI("PROXY", "NAME", Application.StartupPath + "\\Option.ini");
            if (proxyport != "" && proxyname != "") {
                WebProxy myproxy = new WebProxy(
                    proxyname,
                    Convert.ToInt32(proxyport)
                    );
                GlobalProxySelection.Select = myproxy;
            }
            // Each mod is handled even when it cannot be fetched, so the check box of every entry
            // ends up checked.
            foreach (ModClass mod in ModList) {
                //Debut des chengements
                BeginDl(mod);
                //Fin des Chengements
                file = "";
                if (mod.game == Game.TMO) {
                    file = SkinFilePath(tmo, mod);
                }
                if (mod.game == Game.TMS) {
                    file = SkinFilePath(tms, mod);
                }
                if (mod.game == Game.TMN) {
                    file = SkinFilePath(tmn, mod);
                }
                m_resp = null;
                // A null path from SkinFilePath or a failed request both show "Mod indisponible"
                // and leave m_resp null, which skips the download but still checks the item.
                if (file != null) {
                    m_req = (HttpWebRequest)HttpWebRequest.Create(mod.lien);
                    try {
                        m_resp = (HttpWebResponse)m_req.GetResponse();
                    } catch {
                        MessageBox.Show("Mod indisponible");
                    }
                } else {
                    MessageBox.Show("Mod indisponible");
                }
                if (m_resp != null) {
                    ReceiveStream = m_resp.GetResponseStream();
                    m_file_size = m_resp.ContentLength;
                    bytes_read = 1;
                    // Any earlier copy is removed first because the loop below appends to the
                    // file; a failed delete, such as for a missing file, is ignored.
                    try {
                        File.Delete(file);
                    } catch {
                    }
                    // bytes_read starts at 1 so the loop runs at least once; it ends when Read
                    // returns 0 at the end of the stream.
                    while (bytes_read > 0) {
                        if (this.abort) {
                            ReceiveStream.Close();
                            File.Delete(file);
                            myClose();
                            return;
                        }
                        bytes_read = ReceiveStream.Read(readbuffer, 0, readbuffer.Length);
                        m_file_size += bytes_read;
                        // The file is opened in append mode and closed again for each chunk, so
                        // every chunk lands after the previous one.
                        fs = new System.IO.FileStream(file, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                        fs.Write(readbuffer, 0, bytes_read);
                        fs.Close();
                        DuringDl(bytes_read);
                        Thread.Sleep(1);
                    }
                    ReceiveStream.Close();
                    // genere un fichier de localisation
                    System.IO.StreamWriter sw = new StreamWriter(file + ".loc", false);
                    sw.WriteLine(mod.lien);
                    sw.Close();
                    // Montre ke le mod est dl
                    mod.statut = Statut.installed;
                }
                //Debut des chengements
                cancheck = true;
                setCheckedControl(i);
                i++;
            }
            myClose();
        }
        /// <summary>
        /// Builds root\GameData\Skins\&lt;environment&gt;\Mod\&lt;zip name&gt; and normalizes it.
        /// It returns null when the result falls outside the Skins folder, e.g. a zip name like
        /// "..\..\a.zip" that climbs above it.
        /// </summary>
        private static string SkinFilePath(string root, ModClass mod) {
            string skins = Path.GetFullPath(Path.Combine(root, "GameData\\Skins"));
            string path = Path.GetFullPath(Path.Combine(skins, mod.getEnvi() + "\\Mod\\" + mod.getZipName()));
            // The separator is added after trimming, so a sibling folder such as Skins2 does not
            // pass as a prefix of Skins; case is ignored.
            if (!path.StartsWith(skins.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)) {
                return null;
            }
            return path;
        }
        private delegate void CloseCallBack();
        /// <summary>
        /// Close must run on the UI thread. From the worker it is marshalled with Invoke, which
        /// blocks until the form has handled it.
        /// </summary>
        private void myClose() {
            if (this.InvokeRequired) {
                CloseCallBack d = new CloseCallBack(myClose);
                this.Invoke(d, new object[] { });
            } else {
                Close();
            }
        }
        private delegate void SetCheckedControlCallBack(int num);
        /// <summary>
        /// The index refers to chkDlList items, which are in ModList order.
        /// </summary>
        private void setCheckedControl(int num) {
            if (this.InvokeRequired) {
                SetCheckedControlCallBack d = new SetCheckedControlCallBack(setCheckedControl);
                this.Invoke(d, new object[] { num });
            } else {
                this.chkDlList.SetItemCheckState(num, System.Windows.Forms.CheckState.Checked);
            }
        }

        private delegate void SetTextControlCallBack(Control c, string s);
        /// <summary>
        /// Pattern shared by every setter here. Called off the UI thread, it re-enters itself
        /// through Invoke with the same arguments; on the UI thread it sets the value directly.
        /// </summary>
        private void setTextControl(Control c, string s) {
            if (this.InvokeRequired) {
                SetTextControlCallBack d = new SetTextControlCallBack(setTextControl);
                this.Invoke(d, new object[] { c, s });
            } else {
                c.Text = s;
            }
        }

        private delegate void SetProgressCallBack(ProgressBar c, int v);
        private void setValueProgress(ProgressBar c, int v) {
            if (this.InvokeRequired) {
                SetProgressCallBack d = new SetProgressCallBack(setValueProgress);
                this.Invoke(d, new object[] { c, v });
            } else {
                c.Value = v;
            }
        }

        /// <summary>
        /// Reuses SetProgressCallBack because it has the same parameters as setValueProgress.
        /// </summary>
        private void setMaxProgress(ProgressBar c, int v) {
            if (this.InvokeRequired) {
                SetProgressCallBack d = new SetProgressCallBack(setMaxProgress);
                this.Invoke(d, new object[] { c, v });
            } else {
                c.Maximum = v;
            }
        }

        private delegate void SetImageCallBack(PictureBox c, Image i);
        private void setImage(PictureBox c, Image i) {
            if (this.InvokeRequired) {
                SetImageCallBack d = new SetImageCallBack(setImage);
                this.Invoke(d, new object[] { c, i });
            } else {
                c.Image = i;
            }
        }
        //Debut des chengements
        private void BeginDl(ModClass amod) {
            setTextControl(this.lblName, amod.Name);
            setTextControl(this.LblAuthor, amod.Author);
            setTextControl(this.lblspeed, "0 ko/s");
            // Bytes are shown in Mo with two decimals: a size of 31457280 gives 31457280 / 1048576
            // = 30, so the text is " / 30 Mo".
            this.taille = " / " + Math.Round((double)amod.size / 1048576, 2) + " Mo";
            setTextControl(this.lblprogress, "0" + this.taille);
            // The bar's maximum is the announced size cast to int, and DuringDl adds each chunk to
            // its value.
            setMaxProgress(this.pgbprogress, (int)amod.size);
            setValueProgress(this.pgbprogress, 0);
            this.dejadl = 0;
            this.nvdejadl = 0;
            try {
                // The previous mod's image is cleared first, so if the fetch fails or exceeds the
                // 3000 ms timeout the box stays empty; any error is swallowed.
                setImage(img_mod, null);
                System.Net.WebRequest webRequest = System.Net.WebRequest.Create(amod.image);
                webRequest.Timeout = 3000;
                using (System.Net.WebResponse resp = webRequest.GetResponse()) {
                    setImage(img_mod, Image.FromStream(resp.GetResponseStream()));
                }
            } catch {
            }
        }
        /// <summary>
        /// Adds a chunk to the running total and moves the bar; the speed and size labels are left
        /// to Time_Tick.
        /// </summary>
        private void DuringDl(int bytedl) {
            this.nvdejadl += bytedl;
            setValueProgress(this.pgbprogress, this.nvdejadl);
        }
        //Fin des Chengements
        private void chkDlList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e) {
            if (this.cancheck) {
                this.cancheck = false;
                return;
            } else {
                e.NewValue = e.CurrentValue;
            }
        }
        /// <summary>
        /// Runs every 1000 ms on the UI thread. With 512000 bytes now and 256000 at the last tick,
        /// 256000 / 1024 gives 250 ko/s; a total of 21307064 bytes shows as 20.32 followed by
        /// taille.
        /// </summary>
        private void Time_Tick(object sender, System.EventArgs e) {
            int speed = nvdejadl - dejadl;
            this.setTextControl(this.lblspeed, Math.Round((double)speed / 1024, 0) + " ko/s");
            this.setTextControl(this.lblprogress, Math.Round((double)nvdejadl / 1048576, 2) + this.taille);
            // Stores the total so the next tick counts only the bytes of the coming second.
            this.dejadl = nvdejadl;
        }
    }

    /// <summary>
    /// Form that restores chosen game environments through a DMS.DMS.clsEnvirList, with one check
    /// box per environment.
    /// </summary>
    public class DMSform : System.Windows.Forms.Form {

        private System.Windows.Forms.Label label1;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox ck_snow;
        private System.Windows.Forms.CheckBox ck_speed;
        private System.Windows.Forms.CheckBox ck_rally;
        private System.Windows.Forms.CheckBox ck_bay;
        private System.Windows.Forms.CheckBox ck_island;
        private System.Windows.Forms.CheckBox ck_coast;
        private System.Windows.Forms.Button cmd_restaure;
        private System.Windows.Forms.Button button1;
        private DMS.DMS.clsEnvirList DMSList;
        private System.Windows.Forms.Label lbl_message;
        /// <summary>
        /// Game root folders. An empty string means that game is absent, and its check boxes are
        /// disabled on load.
        /// </summary>
        private string tmopath;
        private System.Windows.Forms.CheckBox ck_Stadium;
        private string tmspath;
        private string tmnpath;

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, bool lParam);

        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        /// <summary>
        /// The list gets all three folders at once; the environments themselves are added in
        /// DMSform_Load.
        /// </summary>
        public DMSform(string tmopath, string tmspath, string tmnpath) {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            this.InitializeComponent();
            this.DMSList = new DMS.DMS.clsEnvirList(tmopath, tmspath, tmnpath);
            this.tmopath = tmopath;
            this.tmspath = tmspath;
            this.tmnpath = tmnpath;
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Forms
        /// <summary>
        ///		Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        ///		le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMSform));
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ck_snow = new System.Windows.Forms.CheckBox();
            this.ck_speed = new System.Windows.Forms.CheckBox();
            this.ck_rally = new System.Windows.Forms.CheckBox();
            this.ck_bay = new System.Windows.Forms.CheckBox();
            this.ck_island = new System.Windows.Forms.CheckBox();
            this.ck_coast = new System.Windows.Forms.CheckBox();
            this.cmd_restaure = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.lbl_message = new System.Windows.Forms.Label();
            this.ck_Stadium = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 14.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(16, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(496, 32);
            this.label1.TabIndex = 14;
            this.label1.Text = "  DMS";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.deplace);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.ck_snow);
            this.groupBox1.Controls.Add(this.ck_speed);
            this.groupBox1.Controls.Add(this.ck_rally);
            this.groupBox1.Controls.Add(this.ck_Stadium);
            this.groupBox1.Controls.Add(this.ck_bay);
            this.groupBox1.Controls.Add(this.ck_island);
            this.groupBox1.Controls.Add(this.ck_coast);
            this.groupBox1.Controls.Add(this.cmd_restaure);
            this.groupBox1.Location = new System.Drawing.Point(40, 56);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(456, 208);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            // 
            // ck_snow
            // 
            this.ck_snow.Location = new System.Drawing.Point(24, 56);
            this.ck_snow.Name = "ck_snow";
            this.ck_snow.Size = new System.Drawing.Size(81, 24);
            this.ck_snow.TabIndex = 0;
            this.ck_snow.Text = "Snow";
            // 
            // ck_speed
            // 
            this.ck_speed.Location = new System.Drawing.Point(24, 96);
            this.ck_speed.Name = "ck_speed";
            this.ck_speed.Size = new System.Drawing.Size(91, 24);
            this.ck_speed.TabIndex = 0;
            this.ck_speed.Text = "Speed";
            // 
            // ck_rally
            // 
            this.ck_rally.Location = new System.Drawing.Point(24, 136);
            this.ck_rally.Name = "ck_rally";
            this.ck_rally.Size = new System.Drawing.Size(81, 24);
            this.ck_rally.TabIndex = 0;
            this.ck_rally.Text = "Rally";
            // 
            // ck_bay
            // 
            this.ck_bay.Location = new System.Drawing.Point(121, 56);
            this.ck_bay.Name = "ck_bay";
            this.ck_bay.Size = new System.Drawing.Size(104, 24);
            this.ck_bay.TabIndex = 0;
            this.ck_bay.Text = "Bay";
            // 
            // ck_island
            // 
            this.ck_island.Location = new System.Drawing.Point(121, 96);
            this.ck_island.Name = "ck_island";
            this.ck_island.Size = new System.Drawing.Size(104, 24);
            this.ck_island.TabIndex = 0;
            this.ck_island.Text = "Island";
            // 
            // ck_coast
            // 
            this.ck_coast.Location = new System.Drawing.Point(121, 136);
            this.ck_coast.Name = "ck_coast";
            this.ck_coast.Size = new System.Drawing.Size(104, 24);
            this.ck_coast.TabIndex = 0;
            this.ck_coast.Text = "Coast";
            // 
            // cmd_restaure
            // 
            this.cmd_restaure.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(228)));
            this.cmd_restaure.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmd_restaure.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmd_restaure.ForeColor = System.Drawing.Color.White;
            this.cmd_restaure.Location = new System.Drawing.Point(304, 72);
            this.cmd_restaure.Name = "cmd_restaure";
            this.cmd_restaure.Size = new System.Drawing.Size(120, 64);
            this.cmd_restaure.TabIndex = 2;
            this.cmd_restaure.Text = "Restore checked environment";
            this.cmd_restaure.UseVisualStyleBackColor = false;
            this.cmd_restaure.Click += new System.EventHandler(this.cmd_restaure_Click);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(190)), ((System.Byte)(228)));
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(360, 280);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(104, 24);
            this.button1.TabIndex = 2;
            this.button1.Text = "Close";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lbl_message
            // 
            this.lbl_message.BackColor = System.Drawing.Color.Transparent;
            this.lbl_message.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lbl_message.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbl_message.Location = new System.Drawing.Point(40, 272);
            this.lbl_message.Name = "lbl_message";
            this.lbl_message.Size = new System.Drawing.Size(312, 40);
            this.lbl_message.TabIndex = 16;
            this.lbl_message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ck_Stadium
            // 
            this.ck_Stadium.Location = new System.Drawing.Point(214, 56);
            this.ck_Stadium.Name = "ck_Stadium";
            this.ck_Stadium.Size = new System.Drawing.Size(80, 24);
            this.ck_Stadium.TabIndex = 0;
            this.ck_Stadium.Text = "Stadium";
            // 
            // DMSform
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(528, 340);
            this.Controls.Add(this.lbl_message);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DMSform";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TransparencyKey = System.Drawing.Color.Magenta;
            this.Load += new System.EventHandler(this.DMSform_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void deplace(object sender, MouseEventArgs e) {
            ReleaseCapture();
            SendMessage(this.Handle, 0x112, 0xf012, false);
        }

        /// <summary>
        /// For each game with a folder, adds its environments to the list, subscribes affmessage to
        /// each, and enables a box only when GetModName returns non-empty text. addEnv must come
        /// before getEnv for the same name.
        /// </summary>
        private void DMSform_Load(object sender, EventArgs e) {
            if (this.tmopath != "") {
                this.DMSList.addEnv(DMS.DMS.EnviName.Speed);
                this.DMSList.getEnv(DMS.DMS.EnviName.Speed).eMsg += new DMS.DMS.clsEnvir.eMsgEventHandler(this.affmessage);
                this.DMSList.addEnv(DMS.DMS.EnviName.Snow);
                this.DMSList.getEnv(DMS.DMS.EnviName.Snow).eMsg += new DMS.DMS.clsEnvir.eMsgEventHandler(this.affmessage);
                this.DMSList.addEnv(DMS.DMS.EnviName.Rally);
                this.DMSList.getEnv(DMS.DMS.EnviName.Rally).eMsg += new DMS.DMS.clsEnvir.eMsgEventHandler(this.affmessage);
                this.ck_snow.Enabled = (this.DMSList.getEnv(DMS.DMS.EnviName.Snow).GetModName() != "");
                this.ck_speed.Enabled = (this.DMSList.getEnv(DMS.DMS.EnviName.Speed).GetModName() != "");
                this.ck_rally.Enabled = (this.DMSList.getEnv(DMS.DMS.EnviName.Rally).GetModName() != "");
            } else {
                this.ck_snow.Enabled = this.ck_speed.Enabled = this.ck_rally.Enabled = false;
            }
            if (this.tmspath != "") {
                this.DMSList.addEnv(DMS.DMS.EnviName.Bay);
                this.DMSList.getEnv(DMS.DMS.EnviName.Bay).eMsg += new DMS.DMS.clsEnvir.eMsgEventHandler(this.affmessage);
                this.DMSList.addEnv(DMS.DMS.EnviName.Coast);
                this.DMSList.getEnv(DMS.DMS.EnviName.Coast).eMsg += new DMS.DMS.clsEnvir.eMsgEventHandler(this.affmessage);
                this.DMSList.addEnv(DMS.DMS.EnviName.Island);
                this.DMSList.getEnv(DMS.DMS.EnviName.Island).eMsg += new DMS.DMS.clsEnvir.eMsgEventHandler(this.affmessage);
                this.ck_bay.Enabled = (this.DMSList.getEnv(DMS.DMS.EnviName.Bay).GetModName() != "");
                this.ck_island.Enabled = (this.DMSList.getEnv(DMS.DMS.EnviName.Island).GetModName() != "");
                this.ck_coast.Enabled = (this.DMSList.getEnv(DMS.DMS.EnviName.Coast).GetModName() != "");
            } else {
                this.ck_bay.Enabled = this.ck_island.Enabled = this.ck_coast.Enabled = false;
            }
            if (this.tmnpath != "") {
                this.DMSList.addEnv(DMS.DMS.EnviName.Stadium);
                this.DMSList.getEnv(DMS.DMS.EnviName.Stadium).eMsg += new DMS.DMS.clsEnvir.eMsgEventHandler(this.affmessage);
                this.ck_Stadium.Enabled = (this.DMSList.getEnv(DMS.DMS.EnviName.Stadium).GetModName() != "");
            } else {
                this.ck_Stadium.Enabled = false;
            }
        }
        private void cmd_ok_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Each checked environment is restored, then unchecked and disabled, so it cannot be
        /// restored twice while the form is open.
        /// </summary>
        private void cmd_restaure_Click(object sender, EventArgs e) {
            if (this.ck_snow.Checked) {
                this.DMSList.getEnv(DMS.DMS.EnviName.Snow).PRestore();
                this.ck_snow.Checked = false;
                this.ck_snow.Enabled = false;
            }
            if (this.ck_speed.Checked) {
                this.DMSList.getEnv(DMS.DMS.EnviName.Speed).PRestore();
                this.ck_speed.Checked = false;
                this.ck_speed.Enabled = false;
            }
            if (this.ck_rally.Checked) {
                this.DMSList.getEnv(DMS.DMS.EnviName.Rally).PRestore();
                this.ck_rally.Checked = false;
                this.ck_rally.Enabled = false;
            }
            if (this.ck_bay.Checked) {
                this.DMSList.getEnv(DMS.DMS.EnviName.Bay).PRestore();
                this.ck_bay.Checked = false;
                this.ck_bay.Enabled = false;
            }
            if (this.ck_island.Checked) {
                this.DMSList.getEnv(DMS.DMS.EnviName.Island).PRestore();
                this.ck_island.Checked = false;
                this.ck_island.Enabled = false;
            }
            if (this.ck_coast.Checked) {
                this.DMSList.getEnv(DMS.DMS.EnviName.Coast).PRestore();
                this.ck_coast.Checked = false;
                this.ck_coast.Enabled = false;
            }
            if (this.ck_Stadium.Checked) {
                this.DMSList.getEnv(DMS.DMS.EnviName.Stadium).PRestore();
                this.ck_Stadium.Checked = false;
                this.ck_Stadium.Enabled = false;
            }
        }

        private void button1_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Handles the environments' progress messages. MSG_END re-enables the form; every other
        /// message, known or not, disables it, and the known ones also set lbl_message.
        /// </summary>
        private void affmessage(DMS.DMS.Message msg, string env, string zip) {
            if (msg == DMS.DMS.Message.MSG_END) {
                this.Enabled = true;
                return;
            }
            switch (msg) {
                case DMS.DMS.Message.MSG_BACKUP:
                    this.lbl_message.Text = "Create Backup for " + env; break;
                case DMS.DMS.Message.MSG_INSTALL:
                    this.lbl_message.Text = "Install mod " + zip + " for " + env; break;
                case DMS.DMS.Message.MSG_REMOVE:
                    this.lbl_message.Text = "Uninstall mod " + zip + " for " + env; break;
                case DMS.DMS.Message.MSG_RETORE:
                    this.lbl_message.Text = "Restore Envrionment " + env; break;
                case DMS.DMS.Message.MSG_EXTRACT:
                    this.lbl_message.Text = "Extract zip " + zip; break;
                default:
                    break;
            }
            this.Enabled = false;
            // Refresh repaints the form and label at once instead of waiting for the message loop.
            this.Refresh();
        }


    }
}
