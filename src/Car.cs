/*
 * Drives the player vehicle and spawns the obstacle cars ahead of it, using static fields that
 * other scripts read and write (speeds, gear, score, crash state, the car pool). Start resets that
 * shared state and picks a base height from Common.gameRoad. For the first 2 seconds only the idle
 * sound plays. After that, Update reads input, switches engine clips, spawns obstacles and adds to
 * the score, while FixedUpdate turns speed and steering into rigidbody velocity and tilt.
 * Obstacles come in batches sized by IntoHole.gameLevel: a disabled pooled car of the wanted size
 * is reused if one exists, otherwise a new one is instantiated, and it is placed ahead of the
 * frontmost car. A collision with a car or the road sets isCrash, after which driving stops and
 * the vehicle slows to a halt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Car : MonoBehaviour
{
    //游戏开始时间
    float gameStartTime;
    //车辆最大最小速度
    public static float minSpeed;
    /// <summary>
    /// Static so other scripts can read the speed band. Start sets the starting bounds, and SpeedUp
    /// raises both while maxSpeed stays within speedLimit.
    /// </summary>
    public static float maxSpeed;
    //速度递增幅度
    float minSpeedIncrement;
    /// <summary>
    /// Amounts SpeedUp adds to maxSpeed and minSpeed on each raise. The maximum grows twice as fast
    /// as the minimum, so the band widens by 2.2352 each time.
    /// </summary>
    float maxSpeedIncrement;
    //车辆最大时速
    float speedLimit;

    //加速度
    float acceleration;
    //减速度
    float deceleration;
    //当前速度
    public static float currentSpeed;

    //点击速度按钮开始加速的时刻
    public static float speedUpStartTime;
    /// <summary>
    /// Copied from transform.position on every Update, so other scripts can read the player
    /// position without holding a reference to this component.
    /// </summary>
    public static Vector3 currentPostion;

    /// <summary>
    /// Set by SpeedControl from the speed band, from 1 at minSpeed up to 5 at maxSpeed. Update
    /// multiplies it into the score, so a gear of 0 adds nothing.
    /// </summary>
    public static int gear = 0;

    bool isAcceleration;
    /// <summary>
    /// Holds a single key, "score", whose value is a boxed float. Update casts it back with
    /// (float), so storing any other type under that key would make the cast throw.
    /// </summary>
    public static Hashtable score = new Hashtable();

    /// <summary>
    /// Time.time when the crash was registered. Update stops all audio once more than 2 seconds
    /// have passed since then.
    /// </summary>
    public static float CrashStartTime;

    //公路普通档的时间
    public static float[] TIMESPAN_OF_SHIFT = new float[] { 0.5f, 1.0f, 3.0f, 5.0f };

    /// <summary>
    /// Set only by OnCollisionEnter and cleared in Start. While it is true, GetInput ignores input,
    /// Update skips spawning and scoring, and MotoDriveManage runs its slow-down branch.
    /// </summary>
    public static bool isCrash = false;//碰车
    //向左向右移动的加速标量
    float rotationSpeed;

    /// <summary>
    /// Time.time of the last playTime increment. Update adds to Common.playTime at most once per
    /// elapsed second.
    /// </summary>
    float milesTime;

    /// <summary>
    /// Prefab for size-1 obstacles. GetCar and CreateCar pick among the five textures below by
    /// colour code: 1 black, 2 blue, 3 red, 4 white, 5 yellow. The same scheme holds for car2 to
    /// car4.
    /// </summary>
    public Transform car1;
    public Texture car1Black;
    public Texture car1Blue;
    public Texture car1Red;
    public Texture car1White;
    public Texture car1Yellow;

    /// <summary>
    /// Prefab for size-2 obstacles, with its five colour textures.
    /// </summary>
    public Transform car2;
    public Texture car2Black;
    public Texture car2Blue;
    public Texture car2Red;
    public Texture car2White;
    public Texture car2Yellow;

    /// <summary>
    /// Prefab for size-3 obstacles, with its five colour textures.
    /// </summary>
    public Transform car3;
    public Texture car3Black;
    public Texture car3Blue;
    public Texture car3Red;
    public Texture car3White;
    public Texture car3Yellow;

    /// <summary>
    /// Prefab for size-4 obstacles. It is always placed at the height given by car4Y rather than at
    /// initCarY.
    /// </summary>
    public Transform car4;
    public Texture car4Black;
    public Texture car4Blue;
    public Texture car4Red;
    public Texture car4White;
    public Texture car4Yellow;

    /// <summary>
    /// Stays true until the player first passes z = carDistanceForMoto. Only then does Update spawn
    /// the first obstacle.
    /// </summary>
    bool isFirstProduce;
    //用于距离摩托车最近的4个障碍物初始化的x坐标位置
    float[] carStandardPostionX = new float[] { -2, 0, 2 };
    /// <summary>
    /// Height used for size-4 cars, indexed by Common.gameRoad. The array has five entries, so
    /// gameRoad must be between 0 and 4.
    /// </summary>
    public static float[] car4Y = new float[] { 0.38f, 0.6f, 0.6f, 0.5f, 0.5f };
    /// <summary>
    /// Minimum gap kept between the player and a newly placed car. Half of it is the look-ahead
    /// distance that starts a new batch.
    /// </summary>
    public static float carDistanceForMoto = 40;

    /// <summary>
    /// Length of each car size, indexed by size - 1. GetCarPostion adds the lengths of the
    /// frontmost car and the new car to get their minimum spacing.
    /// </summary>
    float[] carLength = new float[] { 2, 3, 7, 2.5f };

    //音乐
    public AudioClip slow;
    public AudioClip idling;
    public AudioClip oiling1;
    public AudioClip oiling2;
    public AudioClip crash;
    public Camera currentCamera;
    /// <summary>
    /// Each clip has its own flag so that the clip is started once instead of being restarted on
    /// every frame.
    /// </summary>
    bool playIdling;//怠速
    bool playSlow;//怠速
    bool playOiling1;//加油1
    bool playOiling2;//加油2
    bool playCrash;//撞车

    //标记摩托车出发时的路面对应的额外高度
    public static float initCarY;

    //用于产生车辆
    Vector3 initPosition;
    Quaternion initRoation;
    /// <summary>
    /// Decreases by 10 for each car instantiated through InitCars or GetCar. This parks each spare
    /// car at its own z behind the spawn origin at z = -50.
    /// </summary>
    int initZCount;

    /// <summary>
    /// Pool of every object tagged "car". Start, OnCollisionEnter and GetCar (after it
    /// instantiates) refresh it. GetCar and GetObstaclesOfMaxZ both search it.
    /// </summary>
    public static GameObject[] cars;

    /// <summary>
    /// Holds the box colliders of the car most recently produced by ProduceObstacles.
    /// </summary>
    public static BoxCollider[] boxColliders;

    //produce count on same time
    int produceCarCount;

    /// <summary>
    /// Particle systems on this object and its children. FireControl shows or hides them according
    /// to speedUpStartTime.
    /// </summary>
    ParticleSystem[] fireEmitters;
    void Start()
    {
		// Chooses the base height that spawned cars use for this road. A gameRoad value outside 0
		// to 3 leaves initCarY at whatever static value it already held.
		if(Common.gameRoad==0)
		{
			initCarY = -0.18f;
		}
		else if(Common.gameRoad==1)
		{
			initCarY =0.1f;
		}
		else if(Common.gameRoad==2)
		{
			initCarY = 0.0f;
		}
		else if(Common.gameRoad==3)
		{
			initCarY = 0.0f;
		}

        // Spawn origin for spare cars, 50 units behind the start line. InitCars and GetCar step
        // further back from it along z.
        initPosition = new Vector3(0, initCarY, -50);
        initRoation = new Quaternion(0, 180f, 0, 0);
        milesTime = Time.time;
        // The score lives in a static table, which keeps its contents across scene loads, so it
        // must be emptied and reseeded with 0f before scoring starts.
        score.Clear();
        score.Add("score", 0f);
        gear = 0;

        minSpeed = 15.6464f;
        maxSpeed = 26.8224f;
        speedLimit = 53.6448f;
        minSpeedIncrement = 2.2352f;
        maxSpeedIncrement = 4.4704f;
        currentSpeed = minSpeed;

        // Both rates come from the width of the speed band. With the starting bounds the band is
        // 11.176 wide, which gives acceleration ≈ 1.2418 and deceleration ≈ 7.4507 per second, so
        // releasing the throttle drops the speed from max to min in 1.5 s.
        acceleration = (maxSpeed - minSpeed) / 9;
        deceleration = (maxSpeed - minSpeed) / 1.5f;
        
        isAcceleration = false;
        isCrash = false;
        CameraScript.isGameOver = false;
        CameraScript.isPause = false;
        isFirstProduce = true;

        //音乐
        playIdling = false;
        playSlow = false;
        playOiling1 = false;
        playOiling2 = false;
        playCrash = false;
        audio.loop = true;
        Common.unlockScreen();
        gameStartTime = Time.time;

        // GetProduceCarCount and GetCarBehavior read this level, so every run starts with
        // single-car batches and the rarest turning cars.
        IntoHole.gameLevel = 1;//level

        produceCarCount = 0;
        // Picks up the cars already in the scene as the initial pool for GetCar to recycle.
        cars = GameObject.FindGameObjectsWithTag("car");

        // Get access to the particle systems
        this.fireEmitters = this.transform.GetComponentsInChildren<ParticleSystem>();
    }
    /// <summary>
    /// Instantiates 18 disabled cars: 6 of size 1, then 4 each of sizes 2, 3 and 4. Each one sits
    /// 10 units further back than the last, starting at z = -60 from the -50 origin. Size-4 cars
    /// take their height from car4Y.
    /// </summary>
    void InitCars()
    {
        initZCount = 0;
        for (int i = 1; i <= 6; i++)
        {
            initZCount -= 10;
            Transform o1 = Instantiate(car1, new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount), initRoation) as Transform;
            CarAI o1Script = o1.GetComponent("CarAI") as CarAI;
            o1Script.isEnable = false;
            o1Script.size = 1;
        }
        for (int i = 1; i <= 4; i++)
        {
            initZCount -= 10;
            Transform o1 = Instantiate(car2, new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount), initRoation) as Transform;
            CarAI o1Script = o1.GetComponent("CarAI") as CarAI;
            o1Script.isEnable = false;
            o1Script.size = 2;
        }
        for (int i = 1; i <= 4; i++)
        {
            initZCount -= 10;
            Transform o1 = Instantiate(car3, new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount), initRoation) as Transform;
            CarAI o1Script = o1.GetComponent("CarAI") as CarAI;
            o1Script.isEnable = false;
            o1Script.size = 3;
        }
        for (int i = 1; i <= 4; i++)
        {
            initZCount -= 10;
            Transform o1 = Instantiate(car4, new Vector3(initPosition.x, car4Y[Common.gameRoad], initPosition.z + initZCount), initRoation) as Transform;
            CarAI o1Script = o1.GetComponent("CarAI") as CarAI;
            o1Script.isEnable = false;
            o1Script.size = 4;
        }
    }
    //
    void Update()
    {
        // Published before any early return, so the position stays current even while the game is
        // paused or after a crash.
        currentPostion = transform.position;

        // Plays the crash sound once. The playCrash flag stops it from restarting, and turning
        // looping off lets it end on its own.
        if (isCrash && !playCrash && Common.isMusic)
        {
            audio.Stop();
            audio.clip = crash;
            audio.Play();
            playCrash = true;
            audio.loop = false; 
        }

        //如果游戏暂停，则返回
        if (CameraScript.isPause)
        {
            // Clearing the engine flags makes AudioControl start the engine clip again on resume.
            audio.Stop();
            // Cleared so AudioControl starts the engine clip again on resume.
            playSlow = playOiling1 = playOiling2 = false;
            return;
        }
        //游戏结束
        if (isCrash)
        {
            // After a crash, Update does nothing more than stop the sound 2 seconds later.
            // Spawning, input and scoring all stop here.
            if (Time.time - CrashStartTime > 2)
            {
                audio.Stop();
            }
            return;
        }
        //怠速声音（游戏开始时空转）
        if (Time.time - gameStartTime <= 2)
        {
            if (!playIdling && Common.isMusic)
            {
                playIdling = true;
                audio.PlayOneShot(idling);
            }
            return;
        }

        // AudioControl runs before GetInput, so the clip it picks follows the isAcceleration value
        // from the previous frame.
        AudioControl();
        GetInput();
        // Spawning rules. The first car appears once the player passes z 40. After that, an
        // unfinished batch spawns one car per frame. When the batch is done, a new one starts if
        // no car is ahead, or if the frontmost car is less than 20 units ahead. Example: player at
        // z 100 and frontmost car at z 118 gives 18 < 20, so a new batch starts.
        if (isFirstProduce)
        {
            if (transform.position.z > carDistanceForMoto)
            {
                isFirstProduce = false;
                ProduceObstacles();
            }
        }
        else
        {
            if (produceCarCount != 0)
            {
                ProduceObstacles();
            }
            else
            {
                GameObject oldestCar = this.GetObstaclesOfMaxZ();
                if (oldestCar == null)
                {
                    ProduceObstacles();
                }
                else
                {
                    float maxZ = oldestCar.transform.position.z;
                    if (maxZ - transform.position.z < carDistanceForMoto * 0.5f)
                    {
                        ProduceObstacles();
                    }
                }
            }
        }
        // Each second, the score gains currentSpeed × gear × the factor for the chosen motor.
        // Example: motor 0 at speed 20 in gear 2 adds 20 × 2 × 1.5 = 60 per second. A currentMotor
        // outside 0 to 6 adds nothing.
        if (!CameraScript.isPause && !CameraScript.isGameOver)
        {   
            switch (Common.currentMotor)
            {
                case 0:
                    score["score"] = (float)score["score"] + (currentSpeed * gear * 1.5f * UnityEngine.Time.deltaTime);
                    break;
                case 1:
                    score["score"] = (float)score["score"] + (currentSpeed * gear * 1.65f * UnityEngine.Time.deltaTime);
                    break;
                case 2:
                    score["score"] = (float)score["score"] + (currentSpeed * gear * 1.8f * UnityEngine.Time.deltaTime);
                    break;
                case 3:
                    score["score"] = (float)score["score"] + (currentSpeed * gear * 1.95f * UnityEngine.Time.deltaTime);
                    break;
                case 4:
                    score["score"] = (float)score["score"] + (currentSpeed * gear * 2.1f * UnityEngine.Time.deltaTime);
                    break;
                case 5:
                    score["score"] = (float)score["score"] + (currentSpeed * gear * 2.175f * UnityEngine.Time.deltaTime);
                    break;
                case 6:
                    score["score"] = (float)score["score"] + (currentSpeed * gear * 2.25f * UnityEngine.Time.deltaTime);
                    break;
            }
            // Adds one second's worth of distance at the current speed (×3.6 turns metres per
            // second into km/h, then ×0.6) each time more than a second has passed. Example: at
            // 15.6464 it adds about 33.8. The added amount does not depend on how much more than
            // one second has passed.
            if (Time.time - milesTime > 1)
            {
                milesTime = Time.time;
                Common.playTime += currentSpeed * 3.6f * 0.6f;
            }
        }
    }
    void FixedUpdate()
    {
        // Same 2-second idle gate as in Update, so the vehicle does not move until the idle start
        // is over.
        if (Time.time - gameStartTime > 2)
        {
            MotoDriveManage();
        }
    }
    void AudioControl()
    {
        // With music off, the flags are cleared so that the right engine clip starts again when
        // music is turned back on.
        if (!Common.isMusic)
        {
            audio.Stop();
            playSlow = playOiling1 = playOiling2 = false;
            return;
        }
        if (isCrash || CameraScript.isPause || CameraScript.isGameOver)
        {
            audio.Stop();
        }
        // Not accelerating plays the slow clip. Accelerating in gears 2 to 4 plays oiling1, and in
        // gear 5 plays oiling2. Accelerating in gear 1 keeps whichever clip is already playing.
        // Each branch clears the other flags so that a later switch back restarts that clip.
        if (!isAcceleration && !playSlow)
        {
            audio.Stop();
            audio.clip = slow;
            audio.Play();
            playSlow = true;
            playOiling1 = false;
            playOiling2 = false;
        }
        else if (isAcceleration && !playOiling1 && gear > 1 && gear < 5)
        {
            audio.Stop();
            audio.clip = oiling1;
            audio.Play();
            playSlow = false;
            playOiling1 = true;
            playOiling2 = false;
        }
        else if (isAcceleration && !playOiling2 && gear == 5)
        {
            audio.Stop();
            audio.clip = oiling2;
            audio.Play();
            playSlow = false;
            playOiling1 = false;
            playOiling2 = true;
        }
    }
    void OnCollisionEnter(Collision col)
    {
        // Makes sure the crash is handled only once, even if more contacts arrive.
        if (isCrash) { return; }
        if (col.gameObject.tag == "car" || col.gameObject.tag == "road")
        {
            // Refreshes the pool and removes every car's rigidbody, so no car moves under physics
            // after the crash.
            cars = GameObject.FindGameObjectsWithTag("car");
            foreach (GameObject go in cars)
            {
                Destroy(go.gameObject.rigidbody);
            }

            
            isCrash = true;
            CrashStartTime = Time.time;
            if (Common.isVibrat)
            {
                Handheld.Vibrate();
            }
            // Zeroing this makes the FireControl call just below hide the exhaust flames.
            speedUpStartTime = 0;
            FireControl();
            // Tells the game camera's object about the crash through SendMessage, using the method
            // name "MotoCarsh" as it is spelled here.
            ScenesInit.gameCamera.SendMessage("MotoCarsh");
        }
    }

    #region Driver control
    //根据用户识别输入进行电机控制
    void GetInput()
    {

        //如果游戏结束，则返回
        if (isCrash)
            return;

        // Keyboard or joystick axes come first. The device tilt steers only when the horizontal
        // axis reads exactly 0.
        float throttle = Input.GetAxis("Vertical");
        float steer = Input.GetAxis("Horizontal");
        float acceSteer = Input.acceleration.x;
        if (steer == 0 && acceSteer != 0)
        {
            steer = acceSteer;
        }
        // FireControl runs before SpeedControl updates speedUpStartTime, so the flames follow the
        // throttle one frame late.
        FireControl();
        SpeedControl(throttle);
        DirectionControl(steer);
    }
    void MotoDriveManage()
    {
        if (!isCrash)
        {
            // Sideways speed is steering times forward speed, capped at 8 only in the positive
            // direction. Since steering is limited to ±0.2, the cap only takes effect above speed
            // 40. Example: 50 × 0.2 = 10, which becomes 8.
            float rotateValue = rotationSpeed * currentSpeed;
            if (rotateValue > 8)
            {
                rotateValue = 8;
            }
            transform.rigidbody.velocity = new Vector3(rotateValue, 0, currentSpeed);
            // Leans the vehicle toward a rotation built from the steering value. The blend rate
            // scales with speed / 6, so the lean settles faster at higher speed.
            transform.rotation = Quaternion.Slerp(transform.rotation, new Quaternion(rotationSpeed, 1, 0, -rotationSpeed / 1.2f), UnityEngine.Time.deltaTime * currentSpeed / 6);
        }
        else
        {
            // Once the vehicle has stopped after a crash, nothing more happens.
            if (currentSpeed == 0)
            {
                return;

            }
            // On the first crash step, the "man" child gets its own collider and rigidbody,
            // carrying the current forward speed, so it separates from the vehicle. The collider
            // check keeps this from happening more than once.
            Transform man = transform.FindChild("man");
            if (man.GetComponent(typeof(BoxCollider)) == null)
            {
                man.gameObject.AddComponent("BoxCollider");
                man.gameObject.AddComponent("Rigidbody");
                man.rigidbody.drag = 1;
                man.rigidbody.velocity = new Vector3(0, 0, currentSpeed);
            }
            
            transform.rotation = Quaternion.Slerp(transform.rotation, new Quaternion(1, 1, 0, 0), UnityEngine.Time.deltaTime * 1);
            // After a crash, speed drops by 2% on each physics step and snaps to 0 below 5.
            // Example: from 26.82 this takes about 84 steps, roughly 1.7 s at a 0.02 s fixed step.
            currentSpeed -= currentSpeed / 50;
            if (currentSpeed < 5)
            {
                currentSpeed = 0;
            }
            transform.rigidbody.useGravity = true;
            transform.rigidbody.velocity = new Vector3(0, 0, currentSpeed);
        }
    }
    void SpeedControl(float throttle)
    {
        // Any touch on screen counts as throttle, as does a nonzero vertical axis.
        if (throttle != 0 || Input.touchCount > 0)
        {
            isAcceleration = true;
            // Records the moment the press started, only once per press. FireControl shows the
            // flames while this value is nonzero.
            if (speedUpStartTime == 0)
            {
                speedUpStartTime = Time.time;
            }
            if (currentSpeed != maxSpeed)
            {
                // Acceleration slows as the speed climbs through the band: three times the rate in
                // the lower third, the plain rate in the middle third, and half the rate in the
                // top third. With the starting bounds each third is 3.725 wide, so the thirds take
                // 1 s, 3 s and 6 s, or 10 s from min to max.
                if (currentSpeed - minSpeed <= (maxSpeed - minSpeed) / 3)
                    currentSpeed = currentSpeed + acceleration * UnityEngine.Time.deltaTime * 3;
                else if (currentSpeed - minSpeed <= (maxSpeed - minSpeed) * 2 / 3)
                    currentSpeed = currentSpeed + acceleration * UnityEngine.Time.deltaTime * 1;
                else
                    currentSpeed = currentSpeed + acceleration * UnityEngine.Time.deltaTime * 0.5f;

                if (currentSpeed > maxSpeed)
                {
                    currentSpeed = maxSpeed;
                }
            }
        }
        else
        {
            // Gear is set to 0 here, but the band checks below assign a new gear in this same
            // call.
            isAcceleration = false;
            gear = 0;
            speedUpStartTime = 0;

            if (currentSpeed != minSpeed)
            {
                currentSpeed = currentSpeed - deceleration * UnityEngine.Time.deltaTime;
                if (currentSpeed < minSpeed)
                {
                    currentSpeed = minSpeed;
                }
            }
        }
        // Gear follows how far the speed is above minSpeed. Example with the starting bounds (band
        // width 11.176): 20 is 4.35 above minSpeed, within the half-band of 5.588, so gear 2. 22
        // is 6.35 above, within the three-quarter mark of 8.382, so gear 3. Exactly maxSpeed gives
        // gear 5.
        if (currentSpeed <= minSpeed)
        {
            gear = 1;
        }
        else if (currentSpeed > minSpeed && currentSpeed - minSpeed <= (maxSpeed - minSpeed) / 2)
        {
            gear = 2;
        }
        else if (currentSpeed > (maxSpeed - minSpeed) / 2 && currentSpeed - minSpeed <= (maxSpeed - minSpeed) * 3 / 4)
        {
            gear = 3;
        }
        else if (currentSpeed > (maxSpeed - minSpeed) * 3 / 4 && currentSpeed - minSpeed < (maxSpeed - minSpeed))
        {
            gear = 4;
        }
        else if (currentSpeed >= maxSpeed)
        {
            gear = 5;
        }

        
    }
    /// <summary>
    /// Raises both speed bounds only while the new maximum stays within speedLimit, then recomputes
    /// the rates from the wider band. Example on the first call: the bounds become 17.8816 and
    /// 31.2928, and acceleration becomes 13.4112 / 9 ≈ 1.4901.
    /// </summary>
    void SpeedUp()
    {
        if ((maxSpeed + maxSpeedIncrement) <= speedLimit)
        {
            maxSpeed += maxSpeedIncrement;
            minSpeed += minSpeedIncrement;
            acceleration = (maxSpeed - minSpeed) / 9;
            deceleration = (maxSpeed - minSpeed) / 1.5f;
        }
    }
    void DirectionControl(float steer)
    {
        // Steering is clamped to ±0.2, and this limit also bounds the lean and the sideways speed
        // in MotoDriveManage.
        if (steer != 0)
        {
            if (steer < -0.2f)
                steer = -0.2f;
            else if (steer > 0.2f)
                steer = 0.2f;
        }
        // Eases steering toward the input instead of jumping to it. At deltaTime 0.02 it closes
        // 20% of the gap each frame, and with no input it decays toward 0.
        rotationSpeed = Mathf.Lerp(rotationSpeed, steer, UnityEngine.Time.deltaTime * 10);

    }
    /// <summary>
    /// The flames show while speedUpStartTime is nonzero and are started if they are not already
    /// playing. They hide when it is zero.
    /// </summary>
    void FireControl()
    {
        foreach (ParticleSystem particleSystem in this.fireEmitters)
        {
            if (speedUpStartTime != 0 && !particleSystem.isPlaying)
            {
                particleSystem.renderer.enabled = true;
                particleSystem.playOnAwake = true;
                particleSystem.Play();
            }
            else
                if (speedUpStartTime != 0)
                    particleSystem.renderer.enabled = true;
                else if (speedUpStartTime == 0 || isCrash)
                    particleSystem.renderer.enabled = false;
        }// foreach
    }
        #endregion
    ///<summary>
    ///生产障碍物
    ///</summary>
    void ProduceObstacles()
    {
        bool isFirstCar = false;
        // A new batch begins: its size is drawn from the level, and its first car is marked so
        // that GetCarDistanceShift gives it the wider gap.
        if (produceCarCount == 0)
        {
            isFirstCar = true;
            produceCarCount = GetProduceCarCount();
        }
        else
        {
            isFirstCar = false;
        }
        // The count drops before the car is built, so a batch of 1 is already finished once this
        // call ends.
        produceCarCount--;
        Transform oc = null;
        int currentObstacleSize = GetCarSize();
        int currentObstacleColor = this.GetCarColor();
        oc = GetCar(currentObstacleSize, currentObstacleColor);
        CarAI currentObstacleScript = oc.GetComponent("CarAI") as CarAI;
        // Obstacles move forward at 0.65 × minSpeed, about 10.17 at the start. Since the player's
        // speed while driving stays at or above minSpeed, the player always closes in on them.
        currentObstacleScript.speed = GetObstacleSpeed();
        currentObstacleScript.isTurn = GetCarBehavior();
        currentObstacleScript.color = currentObstacleColor;
        currentObstacleScript.size = currentObstacleSize;
        currentObstacleScript.roadway = GetRoadway();
        // The lane and z come from GetCarPostion. Size-4 cars then have their height replaced by
        // the road-specific car4Y value.
        oc.position = GetCarPostion(currentObstacleScript,isFirstCar);
        if (currentObstacleScript.size == 4)
        {
            oc.position = new Vector3(oc.position.x, car4Y[Common.gameRoad], oc.position.z);
        }
        oc.rotation = initRoation;
        currentObstacleScript.isEnable = true;
        currentObstacleScript.turnCompleted = false;
        currentObstacleScript.changeMaterialsFinished = false;
        // Random.Range with int arguments excludes the upper bound, so the turn starts at a whole
        // number of units from 10 to 24.
        currentObstacleScript.startToTurnDistance = UnityEngine.Random.Range(10, 25);
        oc.rigidbody.velocity = new Vector3(0, 0, currentObstacleScript.speed);
        oc.renderer.enabled = true;
        // Colliders are switched back on, since a recycled car may have had them off.
        boxColliders = oc.transform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider bc in boxColliders)
        {
            bc.enabled = true;
        }
        // Clears the per-car collider script's vectors and perfect flag so a recycled car starts
        // fresh. Size 4 uses the same MediumCarCollider script as size 2.
        if (currentObstacleScript.size == 1)
        {
            SmallCarCollider ex = oc.gameObject.GetComponentInChildren<SmallCarCollider>();
            ex.num_three_xy = Vector3.zero;
            ex.num_zero_xy = Vector3.zero;
            ex.num_five = Vector3.zero;
            ex.num_add = Vector3.zero;
            ex.levelVector3 = Vector3.zero;
            ex.addVector3 = Vector3.zero;
            ex.isPerfectSmall = false;
        }
        else if (currentObstacleScript.size == 2)
        {
            MediumCarCollider ex = oc.gameObject.GetComponentInChildren<MediumCarCollider>();
            ex.num_three_xy = Vector3.zero;
            ex.num_zero_xy = Vector3.zero;
            ex.num_five = Vector3.zero;
            ex.num_add = Vector3.zero;
            ex.levelVector3 = Vector3.zero;
            ex.addVector3 = Vector3.zero;
            ex.isPerfectMedium = false;
        }
        else if (currentObstacleScript.size == 3)
        {
            BigCarCollider ex = oc.gameObject.GetComponentInChildren<BigCarCollider>();
            ex.num_three_xy = Vector3.zero;
            ex.num_zero_xy = Vector3.zero;
            ex.num_five = Vector3.zero;
            ex.num_add = Vector3.zero;
            ex.levelVector3 = Vector3.zero;
            ex.addVector3 = Vector3.zero;
            ex.isPerfectBig = false;
        }
        else if (currentObstacleScript.size == 4)
        {
            MediumCarCollider ex = oc.gameObject.GetComponentInChildren<MediumCarCollider>();
            ex.num_three_xy = Vector3.zero;
            ex.num_zero_xy = Vector3.zero;
            ex.num_five = Vector3.zero;
            ex.num_add = Vector3.zero;
            ex.levelVector3 = Vector3.zero;
            ex.addVector3 = Vector3.zero;
            ex.isPerfectMedium = false;
        }
        //调整出现时转向左右两边的概率
        if (currentObstacleScript.isTurn)
        {
            // Lane 1 always gets turnDirection 1 and lane 3 always gets 0. Only middle-lane cars
            // get a random direction.
            if (currentObstacleScript.roadway == 1)
            {
                currentObstacleScript.turnDirection = 1;
            }
            else if (currentObstacleScript.roadway == 3)
            {
                currentObstacleScript.turnDirection = 0;
            }
            else
            {
                currentObstacleScript.turnDirection = GetTurnLeftOrRight();
            }
        }  
    }
    ///<summary>
    ///获取新出现的车
    ///</summary>
    Transform GetCar(int carSize, int carColor)
    {
        //试着从已经存在的里面取
        CarAI oScript;
        Transform oc = null;
        // Reuses the first pooled car of the requested size that is not enabled, resetting its
        // turn and restore flags.
        foreach (GameObject ogo in cars)
        {
            oScript = ogo.GetComponent("CarAI") as CarAI;
            if (oScript.size == carSize && !oScript.isEnable)//符合大小的
            {
                oc = ogo.transform;
                oc.rotation = initRoation;
                oScript.turnCompleted = false;
                oScript.changeMaterialsFinished = false;
                oScript.startToRestore = false;
                break;
            }
        }
        // No free car of that size was found, so a new one is instantiated 10 units further back.
        // The pool is then refreshed so that later calls can find it.
        if (oc == null)
        {
            initZCount -= 10;
            Vector3 tempProductV = new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount);
            if (carSize == 1)
            {
                oc = Instantiate(car1, tempProductV, initRoation) as Transform;

            }
            if (carSize == 2)
            {
                oc = Instantiate(car2, tempProductV, initRoation) as Transform;


            }
            if (carSize == 3)
            {
                oc = Instantiate(car3, tempProductV, initRoation) as Transform;

            }
            if (carSize == 4)
            {
                Vector3 tempProductV2= new Vector3(initPosition.x, car4Y[Common.gameRoad], initPosition.z + initZCount);
                oc = Instantiate(car4, tempProductV2, initRoation) as Transform;

            }
            cars = GameObject.FindGameObjectsWithTag("car");
        }
        //设置颜色
        switch (carColor)
        {
            case 1:
                switch (carSize)
                {
                    case 1:
                        oc.renderer.materials[0].mainTexture = car1Black;
                        break;
                    case 2:
                        oc.renderer.materials[0].mainTexture = car2Black;
                        break;
                    case 3:
                        oc.renderer.materials[0].mainTexture = car3Black;
                        break;
                    case 4:
                        oc.renderer.materials[0].mainTexture = car4Black;
                        break;
                }
                break;
            case 2:
                switch (carSize)
                {
                    case 1:
                        oc.renderer.materials[0].mainTexture = car1Blue;
                        break;
                    case 2:
                        oc.renderer.materials[0].mainTexture = car2Blue;
                        break;
                    case 3:
                        oc.renderer.materials[0].mainTexture = car3Blue;
                        break;
                    case 4:
                        oc.renderer.materials[0].mainTexture = car4Blue;
                        break;
                }
                break;
            case 3:
                switch (carSize)
                {
                    case 1:
                        oc.renderer.materials[0].mainTexture = car1Red;
                        break;
                    case 2:
                        oc.renderer.materials[0].mainTexture = car2Red;
                        break;
                    case 3:
                        oc.renderer.materials[0].mainTexture = car3Red;
                        break;
                    case 4:
                        oc.renderer.materials[0].mainTexture = car4Red;
                        break;
                }
                break;
            case 4:
                switch (carSize)
                {
                    case 1:
                        oc.renderer.materials[0].mainTexture = car1White;
                        break;
                    case 2:
                        oc.renderer.materials[0].mainTexture = car2White;
                        break;
                    case 3:
                        oc.renderer.materials[0].mainTexture = car3White;
                        break;
                    case 4:
                        oc.renderer.materials[0].mainTexture = car4White;
                        break;
                }
                break;
            case 5:
                switch (carSize)
                {
                    case 1:
                        oc.renderer.materials[0].mainTexture = car1Yellow;
                        break;
                    case 2:
                        oc.renderer.materials[0].mainTexture = car2Yellow;
                        break;
                    case 3:
                        oc.renderer.materials[0].mainTexture = car3Yellow;
                        break;
                    case 4:
                        oc.renderer.materials[0].mainTexture = car4Yellow;
                        break;
                }
                break;
        }
        return oc;
    }
    ///<summary>
    ///创建障碍物
    ///</summary>	
    Transform CreateCar(Obstacle obst)
    {
        // Builds a new car straight from an Obstacle's colour, size and position. A colour or size
        // outside 1 to 5 or 1 to 4 returns null.
        Transform tempTransform = null;
        switch (obst.color)
        {
            case 1:
                switch (obst.size)
                {
                    case 1:
                        tempTransform = Instantiate(car1, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car1Black;
                        break;
                    case 2:
                        tempTransform = Instantiate(car2, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car2Black;
                        break;
                    case 3:
                        tempTransform = Instantiate(car3, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car3Black;
                        break;
                    case 4:
                        tempTransform = Instantiate(car4, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car4Black;
                        break;
                }
                break;
            case 2:
                switch (obst.size)
                {
                    case 1:
                        tempTransform = Instantiate(car1, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car1Blue;
                        break;
                    case 2:
                        tempTransform = Instantiate(car2, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car2Blue;
                        break;
                    case 3:
                        tempTransform = Instantiate(car3, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car3Blue;
                        break;
                    case 4:
                        tempTransform = Instantiate(car4, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car4Blue;
                        break;
                }
                break;
            case 3:
                switch (obst.size)
                {
                    case 1:
                        tempTransform = Instantiate(car1, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car1Red;
                        break;
                    case 2:
                        tempTransform = Instantiate(car2, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car2Red;
                        break;
                    case 3:
                        tempTransform = Instantiate(car3, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car3Red;
                        break;
                    case 4:
                        tempTransform = Instantiate(car4, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car4Red;
                        break;
                }
                break;
            case 4:
                switch (obst.size)
                {
                    case 1:
                        tempTransform = Instantiate(car1, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car1White;
                        break;
                    case 2:
                        tempTransform = Instantiate(car2, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car2White;
                        break;
                    case 3:
                        tempTransform = Instantiate(car3, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car3White;
                        break;
                    case 4:
                        tempTransform = Instantiate(car4, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car4White;
                        break;
                }
                break;
            case 5:
                switch (obst.size)
                {
                    case 1:
                        tempTransform = Instantiate(car1, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car1Yellow;
                        break;
                    case 2:
                        tempTransform = Instantiate(car2, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car2Yellow;
                        break;
                    case 3:
                        tempTransform = Instantiate(car3, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car3Yellow;
                        break;
                    case 4:
                        tempTransform = Instantiate(car4, obst.position, new Quaternion(0, 180f, 0, 0)) as Transform;
                        tempTransform.renderer.materials[0].mainTexture = car4Yellow;
                        break;
                }
                break;
        }
        return tempTransform;
    }
    ///<summary>
    ///计算车辆初始化的位置
    ///</summary>	
    Vector3 GetCarPostion(CarAI current,bool isFirstCar)
    {
        Vector3 tempV3;
        GameObject oldestCarGo=this.GetObstaclesOfMaxZ();
        // When no car is ahead of z 0, the new car goes exactly carDistanceForMoto ahead of the
        // player, in its lane. Lanes 1 to 3 map to x -2, 0 and 2.
        if (oldestCarGo == null)
        {
            tempV3 = new Vector3(carStandardPostionX[current.roadway - 1], initCarY, transform.position.z + carDistanceForMoto);
        }
        else
        {
            //有车辆
            CarAI oldestScript=oldestCarGo.GetComponent("CarAI") as CarAI;
            float tempZ=0;
            //最近车辆的长度 当前车辆的长度
            float standardLength = carLength[oldestScript.size - 1] + carLength[current.size - 1];
            // GetCarDistanceShift does not read isOnSameWay, so both branches draw from the same
            // spread.
            if (oldestScript.roadway == current.roadway)
            {
                tempZ = oldestCarGo.transform.position.z + GetCarDistanceShift(true,isFirstCar,standardLength);
                // Pushes the car out to at least carDistanceForMoto ahead of the player. Example:
                // player at z 100, frontmost car at 125, and a drawn gap of 12 give 137, which
                // becomes 140.
                if (tempZ - transform.position.z < carDistanceForMoto)
                {
                    tempZ = transform.position.z + carDistanceForMoto;
                }
                tempV3 = new Vector3(carStandardPostionX[current.roadway - 1], initCarY, tempZ);
            }
            else
            {
                tempZ = oldestCarGo.transform.position.z + GetCarDistanceShift(false,isFirstCar,standardLength);
                if (tempZ - transform.position.z < carDistanceForMoto)
                {
                    tempZ = transform.position.z + carDistanceForMoto;
                }
                tempV3 = new Vector3(carStandardPostionX[current.roadway - 1], initCarY, tempZ);
               
            }
        
        }
        return tempV3;
    }
    ///<summary>
    ///获取在最前面的车辆
    ///</summary>
    GameObject GetObstaclesOfMaxZ()
    {
        // maxZ starts at 0, so only cars with z > 0 count. Spare cars parked behind the start are
        // never picked. The result is null when no car qualifies, and on equal z the first one
        // found wins.
        GameObject oldestCarGo = null;
        float maxZ = 0;
        foreach (GameObject oc in cars)
        {
            if (maxZ < oc.transform.position.z)
            {
                maxZ = oc.transform.position.z;
                oldestCarGo = oc;
            }
        }

        return oldestCarGo;
    }
    bool IsHaveTheBigSize(List<Obstacle> tempObsts, Obstacle current)
    {
        // Returns true only when the current obstacle is size 3 and the list already holds another
        // size-3 obstacle.
        if (current.size == 3)
        {
            foreach (Obstacle os in tempObsts)
            {

                if (os.size == 3)
                {
                    return true;
                }
            }

        }
        return false;
    }
    //根据比赛难度，产生单次可以产生车辆的数量
    int GetProduceCarCount()
    {
        // Levels 1 to 6 give batches of 1 up to the level number, since Random.Range excludes the
        // int maximum. Higher even levels give 1 to 7 cars, and higher odd levels give 1 to 5.
        // Example: level 4 gives Range(1, 5), so 1 to 4 cars.
        int retValue = 0;
        int gameLevel = IntoHole.gameLevel;
        int maxCount = gameLevel + 1;
        
        if (gameLevel == 1)
        {
            retValue = 1;
        }
        else if (gameLevel == 2)
        {
            retValue = UnityEngine.Random.Range(1, maxCount);
        }
        else if (gameLevel == 3)
        {
            retValue = UnityEngine.Random.Range(1, maxCount);
        }
        else if (gameLevel == 4)
        {
            retValue = UnityEngine.Random.Range(1, maxCount);
        }
        else if (gameLevel == 5)
        {
            retValue = UnityEngine.Random.Range(1, maxCount);
        }
        else if (gameLevel == 6)
        {
            retValue = UnityEngine.Random.Range(1, maxCount);
        }
        else if ((gameLevel % 2) == 0)
        {
            retValue = UnityEngine.Random.Range(1, (6+2));
        }
        else
        {
            retValue = UnityEngine.Random.Range(1, 6);
        }
        return retValue;
    }
    //获取出现路面
    int GetRoadway()
    {
        // Returns lane 1, 2 or 3, used to index carStandardPostionX after subtracting 1.
        return UnityEngine.Random.Range(1, 4);
    }
    //获取出现车辆颜色
    int GetCarColor()
    {
        // Returns colour code 1 to 5, matching the texture cases in GetCar.
        return UnityEngine.Random.Range(1, 6);
    }
    //是否是转向的车辆
    bool GetCarBehavior()
    {
        // A car turns when the draw is 5 or more. At level 1 the draw is 1 to 5, a 1 in 5 chance.
        // At level 6 it is 1 to 10, a 6 in 10 chance. Higher even levels draw 1 to 7 (3 in 7), and
        // higher odd levels draw 1 to 10 (6 in 10).
        bool retValue = false;
        int temp = 0;
        int gameLevel = IntoHole.gameLevel;
        int minValue = 5;
        int maxValue = minValue + gameLevel;
        if (gameLevel == 1)
        {
            temp = UnityEngine.Random.Range(1, maxValue);
        }
        else if (gameLevel == 2)
        {
            temp = UnityEngine.Random.Range(1, maxValue);
        }
        else if (gameLevel == 3)
        {
            temp = UnityEngine.Random.Range(1, maxValue);
        }
        else if (gameLevel == 4)
        {
            temp = UnityEngine.Random.Range(1, maxValue);
        }
        else if (gameLevel == 5)
        {
            temp = UnityEngine.Random.Range(1, maxValue);
        }
        else if (gameLevel == 6)
        {
            temp = UnityEngine.Random.Range(1, maxValue);
        }
        else if (gameLevel % 2 == 0)
        {
            temp = UnityEngine.Random.Range(1, minValue + 3);
        }
        else
        {
            temp = UnityEngine.Random.Range(1, 11);
        }
        if (temp >= minValue)
        {
            retValue = true;
        }
        return retValue;
    }
    //是向左还是向右
    int GetTurnLeftOrRight()
    {
        // Returns 0 or 1, because the int maximum is excluded.
        return UnityEngine.Random.Range(0, 2);
    }
    //获取出现车辆的大小
    int GetCarSize()
    {
        // The draw is 1 to 14: values 1 to 6 give size 1 (6/14), 7 to 9 size 2 (3/14), 10 to 11
        // size 3 (2/14), and 12 to 14 size 4 (3/14).
        int retValue = 1;
        int tempValue = UnityEngine.Random.Range(1, 15);
        if (tempValue <= 6)
        {
            retValue = 1;
        }
        else if (tempValue >= 7 && tempValue <= 9)
        {
            retValue = 2;
        }
        else if (tempValue >= 10 && tempValue <= 11)
        {
            retValue = 3;
        }
        else if (tempValue >= 12)
        {
            retValue = 4;
        }
        return retValue;
    }
    //根据比赛难度，获取车之间距离
    /// <param name="isOnSameWay">是否在同一个车道上</param>
    /// <param name="isFirstCar">是否是起步的几辆车</param>
    /// <param name="standardDistance">标准距离</param>
    float GetCarDistanceShift(bool isOnSameWay, bool isFirstCar, float standardDistance)
    {
        // The first car of a batch gets a gap of 20 to 32 units from the frontmost car. Any other
        // car gets 0.8 to 2 times the combined length. The result never drops below the combined
        // length. Example: a combined length of 9 gives a draw from 7.2 to 18, and a draw of 7.5
        // becomes 9.
        float tempDistance = 0;
        if (isFirstCar)
        {
            tempDistance = UnityEngine.Random.Range(carDistanceForMoto * 0.5f, carDistanceForMoto * 0.8f);
        }
        else
        {
            tempDistance = UnityEngine.Random.Range(standardDistance * 0.8f, standardDistance * 2.0f);
        }
        if (tempDistance < standardDistance)
        {
            tempDistance = standardDistance;
        }
        return tempDistance;
    }
    ///<summary>
    ///取得在同一车道时，车之间的距离的偏移值
    ///</summary>
    int GetDistanceShiftOnSameWay()
    {
        // Returns a whole number from -4 to 7, since the int maximum is excluded.
        int distanceShift = UnityEngine.Random.Range(-4, 8);
        return distanceShift;
    }
    ///<summary>
    ///出现障碍车辆速度
    ///</summary>
	float GetObstacleSpeed()
	{
        // Obstacle speed follows the current minSpeed, so it rises whenever SpeedUp raises the
        // band.
        float temp = minSpeed;
        temp = temp * 0.65f;
        return temp;
	}
    void ShadowControl()
    {
    }
}
