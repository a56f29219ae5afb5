using UnityEngine;

[System.Serializable]
public class TreeOnRight : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all TreeOnRight instances; set every physics step while Stage stays,
    /// cleared on any Stage exit.
    /// </summary>
    public static bool da = false;
    public void  OnTriggerStay ( Collider other   ){
        if (other.gameObject.tag == "Stage")
            da = true;
    }
    public void  OnTriggerExit ( Collider other   ) {
        if (other.gameObject.tag == "Stage")
            da = false;
    }
}
