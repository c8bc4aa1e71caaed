/*
 * Waits 2 seconds, then fades through black into the Menu scene via Initiate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    
    IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        Initiate.Fade("Menu", Color.black, 9.0f);
    }
}
