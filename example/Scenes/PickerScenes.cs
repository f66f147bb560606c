/*
 * Builds the road and bike pickers and the shop screen in code with Kit's helpers. SelectScene and
 * SelectMoto each make a panel under root, add its UI component, fill that component's fields with
 * the labels, buttons and sprites they create, and return the panel. The caller passes in the home
 * page so each picker can hold it. Shop makes its own root canvas with a ShopUI and one buy button
 * per price.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    /// <summary>The road and bike pickers (panels of the HomePage scene) and the Shop scene (build index 2).</summary>
    public static class PickerScenes
    {
        public static GameObject SelectScene(GameObject root, GameObject homePage)
        {
            var g = Obj("SelectScene", root, null, false);
            var ui = g.Add<SelectSceneUI>();
            ui.title = NameInput(g);
            ui.lv = Label(g, "Lv");
            ui.unlockLv = Label(g, "UnlockLv");
            ui.sceneName = Label(g, "SceneName");
            ui.pb = Obj("ProgressBar", g).Add<UIProgressBar>();
            ui.scene = Sprite(g, "Scene", "kuang_1");
            ui.coinsBtn = Button(g, "Coins");
            // The coins button's text is created as its child and is kept in no field.
            Label(ui.coinsBtn, "Label");
            ui.leftBtn = Button(g, "Left");
            ui.rightBtn = Button(g, "Right");
            ui.startBtn = Button(g, "Start");
            ui.backBtn = Button(g, "Back");
            ui.updateName = Button(g, "UpUserName");
            ui.lockObj = Sprite(g, "Lock", "lock").gameObject;
            ui.homepagePlane = homePage;
            return g;
        }

        public static GameObject SelectMoto(GameObject root, GameObject homePage)
        {
            var g = Obj("SelectMoto", root, null, false);
            var ui = g.Add<SelectMotoUI>();
            ui.title = NameInput(g);
            ui.scoreBonus = Label(g, "ScoreBonus");
            ui.coinsBouns = Label(g, "CoinsBonus");
            ui.lv = Label(g, "Lv");
            ui.pb = Obj("ProgressBar", g).Add<UIProgressBar>();
            ui.coinsBtn = Button(g, "Coins");
            Label(ui.coinsBtn, "Label");
            ui.leftBtn = Button(g, "Left");
            ui.rightBtn = Button(g, "Right");
            ui.startBtn = Button(g, "Start");
            // Unlike the road picker's start button, this one gets its text here.
            Label(ui.startBtn, "Label", "START");
            ui.backBtn = Button(g, "Back");
            ui.updateName = Button(g, "UpUserName");
            ui.lockSpirte = Sprite(g, "Lock", "lock").gameObject;
            ui.unlockPrice = Sprite(g, "UnlockPrice", "coin").gameObject;
            Label(ui.unlockPrice, "Label");
            ui.homepagePlane = homePage;
            // The bike sprites sit under a separate parentless object rather than inside the
            // panel, reached only through motoPlane.
            ui.motoPlane = Obj("Motos", (Transform)null, null, false);
            // Five sprites, i from 0 to 4, each named after its sprite key, so motos[2] is the
            // object named moto_2.
            ui.motos = Enumerable.Range(0, 5).Select(i => Sprite(ui.motoPlane, "moto_" + i, "moto_" + i, false).gameObject).ToArray();
            return g;
        }

        static UIInput NameInput(GameObject parent)
        {
            return Obj("Name", parent).Add<UIInput>();
        }

        /// <summary>The coin shop, loaded additively over a picker.</summary>
        public static void Shop()
        {
            // With no parent, Shop is its own root, and Canvas plus GraphicRaycaster let its
            // buttons draw and take clicks.
            var g = Obj("Shop", (Transform)null, null, true, typeof(RectTransform));
            g.Add<Canvas>();
            g.Add<GraphicRaycaster>();
            var shop = g.Add<ShopUI>();
            var bg = Obj("bg", g, null, true, typeof(RectTransform));
            var coin = Obj("bg_coin", bg, null, true, typeof(RectTransform));
            Text(coin, "Text");
            // Item i is labelled from IDs[i] and USDs[i], so IDs needs at least as many entries as
            // USDs.
            for (var i = 0; i < IAPInterface.USDs.Length; i++)
            {
                var item = UButton(bg, "item_" + i, () => shop.OnClick(0));
                Text(item.gameObject, "Text", IAPInterface.IDs[i] + "  " + IAPInterface.USDs[i]);
            }
            UButton(bg, "Close", () => shop.OnClick(1));
        }
    }
}
