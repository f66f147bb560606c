/*
 * Spawns and recycles the oncoming cars ahead of the motorbike. Update compares
 * MotoControl.currentPostion with the farthest car and calls ProduceObstacles, which releases cars
 * in groups whose size depends on Common.gameLevel. Each car comes from GetCar, which reuses a
 * Car-tagged object whose CarAI is disabled and has the wanted size, or instantiates a new one
 * parked behind the start. The car then gets a random lane, colour texture and turn behaviour, and
 * a z beyond the farthest car and at least 70 units ahead of the bike. The CarAI fields set here
 * (isEnable, size, roadway, speed, turn flags) are the state shared with each car's own behaviour.
 */
using UnityEngine;

public class CarControl : MonoBehaviour {

	public Transform car1;
	public Texture car1Black, car1Blue, car1Red, car1White, car1Yellow;

	public Transform car2;
	public Texture car2Black, car2Blue, car2Red, car2White, car2Yellow;

	public Transform car3;
	public Texture car3Black, car3Blue, car3Red, car3White, car3Yellow;
	
	public Transform car4;
	public Texture car4Black, car4Blue, car4Red, car4White, car4Yellow;
	/// <summary>
	/// Lane height for car sizes 1 to 3, set in Start from Common.gameRoad.
	/// </summary>
	public static float initCarY;

	/// <summary>
	/// Every Car-tagged object found so far. GetCar reuses cars from it, and GetObstaclesOfMaxZ
	/// scans it for the farthest car; it is re-read after each instantiation.
	/// </summary>
	private GameObject[] cars;

	/// <summary>
	/// Lane x, indexed by roadway minus one: roadway 1 gives -2, roadway 2 gives 0 and roadway 3
	/// gives 2.
	/// </summary>
	private float[] carStandardPostionX = {-2f, 0f, 2f};
	/// <summary>
	/// Length per car size, indexed by size minus one. GetCarPostion adds two of them to get the
	/// minimum gap between neighbouring cars; for example, sizes 1 and 3 need 2 + 7 = 9.
	/// </summary>
	private float[] carLength= {2f, 3f, 7f, 2.5f};
	/// <summary>
	/// Height for size-4 cars, indexed by Common.gameRoad, so it covers roads 0 to 4.
	/// </summary>
	public static float[] car4Y = {0.38f, 0.6f, 0.6f, 0.5f, 0.5f};
	/// <summary>
	/// The first car appears only after the bike passes z 70. New cars are placed at least this far
	/// ahead of the bike, and a new group starts once the farthest car is less than half of this
	/// (35) ahead.
	/// </summary>
	private float carDistanceForMoto = 70f;
	
	private Vector3 initPosition;
	private Quaternion initRoation;
	private bool isFirstProduce;
	/// <summary>
	/// Running negative offset from initPosition.z. Each newly parked car sits 10 further back than
	/// the last (-60, -70, ...), so parked cars never overlap.
	/// </summary>
	private int initZCount = 0;
	/// <summary>
	/// Cars still to release in the current group; zero means the next ProduceObstacles call starts
	/// a new group.
	/// </summary>
	private int produceCarCount;

	private void Start(){
        // Any gameRoad outside 0 to 4 leaves initCarY at its previous static value.
        switch (Common.gameRoad)
        {
            case 0:
                initCarY = -0.18f;
                break;
            case 1:
                initCarY = 0.1f;
                break;
            case 2:
                initCarY = 0.0f;
                break;
            case 3:
            case 4:
                initCarY = 0.0f;
                break;
        } 

		initPosition = new Vector3(0, initCarY, -50f);
		initRoation = new Quaternion(0, 180, 0, 0);
		produceCarCount = 0;
		// Resets the shared bike position to z 0, so the first-spawn distance check in Update
		// measures from the origin.
		MotoControl.currentPostion = new Vector3(0, transform.position.y, 0);
		isFirstProduce = true;
		
		// The pool is seeded once from the scene; GetCar re-reads it whenever it instantiates a
		// car.
		cars = GameObject.FindGameObjectsWithTag("Car");
	}

	private void Update(){
		// Nothing is spawned after a crash.
		if(!Common.isCrash) {
			if(isFirstProduce && MotoControl.currentPostion.z > carDistanceForMoto){
				isFirstProduce = false;
				ProduceObstacles();
			} else if(!isFirstProduce){
				// While a group is pending, one car is released per frame until produceCarCount
				// reaches zero.
				if(produceCarCount != 0){
					ProduceObstacles();
				} else {
					GameObject maxZObst = GetObstaclesOfMaxZ();
					// No car is ahead of z 0 (for example, all are parked), so a new group starts
					// at once.
					if(maxZObst == null){
						ProduceObstacles();
					} else {
						float maxZ = maxZObst.transform.position.z;
						// Example: with the bike at z 200 and the farthest car at 230, the gap is
						// 30, which is below 35, so the next group starts.
						if(maxZ - MotoControl.currentPostion.z < carDistanceForMoto * 0.5f){
							ProduceObstacles();
						}
					}
				}
			}
		}
	}

	private void InitCars(){
		initZCount = 0;
		for(int i = 1; i <= 6; i++){
			initZCount -= 10;
			Transform car = Instantiate(car1, new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount),
			                            initRoation) as Transform;
			CarAI carAI = car.GetComponent<CarAI>();
			carAI.isEnable = false;
			carAI.size = 1;
		}
		for(int i = 1; i <= 4; i++){
			initZCount -= 10;
			Transform car = Instantiate(car2, new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount),
			                            initRoation) as Transform;
			CarAI carAI = car.GetComponent<CarAI>();
			carAI.isEnable = false;
			carAI.size = 2;
		}
		for(int i = 1; i <= 4; i++){
			initZCount -= 10;
			Transform car = Instantiate(car3, new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount),
			                            initRoation) as Transform;
			CarAI carAI = car.GetComponent<CarAI>();
			carAI.isEnable = false;
			carAI.size = 3;
		}
		for(int i = 1; i <= 4; i++){
			initZCount -= 10;
			Transform car = Instantiate(car4, new Vector3(initPosition.x, car4Y[Common.gameRoad], 
			                            initPosition.z + initZCount),
			                            initRoation) as Transform;
			CarAI carAI = car.GetComponent<CarAI>();
			carAI.isEnable = false;
			carAI.size = 4;
		}
	}

	private Transform CreateCar(Obstacle obst){
		Transform result = null;
		//color: 1:黑, 2:蓝, 3:红, 4:白, 5:黄
		if(obst.color == 1){
			if(obst.size == 1){
				result = Instantiate(car1, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car1Black;
			}
			if(obst.size == 2){
				result = Instantiate(car2, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car2Black;
			}
			if(obst.size == 3){
				result = Instantiate(car3, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car3Black;
			}
			if(obst.size == 4){
				result = Instantiate(car4, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car4Black;
			}
		}
		if(obst.color == 2){
			if(obst.size == 1){
				result = Instantiate(car1, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car1Blue;
			}
			if(obst.size == 2){
				result = Instantiate(car2, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car2Blue;
			}
			if(obst.size == 3){
				result = Instantiate(car3, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car3Blue;
			}
			if(obst.size == 4){
				result = Instantiate(car4, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car4Blue;
			}
		}
		if(obst.color == 3){
			if(obst.size == 1){
				result = Instantiate(car1, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car1Red;
			}
			if(obst.size == 2){
				result =Instantiate(car2, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car2Red;
			}
			if(obst.size == 3){
				result = Instantiate(car3, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car3Red;
			}
			if(obst.size == 4){
				result = Instantiate(car4, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car4Red;
			}
		}
		if(obst.color == 4){
			if(obst.size == 1){
				result = Instantiate(car1, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car1White;
			}
			if(obst.size == 2){
				result = Instantiate(car2, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car2White;
			}
			if(obst.size == 3){
				result = Instantiate(car3, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car3White;
			}
			if(obst.size == 4){
				result = Instantiate(car4, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car4White;
			}
		}
		if(obst.color == 5){
			if(obst.size == 1){
				result = Instantiate(car1, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car1Yellow;
			}
			if(obst.size == 2){
				result = Instantiate(car2, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car2Yellow;
			}
			if(obst.size == 3){
				result =Instantiate(car3, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car3Yellow;
			}
			if(obst.size == 4){
				result = Instantiate(car4, obst.position, new Quaternion(0, 180, 0, 0)) as Transform;
				result.GetComponent<Renderer>().materials[0].mainTexture = car4Yellow;
			}
		}
		return result;
	}
	
	private void ProduceObstacles(){
		bool isTopObstacle = false;
		// The first car of a group gets the larger random gap in GetCarDistanceShift, and later
		// cars in the group are packed closer.
		if(produceCarCount == 0){
			isTopObstacle = true;
			produceCarCount = GetProduceCarCount();
		} else {
			isTopObstacle = false;
		}
		produceCarCount = produceCarCount - 1;
		Transform car = null;
		int carSize = GetCarSize();
		int carColor = GetCarColor();
		// GetCar returns a pooled or new car that is already textured for this size and colour.
		car = GetCar(carSize, carColor);
		CarAI carAI = car.GetComponent<CarAI>();
		
		carAI.speed = GetObstacleSpeed();
		carAI.isTurn = GetCarBehavior();
		carAI.color = carColor;
		carAI.size = carSize;
		// GetCarPostion reads both size and roadway, so both must be assigned before it is called;
		// roadway picks the lane x.
		carAI.roadway = GetRoadway();
		car.position = GetCarPostion(carAI, isTopObstacle);	
		// Size-4 cars replace initCarY with the per-road height from car4Y.
		if(carAI.size == 4){
			car.position = new Vector3(car.position.x, car4Y[Common.gameRoad], car.position.z);
		}
		car.rotation = initRoation;
		carAI.isEnable = true;
		carAI.turnCompleted = false;
		carAI.changeMaterialsFinished = false;
		carAI.startToTurnDistance = Random.Range(10, 25);
		// The car moves along z at the constant speed from GetObstacleSpeed through its rigidbody
		// velocity.
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, carAI.speed);
		car.GetComponent<Renderer>().enabled = true;
		// Re-enables the renderer and every child box collider, so a recycled car is visible and
		// collidable again.
		BoxCollider[] bcs = car.transform.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider bc in bcs){
			bc.enabled = true;
		}

		// Roadway 1 always gets turn direction 1 and roadway 3 always gets 0, while roadway 2
		// draws 0 or 1 from GetTurnLeftOrRight.
		if(carAI.isTurn){
			if(carAI.roadway == 1){
				carAI.turnDirection = 1;
			} else if(carAI.roadway == 3){
				carAI.turnDirection = 0;
			} else {
				carAI.turnDirection = GetTurnLeftOrRight();
			}
		}
	}
	
	/// <summary>
	/// Places the car at its lane x and initCarY. With no car ahead of z 0, it goes exactly 70
	/// ahead of the bike; otherwise it goes at the farthest car's z plus a gap from
	/// GetCarDistanceShift, pushed out to at least 70 ahead of the bike.
	/// </summary>
	private Vector3 GetCarPostion(CarAI current, bool isFirstCar){
		Vector3 result;
		GameObject maxZObst = GetObstaclesOfMaxZ();
		if(maxZObst == null){
			result = new Vector3(carStandardPostionX[current.roadway - 1], initCarY, 
			                     MotoControl.currentPostion.z + carDistanceForMoto);
		} else {
			CarAI carAi = maxZObst.GetComponent<CarAI>();
			float z = 0f;
			float standardDistance = carLength[carAi.size - 1] + carLength[current.size - 1];
			if(carAi.roadway == current.roadway){
				z = maxZObst.transform.position.z + GetCarDistanceShift(true, isFirstCar, standardDistance);
				// Example: with the bike at 100 and the farthest car at 120, a gap of 9 gives 129,
				// only 29 ahead, so z becomes 170.
				if(z - MotoControl.currentPostion.z < carDistanceForMoto){
					z = MotoControl.currentPostion.z + carDistanceForMoto;
				}
				result = new Vector3(carStandardPostionX[current.roadway - 1], initCarY, z);
			} else {
				z = maxZObst.transform.position.z + GetCarDistanceShift(false, isFirstCar, standardDistance);
				if(z - MotoControl.currentPostion.z < carDistanceForMoto){
					z = MotoControl.currentPostion.z + carDistanceForMoto;
				}
				result = new Vector3(carStandardPostionX[current.roadway - 1], initCarY, z);
			}
		}
		return result;
	}

	private float GetObstacleSpeed(){
        return 10.17016f;
	}
	
	/// <summary>
	/// Level 1 gives one car, and levels 2 to 6 give 1 to lv, since the int form of Random.Range
	/// excludes its upper bound. Higher even levels give 1 to 7, and higher odd levels give 1 to 5.
	/// </summary>
	private int GetProduceCarCount(){
		int result = 0;
		int lv = Common.gameLevel;
		int ramLen = lv + 1;
		if(lv == 1){ 
			result = 1;
		} else if (lv == 2){
			result = Random.Range(1, ramLen);
		} else if (lv == 3){
			result = Random.Range(1, ramLen);
		} else if (lv == 4){
			result = Random.Range(1, ramLen);
		} else if (lv == 5){
			result = Random.Range(1, ramLen);
		} else if (lv == 6){
			result = Random.Range(1, ramLen);
		} else if(lv % 2 == 0){
			result = Random.Range(1, 8);
		} else {
			result = Random.Range(1, 6);
		}
		return result;
	}
	
	private int GetRoadway(){
		// The int form of Random.Range excludes the upper bound, so this yields 1 to 3.
		int result = Random.Range(1, 4);
		//1: left, 2: center, 3: right
		return result;
	}
	
	private int GetCarColor(){
		// Yields 1 to 5, matching the five colour textures per size.
		return Random.Range(1, 6);
	}
	
	/// <summary>
	/// Returns true when ram reaches 5. For levels 1 to 6, ram runs from 1 to 4 + lv, so level 1
	/// turns with chance 1 in 5 and level 3 with 3 in 7. Higher even levels give 3 in 7, and higher
	/// odd levels give 6 in 10.
	/// </summary>
	private bool GetCarBehavior(){
		bool result = false;
		int ram = 0;
		int lv = Common.gameLevel;
		int fixnum = 5;
		int ramLen = fixnum + lv;
		if(lv == 1){
			ram = Random.Range(1, ramLen);
		} else if (lv == 2){
			ram = Random.Range(1, ramLen);
		} else if (lv == 3){
			ram = Random.Range(1, ramLen);
		} else if (lv == 4){
			ram = Random.Range(1, ramLen);
		} else if (lv == 5){
			ram = Random.Range(1, ramLen);
		} else if (lv == 6){
			ram = Random.Range(1, ramLen);
		} else if(lv % 2 == 0){
			ram = Random.Range(1, fixnum + 3);
		} else {
			ram = Random.Range(1, 11);
		}
		if(ram >= fixnum){
			result = true;
		}
		return result;
	}
	
	private int GetTurnLeftOrRight(){
		int result = Random.Range(0, 2);
		//0: left, 1: right
		return result;
	}

	/// <summary>
	/// Returns the car with the largest z above 0, or null if none is ahead of z 0. Cars parked
	/// behind the start, at z -60 and below, therefore never count.
	/// </summary>
	private GameObject GetObstaclesOfMaxZ(){
		GameObject result = null;
		float maxZ = 0f;
		foreach(GameObject car in cars)
		{
			if(maxZ < car.transform.position.z){
				maxZ = car.transform.position.z;
				result = car;
			}
		}
		return result;
	}

	/// <summary>
	/// ram runs from 1 to 14; sizes 1, 2, 3 and 4 take 6, 3, 2 and 3 of those values.
	/// </summary>
	private int GetCarSize(){
		int result = 1;
		int ram = Random.Range(1, 15);
		if(ram <= 6){
			result = 1;
		} else if(ram >= 7 && ram <= 9){
			result = 2;
		} else if(ram >= 10 && ram <= 11){
			result = 3;
		} else if(ram >= 12){
			result = 4;
		}
		return result;
	}

	/// <summary>
	/// The first car of a group gets 35 to 56 units (the float form of Random.Range). Other cars
	/// get 0.8 to 2 times standardDistance, raised to at least standardDistance; for example, 9
	/// gives 7.2 to 18, floored to 9.
	/// </summary>
	private float GetCarDistanceShift(bool isOnSameWay, bool isFirstCar, float standardDistance){
		float result = 0f;
		if(isFirstCar){
			result = Random.Range(carDistanceForMoto * 0.5f, carDistanceForMoto * 0.8f);
		} else {
			result = Random.Range(standardDistance * 0.8f, standardDistance * 2f);
		}
		if(result < standardDistance){
			result = standardDistance;
		}
		return result;
	}
	
	/// <summary>
	/// Takes the first pooled car of this size whose CarAI is disabled and clears its turn,
	/// material and restore flags. If none is free, it instantiates a new car parked behind the
	/// start.
	/// </summary>
	private Transform GetCar(int carSize, int carColor){
		CarAI carAI;
		Transform car = null;
		if(cars != null && cars.Length > 0){
			foreach(GameObject carObject in cars){
				if(carObject.GetComponent<CarAI>()){
					carAI = carObject.GetComponent<CarAI>();
					if(carAI.size == carSize && carAI.isEnable == false){
						car = carObject.transform;
						car.rotation = initRoation;
						carAI.turnCompleted = false;
						carAI.changeMaterialsFinished = false;
						carAI.startToRestore = false;
						break;
					}
				}
			}
		}
		if(car == null){
			// Each new car is parked a further 10 units back from initPosition.z.
			initZCount -= 10;
			Vector3 carPostion = new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount);
			if(carSize == 1){
				car = Instantiate(car1, carPostion, initRoation) as Transform;
			} 
			if(carSize == 2){
				car = Instantiate(car2,carPostion, initRoation) as Transform;
			} 
			if(carSize == 3){
				car = Instantiate(car3, carPostion, initRoation) as Transform;
			} 
			if(carSize == 4){
				// Size 4 uses the per-road height instead of initCarY.
				Vector3 carPostion4 = new Vector3(initPosition.x, car4Y[Common.gameRoad], 
			                            initPosition.z + initZCount);
				car = Instantiate(car4, carPostion4, initRoation) as Transform;
			}
			// Re-reads the tag so the new car joins the pool and the farthest-car scan.
			cars = GameObject.FindGameObjectsWithTag("Car");
		}
		
		//color: 1:黑, 2:蓝, 3:红, 4:白, 5:黄
		if(carColor == 1){
			if(carSize == 1){
				car.GetComponent<Renderer>().materials[0].mainTexture = car1Black;
			}
			if(carSize == 2){
				car.GetComponent<Renderer>().materials[0].mainTexture = car2Black;
			}
			if(carSize == 3){
				car.GetComponent<Renderer>().materials[0].mainTexture = car3Black;
			}
			if(carSize == 4){
				car.GetComponent<Renderer>().materials[0].mainTexture = car4Black;
			}
		}
		if(carColor == 2){
			if(carSize == 1){
				car.GetComponent<Renderer>().materials[0].mainTexture = car1Blue;
			}
			if(carSize == 2){
				car.GetComponent<Renderer>().materials[0].mainTexture = car2Blue;
			}
			if(carSize == 3){
				car.GetComponent<Renderer>().materials[0].mainTexture = car3Blue;
			}
			if(carSize == 4){
				car.GetComponent<Renderer>().materials[0].mainTexture = car4Blue;
			}
		}
		if(carColor == 3){
			if(carSize == 1){
				car.GetComponent<Renderer>().materials[0].mainTexture = car1Red;
			}
			if(carSize == 2){
				car.GetComponent<Renderer>().materials[0].mainTexture = car2Red;
			}
			if(carSize == 3){
				car.GetComponent<Renderer>().materials[0].mainTexture = car3Red;
			}
			if(carSize == 4){
				car.GetComponent<Renderer>().materials[0].mainTexture = car4Red;
			}
		}
		if(carColor == 4){
			if(carSize == 1){
				car.GetComponent<Renderer>().materials[0].mainTexture = car1White;
			}
			if(carSize == 2){
				car.GetComponent<Renderer>().materials[0].mainTexture = car2White;
			}
			if(carSize == 3){
				car.GetComponent<Renderer>().materials[0].mainTexture = car3White;
			}
			if(carSize == 4){
				car.GetComponent<Renderer>().materials[0].mainTexture = car4White;
			}
		}
		if(carColor == 5){
			if(carSize == 1){
				car.GetComponent<Renderer>().materials[0].mainTexture = car1Yellow;
			}
			if(carSize == 2){
				car.GetComponent<Renderer>().materials[0].mainTexture = car2Yellow;
			}
			if(carSize == 3){
				car.GetComponent<Renderer>().materials[0].mainTexture = car3Yellow;
			}
			if(carSize == 4){
				car.GetComponent<Renderer>().materials[0].mainTexture = car4Yellow;
			}
		}
		return car;
	}

	class Obstacle{
		public int size;
		public int color;
		public Vector3 position;
		public Obstacle()
		{}
	}
}
