/*
 * Waits two seconds after the scene starts, then loads the MainMenu scene.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Helper.InvokeInSeconds(2f, () =>
        {
            Application.LoadLevel("MainMenu");
        }));
    }

    void Update()
    {

    }
}
