/*
 * Raises a static flag while a collider tagged "Stage" stays in this object's trigger, and clears
 * it when that collider exits.
 */
using UnityEngine;

[System.Serializable]
public class TreeOnLeft : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance sets and clears this same flag.
    /// </summary>
    public static bool ShowTree = false;
    public void  OnTriggerStay ( Collider other   ){
        if (other.gameObject.tag == "Stage")
            ShowTree = true;
    }
    public void  OnTriggerExit ( Collider other   ){
        if (other.gameObject.tag == "Stage")
            ShowTree = false;
    }
}
