/*
 * Starts loading the scene named strName asynchronously whenever Func is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Debuger : MonoBehaviour
{
    public string strName;

    public void Func()
    {
        SceneManager.LoadSceneAsync(strName);
    }
}
