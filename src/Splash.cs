/*
 * Loads the scene at build index 1 one second after Awake, calling the method by name through
 * Invoke.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

    void Awake()
    {
        Invoke("GoToSC_DHR_MAIN", 1.0f);
    }

    void GoToSC_DHR_MAIN()
    {
        SceneManager.LoadScene(1);
    }

}
