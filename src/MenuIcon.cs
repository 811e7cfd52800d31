using UnityEngine;

public class MenuIcon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        float k = (float)Screen.width / Screen.height;
        Vector3 pos = this.transform.localPosition;
        pos.x = k * 125;
        this.transform.localPosition = pos;
    }
}
