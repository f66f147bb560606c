/*
 * Drives the shared helper code through small inputs with known outputs and, where a helper
 * touches the game, through the running home page. Each case starts from a fresh data folder and
 * the static values saved by the base class, so static settings changed here, such as screen sizes
 * or the recommended field list, do not reach other tests. The culture is the one shared value the
 * base class does not restore, so that case puts it back itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityUtilities;
using Xunit;

namespace Tests
{
    /// <summary>The shared helpers: Extensions, EnvironmentHelper, Config, DataSupport, RecommandModel, GameHelper.</summary>
    public class HelperTests : GameTest
    {
        [Fact]
        public void ListsParseWithSpacesAndRefuseEmptyPartsAndNonEnumTypes()
        {
            // Spaces are dropped inside a part as well as around it, so "2 2" reads as 22, not as
            // two numbers.
            Assert.Equal(new[] { 1, 22, 3 }, " 1, 2 2 ,3".GetIntArray());
            Assert.Equal(new[] { 0.5f, 2f }, "0.5| 2".GetFloatArray('|'));
            Assert.Equal(new[] { AdType.Banner, AdType.Video }, "Banner, Video".GetEnumArray<AdType>());
            // An empty part between two commas is not skipped here. It fails to parse as a number,
            // unlike the dictionary text below, which skips empty parts.
            Assert.Throws<FormatException>(() => "1,,2".GetIntArray());
            Assert.Throws<ArgumentException>(() => "Banner,".GetEnumArray<AdType>());
            // xUnit's Throws matches the exact exception type, so a non-enum type argument must
            // raise a plain Exception, not a subclass of it.
            Assert.Throws<Exception>(() => "1".GetEnumArray<int>());
        }

        [Fact]
        public void DictionaryTextSkipsEmptyPartsAndWritesBackInOrder()
        {
            // The doubled bar and the trailing bar give empty parts, and these are skipped rather
            // than rejected.
            var map = "a,1||b,5|".ToDictionary();
            Assert.Equal(new Dictionary<string, int> { { "a", 1 }, { "b", 5 } }, map);
            // Each pair is written back as "key,value|", so the text always ends with a bar, even
            // where the input did not.
            Assert.Equal("a,1|b,5|", map.ToFormatString());
            // The result is sorted by value, highest first: b has 5 and a has 1.
            Assert.Equal(new[] { "b", "a" }, map.OrderByDescending().Keys);
            Assert.Empty(new Dictionary<string, int>().OrderByDescending());
        }

        [Fact]
        public void NumbersAreFoundOnlyFromDigits()
        {
            Assert.False(((string)null).IsNumeric());
            Assert.False("".IsNumeric());
            Assert.False("-1".IsNumeric());
            Assert.False("1.5".IsNumeric());
            Assert.True("0123".IsNumeric());

            // With true only the first run of digits is kept ("12"). With false every digit in the
            // text is joined ("12" and "3" give "123").
            Assert.Equal("12", "coins_12_x3".GetNumeric(true));
            Assert.Equal("123", "coins_12_x3".GetNumeric(false));
            // Text with no digits at all comes back unchanged.
            Assert.Equal("special", "special".GetNumeric(false));
        }

        [Fact]
        public void TextConvertsThroughGb2312Base64AndUtf8()
        {
            Assert.Equal("中文 abc", "中文 abc".UTF8ToGB2312());
            Assert.Equal("中文 abc", "中文 abc".GB2312ToUTF8());
            Assert.Equal("5Lit5paH", "中文".Base64Encode());
            Assert.Equal("中文", "5Lit5paH".Base64Decode());
            Assert.Equal(new byte[] { 0xE4, 0xB8, 0xAD }, "中".StringToUTF8ByteArray());
            Assert.Equal("中", new byte[] { 0xE4, 0xB8, 0xAD }.UTF8ByteArrayToString());
            // One day is 86400 seconds after the Unix epoch, plus one more second.
            Assert.Equal(86401, new DateTime(1970, 1, 2, 0, 0, 1).ToUnixTimestamp());
        }

        [Fact]
        public void EnvironmentGivesLanguageCodesTheShippedAppVersionAndThePlatform()
        {
            var culture = CultureInfo.CurrentUICulture;
            try
            {
                // The culture is process-wide, so the finally block puts it back for the tests
                // that run after this one.
                CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
                Assert.Equal("zh-TW", EnvironmentHelper.LanguageName);
                Assert.Equal("zh", EnvironmentHelper.TwoLetterISOLanguageName);
                CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");
                // Brazilian Portuguese is reported as the Portugal code, so one text set serves
                // both.
                Assert.Equal("pt-PT", EnvironmentHelper.LanguageName);
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
            Assert.Equal(Resources.Load<TextAsset>("AppVersion").text, EnvironmentHelper.AppVersion);
            Assert.Equal("1.0.0.0", EnvironmentHelper.AppVersion);
            Assert.Equal("Other", EnvironmentHelper.Platform);
        }

        [Fact]
        public void ScreenFactorsAreOneAtTheDesignSizeAndFollowTheAspect()
        {
            Assert.Equal(1f, Config.SizeFactor, 4);
            Assert.Equal(1f, Config.ScaleFactor, 4);
            Config.ScreenWidthS = 1080;
            Config.ScreenHeightS = 1920;
            // At 1080 by 1920 the aspects are the design width 480 and design height 800 divided
            // by the screen size. These two values are restored by the base class before the next
            // test.
            Assert.Equal(0.94f, Config.SizeFactor, 4);
            Assert.Equal(0.9382f, Config.ScaleFactor, 4);
            Assert.Equal(480f / 1080, Config.WidthAspect, 4);
            Assert.Equal(800f / 1920, Config.HeightAspect, 4);
        }

        [Fact]
        public void BikePickerBarUsesTheExpOfTheLevelDoubledFromLevel17()
        {
            var player = DataManger.GetInstance().GetPlayerInfo();
            player.playerLevel = 16;
            player.playerTotalExp = 11315;
            Do("click UI Root/HomePage/SelectMoto");
            // With 11315 total exp the bar is full at level 16. The picker is closed and opened
            // again so that it reads the new level, and at level 17 the same exp fills only half
            // the bar.
            Assert.Equal(1f, Get<UIProgressBar>("UI Root/SelectMoto/ProgressBar").value, 4);

            Do("click UI Root/SelectMoto/Back");
            player.playerLevel = 17;
            Do("click UI Root/HomePage/SelectMoto");
            Assert.Equal(0.5f, Get<UIProgressBar>("UI Root/SelectMoto/ProgressBar").value, 4);
        }

        [Fact]
        public void RecommendedFieldIsNullWhenEmptyAndDrawnFromTheWholeList()
        {
            Assert.Null(RecommandModel.GetField());
            RecommandModel.fieldList = new List<FieldModel> { new FieldModel(), new FieldModel(), new FieldModel() };
            // A fixed seed keeps the draws the same on every run. Sixty draws over three entries
            // must reach each one.
            UnityEngine.Random.InitState(7);
            var drawn = Enumerable.Range(0, 60).Select(_ => RecommandModel.GetField()).Distinct().ToList();
            Assert.Equal(3, drawn.Count);
            Assert.All(drawn, f => Assert.Contains(f, RecommandModel.fieldList));
        }

        [Fact]
        public void GameHelperComputesVectorsSpritesAndDigestsAndWaitsInRealTime()
        {
            var helper = GameHelper.Init;
            // Multiplying component by component gives (1·2, 2·-3, 3·0) = (2, -6, 0). The clamp
            // below works the same way, per axis: -1 rises to 0 and 9 falls to 5.
            Assert.Equal(new Vector3(2, -6, 0), helper.VectorMultiply(new Vector3(1, 2, 3), new Vector3(2, -3, 0)));
            Assert.Equal(new Vector2(1, 2), helper.ToVector2(new Vector3(1, 2, 3)));
            Assert.Equal(new Vector2(0, 5), helper.Clamp(new Vector2(-1, 9), Vector2.zero, new Vector2(5, 5)));
            var sprite = helper.CreateSprite(new Texture2D(64, 32));
            Assert.Equal(new Rect(0, 0, 64, 32), sprite.rect);
            Assert.Equal(new Vector2(0.5f, 0.5f), sprite.pivot);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72",
                Convert.ToHexString(helper.GetMD5(Encoding.ASCII.GetBytes("abc"))).ToLowerInvariant());

            var done = false;
            // Any MonoBehaviour can host the coroutine, and this one exists on the home page.
            var behaviour = Get<BackKeyManager>("BackKeyManager");
            System.Collections.IEnumerator Wait()
            {
                yield return behaviour.StartCoroutine(helper.WaitForRealSeconds(0.5f));
                done = true;
            }
            Do("run 0.1");
            // With game time stopped, only an unscaled clock can end the 0.5 s wait. At 0.4 s of
            // real time it is still waiting, and at 0.6 s it has finished.
            Time.timeScale = 0;
            behaviour.StartCoroutine(Wait());
            Do("run 0.4");
            Assert.False(done);
            Do("run 0.2");
            Assert.True(done);
        }
    }
}
