/*
 * Formats numbers as short strings with a magnitude suffix.
 */
using UnityEngine;

namespace BranoTia.Utility
{
  public static class Utilities
  {
     public static string FriendlyNumber(this int i)
     {
       return FriendlyNumber((float)i);
     }

     /// <summary>
     /// For example, 250 becomes "250m", 1500 becomes "1.5K" and 2000000 becomes "2M", because
     /// "0.#" drops a zero decimal. Any value under 1000, negatives included, gets the "m" suffix.
     /// </summary>
     public static string FriendlyNumber(float f)
     {
        if (f < 1000f)
        {
            return string.Format("{0}m", f.ToString());
        }
        else if (f < 1000000f)
        {
            return string.Format("{0}K", (f / 1000f).ToString("0.#"));
        }
        else if (f < 1000000000f)
        {
            return string.Format("{0}M", (f / 1000000f).ToString("0.#"));
        }
        else 
        {
            return string.Format("{0}B", (f / 1000000000f).ToString("0.#"));
        }
     }

  }
}
