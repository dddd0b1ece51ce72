/*
 * Holds the animator's "reload" flag true from the frame R goes down until the frame it is
 * released.
 */
using UnityEngine;

public class reload : MonoBehaviour
{
    public Animator anim;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            anim.SetBool("reload", true);         
        }
        if (Input.GetKeyUp(KeyCode.R))
        {
            anim.SetBool("reload", false);
            
        }
    }
}
