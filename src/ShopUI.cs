/*
 * Runs the shop scene that is loaded over another panel. It shows the player's coins, slides six
 * item rows in one by one, and hides the panel stored in GameUI until the shop closes. Purchases
 * go through IAPInterface, and the coin label is refreshed whenever a product is added.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class ShopUI : MonoBehaviour {
    Text lb_coins;

    public static GameObject GameUI;
    Transform[] items;
    // Use this for initialization
    void Start () {
        PlayerModel player = DataManger.GetInstance().GetPlayerInfo();

        lb_coins = transform.Find("bg/bg_coin/Text").GetComponent<Text>(); ;

        lb_coins.text = player.totalCoins.ToString();

        items = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            items[i] = transform.Find("bg/item_" + i);
            // Rows start 550 units to the left. ShowItem then moves each one to x 0 in turn, with
            // tweens set to ignore the time scale.
            items[i].localPosition =new Vector3( - 550, items[i].localPosition.y,0);
        }
        if (!IAPInterface.hasSkusDetails)
        {
            IAPInterface.Init.GetProducts();
        }

        StartCoroutine(ShowItem());
        GameUI.SetActive(false);
        BackKeyManager.Init.ReceiveDelegateArgsFunc("ShopScene", BackKeyPressed, true, 1);
        IAPInterface.Init.AddedProduct += shop_AddedProduct;
    }

    IEnumerator ShowItem()
    {
        for (int i = 0; i < 6; i++)
        {
            yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(0.1f));
            items[i].DOLocalMoveX(0, 0.3f,false).SetUpdate(true);
        }
        
    }
    bool BackKeyPressed(string key)
    {
        OnClick(1);
        return false;
    }

    void shop_AddedProduct(bool isAdded)
    {
        PlayerModel player = DataManger.GetInstance().GetPlayerInfo();
        lb_coins.text = player.totalCoins.ToString();
    }

    public void OnClick(int index)
    {
        switch(index)
        {
            case 0:
                string num = EventSystem.current.currentSelectedGameObject.name;
                // The product id is the last character of the pressed button's name, so a button
                // whose name ends in 3 buys 3.
                string _num = num.Substring(num.Length - 1);
                IAPInterface.Init.Buy(_num);
                break;
            case 1:

                // Closing restores the hidden panel, removes both registrations made in Start, and
                // then destroys the shop object.
                GameUI.SetActive(true);
                IAPInterface.Init.AddedProduct -= shop_AddedProduct;
                BackKeyManager.Init.RescindDelegate("ShopScene");
                Destroy(this.gameObject);
                break;
        }
    }
}
