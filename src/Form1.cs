/*
 * Shows a small window that reads the MAC addresses of a local or remote Windows machine over WMI.
 * The user types a computer name or IP into TextBox1, and Button1_Click queries that host's
 * root\cimv2 namespace for network adapters with IP enabled. It then writes their MacAddress
 * values, comma-separated, into the read-only TextBox2. Each control property's setter moves event
 * subscriptions from the old control to the new one, so InitializeComponent only has to assign the
 * controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Management;
using Microsoft.VisualBasic;


namespace MACAddy
{
    public class Form1 : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button _Button1;

        /// <summary>
        /// Detaches Button1_Click from the previous button before attaching it to the new one, so
        /// replacing the control never leaves a stale or doubled Click handler.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button1
        {
            get { return _Button1; }
            set
            {
                if (_Button1 != null)
                {
                    _Button1.Click -= Button1_Click;
                }
                _Button1 = value;
                if (_Button1 != null)
                {
                    _Button1.Click += Button1_Click;
                }
            }
        }

        private System.Windows.Forms.TextBox _TextBox1;

        internal virtual System.Windows.Forms.TextBox TextBox1
        {
            get { return _TextBox1; }
            set
            {
                if (_TextBox1 != null)
                {
                }
                _TextBox1 = value;
                if (_TextBox1 != null)
                {
                }
            }
        }

        private System.Windows.Forms.TextBox _TextBox2;

        internal virtual System.Windows.Forms.TextBox TextBox2
        {
            get { return _TextBox2; }
            set
            {
                if (_TextBox2 != null)
                {
                }
                _TextBox2 = value;
                if (_TextBox2 != null)
                {
                }
            }
        }

        private System.Windows.Forms.Label _Label1;

        internal virtual System.Windows.Forms.Label Label1
        {
            get { return _Label1; }
            set
            {
                if (_Label1 != null)
                {
                }
                _Label1 = value;
                if (_Label1 != null)
                {
                }
            }
        }

        private System.Windows.Forms.Label _Label2;

        internal virtual System.Windows.Forms.Label Label2
        {
            get { return _Label2; }
            set
            {
                if (_Label2 != null)
                {
                }
                _Label2 = value;
                if (_Label2 != null)
                {
                }
            }
        }

        private System.Windows.Forms.LinkLabel _LinkLabel1;

        /// <summary>
        /// Rewires LinkLabel1_LinkClicked the same way Button1 rewires its Click handler.
        /// </summary>
        internal virtual System.Windows.Forms.LinkLabel LinkLabel1
        {
            get { return _LinkLabel1; }
            set
            {
                if (_LinkLabel1 != null)
                {
                    _LinkLabel1.LinkClicked -= LinkLabel1_LinkClicked;
                }
                _LinkLabel1 = value;
                if (_LinkLabel1 != null)
                {
                    _LinkLabel1.LinkClicked += LinkLabel1_LinkClicked;
                }
            }
        }

        private System.Windows.Forms.Label _Label3;
        internal virtual System.Windows.Forms.Label Label3
        {
            get { return _Label3; }
            set
            {
                if (_Label3 != null)
                {
                }
                _Label3 = value;
                if (_Label3 != null)
                {
                }
            }
        }
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Subscribes Load before InitializeComponent, so the handler is in place before any
        /// control exists.
        /// </summary>
        public Form1()
        {
            Load += Form1_Load;

            //This call is required by the Windows Form Designer.
            InitializeComponent();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization, and only when the container was created.
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread()]
        public static void Main()
        {
            Application.Run(new Form1());
        }

        /// <summary>
        /// Tells the debugger to step over this generated layout code.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.Resources.ResourceManager(typeof(Form1));
            Button1 = new Button();
            TextBox1 = new TextBox();
            TextBox2 = new TextBox();
            Label1 = new Label();
            Label2 = new Label();
            LinkLabel1 = new LinkLabel();
            Label3 = new Label();
            SuspendLayout();
            //
            //Button1
            //
            Button1.Location = new Point(160, 40);
            Button1.Name = "Button1";
            Button1.Size = new Size(160, 23);
            Button1.TabIndex = 0;
            Button1.Text = "Get MAC Address";
            //
            //TextBox1
            //
            TextBox1.Location = new Point(16, 40);
            TextBox1.Name = "TextBox1";
            TextBox1.Size = new Size(128, 20);
            TextBox1.TabIndex = 1;
            TextBox1.Text = "";
            //
            //TextBox2
            //
            TextBox2.Font = new Font("Microsoft Sans Serif", 14.0F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            TextBox2.Location = new Point(16, 72);
            TextBox2.MaxLength = 100;
            TextBox2.Name = "TextBox2";
            TextBox2.ReadOnly = true;
            TextBox2.Size = new Size(312, 29);
            TextBox2.TabIndex = 2;
            TextBox2.Text = "";
            //
            //Label1
            //
            Label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            Label1.Location = new Point(16, 16);
            Label1.Name = "Label1";
            Label1.Size = new Size(160, 23);
            Label1.TabIndex = 3;
            Label1.Text = "Enter Computer Name or IP";
            //
            //Label2
            //
            Label2.Location = new Point(64, 112);
            Label2.Name = "Label2";
            Label2.Size = new Size(144, 16);
            Label2.TabIndex = 4;
            Label2.Text = "MACAddy 1.0 developed by";
            //
            //LinkLabel1
            //
            LinkLabel1.Location = new Point(200, 112);
            LinkLabel1.Name = "LinkLabel1";
            LinkLabel1.Size = new Size(80, 23);
            LinkLabel1.TabIndex = 5;
            LinkLabel1.TabStop = true;
            LinkLabel1.Text = "Welvidex";
            //
            //Label3
            //
            Label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            Label3.ForeColor = Color.Firebrick;
            Label3.Location = new Point(168, 16);
            Label3.Name = "Label3";
            Label3.Size = new Size(160, 23);
            Label3.TabIndex = 6;
            Label3.Text = "(Administrator rights required)";
            //
            //Form1
            //
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(344, 141);
            Controls.Add(Label3);
            Controls.Add(LinkLabel1);
            Controls.Add(Label2);
            Controls.Add(Label1);
            Controls.Add(TextBox2);
            Controls.Add(TextBox1);
            Controls.Add(Button1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "Form1";
            Text = "MACAddy";
            ResumeLayout(false);

        }

        private void Form1_Load(object sender, System.EventArgs e)
        {

        }

        private void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                // The textbox text is inserted into the path without validation; for example
                // "server01" gives \\server01\root\cimv2.
                var scope = new ManagementScope("\\\\" + TextBox1.Text + "\\root\\cimv2");
                var selectQuery = "SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 1";
                var obq = new ObjectQuery(selectQuery);
                using (var mos = new ManagementObjectSearcher(scope, obq))
                using (var moc = mos.Get())
                {
                    // Clearing first keeps earlier results from lingering, and lets the empty
                    // check below detect the first adapter.
                    TextBox2.Text = "";
                    foreach (ManagementObject mo in moc)
                    {
                        // The first value gets no separator and later ones get ", " before them,
                        // so adapters A and B produce "A, B".
                        TextBox2.Text += (TextBox2.Text == "" ? "" : ", ") + mo["MacAddress"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(ex.Message);
            }
        }

        private void LinkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("http://welvidex.example");
            }
            catch (Win32Exception)
            {
                Process.Start("xdg-open", "http://welvidex.example");
            }
        }

    }


}
