/*
 * Builds the game's arena in code and drives its input. The static constructor defines the Player
 * action map on a shared input asset, makes three prefabs as assets and registers Build as the
 * builder of scene 0. Load requests scene 0 and runs one frame; at the end of that frame the
 * loader destroys the old roots and calls Build. Build lays out the player, the managers, the
 * timer, the arrow spawns, the flamethrowers, the meteor event and the spikes, and wires their
 * private fields through Set. Between frames, Hold performs or cancels the asset's three actions.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part for the game: makes the assets once, lays out the arena as scene 0 and
/// holds the player's input. The camera shows x -9..9, y -5..5.
/// </summary>
public static class Arena
{
    /// <summary>
    /// Field initializers run before the static constructor body, so the asset and prefabs already
    /// exist when it adds actions and components. The prefabs are made while no scene is being
    /// built, so GameObject's constructor keeps them out of the scene and only their clones get
    /// frame calls.
    /// </summary>
    private static InputActionAsset inputAsset = new InputActionAsset();
    private static GameObject arrowPrefab = Prefab("Arrow", 0.8f, 0.3f);
    private static GameObject markerPrefab = Prefab("Marker", 0.5f, 0.5f);
    private static GameObject meteorPrefab = Prefab("Meteor", 0.8f, 0.8f);

    /// <summary>
    /// Every load after the first is a restart after a death.
    /// </summary>
    public static int loads;

    static Arena()
    {
        InputActionMap map = inputAsset.AddActionMap("Player");
        map.AddAction("Move");
        map.AddAction("Jump");
        map.AddAction("Roll");
        arrowPrefab.AddComponent<ArrowController>();
        markerPrefab.tag = "meteor";
        MeteorController meteor = meteorPrefab.AddComponent<MeteorController>();
        Set(meteor, "meteorSpeedMin", 8f);
        Set(meteor, "meteorSpeedMax", 12f);
        Set(meteor, "unlemPrefab", markerPrefab);
        // Registered here so that any first use of Arena, Load included, has the builder in place
        // before a load is processed.
        SceneManager.Register(0, Build);
    }

    /// <summary>
    /// Loads scene 0, or loads it again; its objects wake on the next frame.
    /// </summary>
    public static void Load()
    {
        // This only records the index; the scene is built at the end of the following Step.
        SceneManager.LoadScene(0);
        PlayerLoop.Step();
    }

    /// <summary>
    /// Holds Move at (x, y) and the Roll and Jump buttons as given, as a player's hands would.
    /// </summary>
    public static void Hold(float x, float y, bool roll, bool jump)
    {
        InputActionMap map = inputAsset.FindActionMap("Player");
        // Move counts as held only when an axis is nonzero, so Hold(0, 0, ...) cancels it instead
        // of performing a zero vector.
        Press(map.FindAction("Move"), x != 0 || y != 0, new Vector2(x, y));
        Press(map.FindAction("Roll"), roll, 1f);
        Press(map.FindAction("Jump"), jump, 1f);
    }

    private static void Press(InputAction action, bool held, object value)
    {
        if (held)
        {
            // Perform and Cancel do nothing while the action is disabled, so input held before the
            // scene enables its actions is dropped.
            action.Perform(value);
        }
        else
        {
            action.Cancel();
        }
    }

    private static void Build()
    {
        // Counts every build, the first load included, so the number of restarts is loads - 1.
        loads++;
        GameObject player = Place("Player", 0f, 0f);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        CharacterController character = player.AddComponent<CharacterController>();
        Set(character, "walkSpeed", 5f);
        Set(character, "rollSpeed", 15f);

        // The InputManager gets the same asset object that Hold performs actions on.
        Set(Place("InputManager", 0f, 0f).AddComponent<InputManager>(), "inputActionAsset", inputAsset);
        Place("SceneController", 0f, 0f).AddComponent<SceneController>();
        Place("AudioManager", 0f, 0f).AddComponent<AudioManager>();
        GameObject timer = Place("Timer", 0f, 0f);
        TextMeshProUGUI timerText = timer.AddComponent<TextMeshProUGUI>();
        timerText.text = "02:00";
        Set(timer.AddComponent<Timer>(), "timerTEXT", timerText);

        List<GameObject> spawns = new List<GameObject>();
        for (int row = 0; row < 8; row++)
        {
            // Eight spawn points just left of the view at x -9.5, one per unit row: row 0 gives y
            // -3.5 and row 7 gives y 3.5.
            spawns.Add(Place("ArrowSpawn", -9.5f, row - 3.5f));
        }
        GameObject arrowEvent = Place("ArrowEvent", 0f, 0f);
        ArrowEvent arrows = arrowEvent.AddComponent<ArrowEvent>();
        Set(arrows, "arrowPrefab", arrowPrefab);
        Set(arrows, "spawnPos", spawns);

        List<GameObject> up = new List<GameObject>();
        List<GameObject> down = new List<GameObject>();
        // Eight flamethrowers in all, each 1 by 2: one at y 4 and one at y -4 for each x.
        foreach (float x in new float[] { -6f, -2f, 2f, 6f })
        {
            up.Add(Hazard<FlameThrowerController>("FlameThrower", x, 4f, 1f, 2f));
            down.Add(Hazard<FlameThrowerController>("FlameThrower", x, -4f, 1f, 2f));
        }
        GameObject flameEvent = Place("FlameThrowerEvent", 0f, 0f);
        FlameThrowerEvent flames = flameEvent.AddComponent<FlameThrowerEvent>();
        Set(flames, "upFlameThrowers", up);
        Set(flames, "downFlameThrowers", down);

        GameObject meteorEvent = Place("MeteorEvent", 0f, 0f);
        MeteorEvent meteors = meteorEvent.AddComponent<MeteorEvent>();
        Set(meteors, "player", player);
        Set(meteors, "meteorPrefab", meteorPrefab);

        SpikeEvent spikeEvent = Place("SpikeEvent", 0f, 0f).AddComponent<SpikeEvent>();
        Set(spikeEvent, "leftSpikes", new List<GameObject> { Hazard<SpikeController>("Spike", -5f, 2f, 1f, 1f) });
        Set(spikeEvent, "midSpikes", new List<GameObject> { Hazard<SpikeController>("Spike", 0f, -2f, 1f, 1f) });
        Set(spikeEvent, "rightSpikes", new List<GameObject> { Hazard<SpikeController>("Spike", 5f, 2f, 1f, 1f) });

        EventManager eventManager = Place("EventManager", 0f, 0f).AddComponent<EventManager>();
        Set(eventManager, "arrowEventObject", arrowEvent);
        Set(eventManager, "flameEventObject", flameEvent);
        Set(eventManager, "meteorEventObject", meteorEvent);
    }

    /// <summary>
    /// Prefabs get only a collider here; the static constructor adds the parts that differ.
    /// </summary>
    private static GameObject Prefab(string name, float width, float height)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return prefab;
    }

    /// <summary>
    /// When this is called during Build, the new object enters the active scene at once, because
    /// GameObject's constructor checks whether a build is running.
    /// </summary>
    private static GameObject Place(string name, float x, float y)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, 0f);
        return obj;
    }

    private static GameObject Hazard<T>(string name, float x, float y, float width, float height) where T : MonoBehaviour
    {
        GameObject hazard = Place(name, x, y);
        hazard.AddComponent<Animator>();
        // This size is the hit box that the per-frame overlap test uses.
        hazard.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        hazard.AddComponent<T>();
        return hazard;
    }

    /// <summary>
    /// Sets a serialized field, private ones too, as the engine's scene loader would.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        // A misspelled or absent field name makes GetField return null, and SetValue then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
