using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace DalvaRia.Sidebar.Gadgets.MediaGadget
{
    /// <summary>
    /// Plays the playlist's files through MCI (winmm's mciSendString, device type mpegvideo):
    /// one track at a time under one alias. Times are in milliseconds, the volume 0..1000.
    /// </summary>
    internal class AudioManager
    {
        private const string ALIAS = "sidebar_media";

        [DllImport("winmm.dll")]
        private static extern int mciSendString(string command, StringBuilder returnValue, int returnLength, IntPtr callback);

        private readonly Random _random = new Random();
        private List<string> _playList = new List<string>();
        private int _current;
        private int _volume = 1000;
        private bool _loop;
        private bool _shuffle;
        private bool _open;
        private bool _paused;

        public List<string> GetPlayList
        {
            set { _playList = value ?? new List<string>(); }
        }

        /// <summary>
        /// The track the playlist is at.
        /// </summary>
        public int PlayListID
        {
            set { _current = value; }
        }

        public int Volume
        {
            set
            {
                _volume = value;
                if (_open)
                    Send("setaudio " + ALIAS + " volume to " + value);
            }
        }

        /// <summary>
        /// A track that ends starts again.
        /// </summary>
        public bool SetLoop
        {
            set { _loop = value; }
        }

        public bool SetShuffle
        {
            set { _shuffle = value; }
        }

        /// <summary>
        /// With shuffle on, a random index of the playlist (0 when it is empty); else the current
        /// track's.
        /// </summary>
        public int getShuffle
        {
            get { return _shuffle && _playList.Count > 0 ? _random.Next(_playList.Count) : _current; }
        }

        /// <summary>
        /// Plays the playlist's track at the index from its start; an index outside it does nothing.
        /// </summary>
        public void PlayByIndex(int index)
        {
            if (index < 0 || index >= _playList.Count)
                return;

            Close();
            _current = index;
            if (Send("open \"" + _playList[index] + "\" type mpegvideo alias " + ALIAS) != 0)
            {
                Logger.WriteLog("Gadgets.Player", "\"" + _playList[index] + "\" could not be opened");
                return;
            }
            _open = true;
            Send("setaudio " + ALIAS + " volume to " + _volume);
            Send("play " + ALIAS);
        }

        /// <summary>
        /// Pauses a playing track, or resumes a paused one.
        /// </summary>
        public void Pause()
        {
            if (!_open)
                return;

            Send((_paused ? "resume " : "pause ") + ALIAS);
            _paused = !_paused;
        }

        public void Stop()
        {
            if (_open)
            {
                Send("stop " + ALIAS);
                Send("seek " + ALIAS + " to start");
            }
            _paused = false;
        }

        public void Close()
        {
            if (_open)
                Send("close " + ALIAS);
            _open = false;
            _paused = false;
        }

        public long GetFileDuration()
        {
            return Status("length");
        }

        /// <summary>
        /// The position in the track; with loop on, a track that has ended starts again.
        /// </summary>
        public long GetCurrentMilisecond()
        {
            if (_loop && _open && !_paused && GetMode() == "stopped" && Status("position") >= GetFileDuration())
                Send("play " + ALIAS + " from 0");
            return Status("position");
        }

        /// <summary>
        /// Moves in the track; a playing track plays on from there.
        /// </summary>
        public void SetPosition(int milisecond)
        {
            if (!_open)
                return;

            bool playing = IsPlaying();
            Send("seek " + ALIAS + " to " + milisecond);
            if (playing)
                Send("play " + ALIAS);
        }

        public bool IsPlaying()
        {
            return GetMode() == "playing";
        }

        private string GetMode()
        {
            StringBuilder mode = new StringBuilder(32);
            return _open && mciSendString("status " + ALIAS + " mode", mode, mode.Capacity, IntPtr.Zero) == 0 ? mode.ToString() : "";
        }

        private long Status(string item)
        {
            StringBuilder value = new StringBuilder(32);
            long result;
            if (!_open || mciSendString("status " + ALIAS + " " + item, value, value.Capacity, IntPtr.Zero) != 0
                || !long.TryParse(value.ToString(), out result))
                return 0;
            return result;
        }

        private static int Send(string command)
        {
            return mciSendString(command, null, 0, IntPtr.Zero);
        }
    }
}
