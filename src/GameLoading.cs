/*
 * After a 2 second wait, loads the Game scene in the background with activation held back. Each
 * frame it fills the Image to the load progress, and it activates the scene 1 second after
 * progress reaches 0.9, where Unity parks a held load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLoading : MonoBehaviour
{
    [SerializeField]
    Image LoadingAmount;
    AsyncOperation GoTonextScene;


    IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        GoTonextScene = SceneManager.LoadSceneAsync("Game");
        GoTonextScene.allowSceneActivation = false;
        while (!GoTonextScene.isDone)
        {
            LoadingAmount.fillAmount = GoTonextScene.progress;
            if (GoTonextScene.progress == 0.9f)
            {
                yield return new WaitForSeconds(1);
                GoTonextScene.allowSceneActivation = true;

            }
            yield return null;

        }
    }

}
