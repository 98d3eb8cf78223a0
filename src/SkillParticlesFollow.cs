using UnityEngine;

/// <summary>
/// Keeps a skill effect half a unit above its hero each frame; it never destroys itself.
/// </summary>
public class SkillParticlesFollow : MonoBehaviour
{
    public Hero heroToFollow;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position = heroToFollow.transform.position + new Vector3(0, 0.5f, 0);
    }
}
