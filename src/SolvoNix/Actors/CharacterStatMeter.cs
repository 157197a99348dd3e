/*
 * Shows one stat of an actor as a text label and/or a progress meter. Awake finds the parent
 * Canvas and CanvasGroup. Start and Update keep searching for the actor until one with character
 * data is found. Each frame, a world-space meter turns to face the camera and fades its canvas
 * group according to the actor's readiness. UpdateMeters then reads the chosen stat, works out a
 * percent, writes the label and eases the meter toward that percent. With useLucidActor off, the
 * lookup is skipped, and only PremiumCurrency and Score read from LocalGame; every other stat
 * still reads the actor field.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoNix.Actors
{
public class CharacterStatMeter : MonoBehaviour
{
    [HideInInspector]
    public TextFieldType textFieldType;
    [HideInInspector]
    public ProgressMeterType progressMeterType;
    [HideInInspector]
    public TextMeshProUGUI textMeshProField;
    [HideInInspector]
    public Text unityTextField;
    [HideInInspector]
    public Slider progressMeterSlider;
    [HideInInspector]
    public Image progressMeterImage;
    [HideInInspector]
    public RawImage rawMeterImage;
    [HideInInspector]
    public bool autoFindPlayer = false;
    [HideInInspector]
    public bool useLucidActor = true;
    [HideInInspector]
    public Actors.LucidActor actor;
    [HideInInspector]
    public bool displayPercentage = true;
    [HideInInspector]
    public bool displayValue = true;
    [HideInInspector]
    public bool displayMinMaxValues = true;
    [HideInInspector]
    public bool useWorldSpace = true;
    [HideInInspector]
    public ActorCharacterData.CharacterStats sourceStat;
    [HideInInspector]
    public bool useTwoLines = false;
    /// <summary>
    /// Largest change in fill per second. At 3.14 a full 0-to-1 sweep takes about 0.32 s.
    /// </summary>
    [HideInInspector, Range(.01f, 10f)]
    public float meterAnimationSpeed = 3.141597f;
    /// <summary>
    /// Fading in sets alpha to 1 on its first step, so this value only has to be above 0 for that
    /// step to run.
    /// </summary>
    [HideInInspector]
    public float fadeInTime = .25f;
    /// <summary>
    /// Only its value at time 0 is read, in Awake, as the starting alpha.
    /// </summary>
    [HideInInspector]
    public AnimationCurve fadeInCurve = new AnimationCurve();
    [HideInInspector]
    public float fadeOutTime = 2f;
    /// <summary>
    /// Sampled with time normalised to 0..1 over fadeOutTime; at fadeOutTime 2, one second in reads
    /// the curve at 0.5.
    /// </summary>
    [HideInInspector]
    public AnimationCurve fadeOutCurve = new AnimationCurve();
    /// <summary>
    /// Only affects the RawImage meter, whose alpha then moves toward 1 - percent instead of
    /// percent.
    /// </summary>
    [HideInInspector]
    public bool reverseEval = false;
    Canvas canvas;
    CanvasGroup canvasGroup;
    Camera camera;
    /// <summary>
    /// Null until the first fade, so the first damaged frame compares unequal and starts a fade
    /// whichever direction it is.
    /// </summary>
    bool? fadingIn;

    public enum TextFieldType { None, TextMeshPro, UnityText }
    public enum ProgressMeterType { None, Image, Slider, RawImage }

    private void Awake()
    {
        canvas = GetComponentInParent<Canvas>();

        // A world-space canvas stays hidden until an actor is known; fading in turns it back on.
        if(useLucidActor && !actor && useWorldSpace)
            canvas.enabled = false;

        canvasGroup = GetComponentInParent<CanvasGroup>();

        // Starts the group at the fade-in curve's first value, so the meter begins at that
        // visibility before any fade runs.
        if(canvasGroup)
            canvasGroup.alpha = fadeInCurve.Evaluate(0);
    }
    private void Start()
    {
        // Cached once here; Update looks again whenever it is missing, such as before a main
        // camera exists.
        camera = Camera.main;

        if (useLucidActor)
            LocateActor();
    }
    void Update()
    {
        if (useLucidActor)
        {
            // Until an actor with character data is found, each frame only retries the lookup and
            // draws nothing.
            if (!actor || !actor.character)
            {
                LocateActor();
                return;
            }
        }

        if (!camera)
            camera = Camera.main;
        
        if (useWorldSpace && camera)
            ShowWorldSpaceMeter();

        UpdateMeters();
    }
    /// <summary>
    /// Each lookup runs only if the ones before found nothing, in this order: player controller,
    /// own object, parents, children, then the object tagged Player.
    /// </summary>
    void LocateActor()
    {
        if (!useLucidActor)
            return;

        // With no PlayerController in the scene the lookups below are tried.
        if (autoFindPlayer)
            actor = FindObjectOfType<PlayerController>()?.GetComponent<LucidActor>();

        if (!actor)
            actor = GetComponent<LucidActor>();

        if (!actor)
            actor = GetComponentInParent<LucidActor>();

        if (!actor)
            actor = GetComponentInChildren<LucidActor>();


        if (!actor)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");

            if (player)
                actor = player.GetComponent<LucidActor>();
        }
    }
    void ShowWorldSpaceMeter()
    {
        if (!useLucidActor)
            return;

        // Turns the meter so its forward axis runs along the line from the camera through the
        // meter.
        transform.rotation = Quaternion.LookRotation(transform.position - camera.transform.position);

        // Only damaged actors fade, so a meter at full health keeps whatever visibility it last
        // had. A fade starts only when the way it fades changes, stopping the one before.
        bool fadeIn = actor.readinessState != Actors.LucidActor.ReadinessStates.Inactive;
        if ((actor.character.health < actor.character.maxHealth || !useWorldSpace) && fadeIn != fadingIn)
        {
            fadingIn = fadeIn;
            StopAllCoroutines();
            if (fadeIn)
                StartCoroutine(CanvasGroupFadeIn(true, fadeInTime));
            else
                StartCoroutine(CanvasGroupFadeIn(false, fadeOutTime));
        }
    }
    /// <summary>
    /// With skipFadin true (fading in), the canvas turns on and alpha jumps to 1 on the first step.
    /// With false, alpha follows fadeOutCurve over fadeTime and the canvas is then switched off.
    /// ShowWorldSpaceMeter stops other coroutines first, so only one fade runs at a time.
    /// </summary>
    IEnumerator CanvasGroupFadeIn(bool skipFadin, float fadeTime)
    {
        canvas.enabled = true;
        float time = 0;

        while (time < fadeTime)
        {
            if (skipFadin)
            {
                if (canvasGroup)
                    canvasGroup.alpha = 1;
                break;
            }
            else if (canvasGroup)
                canvasGroup.alpha = fadeOutCurve.Evaluate(time / fadeTime);

            yield return null;
            // Time advances after the yield, so the first frame samples the curve at 0.
            time += Time.deltaTime;
        }

        if (!skipFadin)
            canvas.enabled = false;
    }
    void UpdateMeters()
    {
        float current = 0;
        float max = 0;

        // A stat outside these cases leaves both values at 0, which shows as 100% below.
        switch (sourceStat)
        {
            case ActorCharacterData.CharacterStats.Armor:
                current = actor.character.armor;
                max = actor.character.maxArmor;
                break;
            case ActorCharacterData.CharacterStats.CritChance:
                current = actor.character.criticalChance;
                max = 100f;
                break;
            case ActorCharacterData.CharacterStats.CritMultiplier:
                current = actor.character.criticalMultiplier;
                max = actor.character.maxEnergy;
                break;
            case ActorCharacterData.CharacterStats.Damage:
                current = actor.character.baseDamage;
                max = 0;
                break;
            case ActorCharacterData.CharacterStats.Defense:
                current = actor.character.defense;
                max = 100f;
                break;
            case ActorCharacterData.CharacterStats.Encumbrance:
                current = actor.character.encumbrance;
                max = 0;
                break;
            case ActorCharacterData.CharacterStats.Energy:
                current = actor.character.energy;
                max = actor.character.maxEnergy;
                break;
            case ActorCharacterData.CharacterStats.Experience:
                current = actor.character.experience;
                max = 0;
                break;
            case ActorCharacterData.CharacterStats.ExtraLives:
                current = actor.character.extraLives;
                max = 0;
                break;
            case ActorCharacterData.CharacterStats.Health:
                current = actor.character.health;
                max = actor.character.maxHealth;
                break;
            case ActorCharacterData.CharacterStats.Level:
                current = actor.character.level;
                max = actor.character.maxLevel;
                break;
            case ActorCharacterData.CharacterStats.Mana:
                current = actor.character.mana;
                max = actor.character.maxMana;
                break;
            case ActorCharacterData.CharacterStats.PremiumCurrency:
                if (useLucidActor)
                    current = actor.character.premiumCurrency;
                else
                    current = LocalGame.playerManager.playerInfo.credits;
                // Against int.MaxValue the percent is close to 0: 500 credits gives 0%.
                max = int.MaxValue;
                break;
            case ActorCharacterData.CharacterStats.Resistance:
                current = actor.character.resistance;
                max = 100f;
                break;
            case ActorCharacterData.CharacterStats.Score:
                if (useLucidActor)
                    current = actor.character.score;
                else
                    current = LocalGame.playerManager.playerInfo.score;
                max = 0;
                break;
        }

        // A max of 0 means the stat has no ceiling, so it shows as 100%, a current value of 0 too.
        max = max == 0 ? current : max;
        // For example, health 30 of 120 gives 0.25, shown as "25% (30/120)".
        float percent = max == 0 ? 1f : current / max;

        // Only negative values are clamped, so a current above max can show more than 100%.
        if (percent < 0)
            percent = 0;

        string labelValue = null;

        // useTwoLines puts "\n\r" between the percent and the values; with every display flag off
        // the label stays null and the text is set to null.
        if (displayPercentage && displayMinMaxValues)
            labelValue = string.Format("{0}{1}({2})", string.Format("{0}%", ((int)(percent * 100)).ToString("N0")), (useTwoLines ? "\n\r" : " "), string.Format("{0}/{1}", current.ToString("N0"), max.ToString("N0")));
        else if (displayPercentage)
            labelValue = string.Format("{0}%", ((int)(percent * 100)).ToString("N0"));
        else if (displayMinMaxValues)
            labelValue = string.Format("{0}/{1}", current.ToString("N0"), max.ToString("N0"));
        else if (displayValue)
            labelValue = string.Format("{0}", current.ToString("N0"));

        if (textFieldType == TextFieldType.TextMeshPro)
            textMeshProField.text = labelValue;
        else if (textFieldType == TextFieldType.UnityText)
            unityTextField.text = labelValue;

        // Any meter reference passes this check, but only the one matching progressMeterType is
        // read, so that reference must be set.
        if (progressMeterImage || progressMeterSlider || rawMeterImage)
        {
            float value = 0;

            if (progressMeterType == ProgressMeterType.Image)
            {
                // At 60 fps with speed 3, each frame moves the fill by 0.05, so a drop of 0.25
                // takes 5 frames.
                value = Mathf.MoveTowards(progressMeterImage.fillAmount, percent, Time.deltaTime * meterAnimationSpeed);
                progressMeterImage.fillAmount = value;
            }
            else if (progressMeterType == ProgressMeterType.Slider)
            {
                value = Mathf.MoveTowards(progressMeterSlider.value, percent, Time.deltaTime * meterAnimationSpeed);
                progressMeterSlider.value = value;
            }
            else if (progressMeterType == ProgressMeterType.RawImage)
            {
                // The RawImage meter shows its value through alpha, eased the same way as the
                // fill.
                value = Mathf.MoveTowards(rawMeterImage.color.a, (reverseEval ? 1 - percent : percent), Time.deltaTime * meterAnimationSpeed);

                Color newColor = rawMeterImage.color;
                rawMeterImage.color = new Color(newColor.r, newColor.g, newColor.b, value);
            }
        }


    }
    /// <summary>
    /// Update uses the new actor from the next frame on; a canvas hidden in Awake stays off until a
    /// fade-in turns it back on.
    /// </summary>
    public void SetActor(LucidActor actor)
    {
        this.actor = actor;
    }
}
}
