/*
 * A persistent purchase controller that defines six consumable coin packs from index-aligned ID
 * arrays, initialises IAPManager with them and handles its events. A completed purchase with a
 * known generic ID credits coins parsed from the store-specific ID, saves the player, shows a
 * notice and posts an order report. The fetched product list yields coin counts sorted ascending.
 * At Start it also asks a server for coins to reissue and credits them. Notices share one hidden
 * canvas and fire AddedProduct with success or failure.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.Purchasing;

using UnityUtilities;
using UnityUtilities.Json;
using UnityUtilities.Models;

public class IAPInterface : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; the reissue coroutine reaches the notice panel through
    /// it.
    /// </summary>
    public static IAPInterface Init;

    /// <summary>
    /// sku是否加载第一次加载成功
    /// </summary>
    public static bool hasSkusDetails = false;

    public Action<bool> AddedProduct;

    /// <summary>
    /// All five arrays hold six entries in the same order, so index i names the same pack in every
    /// store. Start and Buy rely on this alignment.
    /// </summary>
    public static readonly string[] USDs = new string[] { "$1.99", "$4.99", "$9.99", "$22.99", "$49.99", "$99.99" };
    public static readonly string[] IDs = new string[] { "3000coin", "8000coin", "20800coin", "51200coin", "135000coin", "300000coin" };
    public static readonly string[] WSAIDs = new string[] { "farmdozer_3000_coin", "farmdozer_8000_coin", "farmdozer_20800_coin", "farmdozer_51200_coin", "farmdozer_135000_coin", "farmdozer_300000_coin" };
    public static readonly string[] ANDROIDIDs = new string[] { "com.melrarel.moto.coin.3000", "com.melrarel.moto.coin.8000", "com.melrarel.moto.coin.20800", "com.melrarel.moto.coin.51200", "com.melrarel.moto.coin.135000", "com.melrarel.moto.coin.300000" };
    public static readonly string[] IOSIDs = new string[] { "com.melrarel.moto.coin.3000", "com.melrarel.moto.coin.8000", "com.melrarel.moto.coin.20800", "com.melrarel.moto.coin.51200", "com.melrarel.moto.coin.135000", "com.melrarel.moto.coin.300000" };

    public static List<SkusInfo> skusInfo = null;

    MessagePanel msgPanel;
    Product[] iap_products;

    GameObject go_cvs;

    void Awake()
    {
        // The first instance survives scene loads, and a later duplicate destroys itself and
        // returns before reading version info.
        if (Init == null)
        {
            DontDestroyOnLoad(gameObject);
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(gameObject);
            return;
        }

        GetVersionInfo();
    }

    void Start()
    {
        // The cvs_Info child and its panel child must exist. The panel is initialised before the
        // canvas is hidden, and SendNotice shows it again.
        go_cvs = transform.Find("cvs_Info").gameObject;
        msgPanel = go_cvs.transform.Find("panel").GetComponent<MessagePanel>();

        msgPanel.Init();

        go_cvs.SetActive(false);

        MarketProduct[] products = new MarketProduct[IDs.Length];
        for (int i = 0; i < products.Length; i++)
        {
            // Each pack is consumable and so can be bought any number of times. Id is the generic
            // key that the purchase events report back.
            products[i] = new MarketProduct()
            {
                Id = IDs[i],
                WindowsStoreProductId = WSAIDs[i],
                GooglePlayProductId = ANDROIDIDs[i],
                IosStoreProductId = IOSIDs[i],
                Type = ProductType.Consumable
            };
        }

        IAPSettings settings = new IAPSettings();
        settings.SandboxEnabled = false;
        settings.GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        settings.Products = products;

        IAPManager.Initialize(settings);
        IAPManager.Instance.OnPurchaseFailed += Instance_OnPurchaseFailed;
        IAPManager.Instance.OnProcessPurchase += Instance_OnProcessPurchase;
        IAPManager.Instance.OnPurchasingDisabled += Instance_OnPurchasingDisabled;
        IAPManager.Instance.OnGotProduct += Instance_OnGotProduct;

        PayReissue();
    }

    public void GetProducts()
    {
        // The static flag survives scene loads, and once a product list has been read, later calls
        // return immediately.
        if (hasSkusDetails) return;

        Debugger.Debug("IAPManager.Instance : " + IAPManager.Instance);
        iap_products = IAPManager.Instance.GetProducts();
        Debugger.Debug("iap_products : " + iap_products);

        // When the manager returns no products, the flag stays false, so the next OnGotProduct
        // event tries again.
        if (iap_products != null)
        {
            skusInfo = new List<SkusInfo>();
            foreach (Product product in iap_products)
            {
                // IDs containing "special" are left out. The count is the first digit run of the
                // store ID, so an ID ending ".8000" gives 8000.
                if (!product.definition.storeSpecificId.Contains("special"))
                {
                    skusInfo.Add(new SkusInfo()
                    {
                        Count = int.Parse(product.definition.storeSpecificId.GetNumeric(true))
                    });
                }
            }
            skusInfo.Sort((x,y)=>
            {
                return x.Count.CompareTo(y.Count);
            });
            hasSkusDetails = true;
        }
    }

    void Instance_OnGotProduct()
    {
        GetProducts();
    }

    void Instance_OnPurchasingDisabled()
    {
        SendNotice("Purchasing disabled!", true);
    }

    void Instance_OnProcessPurchase(PurchaseEventArgs e)
    {
        Debugger.Debug("e.purchasedProduct.definition.id  " + e.purchasedProduct.definition.id);
        Debugger.Debug("e.purchasedProduct.receipt  " + e.purchasedProduct.receipt);
        Debugger.Debug("e.purchasedProduct.transactionID  " + e.purchasedProduct.transactionID);
        // Purchases whose generic ID is not in IDs are ignored and credit nothing.
        if (IDs.Contains(e.purchasedProduct.definition.id))
        {
            addProduct(e.purchasedProduct.definition, e.purchasedProduct.transactionID);
        }
    }

    void Instance_OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debugger.Debug(string.Format("{0} purchase failed by {1}", product.metadata.localizedTitle, reason));
        SendNotice("Invalid order", true);
    }

    public void addProduct(ProductDefinition product, string id)
    {
        var user = DataManger.GetInstance().GetPlayerInfo();
        // Unlike GetProducts, this joins all digit runs, so an ID whose only digits are "20800"
        // credits 20800. If nothing parses, TryParse leaves 0, and no coins, record or report
        // follow.
        string numberic = product.storeSpecificId.GetNumeric(false);
        int count = 0;
        int.TryParse(numberic, out count);
        if (count > 0)
        {
            user.totalCoins += count;
            // The transaction ID is stored before saving, so the saved player carries both the new
            // balance and the order.
            user.historyOrderID.Add(id);
            GameData.Save<PlayerModel>("Player", user);

            SendNotice("Coins has been successfully bought.");

            // The report always uses this pay type, and a non-empty transaction ID only adds a log
            // line.
            string PayType = "GooglePlay";
            if (!string.IsNullOrEmpty(id))
            {
                Debugger.Debug("The order info had upload!");
            }

            Pay2(id, PayType, product.storeSpecificId, "Coin", count, user);
        }
    }

    public void Buy(string index)
    {
        Debugger.Debug("BuyInfo : " + index);
        // A one-character string is a pack index, so "2" buys IDs[2] and digits 6 to 9 do nothing.
        // A longer string must be an Android store ID, which is mapped to the generic ID at the
        // same index; both paths purchase by generic ID.
        if (index.Length == 1)
        {
            int i = -1;
            int.TryParse(index, out i);
            if (i >= 0 && i < IDs.Length)
            {
                IAPManager.Instance.Purchase(IDs[i], string.Empty);
            }
        }
        else
        {
            int indexs = Array.IndexOf(ANDROIDIDs, index);
            if (indexs != -1)
            {
                IAPManager.Instance.Purchase(IDs[indexs], string.Empty);
            }
        }
    }

    public void PayReissue()
    {
        var user = DataManger.GetInstance().GetPlayerInfo();

        // Without a dataID, no request is made.
        if (string.IsNullOrEmpty(user.dataID)) return;

        string url = string.Format("http://tracking.studio.example/PayReissue?packageId={0}&userId={1}", "com.melrarel.games.aemotor3d", user.dataID);
        StartCoroutine(CheckPayReissue(url));
    }

    IEnumerator CheckPayReissue(string url)
    {
        Debugger.Debug("CheckPayReissue.url request : " + url);

        var player = DataManger.GetInstance().GetPlayerInfo();

        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            string result = www.text;
            Debugger.Debug("CheckPayReissue.query Success : " + result);
            try
            {
                var jInfo = JsonConverter.DeserializeObject<JsonObject>(result);

                foreach (KeyValuePair<string, object> item in jInfo)
                {
                    Debugger.Debug("CheckPayReissue.query result : key : " + item.Key + "  value : " + item.Value);
                }

                // Each "<digits> coins" phrase in the Reissue text adds to the total, so "100
                // coins and 50 coins" gives 150. The Ts value is recorded and the player saved
                // only when the total is positive.
                if (jInfo != null && jInfo["Reissue"] != null)
                {
                    string info = jInfo["Reissue"].ToString();
                    Regex r = new Regex(@"\d+ coins");
                    MatchCollection m = r.Matches(info);

                    int count = 0;
                    foreach (var item in m)
                    {
                        Debugger.Debug("CheckPayReissue.query regex : " + item.ToString());
                        count += int.Parse(item.ToString().GetNumeric(true));
                    }

                    if (count > 0)
                    {
                        player.totalCoins += count;
                        player.historyOrderID.Add(jInfo["Ts"].ToString());
                        GameData.Save<PlayerModel>("Player", player);

                        Init.SendNotice("COIN has been successfully reissued.", false);

                        Debugger.Debug("CheckPayReissue.Reissue completed : " + count);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while reading or applying the response are only logged.
                Debugger.Debug("CheckPayReissue.Reissue Exception : " + ex.Message);
            }
        }
        else
        {
            Debugger.Debug("CheckPayReissue.query failed not completed : " + www.error);
        }
        // The request is disposed after both the success path and the error path.
        www.Dispose();
    }

    public void GetVersionInfo()
    {
        // The version string has the form "name|code", and the code is set only when the separator
        // is present.
        string[] sInfo = PackageManager.GetAppVersion().Split('|');
        Common.VersionName = sInfo[0];
        if (sInfo.Length > 1)
        {
            Common.VersionCode = sInfo[1];
        }

        Common.Country = PackageManager.GetCountry();
        Common.Language = PackageManager.GetLanguage();
    }

    private string Filter(string str)
    {
        // Keeps only letters, digits and the characters _:().- so "1.2 (beta)" becomes
        // "1.2(beta)".
        return Regex.Replace(str, "[^a-zA-Z0-9_:().-]", string.Empty);
    }

    public void Pay2(string OrderId, string PayType, string goodsID, string currency, int buyAmount, PlayerModel player)
    {
        WWWForm form = new WWWForm();
        form.AddField("PackageId", "com.melrarel.games.aemotor3d");
        form.AddField("UserId", player.dataID);
        form.AddField("OrderId", OrderId);
        form.AddField("Version", Filter(Common.VersionName));
        form.AddField("Country", Common.Country);
        form.AddField("PayType", Filter(PayType));
        form.AddField("Lang", Application.systemLanguage.ToString());
        form.AddField("Level", player.playerLevel);
        form.AddField("GoodsId", goodsID);
        // Packs the currency, the bought amount and player.coins as "currency:amount:coins", for
        // example "Coin:8000:500".
        form.AddField("Coin", currency + ":" + buyAmount.ToString() + ":" + player.coins);
        StartCoroutine(Report2WWWUpload("Pay", form));
    }

    IEnumerator Report2WWWUpload(string table, WWWForm form)
    {
        // The table name is appended to the reporting path. Failures are printed and not retried.
        WWW www = new WWW("http://tracking.studio.example/v1/" + table, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            print("#### ERROR Report2WWWUpload : " + table + " , " + www.error);
        }

        www.Dispose();
    }

    public void SendNotice(string _name, bool isexception = false)
    {
        go_cvs.SetActive(true);

        if (isexception)
        {
            msgPanel.Content.text = _name;
            msgPanel.ButtonText.text = "OK";
        }
        else
        {
            msgPanel.Content.text = _name;
            msgPanel.ButtonText.text = "OK";
        }

        // Listeners receive true for success notices and false for failures, so a reissue reports
        // true and disabled purchasing reports false.
        if (AddedProduct != null)
        {
            AddedProduct(!isexception);
        }
    }

    public void OnClick(int index)
    {
        // Hides the notice canvas and passes 2 to the panel whatever index is given.
        go_cvs.SetActive(false);
        if (msgPanel != null)
        {
            msgPanel.OnClick(2);
        }
    }
}
