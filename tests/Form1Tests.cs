/*
 * xUnit tests drive Form1 through its named controls: its title and icon at start, a localhost
 * lookup that must fill TextBox2 with a colon-separated MAC of this machine, and the link, whose
 * click must write the page URL to the file named by BROWSER_LOG.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MACAddy.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void StartsWithItsTitleAndIcon()
        {
            using (var form = new Form1())
            {
                Assert.Equal("MACAddy", form.Text);
                Assert.NotNull(form.Icon);
            }
        }

        [Fact]
        public void GetMacAddressShowsAMacOfThisMachine()
        {
            // Formats every adapter's MAC as colon-joined two-digit uppercase hex, the form the
            // text box must show, so Contains can compare plain strings.
            var macs = NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => string.Join(":", n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))));
            using (var form = new Form1())
            {
                form.Show();
                form.Controls["TextBox1"].Text = "localhost";
                ((Button)form.Controls["Button1"]).PerformClick();
                Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", form.Controls["TextBox2"].Text);
                Assert.Contains(form.Controls["TextBox2"].Text, macs);
            }
        }

        [Fact]
        public void WelvidexLinkOpensThePageInTheBrowser()
        {
            var log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("BROWSER_LOG", log);
            using (var form = new Form1())
            {
                var link = (LinkLabel)form.Controls["LinkLabel1"];
                // OnLinkClicked is protected, so reflection raises the LinkClicked event for the
                // first link without a real mouse click.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            }
            // The log may be written after the click returns, so this polls up to 50 times at 100
            // ms, five seconds, until the file is no longer empty.
            for (var i = 0; i < 50 && File.ReadAllText(log) == ""; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal("http://welvidex.example\n", File.ReadAllText(log));
        }
    }
}
