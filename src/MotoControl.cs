/*
 * Drives the player's motorbike. Keyboard or tilt input (GetInput) or the EasyJoystick events feed
 * two methods: SpeedControl moves currentSpeed between minSpeed and maxSpeed in speed bands, and
 * DirectionControl eases rotationSpeed toward a clamped steer value. In FixedUpdate,
 * MotoDriveManage turns those two values into a Rigidbody velocity and a lean. A speed-strip
 * trigger holds a 1.2× boost for ObstructControl.speedLineLastSeconds, and a road or car contact
 * runs CarshControl, which sets Common.isCrash and switches the bike into a coasting fall. Static
 * fields such as currentSpeed, gear and isAcceleration are shared, for instance with the engine
 * sound, which picks its clip from gear and isAcceleration.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 游戏人物控制器
/// </summary>
public class MotoControl : MonoBehaviour
{
    /// <summary>
    /// 当前位置
    /// </summary>
    public static Vector3 currentPostion;

    /// <summary>
    /// 速度
    /// </summary>
    public static float currentSpeed;

    /// <summary>
    /// Speed band from 1 to 5, recomputed at the end of every SpeedControl call from currentSpeed.
    /// </summary>
    public static int gear;

    /// <summary>
    /// 第一档力度
    /// </summary>
    public float motoGear1;

    /// <summary>
    /// 第二档力度
    /// </summary>
    public float motoGear2;

    /// <summary>
    /// 第三档力度
    /// </summary>
    public float motoGear3;

    /// <summary>
    /// 第四档力度
    /// </summary>
    public float motoGear4;

    /// <summary>
    /// 第五档力度
    /// </summary>
    public float motoGear5;

    /// <summary>
    /// 加速后开始加速时间
    /// </summary>
    float speedUpStartTime;
    /// <summary>
    /// 游戏开始时间
    /// </summary>
    float gameStartTime;
    /// <summary>
    /// 最小速度，巡航
    /// </summary>
    public static float minSpeed;
    /// <summary>
    /// 最大速度
    /// </summary>
    public static float maxSpeed;

    /// <summary>
    /// 最小速度增量
    /// </summary>
    float minSpeedIncrement;

    /// <summary>
    /// 最大速度增量
    /// </summary>
    float maxSpeedIncrement;

    /// <summary>
    /// 最大速速限制
    /// </summary>
    float speedLimit;

    /// <summary>
    /// 加速度
    /// </summary>
    float acceleration;

    /// <summary>
    /// 减速度
    /// </summary>
    float deceleration;

    /// <summary>
    /// 临时速度，在进入加速带后将速度增加
    /// </summary>
    float tempInLineSpeed;

    /// <summary>
    /// 转速
    /// </summary>
    float rotationSpeed;

    /// <summary>
    /// 是否进行了加速操作
    /// </summary>
    public static bool isAcceleration;

    /// <summary>
    /// 是否进入了速度带
    /// </summary>
    bool isSpeedLineStatus;

    /// <summary>
    /// 喷火
    /// </summary>
    ParticleSystem[] fireEmitters;

    /// <summary>
    /// 是否进行了touch
    /// </summary>
    bool isTouch;

    /// <summary>
    /// 触屏计时
    /// </summary>
    float touchTime;

    /// <summary>
    /// 通过通用加速带时加速缓冲火焰
    /// </summary>
    GameObject speedUp;

    /// <summary>
    /// 控制TV
    /// </summary>
    private float joyY;

    /// <summary>
    /// 是否已经按下移动键
    /// </summary>
    private bool isJoytickTouch;

    /// <summary>
    /// 是否小心
    /// </summary>
    bool isBecarful;

    /// <summary>
    /// 是否开启3D触屏
    /// </summary>
    bool isTouch3D;

    /// <summary>
    /// 喷射模拟最大值
    /// </summary>
    float[] fireMaxLifetime;

    /// <summary>
    /// 喷射生命周期增量
    /// </summary>
    float[] fireDeltaLifetime;

    /// <summary>
    /// 3D值
    /// </summary>
    float touchValue;


    void Start()
    {
        Init();
    }


    void Update()
    {
        currentPostion = this.transform.position;

        // After a crash only currentPostion keeps updating; input handling, boost timing and tips
        // all stop here.
        if (Common.isCrash)
        {
            //撞击后界面不再有速度倍数显示
            isSpeedLineStatus = false;
            return;
        }

        //判断是什么控制模式
        if (!Common.isJoystick)
        {
            //重力
            GetInput();
        }
        else if (isJoytickTouch)
        {
            //如果控制开关闭了，就不再控制
            if (Common.isControl)
            {
                //滑动
                SpeedControl(joyY);
            }
        }
        else
        {
            //每次都置为0
            SpeedControl(0);
            // Zero steer eases rotationSpeed back toward straight, just as the zero throttle above
            // lets the speed decay to minSpeed.
            DirectionControl(0);
        }

        if (isSpeedLineStatus)
        {
            float speedLineDeltaTime = Time.time - ObstructControl.speedLineStartTime;

            // With the defaults of 10 s and 3 s, the 'Guang' glow shows from 7 s to 10 s after
            // entering the strip, and once 10 s have passed the boost ends and the saved speed
            // returns.
            if (speedLineDeltaTime >= ObstructControl.speedLineLastSeconds - ObstructControl.speedLineOverEffectLastSeconds
                && speedLineDeltaTime <= ObstructControl.speedLineLastSeconds)
            {
                this.transform.FindChild("Guang").gameObject.SetActive(true);
            }
            else if (speedLineDeltaTime > ObstructControl.speedLineLastSeconds)
            {
                //反向判断标识位
                this.isSpeedLineStatus = !this.isSpeedLineStatus;

                //将速度变回进入点的速度
                currentSpeed = tempInLineSpeed;

                transform.FindChild("Guang").gameObject.SetActive(false);
                transform.FindChild("N2o").gameObject.SetActive(false);
                speedUp.SetActive(false);

                // Restores the solid collider that OnTriggerEnter turned into a trigger, so road
                // and car contacts reach OnCollisionEnter again.
                this.transform.FindChild("Collider").GetComponent<BoxCollider>().isTrigger = false;
                Common.isN2o = false;
            }
        }

        //提示
        if ((Time.time - touchTime) > 4 && !isTouch && !Common.isJoystick)
        {
            // Shown once: in tilt mode, if no flame has started within 4 s of Init, the two
            // control tips run; FireControl sets isTouch when flames start, which suppresses them.
            StartCoroutine(TipsControl());

            isTouch = true;
        }
        // Beyond ±2.4 on x the careful tip fires; isBecarful stays true for the 3 s of
        // TipsBeCareFul, so the tip repeats at most every 3 s while the bike stays near the edge.
        if (transform.position.x > 2.4f || transform.position.x < -2.4f)
        {
            if (!isBecarful)
            {
                StartCoroutine(TipsBeCareFul());
            }
        }
    }

    /// <summary>
    /// 小心
    /// </summary>
    /// <returns></returns>
    IEnumerator TipsBeCareFul()
    {
        isBecarful = true;
        GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().BeCareful();
        yield return new WaitForSeconds(3);

        isBecarful = false;
    }

    /// <summary>
    /// 触屏提示
    /// </summary>
    /// <returns></returns>
    IEnumerator TipsControl()
    {
        GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().ControlTip1();

        yield return new WaitForSeconds(3);

        GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().ControlTip2();

        yield return new WaitForSeconds(3);
    }

    void FixedUpdate()
    {
        //刚开始不执行物理引擎，以免不受控制突然起步
        if (Time.time - gameStartTime > 2)
        {
            // For the first 2 s after Init nothing is driven; the first step after that sets
            // Common.isControl, which GetInput and the joystick path need before they act.
            Common.isControl = true;
            MotoDriveManage();
        }

    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // The starting range is 15.6464 to 26.8224, a width of 11.176; SpeedUp later widens it but
        // keeps maxSpeed within speedLimit.
        minSpeed = 15.6464f;
        maxSpeed = 26.8224f;
        speedLimit = 53.6448f;
        minSpeedIncrement = 2.2352f;
        maxSpeedIncrement = 4.4704f;
        gear = 1;

        //开始速度
        currentSpeed = minSpeed;
        // acceleration is 11.176 / 9 ≈ 1.242 per second, so with a gear multiplier of 1 the whole
        // range takes 9 s to climb; deceleration is 11.176 / 1.5 ≈ 7.451 per second, emptying the
        // range in 1.5 s.
        acceleration = (maxSpeed - minSpeed) / 9f;
        deceleration = (maxSpeed - minSpeed) / 1.5f;
        isTouch = false;
        isAcceleration = false;
        gameStartTime = Time.time;

        fireEmitters = this.transform.GetComponentsInChildren<ParticleSystem>();
        fireMaxLifetime = new float[fireEmitters.Length];
        fireDeltaLifetime = new float[fireEmitters.Length];
        for (int i = 0; i < fireEmitters.Length; i++)
        {
            // Every ParticleSystem under the bike counts as a flame emitter; each keeps its
            // authored startLifetime as its maximum and a tenth of it as its starting and minimum
            // lifetime, e.g. 0.5 gives 0.05.
            fireMaxLifetime[i] = fireEmitters[i].startLifetime;
            fireDeltaLifetime[i] = fireMaxLifetime[i] / 10f;
        }

        // Objects tagged 'Tips' and 'SpeedUpWind' are looked up here; the speed-up flame starts
        // hidden and only the speed strip switches it on.
        GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().ReadyGO();

        speedUp = GameObject.FindGameObjectWithTag("SpeedUpWind").gameObject;
        speedUp.SetActive(false);

        touchTime = Time.time;
    }

    /// <summary>
    /// Tilt and keyboard mode; FireControl runs before SpeedControl, so it sees the
    /// speedUpStartTime left by the previous frame.
    /// </summary>
    private void GetInput()
    {
        //如果车碰撞了，后来的输入已经无效了
        if (Common.isCrash || !Common.isControl)
        {
            return;
        }

        //获取滑动力度
        float throttle = Input.GetAxis("Vertical");
        float steer = Input.GetAxis("Horizontal");

        //获取重力传感器数据
        float Gx = Input.acceleration.x;

        //判断程序是否在PC端测试
        if (steer == 0 && Gx != 0)
        {
            // When the Horizontal axis reads 0, the accelerometer's x tilt becomes the steer; any
            // keyboard steer wins over tilt.
            steer = Gx;
        }

        //喷火操控及处理
        FireControl();

        //控制油门
        SpeedControl(throttle);

        //控制摩托车道处理
        DirectionControl(steer);
    }

    /// <summary>
    /// Stores the value that the isTouch3D branch of SpeedControl multiplies into the acceleration.
    /// </summary>
    void Touch3D(float v, float maximumPossibleForce)
    {
        this.touchValue = v;

    }

    #region 操控
    #region 注册事件
    /// <summary>
    /// The joystick events are static, so the handlers are removed again in OnDisable and
    /// OnDestroy; otherwise the event would keep calling this component after it is disabled or
    /// destroyed.
    /// </summary>
    void OnEnable()
    {
        EasyJoystick.On_JoystickMove += OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd += OnJoystickMoveEnd;

    }

    /// <summary>
    /// EasyJoyStick当前脚本禁用
    /// </summary>
    void OnDisable()
    {
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
    }

    /// <summary>
    /// EasyJoyStick当前脚本销毁
    /// </summary>
    void OnDestroy()
    {
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
    }
    #endregion

    /// <summary>
    /// 松开操纵杆时
    /// </summary>
    /// <param name="move"></param>
    void OnJoystickMoveEnd(MovingJoystick move)
    {
        if (Common.isJoystick)
        {
            // With the stick released, Update feeds zero throttle and zero steer each frame.
            isJoytickTouch = false;
        }
    }

    /// <summary>
    /// 当握住操纵杆并移动时
    /// </summary>
    /// <param name="move"></param>
    void OnJoystickMove(MovingJoystick move)
    {
        if (Common.isJoystick)
        {
            // Only the stick named 'Move' drives the bike.
            if (move.joystickName != "Move") return;

            float steer = move.joystickAxis.x;
            float gas = move.joystickAxis.y;

            // The vertical axis is stored rather than applied; while the stick is held and
            // Common.isControl is set, Update passes it to SpeedControl each frame.
            joyY = gas;
            // Doubling means an axis value of 0.1 already reaches DirectionControl's ±0.2 clamp.
            steer *= 2;

            //喷火操控及处理
            FireControl();

            DirectionControl(steer);

            isJoytickTouch = true;
        }
    }

    #endregion

    /// <summary>
    /// 油门控制
    /// </summary>
    /// <param name="throttle"></param>
    private void SpeedControl(float throttle)
    {
        //如果检测到油门操作或鼠标左键按下
        if (Math.Abs(throttle) > 0.003f || Input.GetMouseButton(0))
        {
            //加速
            isAcceleration = true;

            // speedUpStartTime is 0 while the rider is not accelerating and is stamped on the
            // first frame of a press; FireControl treats any non-zero value as accelerating.
            if (Math.Abs(speedUpStartTime) < 0.003f)
            {
                speedUpStartTime = Time.time;
            }

            // While the speed strip is active the boosted speed is held, because neither this
            // branch nor the slowing branch changes currentSpeed then.
            if (currentSpeed != maxSpeed && !isSpeedLineStatus)
            {
                // The 3D-touch branch scales each gear multiplier by touchValue / 4; the other
                // branch uses the multiplier directly.
                if (isTouch3D)
                {

                    if ((currentSpeed - minSpeed) <= (maxSpeed - minSpeed) / 4f)
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * touchValue * (motoGear1 / 4f);

                    }
                    else if ((currentSpeed - minSpeed) <= (maxSpeed - minSpeed) * 1.5f / 4)
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * touchValue * (motoGear2 / 4f);
                    }
                    else if ((currentSpeed - minSpeed) <= (maxSpeed - minSpeed) / 2f)
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * touchValue * (motoGear3 / 4);
                    }
                    else if ((currentSpeed - minSpeed) <= (maxSpeed - minSpeed) * 3f / 4)
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * touchValue * (motoGear4 / 4);
                    }
                    else
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * touchValue * (motoGear5 / 4);
                    }
                }
                else
                {
                    // The band is chosen by the offset above minSpeed. With the starting width of
                    // 11.176 the bands end at 2.794, 4.191, 5.588 and 8.382; e.g. a speed of 20
                    // has offset 4.354, uses motoGear3 and gains 1.242 × motoGear3 per second.
                    if ((currentSpeed - minSpeed) <= (maxSpeed - minSpeed) / 4f)
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * motoGear1;

                    }
                    else if ((currentSpeed - minSpeed) <= (maxSpeed - minSpeed) * 1.5f / 4)
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * motoGear2;
                    }
                    else if ((currentSpeed - minSpeed) <= (maxSpeed - minSpeed) / 2f)
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * motoGear3;
                    }
                    else if ((currentSpeed - minSpeed) <= (maxSpeed - minSpeed) * 3f / 4)
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * motoGear4;
                    }
                    else
                    {
                        //加速度
                        currentSpeed += acceleration * Time.deltaTime * motoGear5;
                    }
                }

                // One step can overshoot, so the result is capped at maxSpeed.
                if (currentSpeed > maxSpeed)
                {
                    currentSpeed = maxSpeed;
                }
            }

        }
        else
        {
            //目前没有加速
            isAcceleration = false;
            gear = 0;

            //加速计时归为0
            speedUpStartTime = 0;

            // If SpeedUp has raised minSpeed above currentSpeed, this branch subtracts and the
            // clamp then lifts the speed straight to the new minSpeed.
            if (currentSpeed != minSpeed && !isSpeedLineStatus)
            {
                //减速
                currentSpeed -= deceleration * Time.deltaTime;

                if (currentSpeed < minSpeed)
                {
                    currentSpeed = minSpeed;
                }
            }
        }

        //显示
        if (currentSpeed <= minSpeed)
        {
            // A speed at or below minSpeed shows gear 1 and one at or above maxSpeed shows gear 5.
            // In between, the upper bounds are offsets above minSpeed of half, three quarters and
            // all of the range; e.g. 20 has offset 4.354 ≤ 5.588 and shows gear 2.
            gear = 1;
        }
        else if (currentSpeed > minSpeed && (currentSpeed - minSpeed) <= (maxSpeed - minSpeed) / 2f)
        {
            gear = 2;
        }
        else if (currentSpeed > (maxSpeed - minSpeed) / 2f && (currentSpeed - minSpeed) <= (maxSpeed - minSpeed) * 3f / 4f)
        {
            gear = 3;
        }
        else if (currentSpeed > (maxSpeed - minSpeed) * 3f / 4f && (currentSpeed - minSpeed) < (maxSpeed - minSpeed))
        {
            gear = 4;
        }
        else if (currentSpeed >= maxSpeed)
        {

            gear = 5;
        }
    }

    /// <summary>
    /// 撞击开始检测
    /// </summary>
    /// <param name="col"></param>
    void OnCollisionEnter(Collision col)
    {
        if (Common.isCrash)
        {
            return;
        }

        // Only the first Road or Car contact counts; later collisions return at the isCrash check.
        if (col.gameObject.tag == "Road" || col.gameObject.tag == "Car")
        {
            CarshControl();


        }
    }

    /// <summary>
    /// 与道路碰撞时事件处理
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter(Collider col)
    {
        // Entering a strip saves the speed and multiplies it by 1.2 (e.g. 20 becomes 24), and
        // Update restores the saved speed after speedLineLastSeconds; another strip touched during
        // the boost is ignored.
        if (!Common.isCrash)
        {
            //如果没有在速度带里并当前与碰撞物标签一致则进入速度带
            if (!isSpeedLineStatus && col.gameObject.tag.Equals("Speedline"))
            {
                //改变速度带状态
                this.isSpeedLineStatus = true;

                //存储摩托车当前速度
                this.tempInLineSpeed = currentSpeed;

                //调整摩托车速度
                currentSpeed *= 1.2f;

                //存储速度带调整的时间至静态变量
                ObstructControl.speedLineStartTime = Time.time;

                #region 开启速度带特效
                // With the collider a trigger, road and car contacts arrive here instead of at
                // OnCollisionEnter, so cars do not end the run during the boost.
                this.transform.FindChild("Collider").GetComponent<BoxCollider>().isTrigger = true;
                this.transform.FindChild("N2o").gameObject.SetActive(true);
                Common.isN2o = true;
                speedUp.SetActive(true);
                #endregion
            }

            // While boosted, touching the road still crashes, because OnCollisionEnter no longer
            // sees it.
            if (isSpeedLineStatus && col.gameObject.tag == "Road")
            {
                CarshControl();
            }
        }
    }

    /// <summary>
    /// 事故处理
    /// </summary>
    void CarshControl()
    {
        // Plays the crash sound and removes the Rigidbody from every object tagged 'Car', so they
        // no longer move under physics. It then sets the crash flags and finally notifies the main
        // camera and the 'PlayUI' object by SendMessage; both callers skip it once isCrash is set.
        GameObject.FindGameObjectWithTag("EffectSound").GetComponent<EffectSound>().CrashSound();
        GameObject[] carObjects = GameObject.FindGameObjectsWithTag("Car");
        foreach (GameObject carObject in carObjects)
        {
            Destroy(carObject.gameObject.GetComponent<Rigidbody>());
        }
        Common.isCrash = true;
        Common.isN2o = false;
        //是否开启震动
        if (Common.isVibrat)
        {
            Handheld.Vibrate();
        }

        //重置加速计时
        speedUpStartTime = 0f;
        // Cleared before FireControl, so a crash in the speed strip shrinks the flames too.
        isSpeedLineStatus = false;

        #region 关闭速度特效
        this.transform.FindChild("Guang").gameObject.SetActive(false);
        this.transform.FindChild("N2o").gameObject.SetActive(false);
        speedUp.SetActive(false);
        #endregion
        //关闭喷火
        FireControl();

        Camera.main.SendMessage("MotoCarsh");

        GameObject.FindGameObjectWithTag("PlayUI").SendMessage("GameOver");
    }
    /// <summary>
    /// Raises maxSpeed by 4.4704 and minSpeed by 2.2352 while the new maximum stays within 53.6448,
    /// then recomputes the rates so a full sweep still takes 9 s up and 1.5 s down. E.g. the first
    /// call gives 17.8816 to 31.2928 and acceleration ≈ 1.490; currentSpeed itself is left alone.
    /// </summary>
    void SpeedUp()
    {
        if ((maxSpeed + maxSpeedIncrement) <= speedLimit)
        {
            maxSpeed += maxSpeedIncrement;
            minSpeed += minSpeedIncrement;

            acceleration = (maxSpeed - minSpeed) / 9f;
            deceleration = (maxSpeed - minSpeed) / 1.5f;
        }
    }

    #region 摩托车控制
    /// <summary>
    /// 控制方向及倾斜
    /// </summary>
    /// <param name="steer"></param>
    void DirectionControl(float steer)
    {
        if (steer != 0)
        {

            if (steer < -0.2f)
            {
                steer = -0.2f;
            }
            else if (steer > 0.2f)
            {
                steer = 0.2f;
            }
        }

        // Steer is clamped to ±0.2, and rotationSpeed moves toward it by deltaTime × 10 of the gap
        // each frame, about a sixth of the way at 60 frames per second, so turns ease in and out.
        rotationSpeed = Mathf.Lerp(rotationSpeed, steer, Time.deltaTime * 10f);
    }

    /// <summary>
    /// 控制喷火功能
    /// </summary>
    void FireControl()
    {
        // For each emitter, while accelerating or boosted: a stopped emitter restarts at its
        // minimum lifetime and skips growth on that call, and a playing one grows by deltaTime per
        // call up to its maximum. Otherwise the lifetime shrinks by deltaTime down to the minimum,
        // and the emitter then stops. GetInput, OnJoystickMove and CarshControl call it, so the
        // flames change in step with input handling.
        for (int i = 0; i < fireEmitters.Length; i++)
        {
            if (speedUpStartTime != 0 || isSpeedLineStatus)
            {
                //停止喷火时播放粒子效果
                if (!fireEmitters[i].isPlaying)
                {
                    fireEmitters[i].startLifetime = fireDeltaLifetime[i];
                    fireEmitters[i].playOnAwake = true;
                    fireEmitters[i].Play();
                    //喷火后就可以触屏了
                    isTouch = true;
                    continue;
                }
            }

            if (speedUpStartTime != 0 || isSpeedLineStatus)
            {
                //火焰变长
                if (fireEmitters[i].startLifetime < fireMaxLifetime[i])
                {
                    // Growth can overshoot fireMaxLifetime by up to one frame's deltaTime.
                    fireEmitters[i].startLifetime += Time.deltaTime;
                }
            }
            else if ((speedUpStartTime == 0 && !isSpeedLineStatus) || Common.isCrash)
            {
                //火焰变短
                if (fireEmitters[i].startLifetime > fireDeltaLifetime[i])
                {
                    fireEmitters[i].startLifetime -= Time.deltaTime;
                }
                else if (fireEmitters[i].isPlaying)
                {
                    //如果不再加速或是保持最大不动则停止新的喷火
                    fireEmitters[i].Stop();
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Velocity is set directly each physics step: z is currentSpeed, y is 0, and x is
    /// rotationSpeed × currentSpeed capped at ±8; e.g. 0.2 × 26.8224 ≈ 5.36, while 0.2 × 53.6448 ≈
    /// 10.73 is capped to 8.
    /// </summary>
    private void MotoDriveManage()
    {
        if (!Common.isCrash)
        {
            //控制速度，主动力
            float deltaX = rotationSpeed * currentSpeed;//物理引擎会发抖,cos

            if (deltaX > 8f)
            {
                deltaX = 8f;
            }
            else if (deltaX < -8f)
            {
                deltaX = -8f;
            }

            this.transform.GetComponent<Rigidbody>().velocity = new Vector3(deltaX, 0, currentSpeed);

            //控制摩托倾斜度（sin）
            transform.rotation = Quaternion.Slerp(transform.rotation, new Quaternion(rotationSpeed, 1f, 0f, (-rotationSpeed / 1.2f)), Time.deltaTime * currentSpeed / 6);
        }
        else
        {
            if (currentSpeed == 0)
            {
                return;
            }

            // After a crash the rider child 'man' gets its own collider and Rigidbody once,
            // launched at the current forward speed, while the bike turns over, falls under
            // gravity and slows.
            Transform man = this.transform.FindChild("man");
            //我们在车碰撞后动作前为ManCaract添加碰线体，以便仍有重力影响
            if (man.GetComponent(typeof(BoxCollider)) == null)
            {
                man.gameObject.AddComponent<BoxCollider>();
                man.gameObject.AddComponent<Rigidbody>();
                man.GetComponent<Rigidbody>().drag = 1f;
                man.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, currentSpeed);
            }

            transform.rotation = Quaternion.Slerp(transform.rotation, new Quaternion(1f, 1f, 0f, 0f), Time.deltaTime);
            //实现一个阻力
            currentSpeed -= (currentSpeed / 50);

            // Speed loses 2% per physics step and snaps to 0 below 5; from 26.8224 that takes 84
            // steps, after which the early return leaves the body to physics.
            if (currentSpeed < 5f)
            {
                currentSpeed = 0f;
            }

            //为车体添加重力，以使其能下落
            transform.GetComponent<Rigidbody>().useGravity = true;
            transform.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, currentSpeed);
        }
    }
}
