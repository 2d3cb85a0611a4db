using UnityEngine;
using System.Linq;

/// <summary>
/// Stars for a cleared level: one for clearing it, one more within TimeForStar and one more
/// within StrokeForStar strokes. The best count is kept in PlayerPrefs under the level's
/// SceneName, which the level picker reads.
/// </summary>
public static class StarManager {

	/// <summary>
	/// Set when play begins after the fly-through and when the ball reaches the hole.
	/// </summary>
	public static float startTime;
	public static float endTime;

	/// <summary>
	/// The level after the current one in the same world, or null at the world's end.
	/// </summary>
	public static Level NextLevel {
		get {
			return LevelInfo.CurrentWorld.Levels.ElementAtOrDefault(LevelInfo.CurrentLevelIndex + 1);
		}
	}

	/// <summary>
	/// Keeps the best count and makes the next level playable (0 stars) when it has no record.
	/// Returns the stars earned this time.
	/// </summary>
	public static int SaveStars() {
		Level level = LevelInfo.CurrentLevel;
		int stars = 1;

		if (endTime - startTime <= level.TimeForStar) {
			stars++;
		}

		if (level.Strokes - StrokeManager.strokesLeft <= level.StrokeForStar) {
			stars++;
		}

		if (stars > PlayerPrefs.GetInt(level.SceneName, -1)) {
			PlayerPrefs.SetInt(level.SceneName, stars);
		}

		Level nextLevel = NextLevel;

		if (nextLevel != null && !PlayerPrefs.HasKey(nextLevel.SceneName)) {
			PlayerPrefs.SetInt(nextLevel.SceneName, 0);
		}

		return stars;
	}
}
