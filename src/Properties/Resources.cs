/*
 * Loads the program's bitmaps from resources embedded in the assembly under the prefix "Art.".
 * Every bitmap property goes through Load, which decodes a file on its first use and caches it in
 * _loaded by file name. Later calls return that same Bitmap. Only Icon_83 skips the cache and
 * builds a new Icon each time.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DalvaRia.Sidebar.Properties
{
    /// <summary>
    /// The program's pictures. The art is missing: each is a blank, plain-coloured placeholder of
    /// the size its use implies, embedded from Properties\Art. Each picture is read once and kept,
    /// since the scroll bar draws its strips from them a pixel row at a time.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Keyed by file name with its ".png", not by property name. Entries are never removed, so
        /// each bitmap lives as long as the program.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> _loaded = new Dictionary<string, Bitmap>();

        /// <summary>
        /// The manifest name must match the embedded name exactly, including case. For an unknown
        /// name GetManifestResourceStream returns null.
        /// </summary>
        private static Stream Open(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream("Art." + name);
        }

        /// <summary>
        /// Callers all get the same Bitmap object, so disposing it or drawing into it affects every
        /// later user of that picture.
        /// </summary>
        private static Bitmap Load(string name)
        {
            Bitmap bitmap;
            // The lock lets threads share the dictionary, and a name is decoded at most once.
            lock (_loaded)
            {
                // When the stream is null or the data does not decode, the read throws before
                // anything is stored, so the next call tries again.
                if (!_loaded.TryGetValue(name, out bitmap))
                {
                    // The decoded image is copied into a new Bitmap. The copy stays usable after
                    // the stream and the source image are disposed here.
                    using (Stream stream = Open(name))
                    using (Image image = Image.FromStream(stream))
                        _loaded[name] = bitmap = new Bitmap(image);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// The name each property passes to Load is its own name plus ".png", so renaming either
        /// one means renaming the other.
        /// </summary>
        internal static Bitmap Arrow_over_left { get { return Load("Arrow_over_left.png"); } }
        internal static Bitmap Attenuate { get { return Load("Attenuate.png"); } }
        internal static Bitmap AttenuateDown { get { return Load("AttenuateDown.png"); } }
        internal static Bitmap AttenuateHover { get { return Load("AttenuateHover.png"); } }
        internal static Bitmap AttenuateOn { get { return Load("AttenuateOn.png"); } }
        internal static Bitmap AttenuateOnDown { get { return Load("AttenuateOnDown.png"); } }
        internal static Bitmap AttenuateOnHover { get { return Load("AttenuateOnHover.png"); } }
        internal static Bitmap DockUndock { get { return Load("DockUndock.png"); } }
        internal static Bitmap DockUndockHover { get { return Load("DockUndockHover.png"); } }
        /// <summary>
        /// Not cached: each get makes a new Icon from a new resource stream.
        /// </summary>
        internal static Icon Icon_83 { get { return new Icon(Open("Icon_83.ico")); } }
        internal static Bitmap LaunchWMP { get { return Load("LaunchWMP.png"); } }
        internal static Bitmap LaunchWMPHover { get { return Load("LaunchWMPHover.png"); } }
        internal static Bitmap LibraryBrowser { get { return Load("LibraryBrowser.png"); } }
        internal static Bitmap LibraryBrowserHover { get { return Load("LibraryBrowserHover.png"); } }
        internal static Bitmap MuteOff { get { return Load("MuteOff.png"); } }
        internal static Bitmap MuteOffHover { get { return Load("MuteOffHover.png"); } }
        internal static Bitmap MuteOn { get { return Load("MuteOn.png"); } }
        internal static Bitmap MuteOnHover { get { return Load("MuteOnHover.png"); } }
        internal static Bitmap Next { get { return Load("Next.png"); } }
        internal static Bitmap NextDown { get { return Load("NextDown.png"); } }
        internal static Bitmap NextHover { get { return Load("NextHover.png"); } }
        internal static Bitmap Pause { get { return Load("Pause.png"); } }
        internal static Bitmap PauseDown { get { return Load("PauseDown.png"); } }
        internal static Bitmap PauseHover { get { return Load("PauseHover.png"); } }
        internal static Bitmap Play { get { return Load("Play.png"); } }
        internal static Bitmap PlayDown { get { return Load("PlayDown.png"); } }
        internal static Bitmap PlayHover { get { return Load("PlayHover.png"); } }
        internal static Bitmap Previous { get { return Load("Previous.png"); } }
        internal static Bitmap PreviousDown { get { return Load("PreviousDown.png"); } }
        internal static Bitmap PreviousHover { get { return Load("PreviousHover.png"); } }
        internal static Bitmap RepeatOff { get { return Load("RepeatOff.png"); } }
        internal static Bitmap RepeatOffHover { get { return Load("RepeatOffHover.png"); } }
        internal static Bitmap RepeatOn { get { return Load("RepeatOn.png"); } }
        internal static Bitmap RepeatOnHover { get { return Load("RepeatOnHover.png"); } }
        internal static Bitmap ResizeUp { get { return Load("ResizeUp.png"); } }
        internal static Bitmap ResizeUpDown { get { return Load("ResizeUpDown.png"); } }
        internal static Bitmap ResizeUpHover { get { return Load("ResizeUpHover.png"); } }
        internal static Bitmap Stop { get { return Load("Stop.png"); } }
        internal static Bitmap StopDown { get { return Load("StopDown.png"); } }
        internal static Bitmap StopHover { get { return Load("StopHover.png"); } }
        internal static Bitmap VolumeDown { get { return Load("VolumeDown.png"); } }
        internal static Bitmap VolumeDownDown { get { return Load("VolumeDownDown.png"); } }
        internal static Bitmap VolumeDownHover { get { return Load("VolumeDownHover.png"); } }
        internal static Bitmap VolumeUp { get { return Load("VolumeUp.png"); } }
        internal static Bitmap VolumeUpDown { get { return Load("VolumeUpDown.png"); } }
        internal static Bitmap VolumeUpHover { get { return Load("VolumeUpHover.png"); } }
        /// <summary>
        /// Lowercase names follow the same rule: each property loads the file of exactly its own
        /// name.
        /// </summary>
        internal static Bitmap add { get { return Load("add.png"); } }
        internal static Bitmap arrow_button_down { get { return Load("arrow_button_down.png"); } }
        internal static Bitmap arrow_button_normal { get { return Load("arrow_button_normal.png"); } }
        internal static Bitmap arrow_button_over { get { return Load("arrow_button_over.png"); } }
        internal static Bitmap arrow_down { get { return Load("arrow_down.png"); } }
        internal static Bitmap arrow_down_left { get { return Load("arrow_down_left.png"); } }
        internal static Bitmap arrow_down_right { get { return Load("arrow_down_right.png"); } }
        internal static Bitmap arrow_left { get { return Load("arrow_left.png"); } }
        internal static Bitmap arrow_over_right { get { return Load("arrow_over_right.png"); } }
        internal static Bitmap arrow_right { get { return Load("arrow_right.png"); } }
        internal static Bitmap arrow_up { get { return Load("arrow_up.png"); } }
        internal static Bitmap blue_folder_open_image { get { return Load("blue_folder_open_image.png"); } }
        internal static Bitmap calendar_single_blue { get { return Load("calendar_single_blue.png"); } }
        internal static Bitmap calendar_single_orange { get { return Load("calendar_single_orange.png"); } }
        internal static Bitmap calendar_single_purple { get { return Load("calendar_single_purple.png"); } }
        internal static Bitmap calendar_single_red { get { return Load("calendar_single_red.png"); } }
        internal static Bitmap clear_file_icon { get { return Load("clear_file_icon.png"); } }
        internal static Bitmap clear_file_icon_over { get { return Load("clear_file_icon_over.png"); } }
        internal static Bitmap del_icon { get { return Load("del_icon.png"); } }
        internal static Bitmap del_icon_over { get { return Load("del_icon_over.png"); } }
        internal static Bitmap gadget_button_down { get { return Load("gadget_button_down.png"); } }
        internal static Bitmap google_icon { get { return Load("google_icon.png"); } }
        internal static Bitmap hdd_background { get { return Load("hdd_background.png"); } }
        /// <summary>
        /// Each property is a separate cache entry, so pictures that look alike are still decoded
        /// and kept apart.
        /// </summary>
        internal static Bitmap hor_arrow_button_down { get { return Load("hor_arrow_button_down.png"); } }
        internal static Bitmap hor_arrow_button_normal { get { return Load("hor_arrow_button_normal.png"); } }
        internal static Bitmap hor_arrow_button_over { get { return Load("hor_arrow_button_over.png"); } }
        internal static Bitmap hor_arrow_left { get { return Load("hor_arrow_left.png"); } }
        internal static Bitmap hor_arrow_right { get { return Load("hor_arrow_right.png"); } }
        internal static Bitmap hor_scroll_bg { get { return Load("hor_scroll_bg.png"); } }
        internal static Bitmap hor_scroll_slider_bg { get { return Load("hor_scroll_slider_bg.png"); } }
        internal static Bitmap hor_scroll_slider_bg_down_left { get { return Load("hor_scroll_slider_bg_down_left.png"); } }
        internal static Bitmap hor_scroll_slider_bg_down_right { get { return Load("hor_scroll_slider_bg_down_right.png"); } }
        internal static Bitmap hor_scroll_slider_bg_left { get { return Load("hor_scroll_slider_bg_left.png"); } }
        internal static Bitmap hor_scroll_slider_bg_over { get { return Load("hor_scroll_slider_bg_over.png"); } }
        internal static Bitmap hor_scroll_slider_bg_over_left { get { return Load("hor_scroll_slider_bg_over_left.png"); } }
        internal static Bitmap hor_scroll_slider_bg_over_right { get { return Load("hor_scroll_slider_bg_over_right.png"); } }
        internal static Bitmap hor_scroll_slider_bg_right { get { return Load("hor_scroll_slider_bg_right.png"); } }
        internal static Bitmap hor_scroll_slider_down_bg { get { return Load("hor_scroll_slider_down_bg.png"); } }
        internal static Bitmap hor_scroll_slider_ribs { get { return Load("hor_scroll_slider_ribs.png"); } }
        internal static Bitmap hor_scroll_slider_ribs_down { get { return Load("hor_scroll_slider_ribs_down.png"); } }
        internal static Bitmap hor_scroll_slider_ribs_over { get { return Load("hor_scroll_slider_ribs_over.png"); } }
        internal static Bitmap image_edit { get { return Load("image_edit.png"); } }
        internal static Bitmap menu_gadget_over { get { return Load("menu_gadget_over.png"); } }
        internal static Bitmap menu_gadget_over1 { get { return Load("menu_gadget_over1.png"); } }
        internal static Bitmap picture_delete { get { return Load("picture_delete.png"); } }
        internal static Bitmap player_background { get { return Load("player_background.png"); } }
        internal static Bitmap player_bg_right_large { get { return Load("player_bg_right_large.png"); } }
        internal static Bitmap remove { get { return Load("remove.png"); } }
        internal static Bitmap scroll_bg { get { return Load("scroll_bg.png"); } }
        /// <summary>
        /// The doubled underscore is part of the file name too; the two must stay identical for the
        /// lookup to work.
        /// </summary>
        internal static Bitmap scroll_slider__down_bg { get { return Load("scroll_slider__down_bg.png"); } }
        internal static Bitmap scroll_slider_bg { get { return Load("scroll_slider_bg.png"); } }
        internal static Bitmap scroll_slider_bg_down { get { return Load("scroll_slider_bg_down.png"); } }
        internal static Bitmap scroll_slider_bg_down_down { get { return Load("scroll_slider_bg_down_down.png"); } }
        internal static Bitmap scroll_slider_bg_down_up { get { return Load("scroll_slider_bg_down_up.png"); } }
        internal static Bitmap scroll_slider_bg_over { get { return Load("scroll_slider_bg_over.png"); } }
        internal static Bitmap scroll_slider_bg_over_down { get { return Load("scroll_slider_bg_over_down.png"); } }
        internal static Bitmap scroll_slider_bg_over_up { get { return Load("scroll_slider_bg_over_up.png"); } }
        internal static Bitmap scroll_slider_bg_up { get { return Load("scroll_slider_bg_up.png"); } }
        internal static Bitmap scroll_slider_ribs { get { return Load("scroll_slider_ribs.png"); } }
        internal static Bitmap scroll_slider_ribs_down { get { return Load("scroll_slider_ribs_down.png"); } }
        internal static Bitmap scroll_slider_ribs_over { get { return Load("scroll_slider_ribs_over.png"); } }
        /// <summary>
        /// SearchSettings gives this Bitmap to every engine it adds, so they all share one cached
        /// object.
        /// </summary>
        internal static Bitmap search_normal { get { return Load("search_normal.png"); } }
        internal static Bitmap search_over { get { return Load("search_over.png"); } }
        internal static Bitmap settings { get { return Load("settings.png"); } }
        internal static Bitmap settings_left_hover { get { return Load("settings_left_hover.png"); } }
        internal static Bitmap settings_left_pressed { get { return Load("settings_left_pressed.png"); } }
        internal static Bitmap settings_left_rest { get { return Load("settings_left_rest.png"); } }
        internal static Bitmap settings_right_hover { get { return Load("settings_right_hover.png"); } }
        internal static Bitmap settings_right_pressed { get { return Load("settings_right_pressed.png"); } }
        internal static Bitmap settings_right_rest { get { return Load("settings_right_rest.png"); } }
        /// <summary>
        /// A property used for the first time decodes its file then, on whichever thread calls it.
        /// </summary>
        internal static Bitmap trad { get { return Load("trad.png"); } }
    }
}
