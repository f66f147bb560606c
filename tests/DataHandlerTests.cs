/*
 * Checks that scores and settings saved by one DataHandler read back through a fresh one, so each
 * value has to reach storage rather than live in one instance. It also checks that saving one kind
 * of data leaves the other untouched.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The older version's DataHandler: the score list and the settings in their XML files.</summary>
    public class DataHandlerTests : GameTest
    {
        [Fact]
        public void ScoreListKeepsEachNameAndScoreOnceAndTheTopTenHighestFirst()
        {
            var handler = new DataHandler();
            handler.SaveData("Ann", 500, 12f);
            handler.SaveData("Ann", 500, 13f);
            handler.SaveData("Ann", 600, 14f);
            var list = new DataHandler().LoadScoreData();
            // The repeated Ann 500 is stored once, so two entries remain, highest first, and
            // playTime is the one from the last save, 14.
            Assert.Equal(new[] { 600, 500 }, list.userDataList.Select(u => u.score));
            Assert.Equal(14f, list.playTime);

            // Eleven riders scoring 10 to 110 make thirteen entries, and keeping the top ten drops
            // Rider1 to Rider3 (10, 20, 30).
            for (var i = 1; i <= 11; i++) handler.SaveData("Rider" + i, i * 10, 1f);
            list = handler.LoadScoreData();
            Assert.Equal(new[] { "Ann", "Ann", "Rider11", "Rider10", "Rider9", "Rider8", "Rider7", "Rider6", "Rider5", "Rider4" },
                list.userDataList.Select(u => u.name));
            Assert.Equal(new[] { 600, 500, 110, 100, 90, 80, 70, 60, 50, 40 }, list.userDataList.Select(u => u.score));
        }

        [Fact]
        public void EachSettingSaveKeepsTheOtherSettingsAndTheScores()
        {
            var handler = new DataHandler();
            handler.SaveData("Ann", 500, 12f);
            handler.saveMusicStatus(0);
            handler.saveIsMph(1);
            handler.saveCurrentUser("Ann");
            handler.saveCurrentMotor(3);
            var status = new DataHandler().LoadStatus();
            Assert.Equal(0, status.isMusic);
            Assert.Equal(1, status.isMph);
            Assert.Equal("Ann", status.currentUser);
            Assert.Equal(3, status.currentMotor);
            // isVibrat is never saved here, so 1 is its value when unset, and the single score
            // entry shows that the settings saves kept Ann's score.
            Assert.Equal(1, status.isVibrat);
            Assert.Single(handler.LoadScoreData().userDataList);
        }
    }
}
