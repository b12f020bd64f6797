using System;
using System.Collections.Generic;

namespace DalvaRia.Sidebar.Gadgets.MediaGadget
{
    internal class AudioManager
    {
        public List<string> GetPlayList { set { throw new NotImplementedException(); } }
        public int PlayListID { set { throw new NotImplementedException(); } }
        public int Volume { set { throw new NotImplementedException(); } }
        public bool SetLoop { set { throw new NotImplementedException(); } }
        public bool SetShuffle { set { throw new NotImplementedException(); } }
        public int getShuffle { get { throw new NotImplementedException(); } }

        public void PlayByIndex(int index) { throw new NotImplementedException(); }
        public void Pause() { throw new NotImplementedException(); }
        public void Stop() { throw new NotImplementedException(); }
        public void Close() { throw new NotImplementedException(); }
        public long GetFileDuration() { throw new NotImplementedException(); }
        public long GetCurrentMilisecond() { throw new NotImplementedException(); }
        public void SetPosition(int milisecond) { throw new NotImplementedException(); }
        public bool IsPlaying() { throw new NotImplementedException(); }
    }
}
