/*
 * Each scene load empties the engine's behaviour list, creates the behaviours through add, sets
 * their tuning values and runs one frame so that Start has run before the caller looks. add gives
 * every public GameObject, Text, Image and Button field a fresh object. bigRocket and character
 * keep the objects of the last scene that set them. The engine clock and frame count are not reset
 * between loads, so time keeps growing across them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes as the editor would, with every inspector field filled, and runs
/// frames; the example and the tests share it.
/// </summary>
public static class Scenes
{
    public static SingleBigRocketManager bigRocket;
    public static CharacterManager character;

    public static void planet()
    {
        // Without this, behaviours from an earlier load would still get Update and their
        // coroutines.
        Engine.clear();
        var ui = add<UIManager>();
        // Every new GameObject starts active, so the two prize panels are hidden by hand before
        // the first frame.
        ui.idlePrizePanel.SetActive(false);
        ui.bossPrizePanel.SetActive(false);
        ui.gridLayoutParentGo.AddComponent<RectTransform>().rect = new Rect { width = 1000 };
        ui.gridLayoutParentGo.AddComponent<GridLayoutGroup>();

        var upgrades = add<UpgradeValueManager>();
        // All five upgrades share the multipliers 10 and 0.1; the money the tests expect follows
        // from them.
        upgrades.u1_first_multiplier = upgrades.u2_first_multiplier = upgrades.u3_first_multiplier = upgrades.u4_first_multiplier = upgrades.u5_first_multiplier = 10;
        upgrades.u1_second_multiplier = upgrades.u2_second_multiplier = upgrades.u3_second_multiplier = upgrades.u4_second_multiplier = upgrades.u5_second_multiplier = 0.1;

        var game = add<GameController>();
        // A plain rocket flies 10 units at 5 a second, two seconds or 120 frames when
        // getGravityExtraSpeed adds nothing.
        game.rocketDistance = 10;
        game.rocketSpeed = 5;
        game.planetHealth = 100;
        game.bigRocketDamageMultiplier = 5;

        add<AdManager>();
        bigRocket = add<SingleBigRocketManager>();
        run(1);
    }

    public static void terrain()
    {
        Engine.clear();
        var map = add<MapDestructions>();
        // map.txt is read from the program's own folder, not from the working folder.
        map.mapText = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "map.txt")));
        character = add<CharacterManager>();
        character.map = map;
        character.body = new GameObject().transform;
        // The character starts at y 22; the terrain test expects it resting at y -12 after 60
        // frames.
        character.transform.localPosition = new Vector3(0, 22, 0);
        run(1);
    }

    // Each object and UI element the behaviour's fields point at gets its own GameObject.
    static T add<T>() where T : MonoBehaviour, new()
    {
        // AddComponent calls Awake before the loop below fills the fields, so Awake sees them
        // unset and only Start, in the first frame, sees them filled.
        var behaviour = new GameObject().AddComponent<T>();
        // Only public fields are listed; fields of other types are left for the caller to set.
        foreach (var field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(behaviour, new GameObject());
            else if (field.FieldType == typeof(Text))
                field.SetValue(behaviour, new GameObject().AddComponent<Text>());
            else if (field.FieldType == typeof(Image))
                field.SetValue(behaviour, new GameObject().AddComponent<Image>());
            else if (field.FieldType == typeof(Button))
                field.SetValue(behaviour, new GameObject().AddComponent<Button>());
        }
        return behaviour;
    }

    /// <summary>Runs frames at 60 frames a second.</summary>
    public static void run(int frames)
    {
        // Each frame is a fixed 1/60 second, so N frames move the clock by N/60 seconds whatever
        // the real time.
        for (int i = 0; i < frames; i++)
            Engine.frame(1f / 60);
    }

    public static void hold(KeyCode key, int frames)
    {
        // The key is seen at the start of the next frame, so it counts as down on the first of
        // these frames and is up again from the frame after the last; with 0 frames it is never
        // seen.
        Input.setKey(key, true);
        run(frames);
        Input.setKey(key, false);
    }
}
