/*
 * Spells an integer in English words on the Indian scale of hundred, thousand, lakh and crore,
 * recursing through Join for each scale.
 */
namespace CRMApp.UtilityComponents
{
    public class GetNumberFromWords
    {
        static readonly string[] units = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven",
            "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        static readonly string[] tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        /// <summary>
        /// For example, 123456 is at least 100000, so it becomes "One Lakh" plus the words for
        /// 23456, which gives "Twenty Three Thousand" plus "Four Hundred Fifty Six". Negative
        /// values get a "Minus " prefix.
        /// </summary>
        public static string NumberToWords(int number)
        {
            if (number < 0)
                return "Minus " + NumberToWords(-number);
            if (number < 20)
                return units[number];
            if (number < 100)
                return tens[number / 10] + (number % 10 > 0 ? " " + units[number % 10] : "");
            if (number < 1000)
                return Join(number / 100, "Hundred", number % 100);
            if (number < 100000)
                return Join(number / 1000, "Thousand", number % 1000);
            if (number < 10000000)
                return Join(number / 100000, "Lakh", number % 100000);
            return Join(number / 10000000, "Crore", number % 10000000);
        }

        static string Join(int count, string scale, int rest)
        {
            // A zero remainder is dropped, so 2000 reads "Two Thousand" rather than ending in
            // "Zero".
            return NumberToWords(count) + " " + scale + (rest > 0 ? " " + NumberToWords(rest) : "");
        }
    }
}
