/*
 * Button click handler that plays SoundManager's click sound when present, then loads the scene
 * named by scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UI = UnityEngine.UI;

public class LoadSelectedlevel : MonoBehaviour
{

    // change this to your scene name
    public string scene;

    public void OnClick()
    {
        if (SoundManager.Click) { SoundManager.Click.Play(); }
        SceneManager.LoadScene(scene);
    }



}
