using UnityEngine;

/// <summary>
/// The script on the object tagged "Player", which carries the stack of collected cubes.
/// </summary>
public class Player : MonoBehaviour
{
    public Animator charanim;
    public GameObject character;
}
