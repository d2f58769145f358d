/*
 * Stores one outfit as nine enum slots: color, style and pattern for each of shirt, pants and
 * socks. The static factories fill in only one garment's slots, either at random or with a fixed
 * special set. Random colors avoid repeating the last color drawn for that garment, which they
 * track in static fields shared by every call. Partial records are merged with operator +, and
 * equality compares all nine slots by value.
 */
using UnityEngine;

[System.Serializable]
public class ClothingInfo : System.IEquatable<ClothingInfo>
{
    public ClothingCombinations.ShirtColor ShirtColor;
    public ClothingCombinations.ShirtStyle ShirtStyle;
    public ClothingCombinations.ShirtPattern ShirtPattern;
    public ClothingCombinations.PantsColor PantsColor;
    public ClothingCombinations.PantsStyle PantsStyle;
    public ClothingCombinations.PantsPattern PantsPattern;
    public ClothingCombinations.SocksColor SocksColor;
    public ClothingCombinations.SocksStyle SocksStyle;
    public ClothingCombinations.SocksPattern SocksPattern;

    protected static ClothingCombinations.ShirtStyle previousShirtStyle;
    protected static ClothingCombinations.ShirtPattern previousShirtPattern;
    protected static ClothingCombinations.PantsColor previousPantsColor;
    protected static ClothingCombinations.PantsStyle previousPantsStyle;
    protected static ClothingCombinations.PantsPattern previousPantsPattern;
    protected static ClothingCombinations.SocksColor previousSocksColor;
    protected static ClothingCombinations.SocksStyle previousSocksStyle;
    protected static ClothingCombinations.SocksPattern previousSocksPattern;

    public bool debugSocks = false;

    /// <summary>
    /// Every slot keeps its enum's zero value, so each factory below sets only its own garment's
    /// three slots.
    /// </summary>
    public ClothingInfo()
	{
    }

    /// <summary>
    /// Copies the nine slots one by one; passing a null info throws NullReferenceException.
    /// </summary>
    public ClothingInfo(ClothingInfo info)
    {
        ShirtColor = info.ShirtColor;
        ShirtStyle = info.ShirtStyle;
        ShirtPattern = info.ShirtPattern;
        PantsColor = info.PantsColor;
        PantsStyle = info.PantsStyle;
        PantsPattern = info.PantsPattern;
        SocksColor = info.SocksColor;
        SocksStyle = info.SocksStyle;
        SocksPattern = info.SocksPattern;    
    }

    //	Shirt
    protected static ClothingCombinations.ShirtColor previousShirtColor = ClothingCombinations.ShirtColor.Base;
    /// <summary>
    /// Unity's integer Random.Range excludes max, so the color falls in 1..4 and never repeats the
    /// previous shirt color, the style falls in 1..2, and the pattern falls in 0..3.
    /// </summary>
    public static ClothingInfo RandomShirt()
    {
        ClothingInfo info = new ClothingInfo();

        info.ShirtColor = (ClothingCombinations.ShirtColor)RandomValueInEnum(1, 5, (int)previousShirtColor);
        previousShirtColor = info.ShirtColor;
        info.ShirtStyle = (ClothingCombinations.ShirtStyle)RandomValueInEnum(1, 3);
        previousShirtStyle = info.ShirtStyle;
        info.ShirtPattern = (ClothingCombinations.ShirtPattern)RandomValueInEnum(0, 4);
        previousShirtPattern = info.ShirtPattern;

        return info;
    }

    // Assumes that there are no patterns for the special clothing, so it just returns all white clothes
    public static ClothingInfo GetSpecialShirt()
    {
        // Only the shirt slots are set, so this record can be combined with pants and socks
        // through operator +.
        ClothingInfo info = new ClothingInfo();

        info.ShirtColor = ClothingCombinations.ShirtColor.White;
        info.ShirtStyle = ClothingCombinations.ShirtStyle.Special;
        info.ShirtPattern = ClothingCombinations.ShirtPattern.Father;
        return info;
    }

    //	Pants
    public static ClothingInfo RandomPants()
    {
        ClothingInfo info = new ClothingInfo();

        // The color is drawn from 1..4, excluding the color this method returned last time; for
        // example, after a 3 it returns 1, 2 or 4 (or 1 if it keeps hitting 3).
        info.PantsColor = (ClothingCombinations.PantsColor)RandomValueInEnum(1, 5, (int)previousPantsColor);
        previousPantsColor = info.PantsColor;
        info.PantsStyle = (ClothingCombinations.PantsStyle)RandomValueInEnum(1, 3);
        previousPantsStyle = info.PantsStyle;
        info.PantsPattern = (ClothingCombinations.PantsPattern)RandomValueInEnum(0, 2);
        previousPantsPattern = info.PantsPattern;

        return info;
    }

    // Assumes that there are no patterns for the special clothing, so it just returns all white clothes
    public static ClothingInfo GetSpecialPants()
    {
        ClothingInfo info = new ClothingInfo();

        info.PantsColor = ClothingCombinations.PantsColor.White;
        info.PantsStyle = ClothingCombinations.PantsStyle.Special;
        info.PantsPattern = ClothingCombinations.PantsPattern.Father;
        return info;
    }

    //	Socks
    public static ClothingInfo RandomSocks()
    {
        // Style and pattern ranges hold one value each, so RandomValueInEnum returns at once
        // without a random draw: SocksStyle is always 1 and SocksPattern is always 0. Only the
        // color varies.
        ClothingInfo info = new ClothingInfo();

        info.SocksColor = (ClothingCombinations.SocksColor)RandomValueInEnum(1, 5, (int)previousSocksColor);
        previousSocksColor = info.SocksColor;
        info.SocksStyle = (ClothingCombinations.SocksStyle)RandomValueInEnum(1, 2);
        previousSocksStyle = info.SocksStyle;
        info.SocksPattern = (ClothingCombinations.SocksPattern)RandomValueInEnum(0, 1);
        previousSocksPattern = info.SocksPattern;

        return info;
    }

    // Assumes that there are no patterns for the special clothing, so it just returns all white clothes
    public static ClothingInfo GetSpecialSocks()
    {
        ClothingInfo info = new ClothingInfo();

        info.SocksColor = ClothingCombinations.SocksColor.White;
        info.SocksStyle = ClothingCombinations.SocksStyle.Special;
        info.SocksPattern = ClothingCombinations.SocksPattern.Father;
        return info;
    }

    // checks to see if this member has shirt parts
    public bool HasShirt()
    {
        // True when at least one of the three shirt slots differs from Base. A record is
        // shirt-less only when all three are Base.
        return !(ShirtColor == ClothingCombinations.ShirtColor.Base && ShirtStyle == ClothingCombinations.ShirtStyle.Base && ShirtPattern == ClothingCombinations.ShirtPattern.Base);
    }

    // checks to see if this member has pants parts
    public bool HasPants()
    {
        return !(PantsColor == ClothingCombinations.PantsColor.Base && PantsStyle == ClothingCombinations.PantsStyle.Base && PantsPattern == ClothingCombinations.PantsPattern.Base);
    }

    // checks to see if this member has socks parts
    public bool HasSocks()
    {
        return !(SocksColor == ClothingCombinations.SocksColor.Base && SocksStyle == ClothingCombinations.SocksStyle.Base && SocksPattern == ClothingCombinations.SocksPattern.Base);
    }


    /// <summary>
    /// Returns an int in [min, max), with max exclusive, as Unity's integer Random.Range gives. The
    /// default previous of -1 lies outside every range used here, so in that case the first draw is
    /// kept.
    /// </summary>
    protected static int RandomValueInEnum(int min, int max, int previous = -1)
    {
        // When the range holds a single value, there is nothing to choose between or avoid, so min
        // is returned directly; RandomSocks relies on this for style (1,2) and pattern (0,1).
        if (min + 1 == max)
        {
            return min;
        }
        int randomVal = UnityEngine.Random.Range(min, max);
        int numTries = 10;
        // The loop condition draws a fresh value on each test, and that value is the one returned.
        // A draw equal to previous is redrawn.
        while ((randomVal = UnityEngine.Random.Range(min, max)) == previous)
        {
            numTries--;
            // After ten draws in a row that equal previous, the method stops and returns min. This
            // bounds the loop even when the range is narrow.
            if (numTries <= 0)
            {
                return min;
            }
        }
        return randomVal;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // A null or non-ClothingInfo argument yields false. Otherwise the typed overload does the
        // value comparison.
        ClothingInfo infoObj = obj as ClothingInfo;
        if (infoObj == null)
        {
            return false;
        }

        return Equals(infoObj);
    }

    public bool Equals(ClothingInfo other)
    {
        // Both this null check and the line below go through the overloaded ==, which handles null
        // with ReferenceEquals, so nothing recurses. The result is the nine-slot value comparison.
        if (other == null)
        {
            return false;
        }
        return (this == other);
    }

    public override int GetHashCode()
    {
        // The hash comes from ClothingCombinations.OutfitHash for this record. Dictionary and
        // HashSet lookups rely on it agreeing with ==.
        return ClothingCombinations.OutfitHash(this).GetHashCode();
    }


    public override string ToString()
    {
        return string.Format("[ClothingInfo]\nShirt: {0}, {1}, {2} \nPants: {3}, {4}, {5}\nSocks: {6}, {7}, {8}",
            ShirtColor, ShirtStyle, ShirtPattern,
            PantsColor, PantsStyle, PantsPattern,
            SocksColor, SocksStyle, SocksPattern);
    }

    // adds outfit parts together to get one outfit
    public static ClothingInfo operator +(ClothingInfo c1, ClothingInfo c2)
    {
        // With one side null, the other operand's own reference is returned rather than a copy.
        // Both null yields a fresh default record.
        if (c1 == null && c2 == null)
        {
            return new ClothingInfo();
        }
        if (c1 == null && c2 != null)
        {
            return c2;
        }
        if (c1 != null && c2 == null)
        {
            return c1;
        }

        // create a new ClothingInfo object to return
        ClothingInfo result = new ClothingInfo();

        // gets shirt values
        if ((c1.ShirtColor != ClothingCombinations.ShirtColor.Base) ||
            (c2.ShirtColor != ClothingCombinations.ShirtColor.Base))
        {
            // For each slot, c1's value wins when it is not Base, otherwise c2's is taken. For
            // example, RandomShirt() + RandomPants() carries the shirt slots from the first and
            // the pants slots from the second.
            result.ShirtColor = (c1.ShirtColor != ClothingCombinations.ShirtColor.Base) ? c1.ShirtColor : c2.ShirtColor;
        }
        // When both operands hold Base, the guard is false and result keeps its
        // default-initialized value. The same rule applies to every slot below.
        if ((c1.ShirtStyle != ClothingCombinations.ShirtStyle.Base) ||
            (c2.ShirtStyle != ClothingCombinations.ShirtStyle.Base))
        {
            result.ShirtStyle = (c1.ShirtStyle != ClothingCombinations.ShirtStyle.Base) ? c1.ShirtStyle : c2.ShirtStyle;
        }
        if ((c1.ShirtPattern != ClothingCombinations.ShirtPattern.Base) ||
            (c2.ShirtPattern != ClothingCombinations.ShirtPattern.Base))
        {
            result.ShirtPattern = (c1.ShirtPattern != ClothingCombinations.ShirtPattern.Base) ? c1.ShirtPattern : c2.ShirtPattern;
        }

        // gets pants values
        if ((c1.PantsColor != ClothingCombinations.PantsColor.Base) ||
            (c2.PantsColor != ClothingCombinations.PantsColor.Base))
        {
            // Pants follow the same precedence, so a conflict between two non-Base pants colors
            // resolves to c1's.
            result.PantsColor = (c1.PantsColor != ClothingCombinations.PantsColor.Base) ? c1.PantsColor : c2.PantsColor;
        }
        if ((c1.PantsStyle != ClothingCombinations.PantsStyle.Base) ||
            (c2.PantsStyle != ClothingCombinations.PantsStyle.Base))
        {
            result.PantsStyle = (c1.PantsStyle != ClothingCombinations.PantsStyle.Base) ? c1.PantsStyle : c2.PantsStyle;
        }
        if ((c1.PantsPattern != ClothingCombinations.PantsPattern.Base) ||
            (c2.PantsPattern != ClothingCombinations.PantsPattern.Base))
        {
            result.PantsPattern = (c1.PantsPattern != ClothingCombinations.PantsPattern.Base) ? c1.PantsPattern : c2.PantsPattern;
        }

        // gets socks values
        if ((c1.SocksColor != ClothingCombinations.SocksColor.Base) ||
            (c2.SocksColor != ClothingCombinations.SocksColor.Base))
        {
            // Socks follow the same precedence. Adding GetSpecialSocks() as c2 fills only the sock
            // slots that c1 left at Base.
            result.SocksColor = (c1.SocksColor != ClothingCombinations.SocksColor.Base) ? c1.SocksColor : c2.SocksColor;
        }
        if ((c1.SocksStyle != ClothingCombinations.SocksStyle.Base) ||
            (c2.SocksStyle != ClothingCombinations.SocksStyle.Base))
        {
            result.SocksStyle = (c1.SocksStyle != ClothingCombinations.SocksStyle.Base) ? c1.SocksStyle : c2.SocksStyle;
        }
        if ((c1.SocksPattern != ClothingCombinations.SocksPattern.Base) ||
            (c2.SocksPattern != ClothingCombinations.SocksPattern.Base))
        {
            result.SocksPattern = (c1.SocksPattern != ClothingCombinations.SocksPattern.Base) ? c1.SocksPattern : c2.SocksPattern;
        }

        return result;
    }

    // comparison operator
    public static bool operator ==(ClothingInfo c1, ClothingInfo c2)
    {
        // ReferenceEquals is used instead of == so these null tests do not call this operator
        // recursively.
        if (System.Object.ReferenceEquals(c1, null) && System.Object.ReferenceEquals(c2, null))
        {
            return true;
        }

        if (System.Object.ReferenceEquals(c1, null) || System.Object.ReferenceEquals(c2, null))
        {
            return false;
        }

        // Same instance short-circuits to true before any field is read.
        if (System.Object.ReferenceEquals(c1, c2))
        {
            return true;
        }

        // Slots are compared in order, shirt then pants then socks, and the first mismatch returns
        // false. debugSocks takes no part in equality.
        if (c1.ShirtColor != c2.ShirtColor) return false;
        if (c1.ShirtStyle != c2.ShirtStyle) return false;
        if (c1.ShirtPattern != c2.ShirtPattern) return false;

        if (c1.PantsColor != c2.PantsColor) return false;
        if (c1.PantsStyle != c2.PantsStyle) return false;
        if (c1.PantsPattern != c2.PantsPattern) return false;

        if (c1.SocksColor != c2.SocksColor) return false;
        if (c1.SocksStyle != c2.SocksStyle) return false;
        if (c1.SocksPattern != c2.SocksPattern) return false;

        return true;
    }

    // not equals
    public static bool operator !=(ClothingInfo c1, ClothingInfo c2)
    {
        // Defined as the exact negation of ==, so the null and reference rules carry over.
        return !(c1 == c2);
    }
}
