/*
 * Both Start and Update are empty, so the component does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LeveLLoader : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }



}
