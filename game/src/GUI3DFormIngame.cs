/*
 * In-game HUD showing score, gem count, score multiplier, up to four powerup meters and a pause
 * button. A caller passes GUI events to UpdateEvent: Repaint pulls state from GameManager and
 * GameDatabase, and MouseUp tests the pause button. Labels are rewritten only when their value
 * changes, and the gem label is laid out again only when its digit count moves between 4, 5 and 6.
 * Awake saves the gem label's and icon's original layout, which RepositionGemLabel computes from
 * or restores.
 */
using UnityEngine;

public class GUI3DFormIngame : GUI3DForm
{
    public GUI3DObject button;
    public GUI3DLabel multiplier;
    public GUI3DLabel pointLabel;
    
    int currentPoints = 0;
    public GUI3DLabel gemLabel;
    int currentGems = 0;
    public GUI3DObject gemTexture;

    bool scoreMultiplierBlink = false;

    public GUI3DObject[] powerupMeterForegroundTextures = new GUI3DObject[4];
    public GUI3DObject[] powerupMeterBackgroundTextures = new GUI3DObject[4];

    Rect gemLabelOriginalNormalRect = new Rect();
    Rect gemTextureOriginalNormalRect = new Rect();
    Vector3 gemLabelTextOriginalPosition = Vector3.zero;

    public Color doublePowerMeterColor = Color.yellow;
    public Color powerMeterStartColor = Color.green;
    public Color powerMeterMidColor = Color.yellow;
    public Color powerMeterEndColor = Color.red;
    public Color headingColor = Color.white;

    public Texture2D[] multiplierIcons = new Texture2D[2];

    /// <summary>
    /// Matches the original layout, so nothing moves until the count reaches five digits.
    /// </summary>
    int currentGemDigits = 4;

    protected override void Awake()
    {
        base.Awake();
        gemLabelOriginalNormalRect = gemLabel.normalizedRect;
        gemTextureOriginalNormalRect = gemTexture.normalizedRect;
        gemLabelTextOriginalPosition = gemLabel.TextTransform.position;
    }

    public void UpdateEvent(EventType type, Vector2 position)
    {
        if (type == EventType.Repaint)
            UpdateRepaint();
        else if (type == EventType.MouseUp)
            UpdateMouseUp(position);
    }

    void UpdateRepaint()
    {
        GameManager gameManager = GameManager.Instance;
        GameDatabase gameDatabase = GameDatabase.Instance;

        if (gameManager.Score != currentPoints)
        {
            currentPoints = gameManager.Score;
            pointLabel.Text = currentPoints.ToString();
        }

        if (gameManager.CollectedSpaceGems != currentGems)
        {
            currentGems = gameManager.CollectedSpaceGems;
            gemLabel.Text = currentGems.ToString();

            int currentNumberOfDigits = GetDigits(currentGems);
            if (currentNumberOfDigits != currentGemDigits)
                RepositionGemLabel(currentNumberOfDigits);
        }

        if (gameDatabase.GetCondition(ConditionType.ScoreMultiplier)
            || gameDatabase.GetCondition(ConditionType.ScoreChaser)
            )
        {
            // The blink phase flips every freeBlinkSpeed / 1.6 seconds of real time, e.g. every
            // 0.625 s when that speed is 1. Odd intervals show the heading colour and even ones
            // grey.
            scoreMultiplierBlink = Mathf.FloorToInt(RealTime.Instance.time / GUIManager.Instance.briefingGUI.freeBlinkSpeed * 1.6f) % 2 == 1;
    
            multiplier.TextColor = scoreMultiplierBlink ? headingColor : Color.grey;
            multiplier.Text = "x" + gameManager.ScoreMultiplier;

            if (!multiplier.Enabled)
                multiplier.Enabled = true;
        }
        else if (multiplier.Enabled)
            multiplier.Enabled = false;

        // i counts filled meter slots, so active powerups are packed into slots 0 upward with null
        // entries skipped. The four-slot arrays hold at most four active powerups.
        int i = 0;
        for (int j = 0; j < gameManager.ActivePowerups.Length; j++)
        {
            Powerup currentPowerup = gameManager.ActivePowerups[j];
            if (currentPowerup == null)
                continue;

            GUI3DObject foregroundObject = powerupMeterForegroundTextures[i];
            GUI3DObject backgroundObject = powerupMeterBackgroundTextures[i];

            if (!foregroundObject.Enabled)
                foregroundObject.Enabled = true;
            if (!backgroundObject.Enabled)
                backgroundObject.Enabled = true;

            // The background's nine-slice split point follows the remaining Steam, e.g. width 200
            // with Steam 0.3 gives a left border of 60 and a right border of 140. The mesh is
            // refreshed only when these values change.
            int border = (int)(backgroundObject.Rect.width * currentPowerup.Steam);
            RectOffset borderOffset = new RectOffset();
            borderOffset.left = border;
            borderOffset.right = (int)(backgroundObject.Rect.width - border);

            if (borderOffset.left != backgroundObject.border.left
                || borderOffset.right != backgroundObject.border.right
                )
            {
                backgroundObject.border = borderOffset;
                backgroundObject.Refresh();
            }

            backgroundObject.Color = currentPowerup.unlimited ? doublePowerMeterColor : GetPowerMeterColor(Mathf.Clamp01(currentPowerup.Steam));
            Texture icon = currentPowerup.icon;
            // Double score has its own icon, and the second one is used while the ScoreChaser
            // condition is on.
            if (currentPowerup.powerupType == Powerups.DoubleScore)
                icon = multiplierIcons[gameDatabase.GetCondition(ConditionType.ScoreChaser) ? 1 : 0];

            if (!icon.Equals(foregroundObject.Texture))
                foregroundObject.Texture = icon;

            i++;
        }

        for (; i < 4; i++)
        {
            GUI3DObject foregroundObject = powerupMeterForegroundTextures[i];
            GUI3DObject backgroundObject = powerupMeterBackgroundTextures[i];

            if (foregroundObject.Enabled)
                foregroundObject.Enabled = false;
            if (backgroundObject.Enabled)
                backgroundObject.Enabled = false;
        }
    }

    void UpdateMouseUp(Vector2 position)
    {
        // button.Rect is the pixel rect from the button's last layout, so position must be in the
        // same pixel coordinates.
        if (button.Rect.Contains(position))
        {
            SoundManager.Instance.PlaySound(GUIManager.Instance.commonGUI.standardClick, false, 1f, (int)SoundManager.Channel.Interface);
            GameManager.Instance.Pause();
        }
    }

    /// <summary>
    /// Colour runs from powerMeterEndColor at 0 through powerMeterMidColor at 0.5 to the start
    /// colour at 1, e.g. 0.25 lies halfway between end and mid. Under the PowerupDuration condition
    /// the start colour is doublePowerMeterColor.
    /// </summary>
    Color GetPowerMeterColor(float progress)
    {
        if (progress < 0.5f)
        {
            return Color.Lerp(powerMeterEndColor, powerMeterMidColor, progress * 2);
        }
        else
        {
            Color start = GameDatabase.Instance.GetCondition(ConditionType.PowerupDuration) ? doublePowerMeterColor : powerMeterStartColor;
            return Color.Lerp(powerMeterMidColor, start, (progress - 0.5f) * 2);
        }
    }

    /// <summary>
    /// Every count below 10000, negative ones included, counts as 4 digits, and every count from
    /// 100000 up counts as 6.
    /// </summary>
    int GetDigits(int number)
    {
        if (number < 10000)
            return 4;
        if (number < 100000)
            return 5;
        return 6;
    }

    void RepositionGemLabel(int digits)
    {
        currentGemDigits = digits;
        if (currentGemDigits <= 4)
        {
            gemTexture.normalizedRect = gemTextureOriginalNormalRect;
            gemLabel.normalizedRect = gemLabelOriginalNormalRect;
            gemLabel.TextTransform.position = gemLabelTextOriginalPosition;
        }
        else
        {
            Rect gemTextureRect = new Rect(gemTextureOriginalNormalRect);
            Rect gemLabelRect = new Rect(gemLabelOriginalNormalRect);
            // All values here are normalized units. padding is the icon's inset from the label's
            // left edge, and textRect is the rendered size of the text already set to the new
            // count.
            float padding = gemTextureRect.x - gemLabelRect.x;
            Rect textRect = GUI3DObject.ConvertPixelToNormalizedRect(gemLabel.CalculateTextRect());

            // The label widens to fit the icon, two paddings, the text and 0.02 extra. The x
            // formula reduces to original x + original width - new width, so the right edge stays
            // fixed and the label grows leftward.
            gemLabelRect.width = gemTextureRect.width + padding * 2 + textRect.width + 0.02f;
            gemLabelRect.x = 1f - (1f - (gemLabelOriginalNormalRect.x + gemLabelOriginalNormalRect.width) + gemLabelRect.width);
            gemTextureRect.x = gemLabelRect.x + padding;
            textRect.x = gemTextureRect.x + 0.01f;

            textRect = GUI3DObject.ConvertNormalizedToPixel(textRect, gemLabel.scaleFactor);
            
            // The text mesh is moved to the right end of the text rect, with y flipped back to
            // bottom-left screen coordinates, one unit in front of the camera.
            gemLabel.TextTransform.position = parentCamera.ScreenToWorldPoint(new Vector3(textRect.x + textRect.width, Screen.height - textRect.y, 1f));

            gemLabel.normalizedRect = gemLabelRect;
            gemTexture.normalizedRect = gemTextureRect;
        }

        gemLabel.Refresh();
        gemTexture.Refresh();
    }

    public override void SetVisibility(bool visible)
    {
        // The base call sets every object, including the multiplier and all meters, to the
        // visibility flag. The multiplier and unused meter slots are then set again by the same
        // rules UpdateRepaint uses.
        base.SetVisibility(visible);

        GameManager gameManager = GameManager.Instance;
        multiplier.Enabled = GameDatabase.Instance.GetCondition(ConditionType.ScoreMultiplier)
            || GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser);

        int i = 0;
        for (int j = 0; j < gameManager.ActivePowerups.Length; j++)
        {
            Powerup currentPowerup = gameManager.ActivePowerups[j];
            if (currentPowerup == null)
                continue;

            i++;
        }

        for (; i < 4; i++)
        {
            GUI3DObject foregroundObject = powerupMeterForegroundTextures[i];
            GUI3DObject backgroundObject = powerupMeterBackgroundTextures[i];

            if (foregroundObject.Enabled)
                foregroundObject.Enabled = false;
            if (backgroundObject.Enabled)
                backgroundObject.Enabled = false;
        }
    }
}
