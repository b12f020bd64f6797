namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed partial class Player
    {
        private void InitializeComponent()
        {
            this.playBtn = new DalvaRia.Sidebar.Controls.GButton();

            //playBtn
            this.playBtn.Location = new System.Drawing.Point(62, 47);
            this.playBtn.Size = new System.Drawing.Size(55, 55);
            this.playBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.playBtn_OnClick);
            this.playBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Play);
            this.playBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.PlayHover);
            this.playBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.PlayDown);
            this.Controls.Add(playBtn);

            //stop button
            this.stopBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.stopBtn.Location = new System.Drawing.Point(74, 104);
            this.stopBtn.Size = new System.Drawing.Size(30, 30);
            this.stopBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.stopBtn_OnClick);
            this.stopBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Stop);
            this.stopBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.StopHover);
            this.stopBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.StopDown);
            this.Controls.Add(stopBtn);

            //Next
            this.nextBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.nextBtn.Location = new System.Drawing.Point(118, 60);
            this.nextBtn.Size = new System.Drawing.Size(30, 30);
            this.nextBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.nextBtn_OnClick);
            this.nextBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Next);
            this.nextBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.NextHover);
            this.nextBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.NextDown);
            this.Controls.Add(nextBtn);

            //previous
            this.previousBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.previousBtn.Location = new System.Drawing.Point(29, 60);
            this.previousBtn.Size = new System.Drawing.Size(30, 30);
            this.previousBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.previousBtn_OnClick);
            this.previousBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Previous);
            this.previousBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.PreviousHover);
            this.previousBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.PreviousDown);
            this.Controls.Add(previousBtn);

            //shuffle
            this.shuffleBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.shuffleBtn.Location = new System.Drawing.Point(74, 15);
            this.shuffleBtn.Size = new System.Drawing.Size(30, 30);
            this.shuffleBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.shuffleBtn_OnClick);
            this.shuffleBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.Attenuate);
            this.shuffleBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.AttenuateHover);
            this.shuffleBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.AttenuateDown);
            this.Controls.Add(shuffleBtn);

            //library
            this.libraryBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.libraryBtn.Location = new System.Drawing.Point(113, 100);
            this.libraryBtn.Size = new System.Drawing.Size(17, 17);
            this.libraryBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.libraryBtn_OnClick);
            this.libraryBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.LibraryBrowser);
            this.libraryBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.LibraryBrowserHover);
            this.libraryBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.LibraryBrowser);
            this.Controls.Add(libraryBtn);

            //repeat
            this.repeatBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.repeatBtn.Location = new System.Drawing.Point(46, 99);
            this.repeatBtn.Size = new System.Drawing.Size(17, 17);
            this.repeatBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.repeatBtn_OnClick);
            this.repeatBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.RepeatOff);
            this.repeatBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.RepeatOffHover);
            this.repeatBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.RepeatOff);
            this.Controls.Add(repeatBtn);

            //ExpandButton
            this.expandBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.expandBtn.Location = new System.Drawing.Point(9, 69);
            this.expandBtn.Size = new System.Drawing.Size(12, 12);
            this.expandBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.expandBtn_OnClick);
            this.expandBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.ResizeUp);
            this.expandBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.ResizeUpHover);
            this.expandBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.ResizeUpDown);
            this.Controls.Add(expandBtn);

            //launch button
            this.launchBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.launchBtn.Location = new System.Drawing.Point(47, 35);
            this.launchBtn.Size = new System.Drawing.Size(17, 17);
            this.launchBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.launchBtn_OnClick);
            this.launchBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.LaunchWMP);
            this.launchBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.LaunchWMPHover);
            this.launchBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.LaunchWMP);
            this.Controls.Add(launchBtn);

            //dock button
            this.dockBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.dockBtn.Location = new System.Drawing.Point(116, 34);
            this.dockBtn.Size = new System.Drawing.Size(17, 17);
            this.dockBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.dockBtn_OnClick);
            this.dockBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.DockUndock);
            this.dockBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.DockUndockHover);
            this.dockBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.DockUndock);
            this.Controls.Add(dockBtn);

            //mute
            this.muteBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.muteBtn.Location = new System.Drawing.Point(20, 67);
            this.muteBtn.Size = new System.Drawing.Size(16, 16);
            this.muteBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.muteBtn_OnClick);
            this.muteBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.MuteOff);
            this.muteBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.MuteOffHover);
            this.muteBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.MuteOff);
            this.muteBtn.Visible = false;
            this.Controls.Add(muteBtn);

            //volume level
            this.volumeUpBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.volumeUpBtn.Location = new System.Drawing.Point(20, 34);
            this.volumeUpBtn.Size = new System.Drawing.Size(16, 16);
            this.volumeUpBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.volumeUpBtn_OnClick);
            this.volumeUpBtn.OnDoubleClick += new Controls.GControl.MouseClickedEventHandler(this.volumeUpBtn_OnClick);
            this.volumeUpBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.VolumeUp);
            this.volumeUpBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.VolumeUpHover);
            this.volumeUpBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.VolumeUpDown);
            this.volumeUpBtn.Visible = false;
            this.Controls.Add(volumeUpBtn);

            //volume level
            this.volumeDownBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.volumeDownBtn.Location = new System.Drawing.Point(20, 99);
            this.volumeDownBtn.Size = new System.Drawing.Size(16, 16);
            this.volumeDownBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(this.volumeDownBtn_OnClick);
            this.volumeDownBtn.OnDoubleClick += new Controls.GControl.MouseClickedEventHandler(this.volumeDownBtn_OnClick);
            this.volumeDownBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.VolumeDown);
            this.volumeDownBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.VolumeDownHover);
            this.volumeDownBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.VolumeDownDown);
            this.volumeDownBtn.Visible = false;
            this.Controls.Add(volumeDownBtn);

            //volume slider
            this.volumeSlider = new DalvaRia.Sidebar.Controls.GSlider();
            this.volumeSlider.Location = new System.Drawing.Point(34, 18);
            this.volumeSlider.Size = new System.Drawing.Size(15, 115);
            this.volumeSlider.Visible = false;
            this.volumeSlider.Maximum = 1000;
            this.volumeSlider.Minimum = 0;
            this.volumeSlider.Value = 1000;
            this.volumeSlider.Orientation = DalvaRia.Sidebar.Controls.GSlider.Orientations.Vertical;
            this.volumeSlider.ValueChanged += new System.EventHandler(this.volumeSlider_ValueChanged);
            this.Controls.Add(volumeSlider);

            //Track Slider
            this.trackSlider = new DalvaRia.Sidebar.Controls.GSlider();
            this.trackSlider.Location = new System.Drawing.Point(50, 17);
            this.trackSlider.Size = new System.Drawing.Size(175, 15);
            this.trackSlider.Visible = false;
            this.trackSlider.Maximum = 0;
            this.trackSlider.Minimum = 0;
            this.trackSlider.Value = 0;
            this.trackSlider.Orientation = DalvaRia.Sidebar.Controls.GSlider.Orientations.Horizontal;
            this.trackSlider.ValueChangedByUser += new System.EventHandler(this.trackSlider_ValueChangedByUser);
            this.trackSlider.ValueChanged += new System.EventHandler(this.trackSlider_ValueChanged);
            this.Controls.Add(trackSlider);

            //List Box
            this.playlistLbx = new DalvaRia.Sidebar.Controls.GListBox();
            this.playlistLbx.Location = new System.Drawing.Point(50, 33);
            this.playlistLbx.Size = new System.Drawing.Size(175, 100);
            this.playlistLbx.BackgroundColor = System.Drawing.Color.Black;
            this.playlistLbx.TextColor = System.Drawing.Color.White;
            this.playlistLbx.BorderColor = System.Drawing.Color.Black;
            this.playlistLbx.Visible = false;
            this.playlistLbx.SelectedIndexChanged += new System.EventHandler(this.playlistLbx_SelectedIndexChanged);
            this.Controls.Add(playlistLbx);

            //Delete selected item
            this.clearItemBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.clearItemBtn.Location = new System.Drawing.Point(230, 18);
            this.clearItemBtn.Size = new System.Drawing.Size(20, 20);
            this.clearItemBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(clearItemBtn_OnClick);
            this.clearItemBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.del_icon);
            this.clearItemBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.del_icon_over);
            this.clearItemBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.del_icon);
            this.clearItemBtn.Visible = false;
            this.Controls.Add(clearItemBtn);

            //Clear Playlist
            this.clearPlaylistBtn = new DalvaRia.Sidebar.Controls.GButton();
            this.clearPlaylistBtn.Location = new System.Drawing.Point(230, 38);
            this.clearPlaylistBtn.Size = new System.Drawing.Size(20, 20);
            this.clearPlaylistBtn.OnLeftClick += new Controls.GControl.MouseClickedEventHandler(clearPlaylistBtn_OnClick);
            this.clearPlaylistBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Normal, DalvaRia.Sidebar.Properties.Resources.clear_file_icon);
            this.clearPlaylistBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Hover, DalvaRia.Sidebar.Properties.Resources.clear_file_icon_over);
            this.clearPlaylistBtn.SetBackgroundForState(DalvaRia.Sidebar.Controls.GButton.ButtonStates.Down, DalvaRia.Sidebar.Properties.Resources.clear_file_icon);
            this.clearPlaylistBtn.Visible = false;
            this.Controls.Add(clearPlaylistBtn);

        }
        private void InitializeSmallComponent()
        {
            this.playBtn.Location = new System.Drawing.Point(62, 47);
            this.stopBtn.Location = new System.Drawing.Point(74, 104);
            this.nextBtn.Location = new System.Drawing.Point(118, 60);
            this.previousBtn.Location = new System.Drawing.Point(29, 60);
            this.shuffleBtn.Location = new System.Drawing.Point(74, 15);
            this.libraryBtn.Location = new System.Drawing.Point(113, 100);
            this.repeatBtn.Location = new System.Drawing.Point(46, 99);
            this.expandBtn.Location = new System.Drawing.Point(9, 69);
            this.launchBtn.Location = new System.Drawing.Point(47, 35);
            this.dockBtn.Location = new System.Drawing.Point(116, 34);
        }

        private void InitializeLargeComponent()
        {
            this.playBtn.Location = new System.Drawing.Point(292, 47);
            this.stopBtn.Location = new System.Drawing.Point(304, 104);
            this.nextBtn.Location = new System.Drawing.Point(348, 60);
            this.previousBtn.Location = new System.Drawing.Point(259, 60);
            this.shuffleBtn.Location = new System.Drawing.Point(304, 15);
            this.libraryBtn.Location = new System.Drawing.Point(343, 100);
            this.repeatBtn.Location = new System.Drawing.Point(276, 99);
            this.expandBtn.Location = new System.Drawing.Point(6, 69);
            this.launchBtn.Location = new System.Drawing.Point(277, 35);
            this.dockBtn.Location = new System.Drawing.Point(346, 34);

            playlistLbx.Visible = true;
            volumeSlider.Visible = true;
            trackSlider.Visible = true;
            muteBtn.Visible = true;
            volumeUpBtn.Visible = true;
            volumeDownBtn.Visible = true;
            clearItemBtn.Visible = true;
            clearPlaylistBtn.Visible = true;
        }

        #region Controls

        private DalvaRia.Sidebar.Controls.GButton playBtn;
        private DalvaRia.Sidebar.Controls.GButton stopBtn;
        private DalvaRia.Sidebar.Controls.GButton nextBtn;
        private DalvaRia.Sidebar.Controls.GButton previousBtn;
        private DalvaRia.Sidebar.Controls.GButton launchBtn;
        private DalvaRia.Sidebar.Controls.GButton libraryBtn;
        private DalvaRia.Sidebar.Controls.GButton shuffleBtn;
        private DalvaRia.Sidebar.Controls.GButton repeatBtn;
        private DalvaRia.Sidebar.Controls.GButton expandBtn;
        private DalvaRia.Sidebar.Controls.GButton dockBtn;
        private DalvaRia.Sidebar.Controls.GListBox playlistLbx;
        private DalvaRia.Sidebar.Controls.GSlider volumeSlider;
        private DalvaRia.Sidebar.Controls.GSlider trackSlider;
        private DalvaRia.Sidebar.Controls.GButton volumeUpBtn;
        private DalvaRia.Sidebar.Controls.GButton volumeDownBtn;
        private DalvaRia.Sidebar.Controls.GButton muteBtn;
        private DalvaRia.Sidebar.Controls.GButton clearItemBtn;
        private DalvaRia.Sidebar.Controls.GButton clearPlaylistBtn;

        #endregion Controls

        #region states

        private enum PlayState
        {
            Default = 0,
            Play = 1,
            Pause = 2,
            Stop = 3
        }

        private enum OnState
        {
            On = 0,
            Off = 1
        }
        #endregion states

        #region Variables

        private System.Collections.Generic.List<string> main_playList;
        private System.Windows.Forms.Timer trackTimer;
        private PlayState playState;
        private OnState shuffleState;
        private OnState repeatState;
        private OnState muteState;
        private MediaGadget.AudioManager mediaPlayer;
        #endregion
    }
}
