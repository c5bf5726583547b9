// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture) and UIImageButton.
// Nothing is drawn: each widget holds the values the game sets.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    [SerializeField]
    private Color m_Color = Color.white;

    public Color color { get { return m_Color; } set { m_Color = value; } }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline
    }

    [SerializeField]
    private string m_Text = "";
    [SerializeField]
    private Effect m_EffectStyle;

    public string text { get { return m_Text; } set { m_Text = value; } }

    public Effect effectStyle { get { return m_EffectStyle; } set { m_EffectStyle = value; } }
}

public class UISprite : UIWidget
{
    [SerializeField]
    private string m_SpriteName;
    [SerializeField]
    private float m_FillAmount = 1f;

    public string spriteName { get { return m_SpriteName; } set { m_SpriteName = value; } }

    public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    [SerializeField]
    private Texture m_MainTexture;

    public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }
}

// Holds the sprite names of its four states; the game sets the target's sprite itself.
public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
}
