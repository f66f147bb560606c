/*
 * Builds the game-over and bonus panels under the NGUI root, both inactive, and links them
 * together. The HUD's gameOverPlane points at the game-over panel, and GameOverUI gets its labels,
 * bar, buttons and the bonus panel. BounsUI shares the scene's warning. GamePlayScene hands the
 * returned GameOverUI to the Timer. Banner builds a uGUI native ad and aims its ADFbNativeBanner
 * at the panel it is given.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    /// <summary>The GamePlay scene's game-over panel, its bonus-video dialog and the native banner above it.</summary>
    public static class GameOverPanel
    {
        public static GameOverUI Build(GameObject root, PlayUI play, Wanring warning)
        {
            var over = Obj("GameOver", root, null, false);
            var gameOver = over.Add<GameOverUI>();
            play.gameOverPlane = over;
            gameOver.gameOver = Label(over, "Title", "Game Over").gameObject;
            gameOver.gameOverNewRecord = Label(over, "NewRecord", "New Record!").gameObject;
            gameOver.coins = Label(over, "Coins");
            gameOver.score = Label(over, "Score");
            gameOver.bestScore = Label(over, "BestScore");
            gameOver.playerLv = Label(over, "Lv");
            gameOver.pb = Obj("ProgressBar", over).Add<UIProgressBar>();
            gameOver.menuBtn = Button(over, "Menu");
            gameOver.replayBtn = Button(over, "Replay");
            gameOver.bounsBtn = Button(over, "BounsBtn");

            var bonus = Obj("Bouns", root, null, false);
            var ui = bonus.Add<BounsUI>();
            gameOver.bounsPlane = bonus;
            ui.tips = warning;
            var dialog = Obj("Dialog", bonus);
            Label(dialog, "Text", "Watch a video for 300 coins?");
            ui.bounsBtn = Button(dialog, "GetBouns");
            // GetBouns starts disabled, so a click command on it prints that it is disabled until
            // something enables it.
            ui.bounsBtn.GetComponent<UIButton>().isEnabled = false;
            ui.closeBtn = Button(dialog, "Close");
            return gameOver;
        }

        /// <summary>The native banner of the game-over panel (uGUI), off-screen until an ad loads while the panel shows.</summary>
        public static void Banner(GameObject canvas, GameObject target)
        {
            // The RectTransform is added when the object is created, so the uGUI texts, images and
            // button under it are laid out in rect space.
            var g = Obj("NativeBanner", canvas, null, true, typeof(RectTransform));
            var native = g.Add<ADFbNative>();
            native.RequestType = NativeRequestType.Finish;
            native.title = Text(g, "title", "", false);
            native.socialContext = Text(g, "socialContext", "", false);
            native.iconImage = Obj("icon", g, null, false, typeof(RectTransform)).Add<Image>();
            native.callToActionButton = UButton(g, "btn", null);
            native.callToAction = Text(native.callToActionButton.gameObject, "Text");
            // Target is the panel the banner belongs to; GamePlayScene passes the game-over panel.
            g.Add<ADFbNativeBanner>().Target = target;
        }
    }
}
