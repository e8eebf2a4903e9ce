using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the gameplay view out on start; FadeIn and Hide are driven from outside.
/// </summary>
public class gameplay_Fade : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<Animator>().SetTrigger("FadeOut");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void FadeIn()
    {
       gameObject.GetComponent<Animator>().SetTrigger("FadeIn");
    }
    /// <summary>
    /// The 2.5 second wait lets the fade play out before the object is disabled.
    /// </summary>
    public IEnumerator Hide()
    {
        yield return new WaitForSeconds(2.5f);
        this.gameObject.SetActive(false);
    }


}
