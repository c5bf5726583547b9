/// <summary>
/// A score entry whose total attribute is created on first access with GetTotalBaseValue as base
/// value, 0 here and overridable by subclasses.
/// </summary>
public class ScoreComponentEntry
{
    private FloatLinearAttribute total;
    
    public virtual float GetTotalBaseValue()
    {
        return 0f;
    }

    public FloatLinearAttribute Total
    {
        get
        {
            if (total == null)
            {
                total = new FloatLinearAttribute();
                total.BaseValue = GetTotalBaseValue();
            }

            return total;
        }
    }
}
