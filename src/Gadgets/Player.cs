/*
 * Drives a sidebar audio player. The gadget keeps a list of file paths and shows their file names
 * in a list box at the same indices. It hands that same list object to an AudioManager and saves
 * it under the "player_items" settings key. Files arrive by drag and drop, a file dialog or a
 * folder scan, and the list box selection picks the track, because a selection change forces
 * playback of that index. setPlayState is a small state machine over playState that swaps the play
 * button images and starts or stops the 500 ms timer that moves the track slider. player_Load must
 * run first, since it creates the player, the list and the timer that the other handlers use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DalvaRia.Sidebar.Controls;

namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed partial class Player : Gadget
    {
        /// <summary>
        /// Builds the controls, shows the small background and wires the load, drag-and-drop,
        /// enlarge and closing events; the player objects themselves are created later, in
        /// player_Load.
        /// </summary>
        public Player()
        {
            InitializeComponent();
            SetView(DalvaRia.Sidebar.Properties.Resources.player_background);
            this.AllowDrop = true;
            this.Load += new EventHandler(player_Load);
            this.DragEnter += new DragEventHandler(player_DragEnter);
            this.DragDrop += new DragEventHandler(player_DragDrop);

            ShowEnlargeButton = true;
            EnlargeButtonClicked += new EventHandler(player_EnlargeButtonClicked);
            Closing += new EventHandler(player_OnClose);
            Refresh();
        }

        private void player_Load(object sender, EventArgs e)
        {
            mediaPlayer = new MediaGadget.AudioManager();
            playState = PlayState.Default;
            shuffleState = OnState.Off;
            repeatState = OnState.Off;
            muteState = OnState.Off;

            // An empty list is in place before loading, because loadPlayList leaves main_playList
            // untouched when the stored value is null.
            main_playList = new List<string>();
            List<string> _items = Settings.ReadObject<List<string>>("player_items");
            loadPlayList(_items);

            // Starts disabled; only a forced play starts it, and each 500 ms tick copies the
            // player position into trackSlider.
            trackTimer = new Timer()
            {
                Interval = 500,
                Enabled = false
            };
            trackTimer.Tick += new EventHandler(trackTimer_Tick);
        }

        private void player_Paint(object sender, PaintEventArgs e)
        {

        }

        private void player_EnlargeButtonClicked(object sender, EventArgs e)
        {
            ResizeGadget();
        }

        private void player_OnClose(object sender, EventArgs e)
        {
            // Any exception from closing the player or disposing the timer is caught and dropped
            // by the empty catch.
            try
            {
                mediaPlayer.Close();
                trackTimer.Dispose();
            }
            catch { }
        }

        private void player_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; any other data gets DragDropEffects.None, and WinForms
            // then raises no DragDrop for it.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;

        }       

        private void player_DragDrop(object sender, DragEventArgs e)
        {            
            try
            {
                string[] _audios = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (string _item in _audios)
                {
                    FileInfo file = new FileInfo(_item);
                    // The extension comparison is exact, so only names ending in lower-case .mp3
                    // are added and other files in the same drop are skipped.
                    if (file.Extension == ".mp3")
                    {
                        // main_playList and the list box grow together, so list box index i names
                        // the path at main_playList[i], which PlayByIndex depends on.
                        main_playList.Add(_item);
                        mediaPlayer.GetPlayList = main_playList;
                        addToPlayListBox(_item);
                    }
                }
                // Saved once after the loop. Then the last entry is selected and forced to play,
                // so a drop starts the most recently added file. If a file throws, the catch ends
                // the handler, and files already added stay in both lists without being saved.
                savePlayListSettings();
                playlistLbx.SelectedIndex = playlistLbx.Items.Count - 1 >= 0 ? playlistLbx.Items.Count - 1 : 0;
                setPlayState(forcePlay: true);
            }
            catch { }
        }

        private void playlistLbx_SelectedIndexChanged(object sender, EventArgs e)
        {
            trackTimer.Stop();
            // Each selection change plays the newly selected index through setPlayState, which
            // restarts the timer stopped just before.
            setPlayState(forcePlay: true);
        }

        private void clearItemBtn_OnClick(GControl sender, Point Location)
        {
            DialogResult result = MessageBox.Show("Do you want to delete this item from the Playlist ?", "Confirm Action", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                try
                {                    
                    // With nothing selected this is -1 and RemoveAt throws; the catch then leaves
                    // playback stopped and both lists unchanged.
                    int selectedIndex=playlistLbx.SelectedIndex;
                    
                    playState = PlayState.Stop;
                    mediaPlayer.Stop();

                    // Both removals use the same index to keep the list box and main_playList
                    // aligned.
                    main_playList.RemoveAt(selectedIndex);
                    playlistLbx.Items.RemoveAt(selectedIndex);

                    mediaPlayer.GetPlayList = main_playList;
                    // Moves the player to the entry before the removed one, floored at 0: removing
                    // index 3 gives 2, while removing index 1 or 0 gives 0.
                    mediaPlayer.PlayListID = (selectedIndex-1) > 0 ? (selectedIndex - 1) : 0 ;

                    savePlayListSettings();
                    // playState is Stop here, so this takes setPlayState's Stop branch: play image
                    // restored, state back to Default, timer stopped and track slider reset.
                    setPlayState(forcePlay: false);
                }
                catch { }
            } 
        }

        private void clearPlaylistBtn_OnClick(GControl sender, Point Location)
        {
            DialogResult result = MessageBox.Show("Do you want to clear the entire Playlist ?", "Confirm Action", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                try
                {
                    // Same stop-then-clear order as single removal, ending again in the Stop
                    // branch of setPlayState.
                    playState = PlayState.Stop;
                    mediaPlayer.Stop();

                    main_playList.Clear();
                    playlistLbx.Items.Clear();

                    mediaPlayer.GetPlayList = main_playList;
                    savePlayListSettings();
                    setPlayState(forcePlay: false);
                }
                catch { }
            }            
        }

        private void volumeSlider_ValueChanged(object sender, EventArgs e)
        {
            // The slider range is 0 to 1000, as set in InitializeComponent, and its value goes to
            // the player unchanged.
            mediaPlayer.Volume = volumeSlider.Value;
        }

        private void volumeUpBtn_OnClick(GControl sender, Point Location)
        {
            // Steps by 100 and clamps at the 1000 maximum: 850 becomes 950, and 950 becomes 1000.
            // This handler is also wired to double-clicks.
            if (volumeSlider.Value + 100 < 1000) volumeSlider.Value += 100;
            else volumeSlider.Value = 1000;
        }

        private void volumeDownBtn_OnClick(GControl sender, Point Location)
        {
            // Steps down by 100 and clamps at 0: 250 becomes 150, and 60 becomes 0.
            if (volumeSlider.Value - 100 > 0) volumeSlider.Value -= 100;
            else volumeSlider.Value = 0;
        }

        private void muteBtn_OnClick(GControl sender, Point Location)
        {
            // Muting sets the player volume to 0 but leaves volumeSlider.Value alone, so unmuting
            // can restore the level the slider still shows.
            if (muteState == OnState.Off)
            {
                mediaPlayer.Volume = 0;
                muteBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.MuteOn);
                muteBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.MuteOnHover);
                muteBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.MuteOn);
                muteState = OnState.On;
            }
            else if (muteState == OnState.On)
            {
                mediaPlayer.Volume = volumeSlider.Value;
                muteBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.MuteOff);
                muteBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.MuteOffHover);
                muteBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.MuteOff);
                muteState = OnState.Off;
            }
        }

        private void trackSlider_ValueChangedByUser(object sender, EventArgs e)
        {
            // The slider value is on the same scale that the timer writes from
            // GetCurrentMilisecond, so a user drag seeks the player to that position.
            mediaPlayer.SetPosition(trackSlider.Value);
        }

        private void trackSlider_ValueChanged(object sender, EventArgs e)
        {
            // setPlayState sets Maximum to the file duration, so reaching it counts as the end of
            // the track; playState becomes Stop so that setPlayState runs its Stop branch.
            if (trackSlider.Value == trackSlider.Maximum)
            {
                playState = PlayState.Stop;
                setPlayState(forcePlay: false);
            }
        }

        #region ControlClickedEvents

        private void playBtn_OnClick(GControl sender, Point location)
        {
            // Without forcePlay, the current playState decides: Default starts the selected track,
            // Play pauses, Pause resumes and Stop resets.
            setPlayState();
        }
        private void nextBtn_OnClick(GControl sender, Point location)
        {
            // Next only acts when the selection is not the last entry, even in shuffle mode; it
            // then takes either the player's shuffle index or the following index.
            int _currentId = playlistLbx.SelectedIndex;
            if (_currentId < (playlistLbx.Items.Count - 1))
            {
                if (shuffleState == OnState.On)
                    playlistLbx.SelectedIndex = mediaPlayer.getShuffle;
                else
                    playlistLbx.SelectedIndex += 1;

                // A changed selection has started the track already.
                if (playlistLbx.SelectedIndex == _currentId)
                    setPlayState(forcePlay: true);
            }
        }

        private void previousBtn_OnClick(GControl sender, Point location)
        {
            int _currentId = playlistLbx.SelectedIndex;
            // Previous only acts above index 0, in shuffle mode too, and mirrors Next in how it
            // picks the new index.
            if (_currentId > 0)
            {
                if (shuffleState == OnState.On)
                    playlistLbx.SelectedIndex = mediaPlayer.getShuffle;
                else
                    playlistLbx.SelectedIndex -= 1;

                if (playlistLbx.SelectedIndex == _currentId)
                    setPlayState(forcePlay: true);
            }
        }

        private void stopBtn_OnClick(GControl sender, Point location)
        {
            // Stop makes no player call itself; the Stop branch of setPlayState calls StopPlayer
            // and returns playState to Default.
            playState = PlayState.Stop;
            setPlayState();

        }

        private void repeatBtn_OnClick(GControl sender, Point location)
        {
            // Toggles looping in the player and swaps the button images; repeatState follows the
            // last value sent to SetLoop.
            if (repeatState == OnState.On)
            {
                repeatState = OnState.Off;
                mediaPlayer.SetLoop = false;
                repeatBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.RepeatOff);
                repeatBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.RepeatOffHover);
                repeatBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.RepeatOff);
            }
            else if (repeatState == OnState.Off)
            {
                repeatState = OnState.On;
                mediaPlayer.SetLoop = true;
                repeatBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.RepeatOn);
                repeatBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.RepeatOnHover);
                repeatBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.RepeatOn);
            }
        }

        private void shuffleBtn_OnClick(GControl sender, Point location)
        {
            // Besides the player flag, shuffleState decides whether Next and Previous take their
            // index from mediaPlayer.getShuffle.
            if (shuffleState == OnState.On)
            {
                shuffleState = OnState.Off;
                mediaPlayer.SetShuffle = false;
                shuffleBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Attenuate);
                shuffleBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.AttenuateHover);
                shuffleBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.AttenuateDown);
            }
            else if (shuffleState == OnState.Off)
            {
                shuffleState = OnState.On;
                mediaPlayer.SetShuffle = true;
                shuffleBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.AttenuateOn);
                shuffleBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.AttenuateOnHover);
                shuffleBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.AttenuateOnDown);
            }
        }

        private void libraryBtn_OnClick(GControl sender, Point location)
        {
            using FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(folderBrowser.SelectedPath);
                    // GetFiles without a search option lists only the chosen folder, so
                    // sub-folders are not scanned. Unlike a drop, nothing is selected or played
                    // afterwards.
                    FileInfo[] _audios = dirInfo.GetFiles();
                    foreach (FileInfo _item in _audios)
                    {
                        if (_item.Extension == ".mp3")
                        {
                            main_playList.Add(_item.FullName);                            
                            addToPlayListBox(_item.FullName);
                        }
                    }                    
                    // The player gets the list once after the loop; it is the same list object the
                    // loop added to.
                    mediaPlayer.GetPlayList = main_playList;
                    savePlayListSettings();   
                }
                catch { }                
            }
        }

        private void launchBtn_OnClick(GControl sender, Point location)
        {
            using OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Select Media File";
            // The filter also offers WAV files, and the chosen file is added with no extension
            // check, unlike a drop or a folder scan.
            openFileDialog.Filter = "MP3 FILE|*.mp3|WAV FILE|*.wav";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(openFileDialog.FileName))
                {
                    main_playList.Add(openFileDialog.FileName);
                    mediaPlayer.GetPlayList = main_playList;                 
                    addToPlayListBox(openFileDialog.FileName);
                    savePlayListSettings();
                    // There is no explicit play call here; starting the new last entry is left to
                    // the selection change handler.
                    playlistLbx.SelectedIndex = playlistLbx.Items.Count - 1 >= 0 ? playlistLbx.Items.Count - 1 : 0;
                }
            }
        }

        private void dockBtn_OnClick(GControl sender, Point location)
        {
        }

        private void expandBtn_OnClick(GControl sender, Point location)
        {
            ResizeGadget();
        }


        /// <summary>
        /// forcePlay overrides playState and plays the selected entry. Otherwise the branch follows
        /// playState, and a Play state while the player is not playing matches no branch and does
        /// nothing.
        /// </summary>
        private void setPlayState(bool forcePlay = false)
        {
            if (forcePlay)
            {
                playState = PlayState.Play;
                playBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Pause);
                playBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.PauseHover);
                playBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.PauseDown);
                mediaPlayer.PlayByIndex(playlistLbx.SelectedIndex);

                // A new track keeps the mute on.
                mediaPlayer.Volume = muteState == OnState.On ? 0 : volumeSlider.Value;
                long fileDuration = mediaPlayer.GetFileDuration();
                // Maximum is only updated for a positive duration, so a zero or negative result
                // keeps the previous bound.
                if (fileDuration > 0)
                    trackSlider.Maximum = (int)fileDuration;
                trackTimer.Start();
            }
            else if (playState == PlayState.Default)
            {
                if (playlistLbx.Items.Count > 0)
                {
                    int _currentId = playlistLbx.SelectedIndex;
                    // Clamps the selection into range: -1 (nothing selected) becomes 0, and an
                    // index past the end becomes the last entry.
                    if (_currentId <= 0)
                        _currentId = 0;
                    else if (_currentId >= playlistLbx.Items.Count)
                        _currentId = main_playList.Count-1;

                    // Example: with three entries and nothing selected, -1 clamps to 0 and
                    // differs, so setting SelectedIndex lets the selection handler play it. With
                    // index 2 selected nothing changes, so play is forced directly.
                    if (_currentId != playlistLbx.SelectedIndex)
                    {
                        playlistLbx.SelectedIndex = _currentId;
                    }
                    else
                    {
                        setPlayState(forcePlay: true);
                    }
                }
            }
            else if (playState == PlayState.Play && mediaPlayer.IsPlaying())
            {
                playBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Play);
                playBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.PlayHover);
                playBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.PlayDown);
                playState = PlayState.Pause;
                mediaPlayer.Pause();
                trackTimer.Stop();
            }
            else if (playState == PlayState.Pause)
            {
                playBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Pause);
                playBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.PauseHover);
                playBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.PauseDown);
                playState = PlayState.Play;
                // Resuming goes through the same mediaPlayer.Pause call used to pause; only
                // playState, the button images and the timer tell the two apart.
                mediaPlayer.Pause();
                trackTimer.Start();
            }
            else if (playState == PlayState.Stop)
            {
                playBtn.SetBackgroundForState(GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Play);
                playBtn.SetBackgroundForState(GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.PlayHover);
                playBtn.SetBackgroundForState(GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.PlayDown);
                // Stop ends in Default rather than Stop, so the next play click takes the Default
                // branch and starts the selected track.
                playState = PlayState.Default;
                StopPlayer();
            }
        }

        #endregion

        /// <summary>
        /// A null list is ignored. Otherwise the loaded list object itself becomes main_playList
        /// and the player's playlist, so later adds and removals change the list that both share.
        /// </summary>
        private void loadPlayList(List<string> playlist)
        {
            if (playlist != null)
            {
                for (int i = 0; i < playlist.Count; i++)
                    addToPlayListBox(playlist[i]);

                main_playList = playlist;
                mediaPlayer.GetPlayList = playlist;
            }
        }

        private void addToPlayListBox(string file)
        {
            // Shows only the file name; the full path stays in main_playList at the same index.
            playlistLbx.Items.Add(new FileInfo(file).Name);
            playlistLbx.Refresh();
        }

        private void savePlayListSettings()
        {
            // Written under the same key that player_Load reads back, then saved straight away.
            Settings.WriteObject<List<string>>("player_items", main_playList);
            Settings.Save();
        }
        private void ResizeGadget()
        {
            // Smaller means the gadget is currently large. Going small hides the large-only
            // controls and moves the gadget 230 pixels right. Going large moves it 230 left, and
            // InitializeLargeComponent shifts every button except expandBtn 230 right (playBtn 62
            // to 292), so those buttons stay at the same screen position.
            if (EnlargeButtonState == EnlargeButtonStates.Smaller)
            {
                volumeUpBtn.Visible = false;
                volumeDownBtn.Visible = false;
                muteBtn.Visible = false;
                volumeSlider.Visible = false;
                trackSlider.Visible = false;
                playlistLbx.Visible = false;
                clearItemBtn.Visible = false;
                clearPlaylistBtn.Visible = false;
                SetView(DalvaRia.Sidebar.Properties.Resources.player_background);

                this.ILocation = new Point(this.ILocation.X + 230, this.ILocation.Y);
                InitializeSmallComponent();
                EnlargeButtonState = EnlargeButtonStates.Bigger;
            }
            else if (EnlargeButtonState == EnlargeButtonStates.Bigger)
            {
                this.ILocation = new Point(this.ILocation.X - 230, this.ILocation.Y);
                SetView(DalvaRia.Sidebar.Properties.Resources.player_bg_right_large);
                InitializeLargeComponent();
                EnlargeButtonState = EnlargeButtonStates.Smaller;
            }
            Refresh();
        }

        private void trackTimer_Tick(object sender, EventArgs e)
        {
            // A position past trackSlider.Maximum is not written. A position equal to Maximum is
            // what trackSlider_ValueChanged treats as the end of the track.
            int _pos = (int)mediaPlayer.GetCurrentMilisecond();
            if (_pos <= trackSlider.Maximum)
                trackSlider.Value = _pos;
        }

        private void StopPlayer()
        {
            mediaPlayer.Stop();
            trackTimer.Stop();
            // Resets the slider range to 0..0 so that no duration from the last track remains.
            trackSlider.Maximum = 0;
            trackSlider.Minimum = 0;
            trackSlider.Value = 0;
        }
    }
}
