// Stand-in for NGUI, the UI library, which can't be had here: the widgets the game's scripts set,
// holding what they show. Own code, written from the game's calls.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public class UIProgressBar : MonoBehaviour
{
    // Called with the new value whenever the value is set.
    public System.Action<float> onChange;
    float mValue;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            if (onChange != null) onChange(value);
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIGrid : MonoBehaviour
{
    public int maxPerLine = 4;
    public float cellWidth = 100;
    public float cellHeight = 100;

    // Lays the active children out in rows.
    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform child = transform.GetChild(c);
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, 0);
            i++;
        }
    }
}
