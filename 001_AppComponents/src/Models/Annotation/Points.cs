/*
 * A size in points stored as whole twips, 20 per point. Values can be parsed from text, rounded
 * down to a step, and formatted with one decimal or with quarter fractions.
 */
using System;
using System.Collections.Generic;

namespace AppComponents.Models.Annotation
{
    public readonly struct Points
    {
        /// <summary>
        /// Unsigned whole twips, so the finest size is 1/20 pt.
        /// </summary>
        public readonly uint Twips;

        private static readonly float s_twipFactor = 20;

        public static Points? FromString(string value)
        {
            // Parses with the current culture and truncates after scaling; "10.53" gives 210.6,
            // stored as 210 twips.
            if (float.TryParse(value, out float result))
                return new Points((uint) (result * s_twipFactor));

            return null;
        }

        public Points(uint twips)
        {
            Twips = twips;
        }

        public float Value => (float)Twips / s_twipFactor;

        /// <summary>
        /// Integer division rounds down, e.g. 215 twips with step 10 gives 210; a step of zero
        /// throws DivideByZeroException.
        /// </summary>
        public Points GetRoundedToMinimumStepSize(uint minimumTwipsStepSize) => new Points(Twips / minimumTwipsStepSize * minimumTwipsStepSize);

        public override string ToString()
        {
            float v = Value;
            // Whole points print without decimals and others with one: 240 gives "12", 210 gives
            // "10.5".
            return v.ToString(((float)Twips % s_twipFactor) == 0 ? "F0" : "F1");
        }

        public string ToStringInQuarterFraction()
        {
            var fractions = new Dictionary<uint, string> {{0, ""}, {5, "¼"}, {10, "½"}, {15, "¾"}};

            // Only remainders of 0, 5, 10 or 15 twips, that is quarter points, are accepted; any
            // other remainder throws.
            var fraction = Twips % (uint)s_twipFactor;
            if (!fractions.ContainsKey(fraction))
                throw new InvalidOperationException();

            // Below one point only the fraction is returned: 5 twips gives "¼"; 0 twips falls
            // through and gives "0".
            if (Twips > 0 && Twips < s_twipFactor)
            {
                return fractions[fraction];
            }

            // 250 twips: the remainder is 10, 240 twips prints "12", and the result is "12½".
            return new Points(Twips - fraction).Value.ToString("F0") + fractions[fraction];
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Points))
            {
                return false;
            }

            var points = (Points) obj;
            // Equality is by twips only, matching GetHashCode.
            return Twips == points.Twips;
        }

        public override int GetHashCode()
        {
            return -2037365846 + Twips.GetHashCode();
        }
    }
}
