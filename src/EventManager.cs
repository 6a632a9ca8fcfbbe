/*
 * Drives the difficulty curve from one running timer. Update advances timer, moves level through
 * four stages at 30, 75 and 120 seconds, then fires arrow, flamethrower and meteor events for the
 * current stage whenever the time since an event last fired exceeds that stage's cooldown. Awake
 * takes the ArrowEvent, MeteorEvent and FlameThrowerEvent components from the assigned objects, so
 * each object must carry its component. Instance is set by the first one to run Awake.
 */
using UnityEngine;

internal enum levels
{
    level1,
    level2,
    level3,
    level4
};

public class EventManager : MonoBehaviour
{
    public static EventManager Instance { get; private set; }




    [SerializeField] private GameObject arrowEventObject;
    private ArrowEvent arrowEvent;
    private float arrowEventCooldown;
    private float lastTimeArrowEvent;


    [SerializeField] private GameObject flameEventObject;
    private FlameThrowerEvent flameThrowerEvent;
    private float flameThrowerEventCooldown;
    private float lastTimeFlameEvent;

    [SerializeField] private GameObject meteorEventObject;
    private MeteorEvent meteorEvent;
    private float meteorThrowerEventCooldown;
    private float lastTimeMeteorEvent;

    /// <summary>
    /// Starts at its default, level1, the enum's first member.
    /// </summary>
    private levels level;

    /// <summary>
    /// Seconds accumulated since updates began; every cooldown and stage boundary is compared
    /// against it.
    /// </summary>
    public float timer;
    private float level1Duration = 30f;
    private float level2Duration = 45f;
    private float level3Duration = 45f;
    private float level4Duration = 60f;


    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(Instance);
        }
        arrowEvent = arrowEventObject.GetComponent<ArrowEvent>();
        meteorEvent = meteorEventObject.GetComponent<MeteorEvent>();
        flameThrowerEvent = flameEventObject.GetComponent<FlameThrowerEvent>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // The checks run in rising order so the last one that passes wins, e.g. at 80 s the first
        // two pass and level ends as level3.
        if (timer > level1Duration)
        {
            level = levels.level2;
        }
        if (timer > (level1Duration + level2Duration))
        {
            level = levels.level3;
        }
        if (timer > (level1Duration + level2Duration + level3Duration))
        {
            level = levels.level4;
        }

        switch (level)
        {
            case levels.level1:
                arrowEventCooldown = 8f;
                // lastTimeArrowEvent starts at 0, so the first volley comes once timer passes 8
                // seconds.
                if (timer > (lastTimeArrowEvent + arrowEventCooldown))
                {
                    arrowEvent.arrowSpeed = 5f;
                    arrowEvent.SpawnArrow(1);
                    lastTimeArrowEvent = timer;
                }
                break;

            case levels.level2:
                arrowEventCooldown = 7f;
                flameThrowerEventCooldown = 7f;
                meteorThrowerEventCooldown = 10f;
                // The meteor and flame last-fired times are still 0 on entering level2, so both
                // fire on its first frame because timer is already past 30.
                if (timer > (meteorThrowerEventCooldown + lastTimeMeteorEvent))
                {
                    meteorEvent.SpawnMeteor(1);
                    lastTimeMeteorEvent = timer;
                }


                if (timer > (lastTimeFlameEvent + flameThrowerEventCooldown))
                {
                    // Arms five random flamethrowers for a timed burst, once per 7 seconds.
                    flameThrowerEvent.startFlameThrowers(2);
                    lastTimeFlameEvent = timer;
                }

                if (timer > (lastTimeArrowEvent + arrowEventCooldown))
                {
                    arrowEvent.arrowSpeed = 7f;
                    arrowEvent.SpawnArrow(2);
                    lastTimeArrowEvent = timer;
                }
                break;

            case levels.level3:
               

                arrowEventCooldown = 5f;

              





                // Called each level3 frame with no cooldown, keeping every flamethrower switched
                // on.
                flameThrowerEvent.startFlameThrowers(3);

                // Uses the 10-second meteor cooldown left from level2, since level3 does not
                // assign it.
                if(timer > (meteorThrowerEventCooldown + lastTimeMeteorEvent))
                {
                    meteorEvent.SpawnMeteor(2);
                    lastTimeMeteorEvent = timer;
                }


                if (timer > (lastTimeArrowEvent + arrowEventCooldown))
                {
                   
                    arrowEvent.arrowSpeed = 7f;
                    arrowEvent.SpawnArrow(3);
                    lastTimeArrowEvent = timer;
                }
                break;

            case levels.level4:
                arrowEventCooldown = 4f;
                meteorThrowerEventCooldown = 7f;


                if(timer > (meteorThrowerEventCooldown + lastTimeMeteorEvent))
                {
                    // One meteor in addition to the batch of three, on the same cooldown.
                    meteorEvent.SpawnMeteor(1);
                    meteorEvent.SpawnMeteor(3);
                    lastTimeMeteorEvent = timer;
                }

                if (timer > (lastTimeArrowEvent + arrowEventCooldown))
                {
                    // Speed is written before each spawn; ArrowEvent applies arrowSpeed to every
                    // arrow in flight, so earlier volleys speed up as well.
                    arrowEvent.arrowSpeed = 9f;
                    arrowEvent.SpawnArrow(4);
                    lastTimeArrowEvent = timer;
                }
                break;

            default:
                break;
        }



    }
}
