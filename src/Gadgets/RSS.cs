/*
 * Shows a feed as a title and pages of four items, each in a row control that paints and opens the
 * item at its position on the current page. ReadFeed runs on Load, every 15 minutes and after the
 * settings dialog closes. It fetches on a thread-pool thread and passes the result back with
 * BeginInvoke to ShowFeed. ShowFeed replaces the title, items and status and clamps the page
 * again. These fields change only on the UI thread, where the paint code also runs. The arrow
 * buttons move the page by one, clamped by ShowPage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DalvaRia.Sidebar.Controls;
using DalvaRia.Sidebar.Gadgets.RSSGadget;
using DalvaRia.Sidebar.Properties;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A gadget that shows a feed's title and its items a page at a time; a click on an item
    /// opens its link. The feed is read again every 15 minutes, away from the desktop's thread.
    /// </summary>
    internal sealed class RSS : Gadget
    {
        internal const int ITEMS_PER_PAGE = 4;

        /// <summary>
        /// Fully qualified because System.Threading, which is also imported, has its own Timer.
        /// </summary>
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 15 * 60 * 1000 };
        /// <summary>
        /// The row controls are fixed; which item each one shows depends on _page.
        /// </summary>
        private readonly GControl[] _rows = new GControl[ITEMS_PER_PAGE];
        private string _title = "";
        /// <summary>
        /// Shown until the first read finishes.
        /// </summary>
        private string _status = "Reading the feed...";
        private List<RssItem> _items = new List<RssItem>();
        private int _page;

        public RSS()
            : base(new RssSettings())
        {
            Bitmap view = new Bitmap(200, 170);
            using (Graphics g = Graphics.FromImage(view))
                g.DrawImage(Resources.hdd_background, 0, 0, view.Width, view.Height);
            SetView(view);

            Paint += RSS_Paint;
            Load += (sender, e) =>
            {
                ReadFeed();
                _timer.Start();
            };
            _timer.Tick += (sender, e) => ReadFeed();
            SettingsDialogClosed += result => ReadFeed();
            Closing += (sender, e) => _timer.Dispose();

            for (int i = 0; i < ITEMS_PER_PAGE; i++)
            {
                // Copies i so each lambda keeps its own row number instead of the loop's final
                // value.
                int row = i;
                // Rows start 26 pixels down and sit 30 apart, above the arrows at 148.
                _rows[i] = new GControl { Location = new Point(6, 26 + i * 30), Size = new Size(188, 28), CanMove = false };
                _rows[i].Paint += (sender, e) => PaintItem(e, row);
                _rows[i].OnLeftClick += (sender, location) => OpenItem(row);
                Controls.Add(_rows[i]);
            }

            var btn_previous = new GButton
            {
                Location = new Point(6, 148),
                Size = new Size(16, 16),
                BackgroundImage = Resources.arrow_left,
                BackgroundImageHover = Resources.Arrow_over_left,
                BackgroundImageDown = Resources.arrow_down_left,
            };
            btn_previous.OnLeftClick += (sender, location) => ShowPage(_page - 1);
            Controls.Add(btn_previous);

            var btn_next = new GButton
            {
                Location = new Point(178, 148),
                Size = new Size(16, 16),
                BackgroundImage = Resources.arrow_right,
                BackgroundImageHover = Resources.arrow_over_right,
                BackgroundImageDown = Resources.arrow_down_right,
            };
            btn_next.OnLeftClick += (sender, location) => ShowPage(_page + 1);
            Controls.Add(btn_next);
        }

        internal int PageCount
        {
            // Ceiling division with at least one page: 0 items give 1 page, 9 items give 3.
            get { return Math.Max(1, (_items.Count + ITEMS_PER_PAGE - 1) / ITEMS_PER_PAGE); }
        }

        /// <summary>
        /// Pages outside the feed keep the first or last one.
        /// </summary>
        private void ShowPage(int page)
        {
            // Clamps to 0..PageCount-1; for example, ShowPage(3) with 2 pages shows page index 1.
            _page = Math.Max(0, Math.Min(PageCount - 1, page));
            Refresh();
        }

        private RssItem GetItem(int row)
        {
            // Example: page 1, row 2 is item 6. Rows past the end return null and stay blank.
            int index = _page * ITEMS_PER_PAGE + row;
            return index < _items.Count ? _items[index] : null;
        }

        private void OpenItem(int row)
        {
            RssItem item = GetItem(row);
            if (item == null || string.IsNullOrEmpty(item.Link))
                return;

            try
            {
                Shell.Open(item.Link);
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Gadgets.RSS", "\"" + item.Link + "\" could not be opened: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the feed on a worker thread and shows it when it is read.
        /// </summary>
        private void ReadFeed()
        {
            string url = Settings.ReadString(RssSettings.FEED_KEY, "");
            // Without an address no thread is started, and the hint is shown at once.
            if (url == "")
            {
                ShowFeed("", new List<RssItem>(), "Give the feed's address in the settings.");
                return;
            }

            ThreadPool.QueueUserWorkItem(state =>
            {
                RssInfo info;
                List<RssItem> items;
                // A failure in either read is logged and treated as an empty feed.
                try
                {
                    info = RssManager.GetRssInfo(url);
                    items = RssManager.GetRssItems(url);
                }
                catch (Exception ex)
                {
                    Logger.WriteLog("Gadgets.RSS", "\"" + url + "\": " + ex.Message);
                    info = new RssInfo();
                    items = new List<RssItem>();
                }

                // The gadget may have closed while the feed was being read, and BeginInvoke needs
                // a live handle.
                if (IsHandleCreated && !IsDisposed)
                    BeginInvoke(new Action(() => ShowFeed(info.Title ?? "", items, items.Count == 0 ? "The feed could not be read." : "")));
            });
        }

        private void ShowFeed(string title, List<RssItem> items, string status)
        {
            _title = title;
            _items = items;
            _status = status;
            // Keeps the current page while it still exists; a shorter feed moves it back to the
            // last page.
            ShowPage(_page);
        }

        private void RSS_Paint(object sender, PaintEventArgs e)
        {
            var gfx = e.Graphics;
            var fnt = new Font("verdana", 7, FontStyle.Bold);

            gfx.DrawString(_title, new Font("verdana", 8, FontStyle.Bold), Brushes.White, new RectangleF(6, 5, 188, 16));
            // An empty status means items were read, so no message is drawn.
            if (_status != "")
                gfx.DrawString(_status, fnt, Brushes.White, new RectangleF(6, 30, 188, 60));
            // The page number is shown one-based, for example "2 of 3".
            gfx.DrawString((_page + 1) + " of " + PageCount, fnt, Brushes.White, new RectangleF(30, 150, 140, 14),
                new StringFormat { Alignment = StringAlignment.Center });
        }

        private void PaintItem(PaintEventArgs e, int row)
        {
            RssItem item = GetItem(row);
            if (item == null)
                return;

            Rectangle r = e.ClipRectangle;
            // The title takes the first 14 pixels of the row, and the date goes below it in the
            // next 12.
            e.Graphics.DrawString(item.Title ?? "", new Font("verdana", 7, FontStyle.Bold), Brushes.White, new RectangleF(r.X, r.Y, r.Width, 14));
            e.Graphics.DrawString(item.Date ?? "", new Font("verdana", 6), Brushes.LightGray, new RectangleF(r.X, r.Y + 14, r.Width, 12));
        }
    }
}
