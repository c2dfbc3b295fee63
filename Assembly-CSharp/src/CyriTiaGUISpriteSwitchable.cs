/*
 * A sprite with an on texture and an off texture. Switch stores the state and shows SpriteName or
 * OffSprite. Each Paint reapplies the stored state after the base paint, so painting never resets
 * the chosen texture.
 */
using RalroRo.Extensions;

public class CyriTiaGUISpriteSwitchable : CyriTiaGUISprite
{
    public bool On = false;
    public string OffSprite;

    public CyriTiaGUISpriteSwitchable()
    {
    }

    #region Overrides

    public override void Switch(bool on)
    {
        On = on;
        if (on)
        {
            SetTexture(SpriteName);
        }
        else
        {
            SetTexture(OffSprite);
        }
    }

    public override void RefreshSpriteFromAtlas()
    {
        // Only the position is recomputed here. The texture itself is set through Switch.
        CalculatePosition();
    }

    public override void CalculateDepth()
    {
        // Twice the hierarchy depth plus the panel's base, which is always one below a label at
        // the same hierarchy depth.
        Depth = gameObject.Depth() * 2 + Panel.BaseDepth;
    }

    public override void Paint(bool affectChildrens = false)
    {
        base.Paint(affectChildrens);

        Switch(On);
    }

    #endregion
}
