/*
 * Draws the riding HUD on every GUI pass with Unity's immediate-mode GUI. It shows a speedometer
 * whose background follows the mph/kph flag, a twelve-step speed fill, a rotating needle with a
 * numeric speed, a gear badge that grows and shrinks after each shift, and the score, level and
 * pause button. Start scales everything against a 640x960 reference and lays out the fixed
 * rectangles once. OnGUI then reads static state from Car, Common, CameraScript and IntoHole. The
 * needle angle is shared by OnGUI and Offset, which InvokeRepeating runs to shake the needle at
 * top speed.
 */
using System.Collections;
using UnityEngine;

public class Dashboard : MonoBehaviour
{
    public Texture2D bashboardBg;  
    public Texture2D basehboardKphBg;  
    public Texture2D speed0Texture;  
    public Texture2D gearLevel1; 	
    public Texture2D gearLevel2;
    public Texture2D gearLevel3; 	
    public Texture2D gearLevel4;
    public Texture2D gearLevel5;
    public Texture2D scoreBg;
    public Texture2D levelbg;
    public Texture2D[] speedTexture;  
    public GUITexture arrowTexture;
    public GUIStyle mileStyle;
    public GUIStyle scoreStyle;
    public GUIStyle levelStyle;
    public GUISkin pauseSkin;
    private Rect bashboardRect;  
    private Rect speed0Rect;
    private Rect arrowRect; 
    private Rect mileRect; 
    /// <summary>
    /// Rebuilt on every scoreDisplay call; it only carries the current score from the read to the
    /// label.
    /// </summary>
    private Hashtable score = new Hashtable();
    private Rect scoreRect;
    private Rect scroeTextRect; 
    private Rect levelBgRect; 
    private Rect levelTextRect; 

    private Rect levelRect1;
    private Rect levelRect2;
    private Rect levelRect3;
    private Rect levelRect4;
    private Rect levelRect5;
    /// <summary>
    /// Flips on each Offset call so the needle alternates between two angles.
    /// </summary>
    private bool isOffset;
    /// <summary>
    /// isFirst and isCannel make sure the Offset repeat is started once on reaching the top speed
    /// bucket and cancelled once on leaving it, not on every GUI call.
    /// </summary>
    private bool isFirst;
    private bool isCannel;
    private float gameStartTime;
    private float rotAngle;
    private float delayTime;
    /// <summary>
    /// Screen size divided by the 640x960 reference; most sizes use the width ratio for both axes
    /// so textures keep their aspect ratio.
    /// </summary>
    private float proportionW = 1.0f; 
    private float proportionH = 1.0f; 
    /// <summary>
    /// Gates the reset of the gear badge start values in OnGUI; it becomes false after the first
    /// shift into gears 2 to 5, and nothing in this class sets it back.
    /// </summary>
    private bool isDraw = true;
    /// <summary>
    /// True while the gear badge grows, false once it has reached 90 and is shrinking; each gear
    /// change sets it true again.
    /// </summary>
    private bool isPlay = true;
    private float gearLevelWidth;
    private float gearLevelHeight;
    private float gearleft;
    private float geartop;
    /// <summary>
    /// Per-call animation steps: the size changes by offectRect, while left and top move by offectX
    /// and offectY so the badge expands up and to the left.
    /// </summary>
    private float offectRect = 2; 
    private float offectX = 0.85f;
    private float offectY = 1.14f;
    /// <summary>
    /// Lower bounds (45 reference pixels, scaled) that stop the shrinking phase in gearUp.
    /// </summary>
    private int widthMin;
    private int heightMin;
    private int currentGear;
    private int level = 1;

    void Start ()
    {
        // Resets the needle flags first so the Offset start and cancel logic begins from a known
        // state.
        Rest();
        // Example: on a 720x1280 screen, proportionW is 1.125 and proportionH is about 1.333.
        proportionW = (float)Screen.width / 640;
        proportionH = (float)Screen.height / 960;
        //仪表盘宽高和移动坐标
        bashboardRect = new Rect(0, 0, proportionW * bashboardBg.width, proportionW * bashboardBg.height);
        //加速图片
        if (Screen.width == 768 && Screen.height == 1024)
        {
            // The 768x1024 screen gets its own vertical offsets for the dial and needle;
            // Screen.width / 32 is integer division, which gives 24 there.
            speed0Rect = new Rect(Screen.width / 32, Screen.height / 50, proportionW * speed0Texture.width, proportionW * speed0Texture.height);
            // Centres the needle horizontally on the dial: dial left, plus half the scaled dial
            // width, minus half the scaled needle width.
            arrowRect = new Rect((Screen.width / 32) + ((proportionW * speed0Texture.width / 2) - ((proportionW * arrowTexture.texture.width) / 2)), (float)Screen.height / 14, proportionW * arrowTexture.texture.width, proportionW * arrowTexture.texture.height);
        }
        else
        {
            speed0Rect = new Rect(Screen.width / 32, Screen.height / 64, proportionW * speed0Texture.width, proportionW * speed0Texture.height);
            arrowRect = new Rect((Screen.width / 32) + ((proportionW * speed0Texture.width / 2) - ((proportionW * arrowTexture.texture.width) / 2)), Screen.height / 18.4f, proportionW * arrowTexture.texture.width, proportionW * arrowTexture.texture.height);
        }

        //得分，关数显示
        levelInit();
        // Snapshot of the gear so OnGUI can detect a shift by comparing it with Car.gear.
        currentGear = Car.gear;
        // Start of the two-second delay before the dial reacts to speed.
        gameStartTime = Time.time;
    }

    void Update () 
    {

    }

    void OnGUI()
    {
        // Once the game is over nothing is drawn, including the pause button.
        if (CameraScript.isGameOver)
        {
            return;
        }
        //显示仪表盘
        if(Common.isMph)
        {
            GUI.DrawTexture(bashboardRect, bashboardBg);
        }
        else
        {
            GUI.DrawTexture(bashboardRect, basehboardKphBg);
        }

        //当汽车启动2s后开始时旋转动画
        if (Time.time - gameStartTime > 2)
        {
            // Maps speed into twelve buckets. Example: with min 0, max 120 and speed 65, the value
            // is 65 / 10 = 6.5, truncated to 6. The cast truncates toward zero, so a speed just
            // under the minimum still gives 0.
            int imgTexutre = (int)((Car.currentSpeed - Car.minSpeed) / ((Car.maxSpeed - Car.minSpeed) / 12.0f));
            // Exactly maximum speed gives 12, which is folded into the last texture index, 11.
            if (imgTexutre == 12)
            {
                imgTexutre = 11;
            }
            // Speeds a full bucket or more below the minimum give a negative index and draw no
            // fill.
            if (imgTexutre >= 0)
            {
                GUI.DrawTexture(speed0Rect, speedTexture[imgTexutre]);
            }

            // In the top bucket the continuous angle stops updating and Offset drives the needle
            // instead.
            if (imgTexutre == 11)
            {
                if (isFirst)
                {
                    isFirst = false;
                    isCannel = true;
                    InvokeRepeating("Offset", 0, 0.1f);
                }
            }
            else
            {
                if (isCannel)
                {
                    isCannel = false;
                    isFirst = true;
                    CancelInvoke("Offset");
                }

                // Uses 15 degrees per bucket without truncation, so the needle moves smoothly; 6.5
                // buckets give 97.5 degrees, and a full twelve give 180.
                rotAngle = (((Car.currentSpeed - Car.minSpeed) / ((Car.maxSpeed - Car.minSpeed) / 12.0f)) * 15.0f);
            }
            if(Common.isMph)
            {
                // Multiplying by 3.6 converts m/s to km/h, and 0.6213712 converts km/h to mph;
                // adding 0.001 lifts values a hair below a whole number before truncation.
                // Example: 20 m/s gives 72 km/h, about 44.74 mph, shown as 44.
                GUI.Label(mileRect,( (int)((Car.currentSpeed * 3.6f * 0.6213712f) + 0.001f)).ToString(), mileStyle);
            }
            else
            {
                // The km/h reading is the mph value times 1.6, so 20 m/s shows (int)(44.74 * 1.6)
                // = 71.
                GUI.Label(mileRect, ((int)(((Car.currentSpeed * 3.6f * 0.6213712f) + 0.001f)*1.6f)).ToString(), mileStyle);
            }
        }
        else
        {
            // During the first two seconds the readout is fixed at 0, and rotAngle keeps its
            // value, which is 0 after Rest.
            GUI.Label(mileRect, "0", mileStyle); 
        }

        // A speed below the minimum gives a negative angle; clamping keeps the needle at rest.
        if (rotAngle < 0)
        {
            rotAngle = 0;

        }
        //显示变速档位
        if (Car.isCrash)
        {
            // While crashed, the badge shows first gear and the shift animation does not advance.
            GUI.DrawTexture(levelRect1, gearLevel1);
        }
        else
        {
            // Gears 0 and 1 use the fixed badge from levelInit, with no animation.
            if(currentGear == 1||currentGear==0)
            {
                GUI.DrawTexture(levelRect1, gearLevel1);
            }
            // A shift restarts the grow phase; the start size and position are reloaded from
            // levelValueInit only while isDraw is still true.
            if (currentGear != Car.gear)
            {
                isPlay = true;
                currentGear = Car.gear;

                if (currentGear == 2)
                {
                    if (isDraw)
                    {
                        levelValueInit();
                        levelRect2 = new Rect(gearleft, geartop, gearLevelWidth, gearLevelHeight);
                        isDraw = false;
                    }
                }
                else if (currentGear == 3)
                {
                    if (isDraw)
                    {
                        levelValueInit();
                        levelRect3 = new Rect(gearleft, geartop, gearLevelWidth, gearLevelHeight);
                        isDraw = false;
                    }
                }
                else if (currentGear == 4)
                {
                    if (isDraw)
                    {
                        levelValueInit();
                        levelRect4 = new Rect(gearleft, geartop, gearLevelWidth, gearLevelHeight);
                        isDraw = false;
                    }
                }
                else if (currentGear == 5)
                {
                    if (isDraw)
                    {
                        levelValueInit();
                        levelRect5 = new Rect(gearleft, geartop, gearLevelWidth, gearLevelHeight);
                        isDraw = false;
                    }
                }
            }

            // Advances the badge animation for the current gear on every GUI call; gears outside 2
            // to 5 draw nothing here.
            switch (currentGear)
            {
                case 2:
                    gearUp(levelRect2, gearLevel2);
                    break;
                case 3:
                    gearUp(levelRect3, gearLevel3);
                    break;
                case 4:
                    gearUp(levelRect4, gearLevel4);
                    break;
                case 5:
                    gearUp(levelRect5, gearLevel5);
                    break;
                default:
                    break;
            }
        }
        //显示得分背景
        GUI.DrawTexture(scoreRect, scoreBg);

        // The pause skin supplies the "pauseBtn" style used by the button below.
        GUI.skin = pauseSkin;
        // Short-circuit evaluation means the button is not drawn at all while paused.
        if (!CameraScript.isPause && !CameraScript.isGameOver && GUI.Button(levelBgRect, string.Empty, "pauseBtn"))
        {
            CameraScript.isPause = true;
            // A timeScale of 0 also stops Time.time, so the two-second delay measured from
            // gameStartTime freezes too.
            Time.timeScale = 0;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        // While paused, the plain panel is drawn where the button was, so the level text keeps its
        // background.
        if (CameraScript.isPause || CameraScript.isGameOver)
        {
            GUI.DrawTexture(levelBgRect, levelbg);
        }

        // Level and score are drawn before RotateAroundPivot, because the rotation changes
        // GUI.matrix for every later draw in this call.
        gameLevel();
        scoreDisplay();
  
        //用于仪表盘指针转动动画
        if (Screen.width == 768 && Screen.height == 1024)
        {
            // The pivot is the dial centre horizontally, and the needle top plus half its height
            // vertically, so the needle turns about its middle.
            Vector2 piovt = new Vector2(Screen.width / 32 + (proportionW * speed0Texture.width / 2), Screen.height / 14f + proportionH * arrowTexture.texture.height / 2);
            GUIUtility.RotateAroundPivot(rotAngle, piovt);
        }
        else
        {
            Vector2 piovt = new Vector2(Screen.width / 32 + (proportionW * speed0Texture.width / 2), Screen.height / 18.4f + proportionH * arrowTexture.texture.height / 2);
            GUIUtility.RotateAroundPivot(rotAngle, piovt);
        }

        // Must stay the last draw in OnGUI; anything drawn after it would be rotated with the
        // needle.
        GUI.DrawTexture(arrowRect, arrowTexture.texture);
    }

    /// <summary>
    /// Animates from the shared gearLevelWidth, gearLevelHeight, gearleft and geartop fields. Rect
    /// is a struct, so Set changes only this local copy and the levelRect fields keep their start
    /// values. Growth from 20 in steps of 2 reaches exactly 90 after 35 calls.
    /// </summary>
    void gearUp(Rect rect, Texture2D texture)
    {
        // The switch to shrinking needs an exact hit on 90, which the even steps from 20 provide.
        if (gearLevelWidth == 90 || gearLevelHeight == 90)
        {
            isPlay = false;
        }

        if (gearLevelWidth <= 90 && gearLevelHeight <= 90 && isPlay == true)
        {
            gearLevelWidth = gearLevelWidth + offectRect; 
            gearLevelHeight = gearLevelHeight + offectRect;
            gearleft = gearleft - offectX;
            geartop = geartop - offectY;
            rect.Set(gearleft, geartop, gearLevelWidth, gearLevelHeight);
        }
        else if (gearLevelWidth <= 90 && gearLevelHeight <= 90 && isPlay == false)
        {
            // Keeps shrinking while either side is still at least its minimum. At scale 1 the
            // minimum is 45, so the badge shrinks from 90 to 44 in 23 calls and then holds.
            if (gearLevelWidth >= widthMin || gearLevelHeight >= heightMin)
            {
                gearLevelWidth = gearLevelWidth - offectRect; 
                gearLevelHeight = gearLevelHeight - offectRect;
                gearleft = gearleft + offectX;
                geartop = geartop + offectY;
                rect.Set(gearleft, geartop, gearLevelWidth, gearLevelHeight);
            }
            else
            {
                rect.Set(gearleft, geartop, gearLevelWidth, gearLevelHeight);
            }
        }
        GUI.DrawTexture(rect, texture);
    }

    /// <summary>
    /// InvokeRepeating calls this every 0.1 s by its string name, so renaming it stops the shake;
    /// it alternates rotAngle between 180 and 190 degrees.
    /// </summary>
    void Offset()
    {
        if (isOffset)
        {
            rotAngle = 180.0f;
        }
        else
        {
            rotAngle = 190.0f;
        }
        isOffset = !isOffset;
    }

    /// <summary>
    /// Sets font sizes and the fixed rectangles once from the scale factors; it must run after
    /// bashboardRect is set, because several rectangles are fractions of it.
    /// </summary>
    void levelInit()
    {
        scoreStyle.fontSize = (int)(25 * proportionW);
        scoreStyle.alignment = TextAnchor.MiddleLeft;
        levelStyle.fontSize = (int)(15 * proportionW);
        mileStyle.fontSize = (int)(16 * proportionW);
        scoreRect = new Rect(0, bashboardBg.height * proportionW, (scoreBg.width + 10) * proportionW, scoreBg.height * proportionH);
        // Pins the level panel to the top-right corner; the pause button uses the same rectangle.
        levelBgRect = new Rect(Screen.width - (levelbg.width * proportionW), 0, levelbg.width * proportionW, levelbg.height * proportionH);
        // Fixed first-gear badge at 71 percent across the dashboard, 45 reference pixels square.
        levelRect1 = new Rect(bashboardRect.width * 0.71f, bashboardRect.height * 0.05f, 45 * proportionW, 45 * proportionW);
        widthMin = (int)(45 * proportionW);
        heightMin = (int)(45 * proportionH);
        scroeTextRect = new Rect(scoreRect.x + 15 * proportionW, scoreRect.y, scoreRect.width, scoreRect.height);
        // The level text sits 35 reference pixels in from the panel's left edge and fills its top
        // half.
        levelTextRect = new Rect(levelBgRect.x + 35 * proportionW, 4 * proportionH, levelbg.width * proportionW, (levelbg.height * proportionH) * 0.5f);
        mileRect = new Rect(bashboardRect.width * 0.14f, bashboardRect.height * 0.63f, 40 * proportionW, 40 * proportionW);
    }

    /// <summary>
    /// Picks the gear badge start position by exact screen size; every branch starts at 20 by 20.
    /// Branches are tested in order, so the first match wins.
    /// </summary>
    void levelValueInit()
    {
        if ((Screen.height == 1024 || Screen.height == 976 || Screen.height == 949) && (Screen.width == 600))
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 125;
            geartop = 18;
        }
        else if ((Screen.height == 1280 || Screen.height == 1232 || Screen.height == 1205) && (Screen.width == 800))
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 170;
            geartop = 26;
        }
        else if ((Screen.height == 1024 || Screen.height == 976 || Screen.height == 949) && (Screen.width == 768))
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 161;
            geartop = 26;
        }

        else if (Screen.height == 960 && Screen.width == 540)
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 110;
            geartop = 15;
        }
        else if (Screen.height == 960 && Screen.width == 640)
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 135;
            geartop = 20;
        }
        else if ((Screen.height == 1280 || Screen.height == 1232 || Screen.height == 1205) && (Screen.width == 720))
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 150;
            geartop = 25;
        }
        else if (Screen.height == 1136 && Screen.width == 640)
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 135;
            geartop = 20;
        }
        else if (Screen.height == 854 && Screen.width == 480)
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 100;
            geartop = 12;
        }
        else if (Screen.height == 480 || Screen.width == 320)
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 64;
            geartop = 4;
        }
        else if (Screen.height > 1280 && Screen.width > 800)
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = bashboardRect.width * 0.79f;
            geartop = bashboardRect.height * 0.19f;
        }
        else
        {
            gearLevelWidth = 20;
            gearLevelHeight = 20;
            gearleft = 100;
            geartop = 12;
        }
    }
    /// <summary>
    /// Car.score["score"] must hold a boxed float, because unboxing with (float) throws for any
    /// other stored type.
    /// </summary>
    void scoreDisplay()
    {
        // Hashtable.Add throws on an existing key, so the table is cleared first.
        score.Clear();
        score.Add("score", ((int)(float)Car.score["score"]));
        // The "000000" format pads to six digits, so 1234 shows as 001234.
        GUI.Label(scroeTextRect, ((int)score["score"]).ToString("000000"), scoreStyle);
    }

    void gameLevel()
    {
        // Levels above 99 are shown as 99.
        level = IntoHole.gameLevel;
        if (level <= 99)
        {
            GUI.Label(levelTextRect, "Level-" + level, levelStyle);
        }
        else
        {
            GUI.Label(levelTextRect, "Level-99" , levelStyle);
        }
    }

    //重置全局变量
    void Rest()
    {
        // isCannel starts true, so the first GUI call below top speed runs CancelInvoke once
        // before any repeat exists, which has no effect.
        isFirst = true;
        isCannel = true;
        rotAngle = 0;
    }
}
