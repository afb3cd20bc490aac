// Stand-in for UnityEngine.UI: widgets that hold their values (text, sprite, colour, value) so a run can read a screen.
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    [SerializeField] private Color m_Color = Color.white;

    public Color color { get => m_Color; set => m_Color = value; }
}

public class Image : Graphic
{
    [SerializeField] private Sprite m_Sprite;
    [SerializeField] private Sprite m_OverrideSprite;

    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

    // As in Unity, reading it gives the sprite shown: the override, else the sprite.
    public Sprite overrideSprite { get => m_OverrideSprite ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
}

public class Text : Graphic
{
    [SerializeField] private string m_Text = "";

    public string text { get => m_Text; set => m_Text = value; }
}

public class Slider : MonoBehaviour
{
    [SerializeField] private float m_Value;

    public float value { get => m_Value; set => m_Value = value; }
}

public class Button : MonoBehaviour
{
    [SerializeField] private UnityEvent m_OnClick = new UnityEvent();

    public UnityEvent onClick => m_OnClick;
}

public class InputField : MonoBehaviour
{
    [SerializeField] private string m_Text = "";

    public string text { get => m_Text; set => m_Text = value; }
}

public class VerticalLayoutGroup : Behaviour
{
}
