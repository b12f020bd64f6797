using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalvaRia.Sidebar.Properties;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// An analog clock in the skin, time zone and colours of its settings
    /// </summary>
    internal sealed class Clock : Gadget
    {
        private readonly Timer _timer = new Timer { Interval = 1000 };
        private readonly Font _font = new Font("Segoe UI", 10f, FontStyle.Regular);
        private ClockData _clock;
        private TimeZoneInfo _timeZone = TimeZoneInfo.Local;

        public Clock()
            : base(new ClockSettings())
        {
            SetView(Resources.trad);
            Paint += Clock_Paint;
            Load += (sender, e) =>
            {
                LoadClock();
                _timer.Start();
            };
            _timer.Tick += (sender, e) => Refresh();
            SettingsDialogClosed += result => LoadClock();
            Closing += (sender, e) => _timer.Dispose();
        }

        /// <summary>
        /// The hour, minute and second hands' angles in degrees from 12, as the settings' preview
        /// turns them: the minute hand moves on with the seconds, the hour hand with the minutes.
        /// </summary>
        internal static float[] GetHandAngles(DateTime time)
        {
            float s_angle = time.Second * 6f;
            float m_angle = time.Minute * 6f + s_angle / 60;
            float h_angle = (time.Hour % 12) * 30f + (m_angle / 12);
            return new[] { h_angle, m_angle, s_angle };
        }

        private void LoadClock()
        {
            _clock = ClockDataExtensions.LoadClock(Settings.ReadInt("ClockIndex", 0), Settings, false)
                ?? ClockDataExtensions.LoadClock(0, Settings, false);

            // Found as ClockSettings finds it: Mono cannot read some zones back from their
            // serialized form.
            string zone = Settings.ReadString("TimeZone", TimeZoneInfo.Local.ToSerializedString());
            _timeZone = TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(z => z.ToSerializedString() == zone) ?? TimeZoneInfo.Local;

            SetView(_clock.Background);
            Refresh();
        }

        private void Clock_Paint(object sender, PaintEventArgs e)
        {
            if (_clock == null)
                return;

            var gfx = e.Graphics;
            string title = Settings.ReadString("Title", "");
            if (title != "")
            {
                using (Brush brush = new SolidBrush(Settings.ReadObject<Color>("TitleColor", Color.Black)))
                    gfx.DrawString(title, _font, brush, (Width - gfx.MeasureString(title, _font).Width) / 2, _clock.NameY);
            }

            DrawHands(gfx, _clock, TimeZoneInfo.ConvertTime(DateTime.Now, _timeZone), Settings.ReadBool("ShowSeconds", true));
        }

        /// <summary>
        /// The skin's hands at the time about its centre, the dot over the hour and minute hands.
        /// </summary>
        internal static void DrawHands(Graphics gfx, ClockData clock, DateTime time, bool showSeconds)
        {
            float[] angles = GetHandAngles(time);
            Point centre = clock.CenterPoint;
            new ClockPointer(clock.Pointer_h).Draw(gfx, angles[0], centre);
            new ClockPointer(clock.Pointer_m).Draw(gfx, angles[1], centre);
            if (clock.Pointer_dot != null)
                gfx.DrawImage(clock.Pointer_dot, centre.X - clock.Pointer_dot.Width / 2, centre.Y - clock.Pointer_dot.Height / 2,
                    clock.Pointer_dot.Width, clock.Pointer_dot.Height);
            if (showSeconds)
                new ClockPointer(clock.Pointer_s).Draw(gfx, angles[2], centre);
        }
    }
}
