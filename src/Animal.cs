/*
 * Moves a NavMesh animal between random child points of a waypoint object, idling two seconds at
 * each arrival and cross-fading legacy Animation clips to match. startRunning raises its speed,
 * then after runAwayTime sends it to runningPoint and sets the mission failing flag five seconds
 * later; dieFunction stops it and removes this component.
 */
using UnityEngine;
using UnityEngine.AI;

public class Animal : MonoBehaviour
{
    private NavMeshAgent agent;
    public GameObject pointGameobjectToMove;
    public Transform runningPoint;

    public Transform[] pointsToMove;
    private float distance;
    private bool isRunning = false;
    private bool isMoving = true;

    private bool runningAway = false;
    private bool isDead = false;
    public int movingPointsCounter = 1;

    private int randomNumber = 0;
    public float runAwayTime;

    public float startWalkingSpeed;
    public float startRunningSpeed;

    [HideInInspector]
    public float walkingSpeed;
    [HideInInspector]
    public float runningSpeed;

    public string idleAnimationString;
    public string walkingAnimationString;
    public string dieAnimationString;
    public string runAnimationString;


    // Use this for initialization
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // GetComponentsInChildren includes the parent's own Transform at index 0, so usable points
        // start at index 1.
        pointsToMove = pointGameobjectToMove.transform.GetComponentsInChildren<Transform>();
        agent.destination = pointsToMove[movingPointsCounter].position;
        transform.position = pointsToMove[generatingRandomNumber()].position;

        // For displayStatus 2, 3 or 4 both speeds rise by half, e.g. a start running speed of 4
        // becomes 6.
        if(AdManager.displayStatus == 2 || AdManager.displayStatus == 3 || AdManager.displayStatus == 4)
        {
            runningSpeed = startRunningSpeed + (startRunningSpeed * 0.50f);
            walkingSpeed = startWalkingSpeed + (startWalkingSpeed * 0.50f);
        }
        else
        {
            runningSpeed = startRunningSpeed;
            walkingSpeed = startWalkingSpeed;
        }


    }

    int generatingRandomNumber()
    {
        // Integer Random.Range excludes its upper bound, giving an index from 1 to Length-1.
        randomNumber = Random.Range(1, pointsToMove.Length);
       return randomNumber;
    }


    // Update is called once per frame
    void Update()
    {
        distance = agent.remainingDistance;
        if (distance < 1)
        {
            if (!isRunning)
            {
                // isMoving makes the two-second pause get scheduled once per arrival, though
                // Update keeps seeing the short distance every frame until changingPoint runs.
                if (isMoving)
                {
                    isMoving = false;
                    GetComponent<Animation>().CrossFade(idleAnimationString);
                    GetComponent<NavMeshAgent>().speed = 0;
                    Invoke("changingPoint", 2f);
                }
            }
            else
            {
                isMoving = false;
                if (!runningAway)
                {
                    // While running, a new point is chosen at once with no pause, until runAway
                    // sets runningAway.
                    changingPoint();
                }
            }
        }
    }

    void changingPoint()
    {
        if (!isMoving)
        {
            isMoving = true;
            if (!isRunning)
            {
                GetComponent<NavMeshAgent>().speed = walkingSpeed;
                GetComponent<Animation>().CrossFade(walkingAnimationString);
            }
            else
            {
                GetComponent<NavMeshAgent>().speed = runningSpeed;
                GetComponent<Animation>().CrossFade(runAnimationString);
            }
            // The counter wraps to 1 on reaching Length, e.g. 4 then 1 with five transforms.
            movingPointsCounter = movingPointsCounter + 1;

            if (movingPointsCounter >= pointsToMove.Length)
            {
                movingPointsCounter = 1;
            }
            agent.destination = pointsToMove[generatingRandomNumber()].position;
        }
    }


    public void startRunning()
    {
        isRunning = true;
        GetComponent<NavMeshAgent>().speed = runningSpeed;
        GetComponent<Animation>().CrossFade(runAnimationString);
        Invoke("runAway",runAwayTime);
    }

    public void runAway()
    {
        // The failing flag is scheduled before the isDead check, so it follows five seconds later
        // either way.
        Invoke("failingCondition", 5f);
        if (!isDead)
        {
            runningAway = true;
            agent.destination = runningPoint.position;
        }
    }

    void failingCondition()
    {
       MissionController.missionFailingCondition = true;
    }


    public void dieFunction()
    {

        // A stored preference of 1 mutes the AudioSource; any other value plays it.
        if (PlayerPrefs.GetInt(PP.soundPreference) == 1)
        {
            gameObject.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            gameObject.GetComponent<AudioSource>().Play();
        }

        gameObject.GetComponent<MapMarker>().isActive = false;
        isDead = true;
        Debug.Log("Death Function Called");
        agent.Stop();
        GetComponent<Animation>().CrossFade(dieAnimationString);
        // Only this component is removed, so Update and wandering stop while the GameObject stays
        // for the death animation.
        Destroy(gameObject.GetComponent<Animal>());

    }

}
