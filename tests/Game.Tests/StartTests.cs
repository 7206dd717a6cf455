/*
 * Two tests boot the game and check its startup. One checks the version and looks up loaded hero
 * and item data. The other publishes a newer version and one listed file on the local update site,
 * runs VersionUpdater until its callback reports, then checks the local version and the downloaded
 * file. Its finally block restores the site and the download folder.
 */
using System.IO;
using GUIGlobal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheVersionCheckFindsTheGameUpToDateAndLoadsItsData()
        {
            Engine.Boot();

            Assert.Equal("1.7.1.1", UIGlobal.Version);   // the version of StreamingAssets/Version.txt and of the update site
            Assert.Equal(102, HeroList.FindHero(2).RoleID);
            Assert.Equal(300u, (uint)ItemList.FindItem(101).Price);
        }

        [Fact]
        public void AVersionRaisedOnTheUpdateSiteDownloadsTheFileOfItsList()
        {
            Engine.Boot();
            string site = Path.Combine(GameServerProcess.Folder, "UpdateSite");
            // The original text is kept whole so the finally block can write it back unchanged.
            string version = File.ReadAllText(Path.Combine(site, "Version.txt"));
            string notice = "Update notes\nVersion 1.7.1.2: a notice published on the update site.\n";
            Directory.CreateDirectory(Path.Combine(site, "Update", "Common"));
            File.WriteAllText(Path.Combine(site, "Update", "Common", "Notice.txt"), notice);
            // The last field is the notice length, which matches its byte count because the text
            // is ASCII. The OTHER folder is not created here, so the site must already have it.
            File.WriteAllText(Path.Combine(site, "Update", "OTHER", "FileList.txt"), "Notice.txt,1,0,0," + notice.Length);
            File.WriteAllText(Path.Combine(site, "Version.txt"), version.Replace("1.7.1.1", "1.7.1.2"));
            try
            {
                bool? finished = null;
                UIGlobal.IsUpdate = (byte)UIGlobal.EMsgResult.EMR_CLICKYES;   // the logo screen's yes to the update asked
                new GameObject("VersionUpdater").AddComponent<VersionUpdater>().CheckUpdate(MyConfig.Info.UpdateHost,
                    MyConfig.Info.ReserveUpdateHost, "/OTHER", "/Common", ok => finished = ok, false, false);   // as GameMain starts it
                // finished stays null until the callback runs, so this waits for either outcome,
                // success or failure.
                Engine.RunUntil(() => finished != null);

                Assert.True(finished);
                Assert.Equal("1.7.1.2", VersionUpdater.LocalVersion);
                Assert.Equal(notice, File.ReadAllText(FilePathContrller.GetPath("Notice.txt")));
            }
            finally   // the site as it was, and the download folder as a new install has it
            {
                File.WriteAllText(Path.Combine(site, "Version.txt"), version);
                File.WriteAllText(Path.Combine(site, "Update", "OTHER", "FileList.txt"), string.Empty);
                Directory.Delete(Path.Combine(site, "Update", "Common"), true);
                // File.Delete ignores absent files, so a run that stopped early still clears
                // whatever was downloaded.
                foreach (string name in new[] { "Version.txt", "FileList.txt", "Notice.txt" })
                    File.Delete(Path.Combine(VersionUpdater.DownloadPath, name));
            }
        }
    }
}
