/*
 * Round-trips a colour, a list, a boolean and a string through SettingsManager's encrypted file
 * and checks that only the right key opens it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DalvaRia.Sidebar.Settings;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void GadgetStoreReadsBackWhatWasWrittenAndOpensOnlyWithItsKey()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            SettingsManager store = new SettingsManager(path, "key-1");
            List<string> clocks = new List<string> { @"C:\a.dat" };
            store.WriteObject("TextColor", Color.DodgerBlue);
            store.WriteObject("CUSTOM_CLOCKS", clocks);
            store.WriteBool("MondayFirst", false);
            store.WriteString("Background", "secret-background");
            store.Save();
            // Changing the list after Save must not reach the stored value, since the reopened
            // store still holds one path.
            clocks.Add("written later");

            SettingsManager reopened = new SettingsManager(path, "key-1");
            Assert.Equal(Color.DodgerBlue.ToArgb(), reopened.ReadObject<Color>("TextColor", Color.White).ToArgb());
            Assert.Equal(new List<string> { @"C:\a.dat" }, reopened.ReadObject<List<string>>("CUSTOM_CLOCKS"));
            Assert.False(reopened.ReadBool("MondayFirst", true));
            Assert.Null(reopened.ReadObject<List<string>>("player_items"));
            // Reading a string value as an int falls back to the given default, 3 here.
            Assert.Equal(3, reopened.ReadInt("Background", 3));

            Assert.DoesNotContain("secret-background", File.ReadAllText(path));
            // A wrong key reads nothing back, so the default true is returned. Security.Decrypt
            // reports false for a wrong key and for damaged text.
            Assert.True(new SettingsManager(path, "key-2").ReadBool("MondayFirst", true));
            string text = File.ReadAllText(path);
            Assert.False(Security.Decrypt("key-2", ref text));
            text = "damaged";
            Assert.False(Security.Decrypt("key-1", ref text));
        }
    }
}
