/*
 * Spawns a random obstacle prefab on a timer while running, and a medkit on its own 45-second
 * timer, at random points in front of the spawner. Play and Stop gate both timers through Update.
 * The static objectSpeed is read by each spawned obstacle as its launch force, and
 * IncreaseObjectSpeed raises it while shortening the spawn interval.
 */
using UnityEngine;

public class SpawnObject : MonoBehaviour {

	public GameObject Chair;
	public GameObject Vial;
	public GameObject Microscope;
	public GameObject TestTube, Flask;
    [SerializeField]
    private GameObject MediKit;
	/// <summary>
	/// Seconds between obstacles; ResetObjectSpeed sets it to 1.5 and IncreaseObjectSpeed never
	/// lets it drop below 0.25.
	/// </summary>
	private float spawnRate = 0.75f;
	private float nextSpawn;
    private float medkitSpawnTime = 45f;
    private float medikSpawn;

    private bool isRunning;
    private bool isRunningMedik;

    public static float objectSpeed = 15000;

    private float minObjectSpeed = 15000f;
    private float objectSpeedIncrement = 5000f;
    private float spawnRateIncrement = 0.25f;

	// Use this for initialization
	void Start () {     
        // The medkit timer starts here rather than in Play, so if Play comes more than 45 s later
        // the first medkit appears on the first running frame; nextSpawn starts at 0, so the first
        // obstacle does too.
        medikSpawn = Time.time + medkitSpawnTime;        
    }

    void Update()
    {
        if (!isRunning)
            return;

        CheckIfSpawn();

        if (isRunningMedik)
            checkIfMedik();
    }

    private void checkIfMedik()
    {
        if (medikSpawn < Time.time)
        {
            // x and y are absolute world coordinates; only z comes from the spawner's position.
            float x = Random.Range(-500f, 500f);
            float y = Random.Range(0f, 200f);
            Vector3 tempVector = new Vector3(x, y, transform.position.z);
            Instantiate(MediKit, tempVector, Quaternion.identity);
            medikSpawn = Time.time + medkitSpawnTime;
        }
    }

	void CheckIfSpawn()
	{
		if (nextSpawn < Time.time) 
		{
			spawnObject();
			nextSpawn = Time.time + spawnRate;
		}
	}

    public void IncreaseObjectSpeed()
    {
        // Worked from the start values: 15000/0.75 becomes 20000/0.5, then 25000/0.25, then
        // 30000/0.25, where both clamps hold.
        objectSpeed += objectSpeedIncrement;
        if (objectSpeed >= 30000)
            objectSpeed = 30000;

        spawnRate -= spawnRateIncrement;
        if (spawnRate <= 0.25f)
            spawnRate = 0.25f;
    }

    public void ResetObjectSpeed()
    {
        objectSpeed = minObjectSpeed;
        spawnRate = 1.5f;
    }

	void spawnObject()
	{
        float x = Random.Range(-500f, 500f);
        float y = Random.Range(0f, 300f);
        Vector3 tempVector = new Vector3(x, y, transform.position.z);
		randomObject(tempVector);
	}

	void randomObject(Vector3 position)
	{
        // The integer overload excludes its maximum, so rand is 0 to 4 and each of the five
        // prefabs has an equal chance.
        int rand = Random.Range(0,5);
		switch(rand) 
		{
		    case 0:
                Instantiate(Chair,position,Quaternion.identity);
                break;
		    case 1:
                Instantiate(Vial,position,Quaternion.identity);
                break;
		    case 2:
                Instantiate(Microscope,position,Quaternion.identity);
                break;
            case 3:
                Instantiate(Flask, position, Quaternion.identity);
                break;
            case 4:
                Instantiate(TestTube, position, Quaternion.identity);
                break;
		    default:
		        break;
		}
	}

    public void Play()
    {
        isRunning = true;
        ActivateMedik();
    }

    public void Stop()
    {
        isRunning = false;
        DeActivateMedik();
    }

    public void ActivateMedik()
    {
        isRunningMedik = true;
    }

    public void DeActivateMedik()
    {
        isRunningMedik = false;
    }
}
