using UnityEngine;

/// <summary>
/// Writes every level's settings to PlayerPrefs. On a first run, when a level has no "Locked" key
/// yet, every level after the first is stored locked; a level once unlocked stays unlocked.
/// </summary>
public class LevelData : MonoBehaviour
{
    // One row a level: cans to knock, balls (0 = unlimited), seconds (0 = no limit), and air,
    // sliding and lower bombs (1 = on). A level has a ball limit or a time limit, not both.
    private static readonly int[,] Levels =
    {
        { 3, 5, 0, 0, 0, 0 },
        { 5, 0, 60, 1, 0, 0 },
        { 6, 10, 0, 0, 1, 1 },
    };

    void Awake()
    {
        for (int i = 0; i < Levels.GetLength(0); i++)
        {
            int level = i + 1;
            PlayerPrefs.SetInt("Level" + level + "Can", Levels[i, 0]);
            PlayerPrefs.SetInt("Level" + level + "Ball", Levels[i, 1]);
            PlayerPrefs.SetFloat("Level" + level + "Time", Levels[i, 2]);
            PlayerPrefs.SetInt("Level" + level + "Bomb", Levels[i, 3]);
            PlayerPrefs.SetInt("Level" + level + "SlidingBomb", Levels[i, 4]);
            PlayerPrefs.SetInt("Level" + level + "LowerBomb", Levels[i, 5]);

            if (level > 1 && !PlayerPrefs.HasKey("Level" + level + "Locked"))
            {
                PlayerPrefs.SetInt("Level" + level + "Locked", 1);
            }
        }
        PlayerPrefs.Save();
    }
}
