/*
 * Checks the system gadgets: size and uptime formatting, the bin over the user's trash folder,
 * drive rows with usage bars, the CPU bar under load, and the launcher starting a program. Filled
 * reads a bar off the rendered gadget by counting non-DimGray pixels across its 118-pixel track,
 * so every expected fill is a fraction of 118.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadgets;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    public class SystemGadgetTests
    {
        [Fact]
        public void SizesAndTimesAreFormattedForPeople()
        {
            Assert.Equal("512 B", HDD.FormatSize(512));
            // Sizes step by 1024 and show one decimal. For example, 1536 / 1024 = 1.5 KB and
            // 85125206016 / 1024³ ≈ 79.28, shown as 79.3 GB. 100 MB plus 300 bytes shows as a
            // whole 100 MB.
            Assert.Equal("1.5 KB", HDD.FormatSize(1536));
            Assert.Equal("100 MB", HDD.FormatSize(100L * 1024 * 1024 + 300));
            Assert.Equal("79.3 GB", HDD.FormatSize(85125206016));

            Assert.Equal("00:00:09", Uptime.FormatUptime(TimeSpan.FromSeconds(9)));
            // Days come before the clock part, singular for one day and plural otherwise.
            Assert.Equal("1 day 02:03:04", Uptime.FormatUptime(new TimeSpan(1, 2, 3, 4)));
            Assert.Equal("3 days 00:00:10", Uptime.FormatUptime(new TimeSpan(3, 0, 0, 10)));
        }

        [Fact]
        public void TheBinCountsAndEmptiesTheTrashThroughShell32()
        {
            string trash = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".local/share/Trash");
            Directory.CreateDirectory(Path.Combine(trash, "files/folder"));
            Directory.CreateDirectory(Path.Combine(trash, "info"));
            File.WriteAllBytes(Path.Combine(trash, "files/a.txt"), new byte[1000]);
            File.WriteAllBytes(Path.Combine(trash, "files/folder/b.txt"), new byte[2000]);
            File.WriteAllText(Path.Combine(trash, "info/a.txt.trashinfo"), "[Trash Info]");

            long items, size;
            // Items count the top-level entries under files, here a.txt and folder, while size
            // adds every file below them: 1000 + 2000 = 3000 bytes.
            Bin.QueryBin(out items, out size);
            Assert.Equal(2, items);
            Assert.Equal(3000, size);

            Bin.EmptyBin(IntPtr.Zero);
            Bin.QueryBin(out items, out size);
            Assert.Equal(0, items);
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(trash, "info")));
        }

        [Fact]
        public void DrivesGetARowEachAndTheCpuBarFollowsTheLoad()
        {
            using (HDD hdd = new HDD())
            {
                // Each drive takes a 40-pixel row, with at least one row when there are no drives.
                Assert.Equal(40 * Math.Max(1, DriveInfo.GetDrives().Length), hdd.Height);

                // The root drive's bar is as full as df's Use%: used / (used + available).
                System.Diagnostics.Process df = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("df", "-k --output=used,avail /") { UseShellExecute = false, RedirectStandardOutput = true });
                double[] sizes = df.StandardOutput.ReadToEnd().Split('\n')[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(double.Parse).ToArray();
                int row = Array.FindIndex(DriveInfo.GetDrives(), d => d.Name == "/");
                // The bar is read in the middle of the root drive's row. With 30 used and 90
                // available blocks, it should fill 118 × 0.25 = 29.5 pixels, give or take 2.
                Assert.InRange(Filled(hdd, row * 40 + 20), 118 * sizes[0] / (sizes[0] + sizes[1]) - 2, 118 * sizes[0] / (sizes[0] + sizes[1]) + 2);
            }

            using (CPU cpu = new CPU())
            {
                cpu.ShowWithoutFadeEffects();
                bool busy = true;
                // One spinning thread per processor keeps every core busy. Meanwhile the loop
                // below pumps messages for 2.5 s so the gadget can sample and repaint.
                for (int i = 0; i < Environment.ProcessorCount; i++)
                    new Thread(() => { while (busy) { } }).Start();
                DateTime end = DateTime.Now.AddSeconds(2.5);
                while (DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                busy = false;

                int filled = Filled(cpu, 26);
                // Under full load more than half the 118 pixels, at least 60, must be filled.
                Assert.True(filled > 59, filled + " of 118 pixels filled");
            }
        }

        [Fact]
        public void TheLauncherShowsItsProgramsAndAClickStartsOne()
        {
            string script = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sh");
            string ran = script + ".ran";
            File.WriteAllText(script, "#!/bin/sh\ntouch '" + ran + "'\n");
            // Syscall waits for chmod to exit, so the script is executable before the launcher
            // runs it.
            Syscall("chmod", "+x " + script);

            using (Launcher launcher = new Launcher())
            {
                launcher.Settings.WriteObject("launcher_items", new List<string> { script, "/etc/hostname" });
                launcher.ShowWithoutFadeEffects();
                Assert.Equal(2, launcher.Controls.Count);

                Input.Press(launcher, 6 + 16, 6 + 16);
                // The program starts asynchronously, so the marker file is polled for up to 5 s.
                for (int i = 0; i < 50 && !File.Exists(ran); i++)
                    Thread.Sleep(100);
                Assert.True(File.Exists(ran));
            }
        }

        /// <summary>
        /// How many of the 118 pixels of the bar at that height are filled.
        /// </summary>
        private static int Filled(Gadget gadget, int y)
        {
            using (Bitmap shown = new Bitmap(gadget.Width, gadget.Height))
            {
                gadget.DrawToBitmap(shown, new Rectangle(Point.Empty, gadget.Size));
                int filled = 0;
                // x runs from 6 to 123, the 118 pixels of the bar track, where DimGray marks the
                // empty part.
                for (int x = 6; x < 124; x++)
                    if (shown.GetPixel(x, y).ToArgb() != Color.DimGray.ToArgb())
                        filled++;
                return filled;
            }
        }

        private static void Syscall(string program, string arguments)
        {
            System.Diagnostics.Process.Start(program, arguments).WaitForExit();
        }
    }
}
