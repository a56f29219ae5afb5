/*
 * Same trigger logic as TreeOnLeft, but it drives its own flag, set on "Stage" contact and cleared
 * on exit.
 */
using UnityEngine;

[System.Serializable]
public class TreeOnRight : MonoBehaviour
{
    /// <summary>
    /// Kept apart from TreeOnLeft.ShowTree and shared by all instances of this class.
    /// </summary>
    public static bool ShowTree = false;
    public void  OnTriggerStay ( Collider other   ){
        if (other.gameObject.tag == "Stage")
            ShowTree = true;
    }
    public void  OnTriggerExit ( Collider other   ) {
        if (other.gameObject.tag == "Stage")
            ShowTree = false;
    }
}
