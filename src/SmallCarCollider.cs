/*
 * Scores a pass: when a collider tagged "Player" enters this trigger and Car.isCrash is false, it
 * adds points to Car.score["score"], spawns copies of GUITexture prefabs at this object's screen
 * x, and plays a sound when Common.isMusic is set. Update then fades and lifts those copies every
 * frame through fadeout, and the labels are destroyed once the first label's alpha is used up, or
 * at once on a crash or pause. DisplayMessage and fadeout share state through instance fields:
 * DisplayMessage stores the new labels, their colors and positions, and fadeout reads and changes
 * them frame after frame. The x gap to the object named "Collider1" and the value of Car.gear
 * decide which extra rows appear.
 */
using System;
using UnityEngine;


/// <summary>
/// Makes Unity add an AudioSource to the object, and OnTriggerEnter plays the score clip through it
/// via this.audio.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SmallCarCollider : MonoBehaviour {

    public  GUITexture addGui_blue;
    public  GUITexture addGui_green;

    public  AudioClip score;
    /// <summary>
    /// Never assigned here, so every label is placed at z 0.
    /// </summary>
    private float z;

    public GameObject camera2;
    /// <summary>
    /// These colors track alpha for each row. DisplayMessage resets them to full colors, and
    /// fadeout lowers their alpha and writes them back to the labels.
    /// </summary>
    private Color color1;
    private Color color2;
    private Color color3;

    private Color blue_color;
    private Color green_color;
    private Color speedLevelColor;
    /// <summary>
    /// Subtracted from each row's alpha once per frame, so a label that starts at alpha 1 fades out
    /// in about 50 frames.
    /// </summary>
    private float fadeSpeed = 0.02f;

    /// <summary>
    /// Set by the close-pass branch of DisplayMessage and cleared only in Start. It tells Update to
    /// fade the extra row and the blue sign too.
    /// </summary>
    public  bool  isPerfectSmall;
    public Vector3 num_three_xy;
    public Vector3 num_zero_xy;
    public Vector3 num_five;
    public Vector3 num_add;
    public Vector3 levelVector3;
    public Vector3 addVector3;

    public  GUITexture  addTexture;
    public  GUITexture  levelTexture;

    public  GUITexture  zeroNomalTexture;
    public  GUITexture  threeNomalTexture;
    public  GUITexture  fiveNomalTexture;
    public  GUITexture  addBlueNomalTexture;
    public  GUITexture  addGreenNomalTexture;
    /// <summary>
    /// Prefabs that get copied, not shown directly. DisplayMessage uses indices 0 to 5.
    /// </summary>
    public  GUITexture[]   scroeGui = new GUITexture[10];
    /// <summary>
    /// Upward step per frame for each row: the top row uses offsetY, the gear row and green sign
    /// use offsetY2, and the close-pass row and blue sign use offsetY3.
    /// </summary>
    private float offsetY = 0.006f;
    private float offsetY2 = 0.005f;
    private float offsetY3 = 0.004f;


    void Start()
    {
        // These vectors are scratch values. DisplayMessage and fadeout overwrite them with Set
        // before each use.
        this.num_three_xy = new Vector3(0, 0, 0);
        this.num_zero_xy = new Vector3(0, 0, 0);
        this.num_five = new Vector3(0, 0, 0);
        this.num_add = new Vector3(0, 0, 0);
        this.levelVector3 = new Vector3(0, 0, 0);
        this.addVector3 = new Vector3(0, 0, 0);
        this.isPerfectSmall = false;
    }

    void Update()
    {
        // While crashed or paused, the labels are destroyed every frame and no fading runs.
        // Because destroyed objects compare equal to null, repeated calls do nothing more.
        if (Car.isCrash || CameraScript.isPause)
        {
            this.DestroyLabels();
            return;
        }

        // The close-pass case also passes the extra row and enables the blue sign. Update always
        // passes true for the green sign.
        if (this.isPerfectSmall) {
            this.fadeout(this.threeNomalTexture, this.zeroNomalTexture, this.levelTexture, this.fiveNomalTexture, true, true);
        } else {
            this.fadeout(this.threeNomalTexture, this.zeroNomalTexture, this.levelTexture, null, false, true);
        }

    }

    void OnTriggerEnter(Collider col)
    {
        // Only a collider tagged "Player" counts, and nothing is scored after a crash.
        if (!Car.isCrash && col.gameObject.collider.tag == "Player")
        {
            // Only the x coordinates are compared. For example, x1 = 3.0 and x2 = 2.2 give 0.8,
            // which is below 1.1, so the pass counts as close.
            float x1 = GameObject.Find("Collider1").transform.position.x;
            float x2 = this.transform.position.x;
            float distance = this.GetDistance(x1, x2);
            if (distance < 1.1f)
            {
                this.DisplayMessage(true);

            } else
            {
                this.DisplayMessage(false);
            }
            if (Common.isMusic)
            {
                // PlayOneShot lets several score sounds overlap if passes happen in quick
                // succession.
                this.audio.PlayOneShot(score);
            }
        }
    }

    /// <summary>
    /// Builds three label rows under the car's screen x: digits at y 0.4, the gear row at 0.35 and
    /// the close-pass row at 0.3. Each call first destroys the labels of the previous pass, whose
    /// references it replaces, so Update animates the latest set.
    /// </summary>
    private void DisplayMessage(Boolean isPerfect)
    {

        // This is a fraction of the screen width. A screen x of 480 on a 960-pixel screen gives
        // 0.5, so the top row sits at 0.5 and 0.56.
        float x = this.GetGuiDisplayVector().x;
        float y = 0.4f;
        // Every pass adds 10 before any gear or close-pass bonus.
        Car.score["score"] = (float)(Car.score["score"]) + 10;
        this.DestroyLabels();

        num_three_xy.Set(x, y, this.z);
        this.threeNomalTexture = Instantiate(scroeGui[1], num_three_xy, transform.rotation) as GUITexture;
        color1 = Color.yellow;
        // The prefab's color is changed after the copy was made, so it affects later copies, not
        // this one. The copy's visible color comes from color1 when fadeout first writes it.
        scroeGui[1].color = Color.yellow;
        this.threeNomalTexture.transform.position = num_three_xy;

        num_zero_xy.Set(x + 0.06f, y, this.z);
        this.zeroNomalTexture = Instantiate(scroeGui[0], num_zero_xy, transform.rotation) as GUITexture;
        color2 = Color.yellow;
        scroeGui[0].color = Color.yellow;
        this.zeroNomalTexture.transform.position = num_zero_xy;

        // Gear bonus: adds Car.gear points and shows scroeGui[gear] in green, with a copy of the
        // addGui_green prefab as its add sign.
        switch (Car.gear) {
            // Cases 2 to 5 differ only in the points added and the prefab index. Any other gear
            // adds no bonus, and the previous pass's level and green labels, already destroyed,
            // then compare equal to null, so fadeout skips them.
            case 2: 
                    Car.score["score"] = (float)(Car.score["score"]) + 2;
                    levelVector3.Set(x + 0.06f, y - 0.05f, this.z);
                    this.levelTexture = Instantiate(scroeGui[2], levelVector3, transform.rotation) as GUITexture;
                    speedLevelColor = Color.green;
                    scroeGui[2].color = Color.green;
                    this.levelTexture.transform.position = levelVector3;

                    addVector3.Set(x, y - 0.05f, this.z);
                    this.addGreenNomalTexture = Instantiate(addGui_green, addVector3, transform.rotation) as GUITexture;
                    this.green_color = addGreenNomalTexture.color;
                    // green_color ends up as opaque green, which is the starting value fadeout
                    // then lowers alpha from.
                    this.green_color = Color.green;
                    this.addGreenNomalTexture.transform.position = addVector3;
                    break;
            case 3: 
                    Car.score["score"] = (float)(Car.score["score"]) + 3;
                    levelVector3.Set(x + 0.06f, y - 0.05f, this.z);
                    this.levelTexture = Instantiate(scroeGui[3], levelVector3, transform.rotation) as GUITexture;
                    speedLevelColor = Color.green;
                    scroeGui[3].color = Color.green;
                    this.levelTexture.transform.position = levelVector3;

                    addVector3.Set(x, y - 0.05f, this.z);
                    this.addGreenNomalTexture = Instantiate(addGui_green, addVector3, transform.rotation) as GUITexture;
                    this.green_color = addGreenNomalTexture.color;
                    this.green_color = Color.green;
                    this.addGreenNomalTexture.transform.position = addVector3;
                    break;
            case 4: 
                    Car.score["score"] = (float)(Car.score["score"]) + 4;
                    levelVector3.Set(x + 0.06f, y - 0.05f, this.z);
                    this.levelTexture = Instantiate(scroeGui[4], levelVector3, transform.rotation) as GUITexture;
                    speedLevelColor = Color.green;
                    scroeGui[4].color = Color.green;
                    this.levelTexture.transform.position = levelVector3;

                    addVector3.Set(x, y - 0.05f, this.z);
                    this.addGreenNomalTexture = Instantiate(addGui_green, addVector3, transform.rotation) as GUITexture;
                    this.green_color = addGreenNomalTexture.color;
                    this.green_color = Color.green;
                    this.addGreenNomalTexture.transform.position = addVector3;
                    break;
            case 5:
                    Car.score["score"] = (float)(Car.score["score"]) + 5;
                    levelVector3.Set(x + 0.06f, y - 0.05f, this.z);
                    this.levelTexture = Instantiate(scroeGui[5], levelVector3, transform.rotation) as GUITexture;
                    speedLevelColor = Color.green;
                    scroeGui[5].color = Color.green;
                    this.levelTexture.transform.position = levelVector3;

                    addVector3.Set(x, y - 0.05f, this.z);
                    this.addGreenNomalTexture = Instantiate(addGui_green, addVector3, transform.rotation) as GUITexture;
                    this.green_color = addGreenNomalTexture.color;
                    this.green_color = Color.green;
                    this.addGreenNomalTexture.transform.position = addVector3;
                    break;
        }
        

        // A close pass adds the gear points a second time. For example, gear 4 gives 10 + 4 + 4 =
        // 18 points, with this row at y 0.3. The gear and close-pass rows copy the same
        // scroeGui[gear] prefab, and their colors come from speedLevelColor and color3.
        if (isPerfect)
        {
            switch (Car.gear)
            {
                case 2: 
                        Car.score["score"] = (float)(Car.score["score"]) + 2;
                        num_five.Set(x + 0.06f, y - 0.1f, this.z);
                        this.fiveNomalTexture = Instantiate(scroeGui[2], num_five, transform.rotation) as GUITexture;
                        color3 = Color.cyan;
                        scroeGui[2].color = Color.cyan;
                        this.fiveNomalTexture.transform.position = num_five;

                        num_add.Set(x, y - 0.1f, this.z);
                        this.addBlueNomalTexture = Instantiate(addGui_blue, num_add, transform.rotation) as GUITexture;
                        // Unlike the green sign, blue_color takes the copy's own color, so the
                        // blue sign keeps the prefab's tint while it fades.
                        this.blue_color = addBlueNomalTexture.color;
                        this.addBlueNomalTexture.transform.position = num_add;
                        // Only gears 2 to 5 set this. A close pass in any other gear leaves the
                        // flag as it was.
                        this.isPerfectSmall = true;
                        break;
                case 3: 
                        Car.score["score"] = (float)(Car.score["score"]) + 3;
                        num_five.Set(x + 0.06f, y - 0.1f, this.z);
                        this.fiveNomalTexture = Instantiate(scroeGui[3], num_five, transform.rotation) as GUITexture;
                        color3 = Color.cyan;
                        scroeGui[3].color = Color.cyan;
                        this.fiveNomalTexture.transform.position = num_five;

                        num_add.Set(x, y - 0.1f, this.z);
                        this.addBlueNomalTexture = Instantiate(addGui_blue, num_add, transform.rotation) as GUITexture;
                        this.blue_color = addBlueNomalTexture.color;
                        this.addBlueNomalTexture.transform.position = num_add;
                        this.isPerfectSmall = true;
                        break;
                case 4: 
                        Car.score["score"] = (float)(Car.score["score"]) + 4;
                        num_five.Set(x + 0.06f, y - 0.1f, this.z);
                        this.fiveNomalTexture = Instantiate(scroeGui[4], num_five, transform.rotation) as GUITexture;
                        color3 = Color.cyan;
                        scroeGui[4].color = Color.cyan;
                        this.fiveNomalTexture.transform.position = num_five;

                        num_add.Set(x, y - 0.1f, this.z);
                        this.addBlueNomalTexture = Instantiate(addGui_blue, num_add, transform.rotation) as GUITexture;
                        this.blue_color = addBlueNomalTexture.color;
                        this.addBlueNomalTexture.transform.position = num_add;
                        this.isPerfectSmall = true;
                        break;
                case 5: 
                        Car.score["score"] = (float)(Car.score["score"]) + 5;
                        num_five.Set(x + 0.06f, y - 0.1f, this.z);
                        this.fiveNomalTexture = Instantiate(scroeGui[5], num_five, transform.rotation) as GUITexture;
                        color3 = Color.cyan;
                        scroeGui[5].color = Color.cyan;
                        this.fiveNomalTexture.transform.position = num_five;

                        num_add.Set(x, y - 0.1f, this.z);
                        this.addBlueNomalTexture = Instantiate(addGui_blue, num_add, transform.rotation) as GUITexture;
                        this.blue_color = addBlueNomalTexture.color;
                        this.addBlueNomalTexture.transform.position = num_add;
                        this.isPerfectSmall = true;
                        break;
            }
        }

    }

    private Vector2 GetGuiDisplayVector()
    {
        Vector2 vector2 = new Vector2();
        // WorldToScreenPoint returns pixels, and dividing by the screen size turns them into the 0
        // to 1 range that GUITexture positions use. The caller uses only x.
        Vector3 screenPos = Camera.mainCamera.WorldToScreenPoint(this.transform.position);

        vector2.x = screenPos.x / Screen.width;
        vector2.y = screenPos.y / Screen.height;

        return vector2;
    }

    private float GetDistance(float player_x, float collider_x)
    {
        float distance;
        // Returns the absolute difference, so argument order does not matter. Both (2, 5) and (5,
        // 2) give 3.
        if (player_x > collider_x)
        {
            distance = player_x - collider_x;
        } else
        {
            distance = collider_x - player_x;
        }
        return distance;
    }

    /// <summary>
    /// The first label's alpha gates the whole group. Once that alpha is no longer above 0, or the
    /// label is null, nothing else moves or fades, and at alpha 0 or below the labels are destroyed.
    /// Each row keeps its own color field and alpha.
    /// </summary>
    private void fadeout(GUITexture nomal1, GUITexture nomal2, GUITexture level, GUITexture additional,bool isBule, bool isGreen)
    {
        if (nomal1 != null)
        {
            if (nomal1.color.a > 0)
            {
                if (nomal1 != null)
                {
                    // The alpha lives in the field, not the label, so it keeps falling from frame
                    // to frame. From alpha 1, the top row rises by 0.006 each frame, about 0.3 of
                    // the screen height over 50 frames.
                    color1.a -= this.fadeSpeed;
                    nomal1.color = color1;
                    this.num_three_xy.Set(nomal1.transform.position.x, nomal1.transform.position.y + this.offsetY, nomal1.transform.position.z);
                    nomal1.transform.position = this.num_three_xy;


                }

                if (nomal2 != null)
                {
                    color2.a -= this.fadeSpeed;
                    nomal2.color = color2;
                    this.num_zero_xy.Set(nomal2.transform.position.x, nomal2.transform.position.y + this.offsetY, nomal2.transform.position.z);
                    nomal2.transform.position = this.num_zero_xy;
                }

                // Lower rows rise more slowly. Over 50 frames the gear row moves about 0.25 and
                // the close-pass row about 0.2, so the rows drift apart.
                if (level != null)
                {
                    this.speedLevelColor.a -= this.fadeSpeed;
                    level.color = this.speedLevelColor;
                    this.levelVector3.Set(level.transform.position.x, level.transform.position.y + this.offsetY2, level.transform.position.z);
                    level.transform.position = this.levelVector3;
                }

                if (additional != null)
                {
                    color3.a -= this.fadeSpeed;
                    additional.color = color3;
                    this.num_five.Set(additional.transform.position.x, additional.transform.position.y + this.offsetY3, additional.transform.position.z);
                    additional.transform.position = this.num_five;
                }

                // The two signs are read from fields rather than parameters, so the flags only
                // decide whether they fade.
                if (isBule && this.addBlueNomalTexture != null)
                {
                    this.blue_color.a -= this.fadeSpeed;
                    this.addBlueNomalTexture.color = blue_color;
                    this.num_add.Set(this.addBlueNomalTexture.transform.position.x, this.addBlueNomalTexture.transform.position.y + this.offsetY3, this.addBlueNomalTexture.transform.position.z);
                    this.addBlueNomalTexture.transform.position = this.num_add;
                }

                if (isGreen && this.addGreenNomalTexture != null)
                {
                    this.green_color.a -= this.fadeSpeed;
                    this.addGreenNomalTexture.color = green_color;
                    this.addVector3.Set(this.addGreenNomalTexture.transform.position.x, this.addGreenNomalTexture.transform.position.y + this.offsetY2, this.addGreenNomalTexture.transform.position.z);
                    this.addGreenNomalTexture.transform.position = this.addVector3;
                }
            } else
            {
                this.DestroyLabels();
            }
        }
    }

    /// <summary>
    /// Destroys the objects of the last pass's labels, not only their textures.
    /// </summary>
    private void DestroyLabels()
    {
        // Destroy runs at the end of the frame. Afterwards Unity's overloaded == makes these
        // fields compare equal to null, so a later call skips them.
        foreach (GUITexture label in new GUITexture[] { this.addTexture, this.levelTexture, this.zeroNomalTexture, this.threeNomalTexture, this.fiveNomalTexture, this.addBlueNomalTexture, this.addGreenNomalTexture })
        {
            if (label != null)
            {
                Destroy(label.gameObject);
            }
        }
    }
}
