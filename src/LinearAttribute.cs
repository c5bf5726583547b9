/*
 * Holds a base value plus named offsets and factors, and caches the composite value computed from
 * them, recomputing it only after something has marked the cache stale. Subclasses supply Sum and
 * Multiply for their type. The setters and the Offsets and Factors getters set the stale flag, and
 * the CompositeValue getter rebuilds the value when the flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public abstract class LinearAttribute<AttributeType>
{
    /// <summary>
    /// Starts true so the first read computes from the serialized base value.
    /// </summary>
    private bool needsUpdate = true;
    private AttributeType compositeValue;
    [SerializeField]
    private AttributeType baseValue;

    private Dictionary<string, AttributeType> offsets = new Dictionary<string, AttributeType>();
    private Dictionary<string, AttributeType> factors = new Dictionary<string, AttributeType>();

    public abstract AttributeType Sum(AttributeType a, AttributeType b);
    public abstract AttributeType Multiply(AttributeType a, AttributeType b);

    public AttributeType CompositeValue
    {
        get
        {
            if(needsUpdate)
            {
                UpdateCompositeValue();
            }

            return compositeValue;
        }
    }

    private void UpdateCompositeValue()
    {
        // All offsets are added before any factor is applied; e.g. base 4, offsets 1 and 3, and
        // factor 0.5 give (4 + 1 + 3) * 0.5 = 4.
        compositeValue = BaseValue;

        foreach(AttributeType offset in offsets.Values)
        {
            compositeValue = Sum(compositeValue, offset);
        }

        foreach(AttributeType factor in factors.Values)
        {
            compositeValue = Multiply(compositeValue, factor);
        }

        needsUpdate = false;
    }

    public AttributeType BaseValue
    {
        get
        {
            return baseValue;
        }
        set
        {
            baseValue = value;
            needsUpdate = true;
        }
    }

    public Dictionary<string, AttributeType> Offsets
    {
        get
        {
            // Returning the live dictionary lets callers change it directly, so the cache is
            // marked stale on each access to force a recompute on the next read.
            needsUpdate = true;
            return offsets;
        }
    }

    public AttributeType GetOffset(string name)
    {
        if(!offsets.ContainsKey(name))
        {
            // A missing name yields the type's default, e.g. 0 for float, rather than an error.
            return default(AttributeType);
        }
        return offsets[name];
    }

    public void SetOffset(string name, AttributeType value)
    {
        offsets[name] = value;
        needsUpdate = true;
    }

    public void SetOffsets(Dictionary<string, AttributeType> offsetsToAdd)
    {
        foreach(string name in offsetsToAdd.Keys)
        {
            SetOffset(name, offsetsToAdd[name]);
        }
    }
    public Dictionary<string, AttributeType> Factors
    {
        get
        {
            needsUpdate = true;
            return factors;
        }
    }

    public AttributeType GetFactor(string name)
    {
        if(!factors.ContainsKey(name))
        {
            return default(AttributeType);
        }
        return factors[name];
    }

    public void SetFactor(string name, AttributeType value)
    {
        factors[name] = value;
        needsUpdate = true;
    }

    public void SetFactors(Dictionary<string, AttributeType> factorsToAdd)
    {
        foreach(string name in factorsToAdd.Keys)
        {
            SetFactor(name, factorsToAdd[name]);
        }
    }
}
