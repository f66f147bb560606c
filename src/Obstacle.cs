using UnityEngine;

/// <summary>
/// Plain data describing one obstacle vehicle; no behaviour of its own.
/// </summary>
public class Obstacle {
	public Transform car;
	public int roadway;//障碍物车道
	public int size;//障碍物大小
	public int color;//障碍物颜色
	public bool isTurn;//是否拐弯
	public int turnDirection;//拐弯方向
	public Vector3 position;//障碍物位置
	public float speed;//障碍物速度

}
