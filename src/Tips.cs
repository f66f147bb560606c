/*
 * Shows in-game tips and the floating score popups for an overtake. Each tip method just activates
 * its label object. AddScore spawns up to three labels under the score node: one for the car level
 * score, one for the gear when it is above 1, and one for the super state. Each popup credits
 * score, experience and coins to PlayUI through Overtake.
 */
using UnityEngine;
/// <summary>
/// 游戏中的提示和不断增加的加分
/// </summary>
public class Tips : MonoBehaviour {
    /// <summary>
    /// 注意安全提示
    /// </summary>
    public UILabel becareful;
    /// <summary>
    /// 准备和开始提示
    /// </summary>
    public UILabel redayAndGo;
    /// <summary>
    /// 加速提示
    /// </summary>
    public UILabel speedUp;
    /// <summary>
    /// 控制相关 提示1
    /// </summary>
    public UILabel control1;
    /// <summary>
    /// 控制相关 提示2
    /// </summary>
    public UILabel control2;
    /// <summary>
    /// 增加的分数 数字的父物体节点
    /// </summary>
    public GameObject score;
    /// <summary>
    /// 数字预制体1
    /// </summary>
    public GameObject lv1;
    /// <summary>
    /// 数字预制体2
    /// </summary>
    public GameObject lv2;
    /// <summary>
    /// 数字预制体3
    /// </summary>
    public GameObject lv3;
    PlayUI play;
    /// <summary>
    /// 注意健康
    /// </summary>
    public void BeCareful()
    {
        Display(becareful.gameObject);
    }
    /// <summary>
    /// 准备开始
    /// </summary>
    public void ReadyGO()
    {
        Display(redayAndGo.gameObject);
    }
    /// <summary>
    /// 加速提示
    /// </summary>
    public void SpeedUp()
    {
        Display(speedUp.gameObject);
    }
    /// <summary>
    /// 控制相关提示1
    /// </summary>
    public void ControlTip1()
    {
        Display(control1.gameObject);
    }
    /// <summary>
    /// 控制相关提示2
    /// </summary>
    public void ControlTip2()
    {
        Display(control2.gameObject);
    }
    void OnFinished()
    {

    }
    /// <summary>
    /// 增加的分数动画实现 超车得分增加提示
    /// </summary>
    /// <param name="lv">车的等级</param>
    /// <param name="leftAndright">超车使用 左手还是右手控制</param>
    /// <param name="isSuper">是否为超级状态</param>
    public void AddScore(int lv,int leftAndright,bool isSuper)
    {
        // PlayUI is looked up once by tag and cached; Overtake relies on it being set here first.
        if (play == null)
        {
            play = GameObject.FindGameObjectWithTag("PlayUI").GetComponent<PlayUI>();
        }
        GameObject obj = Instantiate(lv1);
        obj.transform.parent = this.score.transform;
        obj.transform.localScale = Vector3.one;
        // Side 1 places the popup at x -200 and side 2 at x 100, each rising 200 units. Any other
        // value keeps the prefab's own tween positions.
        switch(leftAndright)
        {
            case 1:
                obj.GetComponent<TweenPosition>().from = new Vector3(-200, 0, 0);
                obj.GetComponent<TweenPosition>().to = new Vector3(-200,200, 0);
                break;
            case 2:
                obj.GetComponent<TweenPosition>().from = new Vector3(100, 0, 0);
                obj.GetComponent<TweenPosition>().to = new Vector3(100,200, 0);
                break;
        }

        GameObject objLv2,objLv3;
        int score = 0;
        // Levels 1 to 3 give 10, 20 or 30 points; any other level shows +0.
        switch (lv)
        {
            case 1:
                score = 10;
                break;
            case 2:
                score = 20;
                break;
            case 3:
                score = 30;
                break;
        }
        obj.GetComponent<UILabel>().text = "+" + score;
        // Only this base popup grants coins: besides its score, it adds 10 experience and 10
        // coins.
        Overtake(score, 10, 10);
        // The gear popup starts 90 units lower than the base one. It adds the gear number as
        // score, with the default 10 experience and no coins.
        if (MotoControl.gear > 1)
        {
            objLv2 = Instantiate(lv2);
            objLv2.transform.parent = this.score.transform;
            objLv2.transform.localScale = Vector3.one;
            switch (leftAndright)
            {
                case 1:
                    objLv2.GetComponent<TweenPosition>().from = new Vector3(-200, -90, 0);
                    objLv2.GetComponent<TweenPosition>().to = new Vector3(-200, 110, 0);
                    break;
                case 2:
                    objLv2.GetComponent<TweenPosition>().from = new Vector3(100, -90, 0);
                    objLv2.GetComponent<TweenPosition>().to = new Vector3(100, 110, 0);

                    break;
            }
            objLv2.GetComponent<UILabel>().text = "+" + MotoControl.gear;
            Overtake(MotoControl.gear);
        }
        // The super popup starts 180 units lower and adds the gear again. For example, level 2,
        // gear 3 and super give +20, +3 and +3, which totals 26 score, 30 experience, 10 coins and
        // three coin sounds.
        if (isSuper)
        {
            objLv3 = Instantiate(lv3);
            objLv3.transform.parent = this.score.transform;
            objLv3.transform.localScale = Vector3.one;
            switch (leftAndright)
            {
                case 1:
                    objLv3.GetComponent<TweenPosition>().from = new Vector3(-200, -180, 0);
                    objLv3.GetComponent<TweenPosition>().to = new Vector3(-200, 20, 0);
                    break;
                case 2:
                    objLv3.GetComponent<TweenPosition>().from = new Vector3(100, -180, 0);
                    objLv3.GetComponent<TweenPosition>().to = new Vector3(100, 20, 0);
                    break;
            }
            objLv3.GetComponent<UILabel>().text = "+" + MotoControl.gear;
            Overtake(MotoControl.gear);
        }
    }
    void Display(GameObject obj)
    {
        // This only turns the tip on; this method never hides it.
        if(!obj.activeInHierarchy)
        {
            obj.SetActive(true);
        }
    }
    /// <summary>
    /// 增加金币 分数 经验值
    /// </summary>
    void Overtake(int score, int exp = 10, int coin = 0)
    {
        // Plays the coin effect sound on the object tagged EffectSound once for each credited
        // popup.
        GameObject.FindGameObjectWithTag("EffectSound").GetComponent<EffectSound>().AddCoins();
        play.AddScore(score);
        play.AddCoins(coin);
        play.AddExp(exp);
    }
}
