/*
 * Holds the game's fixed settings: service endpoints, store and package identifiers, resource
 * paths, the 480x800 design size and derived screen values. The Screen Data fields start at the
 * design size and are public static, so other code can overwrite them. The properties compute
 * aspect ratios and scale factors from those fields on every read.
 */
using System.Text;
using UnityEngine;

/// <summary>显示尺寸类</summary>
public enum SizeType
{
    None = 0, // 默认值

    Peds, // HVGA (3.2", 480*320) _3:2

    Ipad, // 4:3

    Iphone, // 16:9

    Ipad2, //16:10
}

/// <summary>图片缩放类</summary>
public enum ScaleType
{
    None = 0, // 默认值

    Full = 1, // 充满屏幕，不保持纵横比例

    Scale, // 铺满屏幕不留黑边保持长宽比 

    FullScreen, // 充满整个屏幕，且保持长宽比  
}

public static class Config
{
    #region Define

    public const string IOS_APP_ID = "YOUR_IOS_APP_ID";

    //数据版本
    public const int DATA_VERSION_ID = 16;

    //配制表版本
    public const string Config_Version_ID = "147";

    //存储设置键值
    public const string Config_KEY = "REPLACE_CFG_KEY_";

    //游戏Config URL.
    public const string Config_URL = "http://config.example/FarmDozerSettings";

    // IP地址地址，用于判断国家和地区.
    public const string IP_URL = "http://tracking.example/ip";

    // 印度用来检测网络时间的时间地址 用于判断银行IP.
    public const string TIME_URL = "http://storage.example/time";

    // 存储地址.
    public const string STORAGE_URL = "http://storage.example/v2/farmdozer";

    // 存储地址.
    public const string STORAGE_DOWN_URL = "http://blob.storage.example/farmdozer";

    // PayCert地址.
    public const string PAYCERT_URL = "http://paycert.example";

    public static readonly byte[] DATA_KEY = Encoding.UTF8.GetBytes("REPLACE_DATA_KEY");

    // 充值URL.
    public const string PAYREISSUE_URL = "http://tracking.example/PayReissue?packageId={0}&userId={1}";

    // Report地址.
    public const string REPORT_URL = "http://tracking.example/v1/";

    // buglay上传事件
    public const string RE_URL = "http://tracing.example/v1/farmdozer/action";
    
    // 统计上传事件
    public const string RE_URL_STA = "http://tracing.example/v1/farmdozer/actionsum";

    // 统计上传事件
    public const string TRACING_URL = "http://tracing.example/v1/farmdozer";

    public const string PrivacyURL = "http://privacy.example/privacy.html";

    #endregion

    #region Path

    public const string S_Prefabs = "Prefabs/";

    public const string S_P_UI = "Prefabs/UI/";

    public const string S_P_P = "Prefabs/Particle/";

    #endregion

    public const string Group = "0";

    public const string PackageName = "com.example.games.motor3d";

    #region 设计尺寸

    // 设计尺寸 宽
    public const int ScreenWidth = 480;

    // 设计尺寸 高
    public const int ScreenHeight = 800;

    /// <summary>
    /// Width over height of the design size: 480 / 800 = 0.6.
    /// </summary>
    public const float NormalAspect = 0.6f;

    #endregion

    #region Common Field

    public const int RandomMultiple = 100;

    public const int ShowADTime = 2;

    #endregion


    #region Screen Data

    public static int ScreenWidthS = 480;

    public static float ScreenWidthR = 480;

    public static int ScreenHeightS = 800;

    public static float ScreenHeightR = 800;

    /// <summary>
    /// Integer halves of the design size, giving (240, 400).
    /// </summary>
    public static readonly Vector2 ScreenCenter = new Vector2(ScreenWidth / 2, ScreenHeight / 2);

    public static SizeType SizeType = SizeType.None;

    public static ScaleType ScaleType = ScaleType.None;

    public static bool IsCalcSize = false;

    public static bool IsCalcScale = false;

    public static float CurrentAspect
    {
        // The cast comes before the division so the ratio is not truncated; at the default 480x800
        // it is 0.6.
        get { return ((float) ScreenWidthS / ScreenHeightS); }
    }

    public static float SizeFactor
    {
        // Equals 1 at the design aspect. A 1080x1920 screen gives an aspect of 0.5625, so (0.5625
        // - 0.6) * 1.6 + 1 = 0.94.
        get { return (CurrentAspect - NormalAspect) * 1.6f + 1; }
    }

    public static float WidthAspect
    {
        // Design width over current width; a 720-wide screen gives 480 / 720 ≈ 0.667.
        get { return (float) ScreenWidth / ScreenWidthS; }
    }

    public static float HeightAspect
    {
        // Design height over current height, read in the same way as WidthAspect.
        get { return (float) ScreenHeight / ScreenHeightS; }
    }

    public static float ScaleFactor
    {
        // Same shape as SizeFactor with a slope of 1 / 0.607; 1080x1920 gives -0.0375 / 0.607 + 1
        // ≈ 0.938.
        get { return (CurrentAspect - NormalAspect) / 0.607f + 1; }
    }

    #endregion


    #region Color

    /// <summary>
    /// Opaque mid grey at 128/255 per channel, and opaque white.
    /// </summary>
    public static readonly Color DarkColor = new Color(128 / 255F, 128 / 255F, 128 / 255F);

    public static readonly Color WhiteColor = new Color(255 / 255F, 255 / 255F, 255 / 255F);

    #endregion
}
