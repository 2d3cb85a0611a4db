/*
 * Holds a fixed catalogue of three worlds with twelve levels each, and works out which world and
 * level the running scene belongs to. Level pairs a display name with a scene name and per-level
 * numbers, World groups levels, and LevelInfo keeps the static list. The Current properties
 * compare Application.loadedLevelName with each SceneName on every read, so they follow scene
 * loads without cached state, and they return -1 or null when the loaded scene belongs to no
 * world.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Level
{
    public string Name { get; set; }

    /// <summary>
    /// SceneName is the only key the Current lookups match against the loaded scene, so it must
    /// equal the scene's name exactly; a duplicate across worlds resolves to the earlier world, and
    /// a duplicate within one world makes CurrentLevel throw.
    /// </summary>
    public string SceneName { get; set; }
    public int Strokes { get; set; }
    public float TimeForStar { get; set; }
    public int StrokeForStar { get; set; }
}

public class LevelInfo
{
    /// <summary>
    /// Worlds is a public, mutable static list built once, when the class is first used; list order
    /// matters because the lookups take the first world whose levels contain the loaded scene.
    /// </summary>
    public static List<World> Worlds = new List<World>
    {
        new World
        {
            Name = "World 1",
            Levels = new List<Level>
            {
                new Level{Name = "Level 1", SceneName = "W1_L1",Strokes = 4, TimeForStar = 10.0f, StrokeForStar = 3},
                new Level{Name = "Level 2", SceneName = "W1_L2",Strokes = 4, TimeForStar = 10.0f, StrokeForStar = 3},
                new Level{Name = "Level 3", SceneName = "W1_L3",Strokes = 4, TimeForStar = 10.0f, StrokeForStar = 3},
                new Level{Name = "Level 4", SceneName = "W1_L4",Strokes = 4, TimeForStar = 10.0f, StrokeForStar = 3},
                new Level{Name = "Level 5", SceneName = "W1_L5",Strokes = 5, TimeForStar = 20.0f, StrokeForStar = 2},
                new Level{Name = "Level 6", SceneName = "W1_L6",Strokes = 6, TimeForStar = 40.0f, StrokeForStar = 3},
                new Level{Name = "Level 7", SceneName = "W1_L7",Strokes = 6, TimeForStar = 45.0f, StrokeForStar = 2},
                new Level{Name = "Level 8", SceneName = "W1_L8",Strokes = 4, TimeForStar = 40.0f, StrokeForStar = 1},
                new Level{Name = "Level 9", SceneName = "W1_L9",Strokes = 7, TimeForStar = 50.0f, StrokeForStar = 2},
                new Level{Name = "Level 10", SceneName = "W1_L10",Strokes = 5, TimeForStar = 30.0f, StrokeForStar = 2},
                new Level{Name = "Level 11", SceneName = "W1_L11",Strokes = 7, TimeForStar = 50.0f, StrokeForStar = 2},
                new Level{Name = "Level 12", SceneName = "W1_L12",Strokes = 8, TimeForStar = 60.0f, StrokeForStar = 3}
            }
        },
        new World
        {
            Name = "World 2",
            Levels = new List<Level>
            {
                new Level{Name = "Level 1", SceneName = "W2_L1",Strokes = 4, TimeForStar = 25.0f, StrokeForStar = 2},
                new Level{Name = "Level 2", SceneName = "W2_L2",Strokes = 4, TimeForStar = 25.0f, StrokeForStar = 2},
                new Level{Name = "Level 3", SceneName = "W2_L3",Strokes = 5, TimeForStar = 35.0f, StrokeForStar = 2},
                new Level{Name = "Level 4", SceneName = "W2_L4",Strokes = 5, TimeForStar = 30.0f, StrokeForStar = 2},
                new Level{Name = "Level 5", SceneName = "W2_L5",Strokes = 6, TimeForStar = 45.0f, StrokeForStar = 2},
                new Level{Name = "Level 6", SceneName = "W2_L6",Strokes = 6, TimeForStar = 45.0f, StrokeForStar = 2},
                new Level{Name = "Level 7", SceneName = "W2_L7",Strokes = 6, TimeForStar = 40.0f, StrokeForStar = 2},
                new Level{Name = "Level 8", SceneName = "W2_L8",Strokes = 7, TimeForStar = 55.0f, StrokeForStar = 2},
                new Level{Name = "Level 9", SceneName = "W2_L9",Strokes = 7, TimeForStar = 60.0f, StrokeForStar = 3},
                new Level{Name = "Level 10", SceneName = "W2_L10",Strokes = 4, TimeForStar = 30.0f, StrokeForStar = 1},
                new Level{Name = "Level 11", SceneName = "W2_L11",Strokes = 4, TimeForStar = 30.0f, StrokeForStar = 1},
                new Level{Name = "Level 12", SceneName = "W2_L12",Strokes = 6, TimeForStar = 55.0f, StrokeForStar = 2}
            }
        },
        new World
        {
            Name = "World 3",
            Levels = new List<Level>
            {
                new Level{Name = "Level 1", SceneName = "W3_L1",Strokes = 4, TimeForStar = 20.0f, StrokeForStar = 2},
                new Level{Name = "Level 2", SceneName = "W3_L2",Strokes = 7, TimeForStar = 45.0f, StrokeForStar = 1},
                new Level{Name = "Level 3", SceneName = "W3_L3",Strokes = 6, TimeForStar = 35.0f, StrokeForStar = 3},
                new Level{Name = "Level 4", SceneName = "W3_L4",Strokes = 6, TimeForStar = 40.0f, StrokeForStar = 2},
                new Level{Name = "Level 5", SceneName = "W3_L5",Strokes = 6, TimeForStar = 45.0f, StrokeForStar = 2},
                new Level{Name = "Level 6", SceneName = "W3_L6",Strokes = 7, TimeForStar = 50.0f, StrokeForStar = 2},
                new Level{Name = "Level 7", SceneName = "W3_L7",Strokes = 8, TimeForStar = 70.0f, StrokeForStar = 2},
                new Level{Name = "Level 8", SceneName = "W3_L8",Strokes = 7, TimeForStar = 55.0f, StrokeForStar = 2},
                new Level{Name = "Level 9", SceneName = "W3_L9",Strokes = 5, TimeForStar = 50.0f, StrokeForStar = 1},
                new Level{Name = "Level 10", SceneName = "W3_L10",Strokes = 7, TimeForStar = 70.0f, StrokeForStar = 1},
                new Level{Name = "Level 11", SceneName = "W3_L11",Strokes = 6, TimeForStar = 65.0f, StrokeForStar = 1},
                new Level{Name = "Level 12", SceneName = "W3_L12",Strokes = 9, TimeForStar = 90.0f, StrokeForStar = 2}
            }
        }
    };

    public static int CurrentWorldIndex
    {
        get
        {
            // Returns -1 when no level anywhere has the loaded scene's name, such as a menu scene;
            // for scene W2_L3 the search reaches the second world and returns 1.
            return Worlds.FindIndex(w => w.Levels.Any(l => l.SceneName == Application.loadedLevelName));
        }
    }

    public static int CurrentLevelIndex
    {
        get
        {
            // Reading CurrentWorld once and reusing it keeps the world and the index from the same
            // scan; for scene W3_L12 this yields 11, and an unknown scene gives -1 without
            // searching levels again.
            World world = CurrentWorld;
            return world != null ? world.Levels.FindIndex(l => l.SceneName == Application.loadedLevelName) : -1;
        }
    }

    public static World CurrentWorld
    {
        get
        {
            // A linear scan over every level of every world on each read, matching
            // CurrentWorldIndex but returning the World itself.
            foreach (World world in Worlds)
            {
                if (world.Levels.Any(l => l.SceneName == Application.loadedLevelName))
                    return world;
            }

            return null;
        }
    }

    public static Level CurrentLevel
    {
        get
        {
            World world = CurrentWorld;
            // SingleOrDefault throws InvalidOperationException if this world holds two levels with
            // the loaded SceneName; a null result only comes from the no-world branch, since the
            // world was found by the same match.
            return world != null ? world.Levels.SingleOrDefault(l => l.SceneName == Application.loadedLevelName) : null;
        }
    }
}

/// <summary>
/// Every Current lookup enumerates Levels, so a World added to LevelInfo.Worlds with a null Levels
/// list makes those lookups throw.
/// </summary>
public class World
{
    public string Name { get; set; }
    public List<Level> Levels { get; set; }
}
