using UnityEngine;

/// <summary>
/// Scene-wide singleton holding the level's panels, effects and stage colours.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public GameObject LF;
    public GameObject LC;
    public GameObject Particle;
    public GameObject taptoplay;
    public GameObject Privacypolicy;
    public ParticleSystem LCEffect1;
    public ParticleSystem LCEffect2;
    public Color[] Obstaclecolors;
    public Color[] colors;

    void Awake()
    {
        instance = this;
    }
}
