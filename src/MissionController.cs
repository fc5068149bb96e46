using UnityEngine;

public class MissionController : MonoBehaviour
{
    public gamecontroller gameController;

    // Animal sets this five seconds after a startled animal runs away.
    public static bool missionFailingCondition;

    bool missionOver;

    void Start()
    {
        missionFailingCondition = false;
    }

    void Update()
    {
        if (missionOver)
            return;
        // A dead animal loses its Animal component, so the mission is won when none is left.
        if (missionFailingCondition)
        {
            missionOver = true;
            gameController.showLosePanel();
        }
        else if (FindObjectsOfType<Animal>().Length == 0)
        {
            missionOver = true;
            gameController.showWinPanel();
        }
    }

    /// <summary>
    /// The speed reward: every living animal goes back to its start speeds.
    /// </summary>
    public void RestoreSpeed()
    {
        foreach (Animal animal in FindObjectsOfType<Animal>())
        {
            animal.walkingSpeed = animal.startWalkingSpeed;
            animal.runningSpeed = animal.startRunningSpeed;
        }
    }
}
