/*
 * Opens fixed web pages in the system browser through Application.OpenURL, one per public method.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour {
    
    public void OpenPP()
    {
        Application.OpenURL("https://www.studio.example/privacy-policy-castle-smashers");
    }
    
    public void OpenCrd()
    {
        Application.OpenURL("https://www.studio.example");
    }
}
