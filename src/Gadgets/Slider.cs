/*
 * Slide show gadget that shows a folder's pictures in turn, moving on each time its timer ticks.
 * LoadSlides reads the folder and the interval from the settings and restarts from the first
 * picture; it runs when the gadget loads and again whenever its settings dialog closes. NextSlide
 * moves _index forward past files that fail to load, and Refresh makes the paint handler draw
 * _image scaled and centred. _paths, _index and _image are the state these steps share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadgets.SliderGadget;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A gadget that shows the pictures of a folder one after another, each scaled into its view
    /// </summary>
    internal sealed class Slider : Gadget
    {
        /// <summary>
        /// A Windows Forms timer, so NextSlide runs on the UI thread; it is disposed when the
        /// gadget closes.
        /// </summary>
        private readonly Timer _timer = new Timer();
        private List<string> _paths = new List<string>();
        /// <summary>
        /// Starts at -1 so that the first NextSlide lands on index 0.
        /// </summary>
        private int _index = -1;
        private Image _image;

        public Slider()
            : base(new SliderSettings())
        {
            SetView(new Bitmap(160, 120));
            Paint += Slider_Paint;
            Load += (sender, e) => LoadSlides();
            SettingsDialogClosed += result => LoadSlides();
            _timer.Tick += (sender, e) => NextSlide();
            Closing += (sender, e) => _timer.Dispose();
        }

        private void LoadSlides()
        {
            _paths = SlideManager.GetImagePaths(Settings.ReadString(SliderSettings.FOLDER_KEY, ""));
            _index = -1;
            // Seconds to milliseconds: 5 gives 5000. SliderSettings stores 1 to 3600 seconds,
            // which gives 1000 to 3,600,000 ms.
            _timer.Interval = Settings.ReadInt(SliderSettings.INTERVAL_KEY, 5) * 1000;
            _timer.Start();
            NextSlide();
        }

        /// <summary>
        /// The next picture that loads; a file that is no picture is passed over.
        /// </summary>
        internal void NextSlide()
        {
            // At most one pass over all paths. With no paths the loop never runs, and if every
            // file fails, _image keeps the picture it had before.
            for (int tried = 0; tried < _paths.Count; tried++)
            {
                // Wraps to the start: with 3 paths, index 2 goes to 0.
                _index = (_index + 1) % _paths.Count;
                try
                {
                    _image = Picture.FromFile(_paths[_index]);
                    break;
                }
                catch (Exception ex)
                {
                    // The failure is only logged, and the loop goes on to the next path.
                    Logger.WriteLog("Gadgets.Slider", "\"" + _paths[_index] + "\" could not be shown: " + ex.Message);
                }
            }
            Refresh();
        }

        private void Slider_Paint(object sender, PaintEventArgs e)
        {
            var gfx = e.Graphics;
            // Also shown when the folder has no files, even if an earlier picture is still held in
            // _image.
            if (_image == null || _paths.Count == 0)
            {
                gfx.DrawString("Choose a folder of pictures in the settings.", new Font("verdana", 7, FontStyle.Bold), Brushes.White, new RectangleF(6, 40, 148, 40));
                return;
            }

            // Scaled to fit, keeping its proportions, in the middle of the view.
            float scale = Math.Min((float)Width / _image.Width, (float)Height / _image.Height);
            int width = (int)(_image.Width * scale);
            int height = (int)(_image.Height * scale);
            gfx.DrawImage(_image, (Width - width) / 2, (Height - height) / 2, width, height);
        }
    }
}
