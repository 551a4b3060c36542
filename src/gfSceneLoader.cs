/*
 * Loads sceneName delaySec seconds after this object starts, via Invoke.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gfSceneLoader : MonoBehaviour
{
    public string sceneName;
    public float delaySec;

	// Use this for initialization
	void Start () 
    {
        Invoke("LoadScene",delaySec);
	}

    void LoadScene()
    {
        Application.LoadLevel(sceneName);
    }
}
