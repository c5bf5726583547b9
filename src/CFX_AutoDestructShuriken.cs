/*
 * Once enabled, checks every half second whether the particle system, including its children, is
 * still alive. When it is not, it either deactivates or destroys the object, then stops checking.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        // Runs again on each enable, so a deactivated and reused object resumes polling.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                    gameObject.SetActive(false);
                else
                    GameObject.Destroy(gameObject);
                break;
            }
        }
    }
}
