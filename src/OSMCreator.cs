using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Options for on-screen messages: where they go, their text style, and the part of the screen they
/// may appear in.
/// </summary>
public class OSMCreator : MonoBehaviour
{
    // OSMCreator used to create new OSMs in game. OSM Messages are basically just UI Text
    // that spawn messages during the game.

    [HeaderAttribute("Panel Access")]
    public GameObject Panel;
    public bool UsePath;
    public string PathToPanel;


    [HeaderAttribute("Message Properties")]
    [TextArea]
    public string MessageText;
    public Font Font;
    public int FontSize;
    public FontStyle FontStyle;
    public Color Color;

    [HeaderAttribute("Text Outline")]
    public Color OutlineColor = Color.black;
    public Vector2 OutlineSize = new Vector2(5, -5);

    [HeaderAttribute("Message Size")]
    public int MessageHeight = 96;
    public int MessageWidth = 300;

    [HeaderAttribute("Message Placement")]
    [SerializeField]
    [Range(0, 100)]
    [Tooltip("Messages will be bound between this percentage of the play window.")]
    private int m_horizontalArea = 75;
    public int HorizontalArea
    {
        get
        {
            return m_horizontalArea;
        }
    }

    [SerializeField]
    [Range(0, 100)]
    [Tooltip("Messages will be bound between this percentage of the play window.")]
    private int m_verticalArea = 75;
    public int VerticalArea
    {
        get
        {
            return m_verticalArea;
        }
    }

    private GameObject parent;
    private float centerScreen;
    // Start is called before the first frame update
    void Start()
    {
        centerScreen = Screen.width * 0.5f;
        // Half the screen width is refreshed every half second so window resizes are picked up.
        InvokeRepeating("GetScreenBounds", 0.5f, 0.5f);
    }

    void GetScreenBounds()
    {
        centerScreen = Screen.width * 0.5f;
    }

    // Allows new messages to be created from outside class
    // Has options for specific position on the screen

    public void CreateMessage(Vector2 msgPos)
    {

        if (!UsePath)
        {
            parent = Panel;
        }
        else
        {
            // The path lookup throws when nothing at PathToPanel exists.
            parent = GameObject.Find(PathToPanel).gameObject;
        }

        GameObject g = new GameObject { transform = { parent = parent.transform } };
        // A width of 1 combined with horizontal overflow lets the text run past its rect instead
        // of wrapping.
        int width = 1;
        // Height scales from a 1080 reference; a 96 high message on a 720 screen becomes 64.
        float screenHeightRatio = Screen.height / 1080f;
        int height = (int)(MessageHeight * screenHeightRatio);


        Text message = g.AddComponent<Text>();
        message.alignment = TextAnchor.MiddleCenter;
        message.text = MessageText;
        message.font = Font;
        message.fontSize = FontSize;
        message.fontStyle = FontStyle;
        message.color = Color;
        // Best fit can size the text anywhere from 1 to 300 regardless of FontSize.
        message.resizeTextForBestFit = true;
        message.resizeTextMinSize = 1;
        message.resizeTextMaxSize = 300;
        message.horizontalOverflow = HorizontalWrapMode.Overflow;
        message.verticalOverflow = VerticalWrapMode.Truncate;

        Outline outline = g.AddComponent<Outline>();
        outline.effectDistance = OutlineSize;
        if (outline.effectColor != OutlineColor)
            outline.effectColor = OutlineColor;

        RectTransform rect = g.GetComponent<RectTransform>();
        rect.anchoredPosition = Vector2.zero;
        // X is shifted left by a quarter of the screen width; at 1920 wide, a msgPos.x of 0 ends
        // up at -480.
        rect.localPosition = new Vector2(msgPos.x - (centerScreen * 0.5f), msgPos.y);
        rect.sizeDelta = new Vector2(width, height);

        g.name = message.text;
        // OnScreenMessage is added last, after the text and layout are fully set.
        g.AddComponent<OnScreenMessage>();

    }


    // Creates messages in random locations within border determined by
    // Horizontal area. Works in negative and positive screen coordingates.
    public void RandomLocationMessage()
    {

        // CreateMessage shifts x left by a quarter of the width, so with 1920 wide and 75% the
        // message lies evenly from -720 to 720.
        int x = (int)(centerScreen * 0.5f + Random.Range(-centerScreen, centerScreen) * (HorizontalArea * 0.01f));

        CreateMessage(new Vector2(x, 0));
    }
}
