// Stand-in for the scene-fade asset: the fade is only visual, so Fade loads the named scene.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    public static void Fade(string scene, Color col, float multiplier) => SceneManager.LoadScene(scene);
}
