using UnityEngine;

public class MenuIcon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The float cast avoids integer division. At 1920x1080 the aspect is about 1.78, so x ends
        // up near 222.
        float aspect = (float)Screen.width / Screen.height;
        Vector3 pos = this.transform.localPosition;
        pos.x = aspect * 125;
        this.transform.localPosition = pos;
    }
}
