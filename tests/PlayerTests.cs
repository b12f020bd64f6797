/*
 * Exercises the media gadget's AudioManager and Player against generated silent MP3 files,
 * checking position, pause, loop, shuffle and mute. The timing tests start playback, sleep, then
 * compare millisecond positions within ranges that leave slack for scheduling. The Player tests
 * press the form at fixed pixel positions and read the command lines written to the log named by
 * SIDEBAR_STUB_LOG. They delete that log first, so only the commands caused by the presses are
 * checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DalvaRia.Sidebar.Gadgets;
using DalvaRia.Sidebar.Gadgets.MediaGadget;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// An MP3 file of silent frames: MPEG-1 layer III, 128 kbit/s, 44.1 kHz (1152 samples a
        /// frame).
        /// </summary>
        internal static string Mp3(int frames)
        {
            // Each frame is these 4 header bytes plus 413 zero bytes, 417 bytes in all. At 1152
            // samples a frame and 44.1 kHz, a frame lasts about 26.1 ms, so 115 frames run about 3
            // s and 20 frames about 522 ms.
            byte[] header = { 0xFF, 0xFB, 0x90, 0x00 };
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mp3");
            using (FileStream file = File.Create(path))
            {
                for (int i = 0; i < frames; i++)
                {
                    file.Write(header, 0, 4);
                    file.Write(new byte[413], 0, 413);
                }
            }
            return path;
        }

        private static AudioManager Playing(params string[] files)
        {
            AudioManager audio = new AudioManager { GetPlayList = files.ToList() };
            audio.PlayByIndex(0);
            return audio;
        }

        [Fact]
        public void PauseHoldsThePositionResumeAndSeekMoveIt()
        {
            AudioManager audio = Playing(Mp3(115));
            Thread.Sleep(300);
            audio.Pause();
            long paused = audio.GetCurrentMilisecond();
            Assert.InRange(paused, 250, 1000);
            Thread.Sleep(300);
            Assert.Equal(paused, audio.GetCurrentMilisecond());
            Assert.False(audio.IsPlaying());

            // A second Pause toggles back to playing, which the play-button test sees logged as
            // resume.
            audio.Pause();
            Thread.Sleep(200);
            Assert.True(audio.GetCurrentMilisecond() > paused);

            // Seeking while playing keeps playback running and moves the position to the target,
            // with 500 ms allowed for drift.
            audio.SetPosition(2000);
            Assert.True(audio.IsPlaying());
            Assert.InRange(audio.GetCurrentMilisecond(), 2000, 2500);
            audio.Stop();
            Assert.Equal(0, audio.GetCurrentMilisecond());
            audio.Close();
        }

        [Fact]
        public void AtItsEndATrackStopsOrWithLoopStartsAgain()
        {
            string shortTrack = Mp3(20);
            AudioManager audio = Playing(shortTrack);
            // 800 ms is well past the roughly 522 ms of 20 frames. Without loop, the position
            // rests at the full duration and playback has ended.
            Thread.Sleep(800);
            Assert.Equal(audio.GetFileDuration(), audio.GetCurrentMilisecond());
            Assert.False(audio.IsPlaying());

            audio.SetLoop = true;
            audio.PlayByIndex(0);
            Thread.Sleep(800);
            Assert.True(audio.GetCurrentMilisecond() < audio.GetFileDuration());
            Assert.True(audio.IsPlaying());
            audio.Close();
        }

        [Fact]
        public void ShuffleDrawsFromTheWholePlaylistAndOtherwiseKeepsTheCurrentTrack()
        {
            // With shuffle off, getShuffle returns the current PlayListID unchanged.
            AudioManager audio = new AudioManager { GetPlayList = new List<string> { "a", "b", "c" }, PlayListID = 1 };
            Assert.Equal(1, audio.getShuffle);
            audio.SetShuffle = true;
            // With shuffle on, each read draws again. 200 draws over three tracks must cover 0, 1
            // and 2, so no index is left out.
            int[] drawn = Enumerable.Range(0, 200).Select(i => audio.getShuffle).Distinct().OrderBy(i => i).ToArray();
            Assert.Equal(new[] { 0, 1, 2 }, drawn);
        }

        [Fact]
        public void ThePlayButtonPlaysPausesAndResumesTheSavedPlaylist()
        {
            string track = Mp3(115);
            string log = Environment.GetEnvironmentVariable("SIDEBAR_STUB_LOG");
            using (Player player = new Player())
            {
                player.Settings.WriteObject("player_items", new List<string> { track });
                player.ShowWithoutFadeEffects();
                // Deleting the log after showing drops the startup commands, so the first recorded
                // command comes from the first press.
                File.Delete(log);

                // Three presses on this spot play, pause and resume; the press at (88, 118) stops,
                // giving the five expected commands in order.
                Input.Press(player, 90, 75);
                Thread.Sleep(600);
                Input.Press(player, 90, 75);
                Input.Press(player, 90, 75);
                Input.Press(player, 88, 118);

                // Status queries and volume commands are interleaved with the others, so both are
                // filtered out and the "winmm " prefix is cut before comparing.
                string[] sent = File.ReadAllLines(log).Where(l => !l.Contains(" status ")).ToArray();
                Assert.Equal(new[] { "open \"" + track + "\" type mpegvideo alias sidebar_media", "play sidebar_media", "pause sidebar_media", "resume sidebar_media", "stop sidebar_media" },
                    sent.Where(l => !l.Contains("setaudio")).Take(5).Select(l => l.Substring("winmm ".Length)));
            }
        }

        [Fact]
        public void MuteStaysOnWhenAnotherTrackStarts()
        {
            string log = Environment.GetEnvironmentVariable("SIDEBAR_STUB_LOG");
            using (Player player = new Player())
            {
                player.Settings.WriteObject("player_items", new List<string> { Mp3(115), Mp3(115) });
                player.ShowWithoutFadeEffects();
                // Enlarge, mute, then pick the second track in the list.
                Input.Press(player, 15, 75);
                Input.Press(player, 28, 75);
                // Only the volume commands sent when the second track starts remain, and every one
                // must set volume 0.
                File.Delete(log);
                Input.Press(player, 75, 53);

                string[] volumes = File.ReadAllLines(log).Where(l => l.Contains("setaudio")).ToArray();
                Assert.NotEmpty(volumes);
                Assert.All(volumes, l => Assert.EndsWith("volume to 0", l));
            }
        }
    }
}
