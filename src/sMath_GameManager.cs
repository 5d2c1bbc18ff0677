using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
/// <summary>
/// The passing state of a run, shared by the levels.
/// </summary>
public class sMath_EphemeralData
{
    // The levels read taps only while this is true.
    public bool b_input;
    public bool b_buttonBackState;
}
/// <summary>
/// The one manager of the whole run. It is not part of any scene, so it lasts across scene loads.
/// </summary>
public class sMath_GameManager
{
    static sMath_GameManager instance;
    public sMath_EphemeralData ephemeralData = new sMath_EphemeralData();
    public static sMath_GameManager getInstance()
    {
        if (instance == null)
        {
            instance = new sMath_GameManager();
        }
        return instance;
    }
    /// <summary>
    /// The object whose enabled 2D collider is under the mouse, or null over empty ground.
    /// </summary>
    public GameObject RayCast_obj()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null)
        {
            return hit.collider.gameObject;
        }
        return null;
    }
    public void PlayParticle(GameObject particle)
    {
        particle.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        particle.GetComponent<ParticleSystem>().Play();
    }
    /// <summary>
    /// Stops reading taps, then loads the next scene after the delay. The next scene starts with
    /// b_input false and enables it itself.
    /// </summary>
    public IEnumerator ChangeScene(string sceneName, float delay)
    {
        ephemeralData.b_input = false;
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneName);
    }
}
