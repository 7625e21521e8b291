/*
 * Entry behaviors that undo any change leaving the text invalid by putting the old text back on
 * TextChanged; the subclasses only swap the IsValid rule.
 */
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace CRMApp.UtilityComponents
{
    public class NumberValidation : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        protected virtual bool IsValid(string text)
        {
            // Uses invariant culture and allows only a decimal point: "12.5" passes, while "-1",
            // "1,000" and " 5" fail.
            return decimal.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out _);
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text is always accepted so the field can be cleared.
            if (!string.IsNullOrEmpty(e.NewTextValue) && !IsValid(e.NewTextValue))
                ((Entry)sender).Text = e.OldTextValue;
        }
    }

    public class MobileValidation : NumberValidation
    {
        protected override bool IsValid(string text)
        {
            // Digits only, up to ten of them; typing an eleventh digit restores the previous text.
            return text.Length <= 10 && text.All(char.IsDigit);
        }
    }

    public class PincodeValidation : NumberValidation
    {
        protected override bool IsValid(string text)
        {
            // Digits only, at most six.
            return text.Length <= 6 && text.All(char.IsDigit);
        }
    }
}
